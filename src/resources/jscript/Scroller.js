// Scroller.js: horizontal scroll areas written by CATScrollRenderer (tab rows, toolbars).
// The area is the div with id iToken; its arrows are the images named 'P_' + iToken and 'N_' + iToken.
// Page variables used: nextArrowTab, previousArrowTab, nextArrowDisableTab, previousArrowDisableTab.

// Relative layout: the area takes the width of its cell (Jdg_resizeDivs) and scrolls when its
// content is wider.
var Jdg_scrollers = [];
function Jdg_initScroller(iToken) {
    var div = document.getElementById(iToken);
    if (!div) return;
    div.style.overflowX = 'auto';
    Jdg_scrollers.push(div);
}

function previousTab(e, iToken) {
    return Jdg_scrollArea(e, iToken, -1);
}

function nextTab(e, iToken) {
    return Jdg_scrollArea(e, iToken, 1);
}

function Jdg_scrollArea(e, iToken, iDirection) {
    var div = document.getElementById(iToken);
    if (div) {
        div.scrollLeft += iDirection * Math.max(20, Math.floor(div.clientWidth * 3 / 4));
        updateTabArrows(iToken);
    }
    e.preventDefault();
    return false;
}

function updateTabArrows(iToken) {
    var div = document.getElementById(iToken);
    if (!div) return;
    var previous = document.getElementsByName('P_' + iToken)[0];
    var next = document.getElementsByName('N_' + iToken)[0];
    if (previous) previous.src = (div.scrollLeft > 0) ? previousArrowTab : previousArrowDisableTab;
    if (next) next.src = (div.scrollLeft + div.clientWidth < div.scrollWidth) ? nextArrowTab : nextArrowDisableTab;
}
