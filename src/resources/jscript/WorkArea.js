// WorkArea.js: the browser side of a command container of a work area (CATWorkArea_html). The
// page of each area sets WA_INDEX (1 upper, 2 lower frame), WA_OTHER_NAME, WA_MIN_PERCENT,
// WA_MIN_HEIGHT, the icon URLs and, when it runs a command, WA_PREFERED_HEIGHT (pixels); the
// parent window holds the frameset 'WorkAreaFS'. Its maximize/restore icon is 'MAXMIN@' + name.

// The upper frame's share (%) when both areas show: the preferred height, within the minimums.
function wa_splitPercent() {
    var total = parent.innerHeight || 1;
    var p = 50;
    if (typeof WA_PREFERED_HEIGHT != 'undefined') {
        var h = Math.max(WA_PREFERED_HEIGHT, WA_MIN_HEIGHT);
        p = Math.round(100 * (WA_INDEX == 1 ? h : total - h) / total);
    }
    return Math.min(Math.max(p, WA_MIN_PERCENT), 100 - WA_MIN_PERCENT);
}

function wa_frameset() {
    return parent.document.getElementById('WorkAreaFS');
}

// Whether this area fills the work area.
function wa_isMaximized() {
    var fs = wa_frameset();
    return fs != null && fs.rows.split(',')[WA_INDEX - 1] == '100%';
}

// Shows this area alone (iVisible true: maximized; false: the other one alone), or both with
// iVisible null: the split shown before, else one from the preferred height.
function wa_setVisibility(iForm, iName, iVisible) {
    var fs = wa_frameset();
    if (!fs) return;
    if (iVisible == null) {
        var p = wa_splitPercent();
        fs.rows = fs.jdgSplit || (p + '%,' + (100 - p) + '%');
    } else {
        if (fs.rows.indexOf('100%') < 0) fs.jdgSplit = fs.rows;
        fs.rows = ((WA_INDEX == 1) == !!iVisible) ? '100%,0' : '0,100%';
    }
    wa_updateIcon(iForm, iName);
}

// The icon's click: maximizes this area, or shows both again.
function wa_maximizeOrRestore(iForm, iName, iEvent) {
    wa_setVisibility(iForm, iName, wa_isMaximized() ? null : true);
    return false;
}

function wa_updateIcon(iForm, iName) {
    var icon = document.getElementsByName('MAXMIN@' + iName)[0];
    if (icon) icon.src = wa_isMaximized() ? WA_RESTORE_ICON_URL : WA_MAXIMIZE_ICON_URL;
}
