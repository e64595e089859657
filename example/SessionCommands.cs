using System;
using System.Text;
using System.Threading;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;

// Commands of the session: "Async", "Upload", "Session" and "Helpers" (also the portlet of
// PortalServlet). Each callback writes what happened into
// the label "Result", which the next page shows.
public class SessionCommands : ResultCommand
{
    private CATLabel _fileName;
    private CATTextField _text;
    private int _count;

    private SessionCommands(CATDocumentManager iDocMgr, string iName, string iTitle) : base(iDocMgr, iName, iTitle) { }

    private void button(string iName, string iTitle, string iCallback)
    {
        CATButton b = add("", new CATButton(_content, iName));
        b.setTitle(iTitle);
        if (iCallback != null) b.addCallback(b.getActivateNotification(), this, iCallback, null);
    }

    // ---- The label is refreshed when another thread changes it
    public static CATDialog createAsync(CATDocumentManager iDocMgr, string iDocument)
    {
        SessionCommands c = new SessionCommands(iDocMgr, "Async", "Asynchronous refresh");
        c._result.setAsyncRefreshable(true);
        c.button("Change", "Change in 1 s", "onChangeLater");
        return c._frame;
    }

    public void onChangeLater(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Waiting for the other thread...");
        new Thread(() =>
        {
            Thread.Sleep(1000);
            _result.setTitle("Changed by another thread at " + DateTime.Now.ToString("HH:mm:ss") + " (" + (++_count) + ")");
            _result.sendNotification(CATPrivate._asynchronousRefresh);
        }) { IsBackground = true }.Start();
    }

    // ---- An upload form and a file input; their uploaders get each file's name and content
    public static CATDialog createUpload(CATDocumentManager iDocMgr, string iDocument)
    {
        SessionCommands c = new SessionCommands(iDocMgr, "Upload", "Upload a file");
        CATFileUploader file = c.add("File input", new CATFileUploader(c._content, "File"));
        file.addCallback(file.getFileNameChangedNotification(), c, "onFileName", null);
        CATUploadServlet.registerUploader(iDocMgr.getSession(), file.getPath(), new Uploader(c, "File input"));
        c._fileName = c.add("File input's name", new CATLabel(c._content, "FileName"));
        c.button("Send", "Send", null);
        // Last: the upload form closes the page's form, what follows it would post with it.
        CATUploadForm form = c.add("Upload form (.txt)", new CATUploadForm(c._content, "Form"));
        form.setTitle("Upload");
        form.setAcceptedExtensions(new string[] { "txt" });
        CATUploadServlet.registerUploader(iDocMgr.getSession(), form.getID(), new Uploader(c, "Upload form"));
        return c._frame;
    }

    public void onFileName(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _fileName.setTitle(((CATFileUploader)iSource).getFileName());
    }

    private class Uploader : CATIUploader
    {
        private SessionCommands _cmd;
        private string _what;
        public Uploader(SessionCommands iCmd, string iWhat) { _cmd = iCmd; _what = iWhat; }

        // The host gives the name one char per byte; both are UTF-8.
        public void upload(string iFileName, byte[] iContent)
        {
            string content = Encoding.UTF8.GetString(iContent);
            _cmd._result.setTitle(_what + ": " + Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(iFileName)) + " (" + iContent.Length + " bytes): "
                + (content.Length > 200 ? content.Substring(0, 200) + "..." : content));
        }
    }

    // ---- Logout button, close or restart asked by the application, session ended at once
    public static CATDialog createSession(CATDocumentManager iDocMgr, string iDocument)
    {
        SessionCommands c = new SessionCommands(iDocMgr, "Session", "End of session");
        CATLogoutButton logout = c.add("", new CATLogoutButton(c._content, "Logout"));
        logout.setTitle("Log out");
        logout.addCallback(logout.getActivateNotification(), c, "onLogout", null);
        c.button("Restart", "Restart", "onRestart");
        c.button("Close", "Close", "onClose");
        c.button("End", "End now", "onEnd");
        return c._frame;
    }

    public void onLogout(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Logout clicked");
        Console.WriteLine("Session " + _frame.getSession().getID() + ": logout clicked");
    }

    public void onRestart(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATSessionManager.getSessionManager(_frame.getSession()).requestRestart("Session", null);
    }

    public void onClose(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATSessionManager.getSessionManager(_frame.getSession()).requestClose();
    }

    // The session ends during this request: the page answered is the logout page (CATLogOutPage).
    public void onEnd(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _frame.getSession().close();
    }

    // ---- Clipboard, bookmark, quick-bar message, focus
    public static CATDialog createHelpers(CATDocumentManager iDocMgr, string iDocument)
    {
        SessionCommands c = new SessionCommands(iDocMgr, "Helpers", "Browser helpers");
        c._text = c.add("Text", new CATTextField(c._content, "Text"));
        c.button("Count", "Count", "onCount");
        c.button("Copy", "Copy the text", "onCopy");
        c.button("Clipboard", "Show clipboard", "onClipboard");
        c.button("Bookmark", "Bookmark", "onBookmark");
        c.button("QuickBar", "Quick bar", "onQuickBar");
        c.add("", new CATFocus(c._content, "Focus"));
        return c._frame;
    }

    public void onCount(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Counted " + (++_count) + " time(s), text '" + _text.getText() + "'");
    }

    public void onCopy(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATSessionManager.getSessionManager(_frame.getSession()).setClipboard(_text.getText());
        _result.setTitle("Copied '" + _text.getText() + "' to the clipboard");
    }

    // What the browser last sent back as its clipboard (JdgClipboard), else the text copied.
    public void onClipboard(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Clipboard: '" + CATSessionManager.getSessionManager(_frame.getSession()).getClipboard() + "'");
    }

    public void onBookmark(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATSessionManager.getSessionManager(_frame.getSession()).setBookmark(CATServletManager.getURI(_frame.getSession(), "html") + "/Helpers", "Browser helpers");
        _result.setTitle("Bookmark offered");
    }

    // Session property JDialog.QuickBarCommands: {command, argument} pairs for the quick bar.
    public void onQuickBar(CATDialog iSource, CATNotification iNotification, object iData)
    {
        java.util.Vector v = new java.util.Vector();
        v.addElement(new string[] { "Message", "Hello from the server" });
        _frame.getSession().setProperty("JDialog.QuickBarCommands", v);
        _result.setTitle("Quick-bar message sent");
    }
}
