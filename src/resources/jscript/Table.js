// Table.js: the browser side of CATTable_html.
// Actions (paging, sorting, customisation, toolbar, links, cell action) post "<name>&Action";
// the selection lives in "<name>&Selection": hex keys joined by ';' (rows) or "<col>-<hexKey>"
// (cell). Rows carry their hex key as id, header cells their column number.

var JdgTable = {};

// onLoad: remembers the table's settings and shows its selection.
function initTable(form, name, selMode, multi, selCb, cellAction, menu) {
    JdgTable[name] = { form: form, selMode: selMode, multi: multi, selCb: selCb, cellAction: cellAction, menu: menu, timer: null };
    _tShow(name);
}

// Posts the form with "<name>&Action" set to action.
function tableAction(name, action, form) {
    submitHidden(name + '&Action', action, form);
    return false;
}

// Number fields of the customisation: digits and editing keys only; Return runs action.
function checkNumber(e, form, name, action) {
    var k = e.keyCode || e.which;
    if (k == 13) { tableAction(name, action, form); return false; }
    return (k >= 48 && k <= 57) || (k >= 96 && k <= 105) || k == 8 || k == 9 || k == 46 || (k >= 35 && k <= 40);
}

function _tField(name, field) {
    return Jdg_getForm(JdgTable[name].form).elements[name + '&' + field];
}

// The cell under an event (or an element): table name, row key, column, cell.
function _tCell(e) {
    var td = e.target || e;
    while (td && td.tagName != 'TD') td = td.parentNode;
    var tr = td.parentNode, table = tr.parentNode;
    while (table.tagName != 'TABLE') table = table.parentNode;
    return { name: table.id, key: tr.id, col: _tHeader(table).cells[td.cellIndex].id, td: td };
}

function _tHeader(table) {
    for (var i = 0; i < table.rows.length; i++)
        if (table.rows[i].id == '_header_') return table.rows[i];
    return null;
}

// Marks the selected rows or cell with the class TableSelected.
function _tShow(name) {
    var table = document.getElementById(name), t = JdgTable[name], sel = _tField(name, 'Selection');
    if (!table || !sel) return;
    var value = sel.value, keys = value.split(';'), header = _tHeader(table), data = false;
    for (var i = 0; i < table.rows.length; i++) {
        var tr = table.rows[i];
        if (tr == header) { data = true; continue; }
        if (!data || !tr.id) continue;
        for (var j = 0; j < tr.cells.length; j++) {
            var td = tr.cells[j];
            if (td.jdgClass == null) td.jdgClass = td.className;
            var on = t.selMode == 1 ? keys.indexOf(tr.id) >= 0 : value == header.cells[j].id + '-' + tr.id;
            td.className = on ? 'TableSelected' : td.jdgClass;
        }
    }
}

// Posts the selection when the application listens to it (after a double click had its chance).
function _tPost(name) {
    var t = JdgTable[name];
    if (!t.selCb) return;
    if (t.timer) clearTimeout(t.timer);
    t.timer = setTimeout(function () { tableAction(name, '', t.form); }, t.cellAction ? 300 : 0);
}

// Click on a cell: selects it (or its row), or runs the cell action when nothing is selectable.
function _tC(e, type) {
    if (e.target.closest('a')) return;
    var c = _tCell(e), t = JdgTable[c.name];
    if (t.selMode == 1) {
        var sel = _tField(c.name, 'Selection'), shift = _tField(c.name, 'ShiftSelectedID');
        var keys = sel.value ? sel.value.split(';') : [];
        if (t.multi && e.shiftKey && shift.value) {
            keys = [];
            var rows = document.getElementById(c.name).rows, inside = false;
            for (var i = 0; i < rows.length; i++) {
                var id = rows[i].id, edge = id == shift.value || id == c.key;
                if (edge || inside) keys.push(id);
                if (edge && shift.value != c.key) inside = !inside;
            }
        }
        else {
            var at = keys.indexOf(c.key);
            if (t.multi && (e.ctrlKey || e.metaKey)) {
                if (at >= 0) keys.splice(at, 1);
                else keys.push(c.key);
            }
            else keys = [c.key];
            shift.value = c.key;
        }
        sel.value = keys.join(';');
        _tShow(c.name);
        _tPost(c.name);
    }
    else if (t.selMode == 2) {
        _tField(c.name, 'Selection').value = c.col + '-' + c.key;
        _tShow(c.name);
        _tPost(c.name);
    }
    else if (t.cellAction) tableAction(c.name, 'CellAction/' + c.col + '-' + c.key, t.form);
}

// Double click: the cell action.
function _tDC(td) {
    var c = _tCell(td), t = JdgTable[c.name];
    if (t.timer) clearTimeout(t.timer);
    tableAction(c.name, 'CellAction/' + c.col + '-' + c.key, t.form);
}

// Context menu: selects the cell or row under the mouse, then asks the menu servlet (Menu.js).
function _tM(e) {
    var c = _tCell(e), t = JdgTable[c.name], sel = _tField(c.name, 'Selection');
    if (t.selMode == 1 && sel.value.split(';').indexOf(c.key) < 0) {
        sel.value = c.key;
        _tField(c.name, 'ShiftSelectedID').value = c.key;
    }
    else if (t.selMode == 2) sel.value = c.col + '-' + c.key;
    _tShow(c.name);
    JdgMenu_request(c.name, t.form, c.col + '-' + c.key, sel ? sel.value : null, e);
    return false;
}

// Pointer over a cell (cell selection or action) or a row (row selection).
function _tH(td) { td.style.textDecoration = 'underline'; }
function _tU(td) { td.style.textDecoration = ''; }
function _tLH(tr) { for (var i = 0; i < tr.cells.length; i++) _tH(tr.cells[i]); }
function _tLU(tr) { for (var i = 0; i < tr.cells.length; i++) _tU(tr.cells[i]); }

// The roll "first-last/count": dragging it sideways moves a page per 10 pixels, then goes there.
var _tRoll = null;
function _tRollStart(a, x) {
    var m = /(\d+)-(\d+)\/(\d+)/.exec(a.textContent), table = a;
    if (!m) return;
    while (table.className != 'Table') table = table.parentNode;
    _tRoll = { a: a, name: table.id, x: x, first: m[1] - 1, size: m[2] - m[1] + 1, count: +m[3], text: a.textContent, line: m[1] - 1 };
}
function _tRollMove(x) {
    var r = _tRoll;
    if (!r || !x) return;
    r.line = Math.max(0, Math.min(r.count - 1, r.first + Math.round((x - r.x) / 10) * r.size));
    r.a.textContent = (r.line + 1) + '-' + Math.min(r.count, r.line + r.size) + '/' + r.count;
}
function _tRollEnd() {
    var r = _tRoll;
    _tRoll = null;
    if (!r) return;
    if (r.line != r.first) tableAction(r.name, 'Go/' + r.line, JdgTable[r.name].form);
    else r.a.textContent = r.text;
}
function startRollMoz(e) {
    _tRollStart(e.target, e.clientX);
    document.onmousemove = function (ev) { _tRollMove(ev.clientX); return false; };
    document.onmouseup = function () { document.onmousemove = document.onmouseup = null; _tRollEnd(); };
    return false;
}
function startRoll() { _tRollStart(window.event.target || window.event.srcElement, window.event.clientX); }
function updateRollPos() { _tRollMove(window.event.clientX); }
function endRoll() { _tRollEnd(); }
function acceptDropFromRoll() { if (_tRoll && window.event) window.event.preventDefault(); }

// Filter of a column: asks for the filter text, empty to clear it.
function JdgTable_Filter_Show(e, name, col, filter, editor) {
    var value = prompt(JdgTable_Filter_OK_ALT, filter || '');
    if (value != null) tableAction(name, 'Filter/' + col + '/' + value, JdgTable[name].form);
}
