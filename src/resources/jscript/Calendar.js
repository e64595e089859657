// Calendar.js: the date editor's field check and calendar popup (CATDateEditor_html).
// The page defines, once (script "CalendarInit"): dateOKIconURI, dateKOIconURI, DayNames (the
// columns' short day names), SundayIndex (the column of Sunday), MonthNames, CalendarCommands
// (previous year, previous month, next month, next year) and CalDateFormat (e.g. dd/MM/yyyy:
// d, dd, M, MM, yy, yyyy; any other character stands for itself).

// {d, m (0-11), y} of iText in iFormat, or null when it does not match or is no real date.
// A format is read by runs of one character (dd, /, yyyy...).
function Cal_parse(iText, iFormat) {
    var parts = [];
    var re = iFormat.replace(/(.)\1*/g, function (run, c) {
        if (c != 'd' && c != 'M' && c != 'y') return run.replace(/[.*+?^${}()|[\]\\\/]/g, '\\$&');
        parts.push(c);
        return c != 'y' ? '(\\d{1,2})' : run.length >= 4 ? '(\\d{4})' : '(\\d{2})';
    });
    var m = new RegExp('^' + re + '$').exec(iText);
    if (!m) return null;
    var r = { d: 1, m: 0, y: new Date().getFullYear() };
    for (var j = 0; j < parts.length; j++) {
        var v = parseInt(m[j + 1], 10);
        if (parts[j] == 'd') r.d = v;
        else if (parts[j] == 'M') r.m = v - 1;
        else r.y = m[j + 1].length == 2 ? 2000 + v : v;
    }
    var t = new Date(r.y, r.m, r.d);
    return (t.getFullYear() == r.y && t.getMonth() == r.m && t.getDate() == r.d) ? r : null;
}

// The day iDay of month iMonth (0-11) of year iYear written in iFormat.
function Cal_format(iDay, iMonth, iYear, iFormat) {
    return iFormat.replace(/(.)\1*/g, function (run, c) {
        var v = c == 'd' ? iDay : c == 'M' ? iMonth + 1 : c == 'y' ? (run.length >= 4 ? iYear : iYear % 100) : null;
        return v == null ? run : (run.length >= 2 && v < 10 ? '0' : '') + v;
    });
}

// Shows the OK or KO icon beside the field; an empty field is fine (no date).
function Cal_check(iField) {
    var ok = iField.value == '' || Cal_parse(iField.value, CalDateFormat) != null;
    var img = document.getElementsByName('CALENDAR@' + iField.name)[0];
    if (img && !iField.disabled) img.src = ok ? dateOKIconURI : dateKOIconURI;
    return ok;
}

function postCheckDateFormat(iEvent, iField) {
    Cal_check(iField);
    return true;
}

// A date typed loosely (1/2/2024) is written back in the format (01/02/2024).
function postChangeDateField(iField) {
    var r = iField.value == '' ? null : Cal_parse(iField.value, CalDateFormat);
    if (r) iField.value = Cal_format(r.d, r.m, r.y, CalDateFormat);
    Cal_check(iField);
}

// On load: the editor's date (day, month 0-11, year) when it has one, else its input text.
function fillDateField(iForm, iName, iValue, iDay, iMonth, iYear) {
    var field = document.forms[iForm].elements[iName];
    if (!field) return;
    if (arguments.length > 3) field.value = Cal_format(iDay, iMonth, iYear, CalDateFormat);
    else field.value = iValue == null ? '' : iValue;
    Cal_check(field);
}

// ---------------------------------------------------------------- the calendar popup
// Shown in a box of PopupWindow.js below the calendar icon; a click outside closes it.
var Cal_field = null, Cal_anchor = null, Cal_div = null, Cal_month = 0, Cal_year = 0;

// Opens the calendar below the clicked icon, on the field's date (or today's month).
function editDate(iEvent, iForm, iName) {
    var field = document.forms[iForm].elements[iName];
    if (!field || field.disabled) return false;
    var r = field.value == '' ? null : Cal_parse(field.value, CalDateFormat);
    var now = new Date();
    Cal_field = field;
    Cal_anchor = iEvent.target;
    Cal_month = r ? r.m : now.getMonth();
    Cal_year = r ? r.y : now.getFullYear();
    if (!Cal_div) {
        Cal_div = JdgPopup_get('JdgCalendar', 'Calendar');
        document.addEventListener('mousedown', function (e) {
            if (Cal_div.style.display != 'none' && !Cal_div.contains(e.target) && e.target != Cal_anchor) Cal_hide();
        }, false);
    }
    Cal_draw();
    return false;
}

function Cal_hide() {
    if (Cal_div) JdgPopup_hide(Cal_div);
}

// Moves the shown month by iMonths (12 for a year).
function Cal_move(iMonths) {
    var m = Cal_year * 12 + Cal_month + iMonths;
    Cal_year = Math.floor(m / 12);
    Cal_month = m - Cal_year * 12;
    Cal_draw();
}

// Writes the chosen day into the field in the format, then closes.
function Cal_pick(iDay) {
    Cal_field.value = Cal_format(iDay, Cal_month, Cal_year, CalDateFormat);
    Cal_check(Cal_field);
    Cal_hide();
    Cal_field.focus();
}

function Cal_draw() {
    var sel = Cal_field.value == '' ? null : Cal_parse(Cal_field.value, CalDateFormat);
    var nav = ['&laquo;', '&lsaquo;', '&rsaquo;', '&raquo;'], moves = [-12, -1, 1, 12];
    var h = '<table class=Cal cellspacing=0 cellpadding=2><tr>';
    for (var i = 0; i < 2; i++)
        h += '<td class=CalNav title="' + CalendarCommands[i] + '" onclick="Cal_move(' + moves[i] + ')">' + nav[i] + '</td>';
    h += '<td class=CalTitle align=center>' + MonthNames[Cal_month] + ' ' + Cal_year + '</td>';
    for (var i = 2; i < 4; i++)
        h += '<td class=CalNav title="' + CalendarCommands[i] + '" onclick="Cal_move(' + moves[i] + ')">' + nav[i] + '</td>';
    h += '</tr><tr><td colspan=5><table class=CalMonth cellspacing=1 cellpadding=2 width="100%"><tr>';
    for (var c = 0; c < 7; c++) h += '<td class=CalDayHeader align=center>' + DayNames[c] + '</td>';
    h += '</tr><tr>';
    // Column of a week day w (0 = Sunday): (w + SundayIndex) % 7.
    var first = (new Date(Cal_year, Cal_month, 1).getDay() + SundayIndex) % 7;
    var days = new Date(Cal_year, Cal_month + 1, 0).getDate();
    for (var c = 0; c < first; c++) h += '<td></td>';
    for (var d = 1; d <= days; d++) {
        var col = (first + d - 1) % 7;
        if (d > 1 && col == 0) h += '</tr><tr>';
        var w = new Date(Cal_year, Cal_month, d).getDay();
        var cls = (sel && sel.d == d && sel.m == Cal_month && sel.y == Cal_year) ? 'CalSelDay' : (w == 0 || w == 6) ? 'CalWEDay' : 'CalDay';
        h += '<td class=' + cls + ' align=right onclick="Cal_pick(' + d + ')">' + d + '</td>';
    }
    h += '</tr></table></td></tr></table>';
    JdgPopup_show(Cal_div, h, Cal_anchor);
}
