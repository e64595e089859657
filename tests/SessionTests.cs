using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjsystem.catjsyenv;
using Xunit;

// Async refresh, upload, end of session, browser helpers, debug borders, WPS mode and the
// portlet helper, through the example's
// commands Async, Upload, Session and Helpers and its portal servlet.
public class SessionTests
{
    // The name of the form field of widget iName (the last part of its path) in iPage.
    private static string Field(string iPage, string iName)
    {
        Match m = Regex.Match(iPage, "name='?(JDGW_\\w+_" + iName + ")\\b", RegexOptions.IgnoreCase);
        Assert.True(m.Success, "no field " + iName);
        return m.Groups[1].Value;
    }

    // The text of the label iName.
    private static string Label(string iPage, string iName)
    {
        return Regex.Match(iPage, "Content/" + iName + "' \\(CATLabel\\) -->\\s*([^<\\n]*)").Groups[1].Value.Replace("&nbsp;", " ").Replace("&#039;", "'");
    }

    private static string Result(string iPage) { return Label(iPage, "Result"); }

    private static CATHttpResponse PostFile(Client iClient, string iUri, string iField, string iFileName, string iContent)
    {
        string body = "--XyZ\r\nContent-Disposition: form-data; name=\"" + iField + "\"; filename=\"" + iFileName
            + "\"\r\nContent-Type: text/plain\r\n\r\n" + iContent + "\r\n--XyZ--\r\n";
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "multipart/form-data; boundary=XyZ";
        return iClient.Send("POST", iUri, headers, Encoding.ASCII.GetBytes(body));
    }

    // The async refresh tests run on a host of their own, whose callback server (a class of its
    // own, so the shared host's server is not the one changed) has the settings they change.
    public class ShortPollServer : CATAsyncCallbackServer { }
    private static readonly CATEnvironment _pollEnv = CATEnvironment.load(Path.Combine(AppContext.BaseDirectory, "settings", "CATSettings.txt"));
    private static readonly Lazy<CATServletHost> _pollHost = new Lazy<CATServletHost>(() =>
    {
        Assert.NotNull(Client.Host); // the example's commands are registered
        _pollEnv.setValue("CATServer.CATAsyncCallback.Class", typeof(ShortPollServer).FullName);
        _pollEnv.setValue("CATServer.CATAsyncCallback.Interval", "3000");
        CATServletHost h = new CATServletHost(_pollEnv);
        h.register("html", new CATHTMLServlet());
        h.register("hcb", new CATHTMLCallbackServlet());
        return h;
    });

    [Fact]
    public void AnotherThreadsChangeReachesTheLatestPollThenThePage()
    {
        Client c = new Client(_pollHost.Value);
        string page = c.Get("/html/Async").text();
        string id = Regex.Match(page, "hcb\\?ID=(\\w+)'").Groups[1].Value;
        Assert.Equal("Win1", id); // the document manager's name, the listener's queue key
        Assert.Contains("getHiddenIframe(window, 'CB').location.replace(callbackRequestURL);", page);

        // Two polls: the older one, of a page the browser has left, ends as soon as the newer
        // one waits, and only the newer one takes the message.
        Func<Task<string>> start = () => Task.Factory.StartNew(() => c.Get("/hcb?ID=" + id).text(), TaskCreationOptions.LongRunning);
        Task<string>[] polls = { start(), start() };
        int left = Task.WaitAny(polls, 10000);
        Assert.Contains("window.location.reload(true);", polls[left].Result);
        Task<string> shown = polls[1 - left];
        Assert.Equal("Waiting for the other thread...", Result(c.Post("/html/Async", Field(page, "Change"), "Activate").text()));

        // Only a message ends a poll with sendData, and it must come within the poll's 3 s.
        Assert.True(shown.Wait(10000));
        Assert.Contains("parent.sendData();", shown.Result);
        Assert.StartsWith("Changed by another thread", Result(c.Post("/html/Async", "JdgFrame", "top").text()));
    }

    [Fact]
    public void PollWithoutMessageTimesOutAndReloads_Method2ReloadsThePage()
    {
        Client c = new Client(_pollHost.Value);
        c.Get("/html/Async");
        // No queue of that name gets a message: the poll ends with a reload at the interval.
        DateTime start = DateTime.UtcNow;
        string r = c.Get("/hcb?ID=NoSuchWindow").text();
        Assert.Contains("window.location.reload(true);", r);
        Assert.DoesNotContain("sendData", r);
        Assert.True(DateTime.UtcNow - start >= TimeSpan.FromMilliseconds(2900));

        _pollEnv.setValue("CATServer.CATAsyncCallback.Method", "2");
        try
        {
            string page = new Client(_pollHost.Value).Get("/html/Async").text();
            Assert.Contains("setTimeout(\"Jdg_smartReload()\",3000);", page);
            Assert.Contains("autoRefresh();", page);
            Assert.DoesNotContain("hcb?ID=", page);
        }
        finally { _pollEnv.setValue("CATServer.CATAsyncCallback.Method", "1"); }
    }

    [Fact]
    public void UploadFormAndFileInputHandTheFileToTheApplication()
    {
        Client c = new Client();
        string page = c.Get("/html/Upload").text();
        string action = Regex.Match(page, "<form name=UPLOAD ACTION='([^']*)' method=POST enctype=MULTIPART/FORM-DATA>").Groups[1].Value;
        Assert.Equal("/uploadhtml/ID/JdgForm/JdgFrame/top/uploader/_Win1_Upload_Content_Form", action);
        Assert.Contains("onClick=\"return submitUpload(['txt'],false);\"", page);

        CATHttpResponse r = PostFile(c, action, "file", "notes.txt", "first line");
        Assert.Equal(302, r.status);
        Assert.Equal("/html/Upload", r.headers["Location"]);
        Assert.Equal("Upload form: notes.txt (10 bytes): first line", Result(c.Get(r.headers["Location"]).text()));

        // The file input: the page declares the upload2 URI, its script posts the file there,
        // then the page's form gives the file's name.
        Assert.Contains("JDG_UPLOAD_URI='/upload2';", page);
        string file = Field(page, "File");
        Assert.Contains("<input type=FILE class='textfield' name='" + file + "' SIZE=35>", page);
        Assert.Equal(200, PostFile(c, "/upload2/uploader/_" + file.Substring(5), "file", "data.csv", "a;b").status);
        page = c.Post("/html/Upload", file, "data.csv").text();
        Assert.Equal("File input: data.csv (3 bytes): a;b", Result(page));
        Assert.Equal("data.csv", Label(page, "FileName"));
    }

    [Fact]
    public void MissingFileShowsItsErrorOnce_BadExtensionIsTheBrowsersCheck()
    {
        Client c = new Client();
        string page = c.Get("/html/Upload").text();
        Assert.Contains("<div id=\"ExtensionError\" style=\"visibility:hidden\"> <H2>Bad Extension</H2></div>", page);
        Assert.DoesNotContain("UploadError", page);
        CATHttpResponse r = PostFile(c, "/uploadhtml/ID/JdgForm/JdgFrame/top/uploader/_Win1_Upload_Content_Form", "file", "", "");
        page = c.Get(r.headers["Location"]).text();
        Assert.Contains("<div id=\"UploadError\"><H2>File Not Exist or Empty </H2></div>", page);
        Assert.Equal("Nothing happened yet", Result(page));
        Assert.DoesNotContain("UploadError", c.Get("/html/Upload").text());
    }

    [Fact]
    public void LogoutButtonReachesTheModelThenTheLogoutServlet()
    {
        Client c = new Client();
        string page = c.Get("/html/Session").text();
        string logout = Field(page, "Logout");
        Assert.Contains("onClick=\"STLogout(); return Jdg_logout('" + logout + "','JdgForm','/logout');\"", page);
        Assert.DoesNotContain("window.navigate", page);
        // What Jdg_logout posts first: the hidden input at Activate (NotActivated does nothing).
        Assert.Equal("Nothing happened yet", Result(c.Post("/html/Session", logout, "NotActivated").text()));
        Assert.Equal("Logout clicked", Result(c.Post("/html/Session", logout, "Activate").text()));
        CATSession s = c.Session;
        Assert.Contains("Session closed", c.Get("/logout").text());
        Assert.False(s.isActive());
    }

    [Fact]
    public void CloseOrRestartGoThroughLogout_EndedSessionShowsTheLogOutPage()
    {
        Client c = new Client();
        string page = c.Get("/html/Session").text();
        Assert.Contains("Jdg_redirect('/logout?Restart=%2Fhtml%2FSession',top);", c.Post("/html/Session", Field(page, "Restart"), "Activate").text());
        CATSession s = c.Session;
        CATHttpResponse r = c.Get("/logout?Restart=%2Fhtml%2FSession");
        Assert.Equal(302, r.status);
        Assert.Equal("/html/Session", r.headers["Location"]);
        Assert.False(s.isActive());
        // The restart URL opens a new session on the command.
        Assert.Equal("Nothing happened yet", Result(c.Get("/html/Session").text()));

        Assert.Contains("Jdg_redirect('/logout',top);", c.Post("/html/Session", Field(page, "Close"), "Activate").text());

        c = new Client();
        c.Get("/html/Session");
        string ended = c.Post("/html/Session", Field(page, "End"), "Activate").text();
        Assert.Contains("<h3>Session closed</h3>", ended);
        Assert.DoesNotContain("Render '", ended);
    }

    [Fact]
    public void TimeoutRedirectFromHtmlMenuAndTree_UnloadScriptCallsKill()
    {
        foreach (string uri in new string[] { "/html?JdgFrame=top&JDGW_Win1_Home_ButtonArea_Copy=Activate", "/htmlmenu?JdgFrame=top&Command=Reset", "/tree?JdgFrame=top&Root=JDGW_Win1_Tree_Content_Folders&Action=Expand&Node=486F6D65" })
        {
            string answer = new Client().Get(uri).text();
            Assert.Contains("Jdg_redirect('/logout',top);", answer);
            Assert.Contains("CATJDialog.js", answer);
            Assert.DoesNotContain("Render '", answer);
            Assert.DoesNotContain("JdgTree_refreshNode", answer);
        }

        string page = new Client().Get("/html/Helpers").text();
        Assert.Contains("var ctxMenuServletURI='/htmlmenu';", page);
        Assert.Contains("Theme_Classic/", page);
    }

    // Kill after unload: 304, and a timer that closes the session once its delay is over unless
    // an html request came first (timers of no delay, run here, stand for the kill's 60 s one).
    [Fact]
    public void KillClosesTheSessionAfterTheDelayUnlessHtmlCameFirst()
    {
        Client c = new Client();
        c.Get("/html");
        CATSession s = c.Session;
        CATHttpResponse r = c.Get("/kill/Classic/x");
        Assert.Equal(304, r.status);
        Assert.Empty(r.body);
        Assert.IsType<CATSessionCloseTimer>(s.getProperty("KillThread.KillFlag"));

        CATSessionCloseTimer kept = new CATSessionCloseTimer(s, 0, "Classic", "x");
        c.Get("/html");
        kept.run();
        Assert.True(s.isActive());
        Assert.Same(s, c.Session);

        new CATSessionCloseTimer(s, 0, "Classic", "x").run();
        Assert.False(s.isActive());
        Assert.Null(c.Session);
        c.Get("/html");
        Assert.NotSame(s, c.Session);
    }

    [Fact]
    public void BookmarkClipboardQuickBarFocusAndWaitCursor()
    {
        Client c = new Client();
        string page = c.Get("/html/Helpers").text();
        Assert.Contains("<input Name='ClipboardChecksum' Type=Hidden Value='0'>", page);
        Assert.Contains("setWaitingCursor(false);", page);

        string copied = c.Post("/html/Helpers", Field(page, "Text"), "abc", Field(page, "Copy"), "Activate").text();
        Assert.Contains("copyToClipboard('abc');", copied);
        Assert.Contains("Value='3.616263'", copied); // length, then the hex codes of a, b, c
        // The clipboard posted back is decoded as UTF-8, like the widgets' values.
        string back = c.Post("/html/Helpers", "JdgClipboard", "\u00e9t\u00e9", Field(page, "Clipboard"), "Activate").text();
        Assert.Equal("Clipboard: '\u00e9t\u00e9'", Result(back));
        Assert.Contains("Value='3.E974E9'", back);
        Assert.Contains("bookmark('/html/Helpers','Browser helpers');", c.Post("/html/Helpers", Field(page, "Bookmark"), "Activate").text());
        Assert.Contains("sendQuickBarMessage('Message','Hello from the server');", c.Post("/html/Helpers", Field(page, "QuickBar"), "Activate").text());
        Assert.DoesNotContain("sendQuickBarMessage", c.Post("/html/Helpers").text()); // sent once
    }

    [Fact]
    public void HtmlDebugOnGivesColouredBorders_AnyOtherValueDoesNot()
    {
        string page = new Client().Get("/html/Helpers?htmldebug=on").text();
        Assert.Matches("border=1 bgcolor='#[0-9a-f]{6}' bordercolor='#[0-9a-f]{6}'", page);
        Assert.DoesNotContain("bordercolor", new Client().Get("/html/Helpers?htmldebug=yes").text());
    }

    [Fact]
    public void WpsWaitsThenShowsTheCommandWindow_MissingIdTakesTheDefault()
    {
        Client c = new Client();
        string wait = c.Get("/html/Helpers?WPS=1&ID=P1&PageID=Page7").text();
        Assert.Contains("setTimeout(\"window.location.reload(true)\",1000);", wait);
        Assert.Single(Regex.Matches(wait, "</html>"));
        Assert.DoesNotContain("Render '", wait);

        string page = c.Get("/html/Helpers?WPS=1&ID=P1&PageID=Page7").text();
        Assert.Contains("<!-- Render '/P1/Helpers' (CATDialogFrame) -->", page);
        Assert.Contains("Counted 1 time(s)", Result(c.Get("/html/Helpers?WPS=1&ID=P1&" + Field(page, "Count") + "=Activate").text()));

        c = new Client();
        c.Get("/html/Helpers?WPS=1");
        Assert.Contains("<!-- Render '/Win1' (CATDocumentManager) -->", c.Get("/html/Helpers?WPS=1").text());
        page = c.Get("/html/Helpers?WPS=1").text();
        Assert.Contains("<!-- Render '/Win1' (CATDocumentManager) -->", page);
        Assert.DoesNotContain("Win2", page);
    }

    [Fact]
    public void PortalPageShowsOnePortletWhoseFormPostsBackToIt()
    {
        Client c = new Client();
        string page = c.Get("/portal").text();
        Assert.Contains("<img align=absmiddle style='margin-right: 5;' src='/file/resources/graphic/portlet_logo.gif'>Browser helpers</th>", page);
        Assert.Contains("<form name='Win1' method=\"POST\" onSubmit='return false;' action='/portal'", page);
        Assert.Contains("Jdg_addEventHandler(window, 'load', onLoadWin1);", page);
        Assert.Single(Regex.Matches(page, "<html>"));
        string count = Field(page, "Count");
        Assert.Contains("submitHidden('" + count + "','Activate','Win1')", page);
        Assert.Equal("Counted 1 time(s), text 'hi'", Result(c.Post("/portal", count, "Activate", Field(page, "Text"), "hi").text()));
        // The portlet's title is text, not markup.
        CATSessionManager.getSessionManager(c.Session).getDialog("/Win1/Helpers").setTitle("Nuts & <bolts>");
        Assert.Contains("portlet_logo.gif'>Nuts &amp; &lt;bolts&gt;</th>", c.Get("/portal").text());

        // A portlet ID that is not one: nothing is rendered.
        java.io.StringWriter w = new java.io.StringWriter();
        CATHTMLPortletHelper.render(c.Session, "NoSuchPortlet", w, "/portal", 10, 10);
        Assert.Equal("", w.ToString());
    }
}
