// CATJDialog.js: the browser side of the HTML back end, included by every page.
// Every user action sets a hidden input of the page's form and posts the form back to the
// server, which applies it to the widgets and answers the new page.

// The page's form by name, or its first form.
function Jdg_getForm(iForm) {
    return (iForm && document.forms[iForm]) || document.forms[0];
}

// Sets the hidden input iName (created when missing) to iValue and posts the form.
// Returns false so that the element's own action (link, image input) does not run.
function submitHidden(iName, iValue, iForm) {
    Jdg_setHidden(Jdg_getForm(iForm), iName, iValue);
    return sendData(iForm);
}

// Sets the hidden input iName of iForm to iValue, creating it when missing.
function Jdg_setHidden(iForm, iName, iValue) {
    var input = iForm.elements[iName];
    if (!input) {
        input = document.createElement('input');
        input.type = 'hidden';
        input.name = iName;
        iForm.appendChild(input);
    }
    input.value = iValue;
}

// Posts the form as it is, with the window's size (wWidth, wHeight) for the layout.
function sendData(iForm) {
    var form = Jdg_getForm(iForm);
    if (!form) return false;
    Jdg_setHidden(form, 'wWidth', window.innerWidth);
    Jdg_setHidden(form, 'wHeight', window.innerHeight);
    setWaitingCursor(true);
    form.submit();
    return false;
}

// Return in a text field activates the button iButton.
function activateButtonOnReturn(iEvent, iButton, iForm) {
    if (iEvent.key != 'Enter' && iEvent.keyCode != 13) return true;
    if (iEvent.preventDefault) iEvent.preventDefault();
    submitHidden(iButton, 'Activate', iForm);
    return false;
}

// Shows or clears the wait cursor; iStatus, or the waiting text, goes to the status line.
function setWaitingCursor(iWaiting, iStatus) {
    if (document.body) document.body.style.cursor = iWaiting ? 'wait' : '';
    if (iStatus != null) window.status = iStatus;
    else if (iWaiting && typeof waitingText != 'undefined') window.status = waitingText;
    else window.status = '';
}

// Loads iURL in the window iWindow (the current one when null).
function Jdg_redirect(iURL, iWindow) {
    (iWindow || window).location.href = iURL;
}

// Reloads the frame of path iPath ("top.a.b": the top window's name, then the frame names)
// seen from the window iTop: with iURL, or by reloading it when iURL is empty.
function Jdg_refreshFrame(iTop, iPath, iURL, iIsDialog) {
    var names = iPath.split('.');
    var win = iTop || top;
    for (var i = 1; win && i < names.length; i++)
        win = win.frames[names[i]];
    if (!win) return;
    if (iURL) win.location.replace(iURL);
    else win.location.reload();
}

// Reloads the window's page with a GET of its address, so a page answered to a POST
// is not posted again.
function Jdg_smartReload(iWindow) {
    var win = iWindow || window;
    win.location.replace(win.location.href);
}

// onResize handler of pages laid out in pixels: posts the form again once the size changed
// in a direction of iPolicy (1 horizontal, 2 vertical).
var Jdg_pageWidth = window.innerWidth;
var Jdg_pageHeight = window.innerHeight;
var Jdg_resizeTimer = null;
function reloadOnResize(iForm, iPolicy) {
    if (!(((iPolicy & 1) && window.innerWidth != Jdg_pageWidth) || ((iPolicy & 2) && window.innerHeight != Jdg_pageHeight)))
        return;
    Jdg_pageWidth = window.innerWidth;
    Jdg_pageHeight = window.innerHeight;
    if (Jdg_resizeTimer) clearTimeout(Jdg_resizeTimer);
    Jdg_resizeTimer = setTimeout(function () { sendData(iForm); }, 300);
}

// Adds a handler of the event iEvent ("load", "resize", ...) to the window iWindow.
function Jdg_addEventHandler(iWindow, iEvent, iHandler) {
    iWindow.addEventListener(iEvent, iHandler, false);
}

// ---- simple widgets (radio button, text field with an expected format)
// A radio button's click: its hidden input iName carries "on" to the server.
function updateCheck(iRadio, iName, iForm) {
    Jdg_setHidden(Jdg_getForm(iForm), iName, iRadio.checked ? 'on' : '');
}

// Shows the green or red LED beside the field iField as its text matches iFormat (a regexp).
function postCheckFormat(iEvent, iField, iFormat) {
    var ok = new RegExp(iFormat).test(iField.value);
    var img = document.getElementsByName('REGEXP@' + iField.name)[0];
    if (img) img.src = ok ? formatOKIconURI : formatKOIconURI;
    return ok;
}

// On load: puts iText into the formatted field iName and shows its LED.
function fillFormattedField(iForm, iName, iText, iFormat) {
    var field = Jdg_getForm(iForm).elements[iName];
    if (!field) return;
    field.value = iText == null ? '' : iText;
    postCheckFormat(null, field, iFormat);
}
