// PopupWindow.js: a floating box over the page (tooltips, filter and calendar popups).

// A hidden box of class iClass, created once per id.
function JdgPopup_get(id, iClass) {
    var div = document.getElementById(id);
    if (!div) {
        div = document.createElement('div');
        div.id = id;
        div.className = iClass;
        div.style.position = 'absolute';
        div.style.display = 'none';
        div.style.zIndex = 900;
        document.body.appendChild(div);
    }
    return div;
}

// Shows the box with iHTML just below the element iAnchor.
function JdgPopup_show(div, iHTML, iAnchor) {
    var r = iAnchor.getBoundingClientRect();
    div.innerHTML = iHTML;
    div.style.left = (r.left + window.pageXOffset) + 'px';
    div.style.top = (r.bottom + window.pageYOffset + 2) + 'px';
    div.style.display = 'block';
}

function JdgPopup_hide(div) {
    div.style.display = 'none';
}
