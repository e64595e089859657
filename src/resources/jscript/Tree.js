// Tree.js: trees built in the browser from the arrays written by CATTree_html and CATTreeServlet.
// A node is [kind (0 leaf, 1 closed folder, 2 open folder), hex key, label, icon or null, children
// (open folders only)]. A node's path is its hex keys from the root joined by '/'. The selection
// (hidden input '<name>&Selection') lists node ids joined by ';': paths in key-path mode, keys else.
// Page variables used: treeServletURI, treeSelectedBackground, treeIconRoot.

var JdgTree_trees = {};

function JdgTree_makeTree(treeArray, name, displayRoot, multiSel, hasMenu, hasSelCb, keyPathMode, formName) {
    JdgTree_trees[name] = { name: name, root: treeArray, displayRoot: displayRoot, multi: multiSel,
        hasMenu: hasMenu, hasSelCb: hasSelCb, keyPath: keyPathMode, form: formName };
    JdgTree_draw(JdgTree_trees[name]);
}

// Called by the tree servlet's answer: the node at iPath (a path, or a key when not in key-path
// mode) gets the new content iNode, then the tree is drawn again.
function JdgTree_refreshNode(iPath, iNode, name, hasMenu, hasSelCb) {
    var t = JdgTree_trees[name];
    if (!t || !iNode) return;
    t.hasMenu = hasMenu;
    t.hasSelCb = hasSelCb;
    var keys = iPath.split('/');
    var node = t.keyPath ? JdgTree_findPath(t.root, keys) : JdgTree_findKey(t.root, keys[keys.length - 1]);
    if (!node) return;
    node.length = 0;
    for (var i = 0; i < iNode.length; i++) node.push(iNode[i]);
    JdgTree_dropCache(t);
    JdgTree_draw(t);
}

// The tree changed in place: the data cached in the page (hidden input 'Data&<name>') is stale,
// so the next post sends none and the server draws the tree from its model.
function JdgTree_dropCache(t) {
    var f = document.forms[t.form];
    var input = f ? f.elements['Data&' + t.name] : null;
    if (input) input.parentNode.removeChild(input);
}

// Sets the selection shown; called on clicks and by the asynchronous selection script.
function JdgTree_setSelection(formName, name, sel) {
    var f = document.forms[formName];
    var input = f ? f.elements[name + '&Selection'] : null;
    if (input) input.value = sel;
    var t = JdgTree_trees[name];
    if (t) JdgTree_showSelection(t);
}

function JdgTree_getSelection(t) {
    var f = document.forms[t.form];
    var input = f ? f.elements[t.name + '&Selection'] : null;
    return (input && input.value) ? input.value.split(';') : [];
}

function JdgTree_findPath(node, keys) {
    if (!node || node[1] != keys[0]) return null;
    for (var i = 1; i < keys.length; i++) {
        var children = node[4], next = null;
        for (var j = 0; children && j < children.length; j++)
            if (children[j] && children[j][1] == keys[i]) next = children[j];
        if (!next) return null;
        node = next;
    }
    return node;
}

function JdgTree_findKey(node, key) {
    if (!node) return null;
    if (node[1] == key) return node;
    for (var j = 0; node[4] && j < node[4].length; j++) {
        var found = JdgTree_findKey(node[4][j], key);
        if (found) return found;
    }
    return null;
}

function JdgTree_draw(t) {
    var table = document.getElementById(t.name);
    if (!table) return;
    while (table.rows.length) table.deleteRow(0);
    var cell = table.insertRow(-1).insertCell(-1);
    cell.className = 'Tree';
    if (!t.root) return;
    if (t.displayRoot)
        JdgTree_drawNode(t, cell, t.root, '', 0);
    else
        for (var i = 0; t.root[4] && i < t.root[4].length; i++)
            JdgTree_drawNode(t, cell, t.root[4][i], t.root[1], 0);
    JdgTree_showSelection(t);
}

function JdgTree_drawNode(t, parent, node, parentPath, depth) {
    if (!node) return;
    var path = parentPath ? parentPath + '/' + node[1] : node[1];
    var id = t.keyPath ? path : node[1];
    var row = document.createElement('div');
    row.className = 'TreeNode';
    row.style.paddingLeft = (depth * 16) + 'px';
    row.style.whiteSpace = 'nowrap';
    var toggle = document.createElement('span');
    toggle.style.display = 'inline-block';
    toggle.style.width = '14px';
    toggle.style.cursor = 'pointer';
    toggle.setAttribute('jdgtoggle', path);
    toggle.innerHTML = (node[0] == 1) ? '+' : ((node[0] == 2) ? '&minus;' : '&nbsp;');
    if (node[0] != 0) toggle.onclick = function () { JdgTree_toggle(t.name, path); return false; };
    row.appendChild(toggle);
    if (node[3]) {
        var img = document.createElement('img');
        img.src = (node[3].indexOf('/') == 0 || node[3].indexOf('http') == 0) ? node[3] : treeIconRoot + node[3];
        img.style.verticalAlign = 'middle';
        img.style.marginRight = '3px';
        row.appendChild(img);
    }
    var label = document.createElement('span');
    label.className = 'Tree';
    label.setAttribute('jdgsel', id);
    label.appendChild(document.createTextNode(node[2]));
    label.onclick = function (e) { JdgTree_select(t.name, id, e); return false; };
    if (t.hasMenu)
        label.oncontextmenu = function (e) { return JdgTree_menu(t.name, id, e); };
    row.appendChild(label);
    parent.appendChild(row);
    if (node[0] == 2)
        for (var i = 0; node[4] && i < node[4].length; i++)
            JdgTree_drawNode(t, parent, node[4][i], path, depth + 1);
}

function JdgTree_showSelection(t) {
    var table = document.getElementById(t.name);
    if (!table) return;
    var sel = JdgTree_getSelection(t);
    var spans = table.getElementsByTagName('span');
    for (var i = 0; i < spans.length; i++) {
        var id = spans[i].getAttribute('jdgsel');
        if (id != null)
            spans[i].style.backgroundColor = (sel.indexOf(id) >= 0) ? treeSelectedBackground : '';
    }
}

function JdgTree_select(name, id, e) {
    var t = JdgTree_trees[name];
    var sel = JdgTree_getSelection(t);
    if (t.multi && e && (e.ctrlKey || e.metaKey)) {
        var i = sel.indexOf(id);
        if (i >= 0) sel.splice(i, 1); else sel.push(id);
    } else
        sel = [id];
    JdgTree_setSelection(t.form, name, sel.join(';'));
    if (t.hasSelCb) JdgTree_send(t, 'Select', null, '&Sel=' + sel.join(';'));
}

// Expanding asks the servlet for the children; collapsing is done here and told to the servlet,
// with the selection when a selected node was hidden (it moves to the collapsed node).
function JdgTree_toggle(name, path) {
    var t = JdgTree_trees[name];
    var node = JdgTree_findPath(t.root, path.split('/'));
    if (!node) return;
    var nodeParam = t.keyPath ? path : node[1];
    if (node[0] == 1) {
        JdgTree_send(t, 'Expand', nodeParam, '');
        return;
    }
    var hidden = [];
    JdgTree_collectIds(t, node, path, hidden);
    var sel = JdgTree_getSelection(t), kept = [], lost = false;
    for (var i = 0; i < sel.length; i++) {
        if (hidden.indexOf(sel[i]) >= 0) lost = true; else kept.push(sel[i]);
    }
    node[0] = 1;
    node.length = 4;
    JdgTree_dropCache(t);
    var extra = '';
    if (lost) {
        var id = t.keyPath ? path : node[1];
        if (!t.multi) kept = [];
        if (kept.indexOf(id) < 0) kept.push(id);
        JdgTree_setSelection(t.form, name, kept.join(';'));
        extra = '&Selection=' + kept.join(';');
    }
    JdgTree_draw(t);
    JdgTree_send(t, 'Collapse', nodeParam, extra);
}

function JdgTree_collectIds(t, node, path, ids) {
    for (var i = 0; node[4] && i < node[4].length; i++) {
        var child = node[4][i];
        if (!child) continue;
        var childPath = path + '/' + child[1];
        ids.push(t.keyPath ? childPath : child[1]);
        JdgTree_collectIds(t, child, childPath, ids);
    }
}

function JdgTree_menu(name, id, e) {
    var t = JdgTree_trees[name];
    if (JdgTree_getSelection(t).indexOf(id) < 0) JdgTree_setSelection(t.form, name, id);
    e.preventDefault();
    return JdgMenu_request(name, t.form, id, JdgTree_getSelection(t).join(';'), e);
}

function JdgTree_send(t, action, node, extra) {
    var url = Jdg_servletURL(treeServletURI, t.form) + '&Root=' + encodeURIComponent(t.name) + '&Action=' + action + (node ? '&Node=' + node : '') + extra;
    getHiddenIframe(window, 'JdgTreeFrame').location.replace(url);
}
