/*
 * Builds the container demo commands: each static factory makes a fresh ContainersCommand, builds
 * its widgets, registers that instance's public methods as callbacks by name, and returns the root
 * dialog. The helpers frame, label and button share state through the instance: frame sets _dialog
 * and _result, which the callbacks read later, so frame has to run before any callback can fire.
 * The work area, the browser and the options box build their roots themselves. Some commands start
 * others: the work-area list starts the detail command, and the windows command starts the note,
 * passing the path of its own label as the note's document.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using GC = com.quavanex.catjdialog.GC;

// Commands, one per container: "Tabs" (a tab page), "Wizard" (a wizard whose first
// page is a user dialog), "WebPart" (web-part frames), "WorkArea" (a persistent and a transient
// command container), "Browser" (toolbars, tree, properties and a content frame showing a command
// or a URL), "Viewer" (the three viewers) and "Windows" (a popup command window and a URL window).
// What the user does shows in the label "Result" (or in the other frame or window).
public class ContainersCommand
{
    /// <summary>
    /// Label the callbacks write to; set by frame or by browser, and in the note command replaced
    /// by the main window's label.
    /// </summary>
    private CATLabel _result;
    private CATTextField _field;
    /// <summary>
    /// Root of the command; show casts it to CATBrowser, so show only works on the instance built
    /// by browser.
    /// </summary>
    private CATDialog _dialog;

    /// <summary>
    /// Adds a titled label in column 0 at row iY of iFrame; static because it touches no instance
    /// state.
    /// </summary>
    private static CATLabel label(CATFrame iFrame, string iName, string iTitle, int iY)
    {
        CATLabel l = new CATLabel(iFrame, iName);
        l.setTitle(iTitle);
        iFrame.setConstraints(l, new GC(0, iY, 2, 1, 1, 1));
        return l;
    }

    /// <summary>
    /// The callback is bound to this instance by the method name string, so iMethod must name a
    /// public method of this class taking (CATDialog, CATNotification, object); renaming a handler
    /// means changing the string too.
    /// </summary>
    private CATButton button(CATFrame iFrame, string iName, string iTitle, int iX, int iY, string iMethod)
    {
        CATButton b = new CATButton(iFrame, iName);
        b.setTitle(iTitle);
        iFrame.setConstraints(b, new GC(iX, iY, 1, 1, 1, 0));
        b.addCallback(b.getActivateNotification(), this, iMethod, null);
        return b;
    }

    // A dialog frame "iName" holding the frame "Content" whose first row is the label "Result".
    private CATFrame frame(CATDocumentManager iDocMgr, string iName, string iTitle, string iResult)
    {
        CATDialogFrame root = new CATDialogFrame(iDocMgr, iName);
        root.setTitle(iTitle);
        // The root is stored so the static factory can return it after building into the returned
        // content frame.
        _dialog = root;
        CATFrame content = new CATFrame(root, "Content");
        // Result always takes row 0, so whatever the caller places in the content frame starts at
        // row 1.
        _result = label(content, "Result", iResult, 0);
        return content;
    }

    public static CATDialog tabs(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Tabs", "Tab page", "Page shown: General");
        CATTabPage pages = new CATTabPage(content, "Pages");
        content.setConstraints(pages, new GC(0, 1, 2, 1, 0, 3));
        string[] titles = { "General", "Details", "Advanced settings", "Permissions", "History of changes", "Related documents", "Notes" };
        foreach (string t in titles)
        {
            // Frame names drop the spaces of the title, e.g. "Advanced settings" becomes
            // "Advancedsettings"; the tab shows the title itself.
            CATFrame page = new CATFrame(pages, t.Replace(" ", ""));
            page.setTitle(t);
            label(page, "Text", "This is the page " + t + ".", 0);
        }
        // onTab reads the selected tab's title back from the tab page, so choosing Details shows
        // "Page shown: Details".
        pages.addCallback(pages.getSelectionChangedNotification(), c, "onTab", null);
        return c._dialog;
    }

    public void onTab(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Page shown: " + ((CATTabPage)iSource).getTabTitle(((CATTabPage)iSource).getSelection()));
    }

    public static CATDialog wizard(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Wizard", "Wizard", "Not finished");
        CATWizard wiz = new CATWizard(content, "Steps");
        wiz.setTitle("Create a part");
        wiz.setImage("Globe.gif");
        content.setConstraints(wiz, new GC(0, 1, 2, 1, 0, 3));
        // The first page is a user dialog wrapping a frame, while the later pages are plain frames
        // of the wizard.
        CATFrame welcome = new CATFrame(new CATUserDialog(wiz, "Welcome"), "Text");
        label(welcome, "Text", "This wizard creates a part in three steps.", 0);
        CATFrame name = new CATFrame(wiz, "Name");
        label(name, "Text", "Name of the part:", 0);
        // Kept on the instance so onFinish can read the name typed on the second page.
        c._field = new CATTextField(name, "Field");
        name.setConstraints(c._field, new GC(0, 1, 1, 1, 1, 0));
        label(new CATFrame(wiz, "Done"), "Text", "Press Finish to create the part.", 0);
        // Opens on the page named by the user dialog above.
        wiz.setPosition("Welcome");
        wiz.addCallback(wiz.getFinishNotification(), c, "onFinish", null);
        return c._dialog;
    }

    public void onFinish(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Typing Bolt and pressing Finish shows "Part created: Bolt"; an empty field gives "Part
        // created: " with nothing after it.
        _result.setTitle("Part created: " + _field.getText());
    }

    public static CATDialog webPart(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "WebPart", "Web-part frames", "Nothing pressed");
        CATWebPartFrame news = new CATWebPartFrame(content, "News");
        news.setTitle("News");
        news.setStyle("Globe.gif");
        // The two web-part frames sit side by side in row 1, News in column 0 and Plain in column
        // 1.
        content.setConstraints(news, new GC(0, 1, 1, 1, 0, 3));
        CATFrame inside = new CATFrame(news, "Inside");
        label(inside, "Text", "A web-part frame: border pieces, a title image, this content.", 0);
        c.button(inside, "Press", "Press", 0, 1, "onPress");
        CATWebPartFrame plain = new CATWebPartFrame(content, "Plain");
        // Plain turns its border off, so it shows next to News without the border pieces.
        plain.setBorder(false);
        content.setConstraints(plain, new GC(1, 1, 1, 1, 0, 3));
        label(new CATFrame(plain, "Inside"), "Text", "Without border: the content alone.", 0);
        return c._dialog;
    }

    public void onPress(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Pressed in the web-part frame");
    }

    // The work area's areas run the commands "AreaList" (persistent) and "AreaDetail" (transient,
    // started by the list, the document is the part).
    public static CATDialog workArea(CATDocumentManager iDocMgr, string iDocument)
    {
        // No ContainersCommand instance here: the work area itself is the root, and the list
        // command starts in its persistent area with an empty document.
        CATWorkArea wa = new CATWorkArea(iDocMgr, "WorkArea");
        wa.getPersistentArea()._internalDoActivate(true, "AreaList", "");
        return wa;
    }

    public static CATDialog areaList(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "List", "Parts", "Open a part in the lower area");
        c.button(content, "Bolt", "Open bolt", 0, 1, "onOpenPart");
        c.button(content, "Nut", "Open nut", 1, 1, "onOpenPart");
        return c._dialog;
    }

    public void onOpenPart(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Climbs from the pressed button to its document manager and then to that manager's
        // parent; the cast holds only while the list runs inside a work area.
        CATWorkArea wa = (CATWorkArea)CATDocumentManager.getDocumentManager(iSource).getParent();
        // The button's name, "Bolt" or "Nut", becomes the detail's document, so areaDetail titles
        // itself e.g. "Part Bolt".
        wa.getTransientArea()._internalDoActivate(true, "AreaDetail", iSource.getName());
    }

    public static CATDialog areaDetail(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Detail", "Part " + iDocument, "Details of the part " + iDocument);
        c.button(content, "Close", "Close", 0, 1, "onClose");
        return c._dialog;
    }

    public void onClose(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Ends the command the pressed button belongs to; both the detail command and the options
        // box use this handler.
        CATDocumentManager.endCommand(iSource);
    }

    // The content frame shows the dialog "Welcome", or a page of the "page" servlet.
    public static CATDialog browser(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATBrowser b = new CATBrowser(iDocMgr, "Browser");
        // Set by hand because frame is not used here; show depends on this field holding the
        // browser.
        c._dialog = b;
        CATMenuModel tools = new CATMenuModel();
        tools.addItem(null, "Welcome", "Welcome", "Theme_Classic/Document.gif");
        tools.addItem(null, "PageA", "Page A", "Theme_Classic/Folder.gif");
        CATToolbar toolbar = new CATToolbar(b, "Toolbar");
        toolbar.setLayout(0);
        toolbar.setModel(tools);
        toolbar.addCallback(toolbar.getActivateNotification(), c, "onBrowserTool", null);
        CATMenuModel system = new CATMenuModel();
        system.addItem(null, "PageB", "Page B", "Theme_Classic/Folder.gif");
        CATToolbar sys = new CATToolbar(b, "SystemToolbar");
        sys.setModel(system);
        // Both toolbars share onBrowserTool, which passes the item name to show, so item names
        // must be "Welcome" or a page name.
        sys.addCallback(sys.getActivateNotification(), c, "onBrowserTool", null);
        CATFrame nav = new CATFrame(b, "Nav");
        label(nav, "Text", "Pages", 0);
        // Buttons carry the same names as the toolbar items, so onBrowserButton can hand the
        // button's name straight to show.
        c.button(nav, "PageA", "Page A", 0, 1, "onBrowserButton");
        c.button(nav, "PageB", "Page B", 0, 2, "onBrowserButton");
        c.button(nav, "Welcome", "Welcome", 0, 3, "onBrowserButton");
        b.setTree(nav);
        CATFrame props = new CATFrame(b, "Props");
        c._result = label(props, "Result", "Showing: Welcome", 0);
        b.setProperty(props);
        // This frame is looked up again by its name "Welcome" with getChild, both here and in
        // show.
        label(new CATFrame(b, "Welcome"), "Text", "The browser's content frame shows this dialog.", 0);
        b.setCommand(b.getChild("Welcome"));
        return b;
    }

    public void onBrowserTool(CATDialog iSource, CATNotification iNotification, object iData)
    {
        show(((CATItemNotification)iNotification).getItem());
    }

    public void onBrowserButton(CATDialog iSource, CATNotification iNotification, object iData)
    {
        show(iSource.getName());
    }

    private void show(string iItem)
    {
        CATBrowser b = (CATBrowser)_dialog;
        // Only "Welcome" brings back the built-in frame; any other name is loaded from the page
        // servlet, e.g. "PageA" loads "/page/PageA".
        if (iItem == "Welcome")
            b.setCommand(b.getChild("Welcome"));
        else
            b.setURL("/page/" + iItem);
        _result.setTitle("Showing: " + iItem);
    }

    public static CATDialog viewer(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Viewer", "Viewers", "Each viewer is an iframe on the outside viewer server");
        // The part and drawing viewers share row 1; the 3D viewer is placed in row 2.
        content.setConstraints(new CATViewer(content, "Part"), new GC(0, 1, 1, 1, 0, 3));
        content.setConstraints(new CAT2DViewer(content, "Drawing"), new GC(1, 1, 1, 1, 0, 3));
        content.setConstraints(new CAT3DViewer(content, "Model"), new GC(0, 2, 2, 1, 0, 3));
        return c._dialog;
    }

    // "Open window" opens the command "Note" in a popup window (its document is the path of the
    // label it writes back to), "Open URL" a page of the "page" servlet in a window of 500x300.
    public static CATDialog windows(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Windows", "Windows", "No note yet");
        c.button(content, "Open", "Open window", 0, 1, "onOpenWindow");
        c.button(content, "URL", "Open URL", 1, 1, "onOpenURL");
        return c._dialog;
    }

    public void onOpenWindow(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Opens a popup command window and starts "Note" in it, passing the path of this window's
        // Result label as the note's document so the note can find that label.
        CATSessionManager.getSessionManager(iSource.getSession()).newCommandWindow("Note", true)._internalDoActivate(true, "Note", _result.getPath());
    }

    public void onOpenURL(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Shows "/page/Hello", served by PageServlet, in a new window of 500 by 300.
        CATSessionManager.getSessionManager(iSource.getSession()).newURLWindow("Page", "/page/Hello", new CATSize(500, 300));
    }

    public static CATDialog note(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        CATFrame content = c.frame(iDocMgr, "Note", "Note", "Type a note for the main window");
        c._field = new CATTextField(content, "Text");
        content.setConstraints(c._field, new GC(0, 1, 1, 1, 1, 0));
        c.button(content, "Send", "Send", 1, 1, "onSend");
        // Replaces the note's own Result label with the dialog found at the path passed as
        // document. From then on onSend writes into the main window, and the note's own label
        // keeps its first text. The cast assumes the path names a label.
        c._result = (CATLabel)CATSessionManager.getSessionManager(iDocMgr.getSession()).getDialog(iDocument);
        return c._dialog;
    }

    public void onSend(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _result.setTitle("Note: " + _field.getText());
    }

    // "CATJadOptions", stacked by a dialog frame's Options link (its document is the server's
    // Option): a packed dialog box whose Close ends it, so the command below shows again.
    public static CATDialog options(CATDocumentManager iDocMgr, string iDocument)
    {
        ContainersCommand c = new ContainersCommand();
        // Built as its own dialog box instead of through frame, so _dialog and _result stay unset
        // and only onClose is wired.
        CATDialogBox box = new CATDialogBox(iDocMgr, "Options");
        box.setTitle("Options of " + iDocument);
        box.setPacked(true);
        label(new CATFrame(box, "Content"), "Text", "No option to set here yet.", 0);
        c.button(new CATFrame(box, "ButtonArea"), "Close", "Close", 0, 0, "onClose");
        return box;
    }

    // "/page/<name>": a small page, the content of URL windows and of the browser's content frame.
    public class PageServlet : CATServlet
    {
        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            // A null path becomes empty, and leading slashes are dropped before the rest is
            // HTML-encoded into the page, e.g. "/Hello" gives "Hello".
            string name = System.Net.WebUtility.HtmlEncode((iPath ?? "").TrimStart('/'));
            byte[] page = System.Text.Encoding.UTF8.GetBytes("<html><head><title>" + name + "</title></head><body><h2>Page " + name
                + "</h2><p>Served at " + DateTime.Now.ToString("HH:mm:ss") + ".</p></body></html>");
            iRequest.setContentType("text/html; charset=utf-8");
            // The length is the UTF-8 byte count, which is more than the string length when the
            // name holds non-ASCII characters.
            iRequest.setContentLength(page.Length);
            iRequest.getOutput().write(page, 0, page.Length);
        }
    }
}
