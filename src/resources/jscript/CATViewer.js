// CATViewer.js: the browser side of CATViewer_html. The viewer itself is an outside server; its
// page is shown in an iframe put into the viewer's table.

// On load: fills the table iName with one cell holding an iframe on iURL.
function VIEWER_createIframe(iName, iURL) {
    var table = document.getElementById(iName);
    if (!table) return;
    var frame = document.createElement('iframe');
    frame.name = iName + '_Viewer';
    frame.src = iURL;
    frame.frameBorder = 0;
    frame.style.width = '100%';
    frame.style.height = '100%';
    table.style.width = '100%';
    table.style.height = '100%';
    table.insertRow(-1).insertCell(-1).appendChild(frame);
}
