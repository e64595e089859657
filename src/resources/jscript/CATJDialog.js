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
// File input (CATFileUploader, whose page declares JDG_UPLOAD_URI): each file chosen in an
// input JDGW_<path> is first posted to <JDG_UPLOAD_URI>/uploader/_<path> (the uploader
// registered for the widget's path); the form is posted once their answers are read (a pending
// one would be cancelled by the page's navigation), the input giving the file's name.
function sendData(iForm) {
    var form = Jdg_getForm(iForm);
    if (!form) return false;
    Jdg_setHidden(form, 'wWidth', window.innerWidth);
    Jdg_setHidden(form, 'wHeight', window.innerHeight);
    setWaitingCursor(true);
    var uploads = [];
    for (var i = 0; i < form.elements.length; i++) {
        var input = form.elements[i];
        if (input.type != 'file' || input.name.indexOf('JDGW_') != 0 || !input.files.length) continue;
        var data = new FormData();
        data.append('file', input.files[0]);
        uploads.push(fetch(JDG_UPLOAD_URI + '/uploader/_' + input.name.substring(5), { method: 'POST', body: data }).then(function (r) { return r.text(); }));
    }
    var post = function () { form.submit(); };
    if (uploads.length) Promise.all(uploads).then(post, post);
    else post();
    return false;
}

// Return in a text field activates the button iButton.
function activateButtonOnReturn(iEvent, iButton, iForm) {
    if (iEvent.key != 'Enter') return true;
    iEvent.preventDefault();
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

// The address of a hidden request to the servlet iURI (menu, tree) for the page's form iForm:
// the form's frame path (its hidden input JdgFrame) and its name.
function Jdg_servletURL(iURI, iForm) {
    var f = document.forms[iForm];
    var frame = (f && f.elements['JdgFrame']) ? f.elements['JdgFrame'].value : '';
    return iURI + '?JdgFrame=' + encodeURIComponent(frame) + '&JdgForm=' + encodeURIComponent(iForm);
}

// ---- session: async refresh, upload, end of session, browser helpers

// Async refresh: the hidden iframe iName of iWindow (made when missing). The page loads the
// hcb long poll in it; the answer calls parent.sendData() or reloads the poll.
function getHiddenIframe(iWindow, iName) {
    var doc = iWindow.document;
    var frame = doc.getElementsByName(iName)[0];
    if (!frame) {
        frame = doc.createElement('iframe');
        frame.name = iName;
        frame.style.display = 'none';
        doc.body.appendChild(frame);
    }
    return frame.contentWindow;
}

// Upload form (CATUploadForm): posts the form UPLOAD, unless the chosen file's extension is
// not one of iExtensions (null: any), which shows the div ExtensionError instead. The answer
// redirects to the page, which shows what the upload did (or UploadError). iSync (portal
// sessions) changes nothing here: the post always loads its answer in the window.
function submitUpload(iExtensions, iSync) {
    var form = document.forms['UPLOAD'];
    var name = form.elements['file'].value;
    var ext = name.substring(name.lastIndexOf('.') + 1).toLowerCase();
    if (iExtensions && name && !iExtensions.some(function (e) { return e.toLowerCase() == ext; })) {
        document.getElementById('ExtensionError').style.visibility = 'visible';
        return false;
    }
    setWaitingCursor(true);
    form.submit();
    return false;
}

// Logout button (CATLogoutButton): the click goes to the model first (the button's hidden
// input set to Activate, the form posted in the background), then the top window goes to the
// logout servlet iURL, which ends the session.
function Jdg_logout(iName, iForm, iURL) {
    var form = Jdg_getForm(iForm);
    Jdg_setHidden(form, iName, 'Activate');
    var logout = function () { top.location.href = iURL; };
    fetch(form.action, { method: 'POST', body: new URLSearchParams(new FormData(form)) }).then(logout, logout);
    return false;
}

// Kill after unload: when the application's main page goes away, the kill servlet
// (<kill>/<theme>/<page>) closes the session unless a request of the html servlet follows the
// kill within its delay. The page's own posts, links and scripted loads fire the Navigation
// API's navigate event towards this server first, so they call no kill; frames and popups
// (opened by the main window) call none either. Its URI is the menu servlet's with the last name
// changed; the theme is treeIconRoot's.
var Jdg_staying = false;
if (window.navigation)
    navigation.addEventListener('navigate', function (e) { Jdg_staying = e.destination.url.indexOf(location.origin + '/') == 0; });
Jdg_addEventHandler(window, 'beforeunload', function () {
    if (Jdg_staying || window != top || window.opener || typeof ctxMenuServletURI == 'undefined') return;
    var theme = treeIconRoot.replace(/^.*Theme_([^\/]*)\/$/, '$1');
    navigator.sendBeacon(ctxMenuServletURI.replace(/[^\/]*$/, 'kill') + '/' + theme + location.pathname);
    sessionStorage.setItem('Jdg_killSent', '1');
});
// The page that follows a kill in the same tab (a reload, another page of the application) may
// have been asked for before the kill reached the server: it asks for its address once more, so
// an html request follows the kill.
Jdg_addEventHandler(window, 'load', function () {
    if (window != top || !sessionStorage.getItem('Jdg_killSent')) return;
    sessionStorage.removeItem('Jdg_killSent');
    fetch(location.href);
});

// Bookmark: the page's address and title become iURL and iName, so the browser's own
// bookmark (Ctrl+D) takes them.
function bookmark(iURL, iName) {
    try { history.replaceState(history.state, iName, iURL); } catch (e) { }
    document.title = iName;
}

// Clipboard: copyToClipboard puts the application's text (setClipboard) into the browser's
// clipboard. Text the user copies or pastes in the page goes back with the next post as
// JdgClipboard, unless the server has it already (its checksum is ClipboardChecksum).
function copyToClipboard(iText) {
    if (navigator.clipboard && navigator.clipboard.writeText)
        navigator.clipboard.writeText(iText).catch(function () { Jdg_copyByCommand(iText); });
    else
        Jdg_copyByCommand(iText);
}
function Jdg_copyByCommand(iText) {
    var area = document.createElement('textarea');
    area.value = iText;
    document.body.appendChild(area);
    area.select();
    try { document.execCommand('copy'); } catch (e) { }
    document.body.removeChild(area);
}
// The server's getQuickChecksum: the length, then the last two hex digits (capitals) of the
// codes of the first, middle and last characters.
function Jdg_quickChecksum(iText) {
    var n = iText.length, chk = '' + n;
    var hex = function (i) { return ('0' + (iText.charCodeAt(i) & 0xFF).toString(16).toUpperCase()).slice(-2); };
    if (n >= 1) chk += '.' + hex(0);
    if (n >= 2) chk += hex(Math.floor(n / 2));
    if (n >= 3) chk += hex(n - 1);
    return chk;
}
function Jdg_clipboardBack(iText) {
    var form = Jdg_getForm();
    if (!form || !iText) return;
    var sum = form.elements['ClipboardChecksum'];
    if (sum && sum.value == Jdg_quickChecksum(iText)) return;
    Jdg_setHidden(form, 'JdgClipboard', iText);
}
Jdg_addEventHandler(document, 'copy', function () { Jdg_clipboardBack(String(window.getSelection())); });
Jdg_addEventHandler(document, 'paste', function (e) { Jdg_clipboardBack(e.clipboardData.getData('text')); });

// Quick-bar message (session property JDialog.QuickBarCommands): handed to the page's
// quick bar, a function onQuickBarMessage(iCommand, iArgument) of the top window, if any.
function sendQuickBarMessage(iCommand, iArgument) {
    if (typeof top.onQuickBarMessage == 'function') top.onQuickBarMessage(iCommand, iArgument);
}

// Appended by the tree/toolbar part: resizable DIVs (scrollable trees, scroll areas) and the
// browser's tree zone.
// The DIV iId scrolls its content and is at least iMinW x iMinH pixels; its percentage size
// makes it follow its cell.
function Jdg_initResizableDiv(iId, iMinW, iMinH) {
    var div = document.getElementById(iId);
    if (!div) return;
    div.style.overflow = 'auto';
    div.style.minWidth = iMinW + 'px';
    div.style.minHeight = iMinH + 'px';
}

// The scroll areas of Scroller.js take the width of their cell, not of their content.
function Jdg_resizeDivs() {
    if (typeof Jdg_scrollers == 'undefined') return;
    for (var i = 0; i < Jdg_scrollers.length; i++) {
        var div = Jdg_scrollers[i];
        div.style.width = '1px';
        div.style.width = div.parentNode.clientWidth + 'px';
    }
}

// Folds away the tree zone of a CATBrowser page (the left column of its frameset BrowserFS).
function collapseTreeZone() {
    var fs = top.document.getElementsByName('BrowserFS')[0];
    if (fs) fs.cols = '0,*';
}

// WPS mode: a page opened as html/<Cmd>/<Doc>?WPS=1&ID=<id> posts back to that address (its
// form's action is the path alone), so the post is taken for that command window again.
Jdg_addEventHandler(window, 'load', function () {
    var form = document.forms['JdgForm'];
    if (form && /[?&]WPS=/.test(location.search)) form.action = location.href;
});
