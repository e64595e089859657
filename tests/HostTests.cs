using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.catjdghtml;
using Xunit;

public class HostTests
{
    [Fact]
    public void FileServletServesResourcesAndNothingElse()
    {
        Client c = new Client();
        CATHttpResponse r = c.Get("/file/resources/graphic/blank.gif");
        Assert.Equal(200, r.status);
        Assert.Equal("image/gif", r.headers["Content-Type"]);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "resources", "graphic", "blank.gif")), r.body);
        Assert.Equal(404, c.Get("/file/resources/graphic/none.gif").status);
        Assert.Equal(404, c.Get("/file/../settings/CATSettings.txt").status);
        // The URI the pages use for scripts reaches the same servlet.
        Assert.Equal(200, c.Get(CATFileServletNoCache.getURI(c.Session, "resources/graphic/blank.gif")).status);
    }

    [Fact]
    public void BrowserTypeFromUserAgent()
    {
        CATBrowserProperties ie = CATBrowserProperties.get("Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)");
        Assert.Equal(CATBrowserProperties.BT_IENXX, ie.getType());
        Assert.Equal(6f, ie.getVersion());
        Assert.True(ie.isWindows());
        CATBrowserProperties ns = CATBrowserProperties.get("Mozilla/4.79 [en] (X11; U; Linux 2.4.2 i686)");
        Assert.Equal(2, ns.getType());
        Assert.True(ns.getVersion() < 6);
        Assert.Equal(5, CATBrowserProperties.get(new Client().UserAgent).getType());
        Assert.Equal(5, CATBrowserProperties.get("Mozilla/5.0 (X11; Linux x86_64; rv:128.0) Gecko/20100101 Firefox/128.0").getType());
    }

    [Fact]
    public void UnknownServletIs404()
    {
        Assert.Equal(404, new Client().Get("/nosuchservlet/x?y=1").status);
    }

    [Fact]
    public void KillAnswers304AndClosesTheSessionAfterTheDelayUnlessHtmlCameFirst()
    {
        Client c = new Client();
        c.Get("/file/resources/graphic/blank.gif");
        CATSession s = c.Session;
        CATHttpResponse r = c.Get("/kill/Classic/x");
        Assert.Equal(304, r.status);
        Assert.Empty(r.body);
        Assert.IsType<CATSessionCloseTimer>(s.getProperty("KillThread.KillFlag"));

        // A kill, then the page comes back (html request) before the delay: the session stays.
        new java.lang.Thread(new CATSessionCloseTimer(s, 300, "Classic", "x"), "t1").start();
        c.Get("/html");
        Assert.Null(s.getProperty("KillThread.KillFlag"));
        Thread.Sleep(600);
        Assert.True(s.isActive());
        Assert.Same(s, c.Session);

        // A kill and nothing after it: the session is closed, the next request gets a new one.
        new java.lang.Thread(new CATSessionCloseTimer(s, 50, "Classic", "x"), "t2").start();
        for (int i = 0; i < 100 && s.isActive(); i++) Thread.Sleep(20);
        Assert.False(s.isActive());
        Assert.Null(c.Session);
        c.Get("/file/resources/graphic/blank.gif");
        Assert.NotSame(s, c.Session);
    }

    [Fact]
    public void LogoutClosesTheSessionAndRedirectsToTheRestartURL()
    {
        Client c = new Client();
        c.Get("/file/resources/graphic/blank.gif");
        CATSession s = c.Session;
        string url = CATLogoutServlet.getUrlToLogoutServlet(s, false, null, "/html/Home/a b");
        CATHttpResponse r = c.Get(url);
        Assert.Equal(302, r.status);
        Assert.Equal("/html/Home/a b", r.headers["Location"]);
        Assert.False(s.isActive());
    }

    private class Uploader : CATIUploader
    {
        public string name;
        public byte[] content;
        public void upload(string iFileName, byte[] iContent) { name = iFileName; content = iContent; }
    }

    [Fact]
    public void UploadHandsTheMultipartFileToTheUploaderNamedInThePath()
    {
        Client c = new Client();
        c.Get("/file/resources/graphic/blank.gif");
        Uploader u = new Uploader();
        CATUploadServlet.registerUploader(c.Session, "a/b", u);
        byte[] data = { 0, 1, 13, 10, 45, 45, 255 };
        MemoryStream body = new MemoryStream();
        byte[] head = Encoding.UTF8.GetBytes("--XyZ\r\nContent-Disposition: form-data; name=\"f\"\r\n\r\nv\u00e9\r\n--XyZ\r\nContent-Disposition: form-data; name=\"file\"; filename=\"d.bin\"\r\nContent-Type: application/octet-stream\r\n\r\n");
        body.Write(head, 0, head.Length);
        body.Write(data, 0, data.Length);
        byte[] tail = Encoding.ASCII.GetBytes("\r\n--XyZ--\r\n");
        body.Write(tail, 0, tail.Length);
        Dictionary<string, string> h = new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=XyZ" } };
        CATHttpResponse r = c.Send("POST", "/upload2/ID/JdgForm/JdgFrame/main/uploader/a_b", h, body.ToArray());
        Assert.Equal(200, r.status);
        Assert.Equal("d.bin", u.name);
        Assert.Equal(data, u.content);
    }
}
