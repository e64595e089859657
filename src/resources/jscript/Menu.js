// Menu.js: popup menus (toolbar submenus and context menus through the menu servlet).
// A menu is an array of items: 0 for a separator, else [kind (1 normal, 2 submenu, 3 disabled),
// label, icon URI or null, id, submenu array (kind 2) or script to run (toolbar items)].
// Page variables used: ctxMenuServletURI, popupExpandIcon.

var popupExpandIcon;
var JdgMenu_popups = [];
var JdgMenu_context = null;

// Asks the menu servlet for the context menu of an item; its answer calls raisePopUp.
function JdgMenu_request(widget, formName, itemID, selection, e) {
    var url = JdgMenu_url(widget, formName, itemID) + '&x=' + (e ? e.pageX : 0) + '&y=' + (e ? e.pageY : 0);
    if (selection != null) url += '&Selection=' + encodeURIComponent(selection);
    JdgMenu_load(url);
    return false;
}

// Called by the menu servlet's answer (from its hidden frame, as parent.raisePopUp).
function raisePopUp(widget, formName, itemID, menuArray, win, x, y) {
    JdgMenu_context = { widget: widget, form: formName, item: itemID };
    JdgMenu_show(menuArray, x || 0, y || 0, 0);
}

// Toolbar submenu: the items carry their own scripts.
function JdgToolbar_raisePopup(e, menuArray) {
    var r = e.target.getBoundingClientRect();
    JdgMenu_context = null;
    JdgMenu_show(menuArray, r.left + window.pageXOffset, r.bottom + window.pageYOffset, 0);
    e.stopPropagation();
    e.preventDefault();
    return false;
}

function JdgMenu_close(level) {
    while (JdgMenu_popups.length > level) {
        var div = JdgMenu_popups.pop();
        if (div.parentNode) div.parentNode.removeChild(div);
    }
}

function JdgMenu_show(items, x, y, level) {
    JdgMenu_close(level);
    var div = document.createElement('div');
    div.className = 'PopupMenu';
    div.style.position = 'absolute';
    div.style.left = x + 'px';
    div.style.top = y + 'px';
    div.style.zIndex = 1000 + level;
    var table = document.createElement('table');
    table.className = 'Menu';
    table.cellSpacing = 0;
    for (var i = 0; i < items.length; i++)
        JdgMenu_addItem(table, items[i], level);
    div.appendChild(table);
    document.body.appendChild(div);
    JdgMenu_popups.push(div);
}

function JdgMenu_addItem(table, item, level) {
    var tr = table.insertRow(-1);
    if (!item) {
        var td = tr.insertCell(-1);
        td.colSpan = 3;
        td.innerHTML = '<hr size=1>';
        return;
    }
    tr.className = (item[0] == 3) ? 'MenuDisabled' : 'Menu';
    var iconCell = tr.insertCell(-1);
    if (item[2]) iconCell.innerHTML = '<img src="' + item[2] + '">';
    var label = tr.insertCell(-1);
    label.className = 'Menu';
    label.appendChild(document.createTextNode(item[1]));
    var arrow = tr.insertCell(-1);
    if (item[0] == 2) {
        if (popupExpandIcon) arrow.innerHTML = '<img src="' + popupExpandIcon + '">';
        else arrow.innerHTML = '&gt;';
    }
    if (item[0] == 3) return;
    tr.onmouseover = function () {
        tr.className = 'MenuHighlight';
        JdgMenu_close(level + 1);
        if (item[0] == 2) {
            var r = tr.getBoundingClientRect();
            JdgMenu_show(item[4], r.right + window.pageXOffset, r.top + window.pageYOffset, level + 1);
        }
    };
    tr.onmouseout = function () { tr.className = 'Menu'; };
    tr.onmousedown = function (e) {
        if (e && e.stopPropagation) e.stopPropagation();
        if (item[0] == 2) return false;
        JdgMenu_close(0);
        if (typeof item[4] == 'string')
            (new Function(item[4]))();
        else if (JdgMenu_context)
            JdgMenu_command(item[3]);
        return false;
    };
}

// Runs a context menu command through the menu servlet; its answer holds the refresh scripts.
function JdgMenu_command(command) {
    var c = JdgMenu_context;
    JdgMenu_load(JdgMenu_url(c.widget, c.form, c.item) + '&Command=' + encodeURIComponent(command));
}

// The menu servlet's address for the item itemID of the widget.
function JdgMenu_url(widget, formName, itemID) {
    return Jdg_servletURL(ctxMenuServletURI, formName) + '&Widget=' + encodeURIComponent(widget) + '&ItemID=' + encodeURIComponent(itemID);
}

function JdgMenu_load(url) {
    getHiddenIframe(window, 'JdgMenuFrame').location.replace(url);
}

document.addEventListener('mousedown', function () { JdgMenu_close(0); }, false);
