// JdgTableThumbnail.js: table thumbnails show a loading image until their own image has loaded.
function JdgTableThumbnail_LoadImg(id, url) {
    var img = new Image();
    img.onload = function () { document.getElementById(id).src = url; };
    img.src = url;
}
