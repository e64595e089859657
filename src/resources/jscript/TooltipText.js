// TooltipText.js: tooltips of truncated table cells and customisation fields (uses PopupWindow.js).

// Shows iHTML below the element after a short delay.
var JdgTooltip_timer = null;
function initTooltip(el, iHTML) {
    stopTooltip(el);
    JdgTooltip_timer = setTimeout(function () {
        var div = JdgPopup_get('JdgTooltip', 'JdgTooltip');
        div.style.background = '#ffffe1';
        div.style.border = '1px solid #000000';
        div.style.padding = '2px';
        JdgPopup_show(div, iHTML, el);
    }, 300);
}

function stopTooltip(el) {
    if (JdgTooltip_timer) clearTimeout(JdgTooltip_timer);
    JdgTooltip_timer = null;
    var div = document.getElementById('JdgTooltip');
    if (div) JdgPopup_hide(div);
}
