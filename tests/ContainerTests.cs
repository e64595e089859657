using System;
using System.Text.RegularExpressions;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog.catjdghtml.impl;
using Xunit;

// The containers of example/ContainersCommand.cs through the html servlet: each shows its
// children, its own interactions reach the model, frames load their dialogs and the refresh
// scripts open or reload the windows and frames that changed.
public class ContainerTests
{
    private readonly Client _c = new Client();

    // The page of a command (GET /html/<iCommand>) and the widgets' name prefix "JDGW_<window>_".
    private string open(string iCommand, out string oPrefix)
    {
        string page = _c.Get("/html/" + iCommand).text();
        Match window = Regex.Match(page, "<!-- Render '/([A-Za-z0-9]+)' \\(CATDocumentManager\\)");
        Assert.True(window.Success);
        oPrefix = "JDGW_" + window.Groups[1].Value + "_";
        return page;
    }

    private string post(string iUri, params string[] iNameValues)
    {
        com.quavanex.catjsystem.CATHttpResponse r = _c.Post(iUri, iNameValues);
        Assert.Equal(200, r.status);
        return r.text();
    }

    // The src of the FRAME named iName.
    private static string frameSrc(string iPage, string iName)
    {
        Match m = Regex.Match(iPage, "<FRAME [^>]*NAME='" + iName + "' src='([^']*)'>");
        Assert.True(m.Success, "no frame " + iName);
        return m.Groups[1].Value;
    }

    // A document manager without a command says so; a dialog frame's toolbar posts
    // Toolbar/<item> to the application, Option/<cmd> stacks the options command.
    [Fact]
    public void NoActiveDocument_DialogFrameToolbarAndOptionReachTheModel()
    {
        Assert.Contains("No active document", _c.Get("/html/NoSuchCommand").text());
        CATDocumentManager.registerCommand("FrameToolbar", (dm, doc) =>
        {
            CATDialogFrame f = new CATDialogFrame(dm, "FrameToolbar");
            f.setTitle("Frame");
            CATMenuModel m = new CATMenuModel();
            m.addItem(null, "Save", "Save", "Theme_Classic/DefaultToolbar.gif");
            f.setToolbar(m);
            f.addCallback(f.getToolbarNotification(), new ToolbarListener(), "on", null);
            return f;
        });
        string w;
        string page = open("FrameToolbar", out w);
        Assert.Contains("submitHidden('" + w + "FrameToolbar','Toolbar/Save','JdgForm');", page);
        Assert.Contains("<title>Toolbar: Save</title>", post("/html/FrameToolbar", "JdgFrame", "top", w + "FrameToolbar", "Toolbar/Save"));
        Assert.Contains("<title>Options of Units</title>", post("/html/FrameToolbar", "JdgFrame", "top", w + "FrameToolbar", "Option/Units"));
    }

    private class ToolbarListener
    {
        public void on(CATDialog iSource, CATNotification iNotification, object iData)
        {
            ((CATDialogFrame)iSource).setTitle("Toolbar: " + ((CATItemNotification)iNotification).getItem());
        }
    }

    // The settings' CATJdgCmdDesc server gives a dialog frame its Help and Options links; Options
    // stacks the example's CATJadOptions, a packed dialog box, and its Close shows the frame again.
    [Fact]
    public void DialogFrameShowsTheServersLinksAndOptionsStackAPackedBox()
    {
        string w;
        string page = open("Wizard", out w);
        Assert.Contains("<A class=Link TARGET=HELP HREF='/page/Help'>Help</A>", page);
        Assert.Contains("<A class=Link HREF=# onClick=\"return submitHidden('" + w + "Wizard','Option/Example','JdgForm');\">Options</A>", page);
        Assert.DoesNotContain("PackedFrame", page);

        string buttons = w + "Wizard_Content_Steps_PrivateButtonArea_";
        post("/html/Wizard", "JdgFrame", "top", buttons + "Next", "Activate");
        page = post("/html/Wizard", "JdgFrame", "top", w + "Wizard_Content_Steps_Name_Field", "Spring pin", w + "Wizard", "Option/Example");
        Assert.Contains("<title>Options of Example</title>", page);
        Assert.Contains("<table class=PackedFrame border=0 cellpadding=0 cellspacing=0 width='100%' height='100%'><tr height='100%'><td width='100%' align=center valign=middle>", page);
        Assert.Contains("<table class=InsideFrame cellspacing=2 border=0 cellpadding=0><tr><td>", page);
        // The page is loaded again from the box's address, and the box's Close is posted there.
        string address = shownAddress(page);
        Assert.Equal("/html/CATJadOptions/Example", address);
        page = post(address, "JdgFrame", "top");
        Assert.DoesNotContain("Jdg_refreshFrame(null,'top'", page);
        page = post(address, "JdgFrame", "top", w + "CATJadOptions_ButtonArea_Close", "Activate");
        Assert.Equal("/html/Wizard", shownAddress(page));
        page = post("/html/Wizard", "JdgFrame", "top");
        Assert.Contains("<title>Wizard</title>", page);
        Assert.Contains("value=\"Spring pin\"", page);
    }

    // The address a page whose command changed loads itself from.
    private static string shownAddress(string iPage)
    {
        Match m = Regex.Match(iPage, "Jdg_refreshFrame\\(null,'top','([^']*)',false\\);");
        Assert.True(m.Success, "the page keeps its address");
        return m.Groups[1].Value;
    }

    [Fact]
    public void TabPageShowsSelectedPageAndTabSelectionShowsAnother()
    {
        string w;
        string page = open("Tabs", out w);
        string name = w + "Tabs_Content_Pages";
        Assert.Contains("<input Name='" + name + "' Type=Hidden Value='General'>", page);
        Assert.Contains("This&nbsp;is&nbsp;the&nbsp;page&nbsp;General.", page);
        Assert.DoesNotContain("page&nbsp;Permissions", page);
        // Unselected tabs post their name, the selected one posts nothing.
        Assert.Contains("name='TAB_Permissions@" + name + "'", page);
        Assert.Contains("onClick=\"return submitHidden('" + name + "','Permissions','JdgForm');\"", page);
        Assert.DoesNotMatch("submitHidden\\('" + name + "','General'", page);
        // The tabs sit in a scroll area; the top edge tile is as high as the tab strip.
        Assert.Contains("<div id='SCROLL@" + name + "'", page);
        Match top = Regex.Match(page, "height=(\\d+)><img class=JdgDynImg src='/draw\\?Args=Classic/Tab/\\d+/\\d+/4C54'></td><td [^>]*background='/draw\\?Args=Classic/Tab/10/(\\d+)/54'");
        Assert.True(top.Success);
        Assert.Equal(top.Groups[1].Value, top.Groups[2].Value);

        page = post("/html/Tabs", "JdgFrame", "top", name, "Permissions");
        Assert.Contains("Page&nbsp;shown:&nbsp;Permissions", page);
        Assert.Contains("This&nbsp;is&nbsp;the&nbsp;page&nbsp;Permissions.", page);
        Assert.Contains("<input Name='" + name + "' Type=Hidden Value='Permissions'>", page);
        // A tab that does not exist changes nothing.
        Assert.Contains("page&nbsp;Permissions.", post("/html/Tabs", "JdgFrame", "top", name, "Nothing"));
    }

    [Fact]
    public void WizardShowsTitleImageCurrentPageAndButtonsThatMoveAndFinish()
    {
        string w;
        string page = open("Wizard", out w);
        string buttons = w + "Wizard_Content_Steps_PrivateButtonArea_";
        Assert.Contains("<h1>Create a part</h1>", page);
        Assert.Contains("<img border=0 src=\"/file/resources/graphic/Globe.gif\">", page);
        // The first page is a user dialog, shown through its first child.
        Assert.Matches("Steps/Welcome' \\(CATUserDialog\\) -->\\s*<!-- Render '[^']*Steps/Welcome/Text' \\(CATFrame\\)", page);
        Assert.Contains("name='BUTTON@" + buttons + "Next'", page);

        page = post("/html/Wizard", "JdgFrame", "top", buttons + "Next", "Activate");
        Assert.Contains("Name&nbsp;of&nbsp;the&nbsp;part:", page);
        Assert.DoesNotContain("three&nbsp;steps", page);
        post("/html/Wizard", "JdgFrame", "top", w + "Wizard_Content_Steps_Name_Field", "Bolt", buttons + "Next", "Activate");
        page = post("/html/Wizard", "JdgFrame", "top", buttons + "Finish", "Activate");
        Assert.Contains("Part&nbsp;created:&nbsp;Bolt", page);
    }

    [Fact]
    public void WebPartFrameShowsBorderPiecesTitleImageAndContent()
    {
        string w;
        string page = open("WebPart", out w);
        foreach (string piece in new string[] { "4C54", "5452", "424C", "4252" }) // LT TR BL BR
            Assert.Matches("<img class=JdgDynImg src='/draw\\?Args=Classic/WPF/\\d+/\\d+/" + piece + "'", page);
        foreach (string edge in new string[] { "54", "4C", "52", "42" }) // T L R B
            Assert.Matches("background='/draw\\?Args=Classic/WPF/\\d+/\\d+/" + edge + "'", page);
        Match title = Regex.Match(page, "name='WPF@" + w + "WebPart_Content_News' src='(/draw\\?Args=Classic/OVWebPartFrame/[^']*/4E657773)'");
        Assert.True(title.Success);
        com.quavanex.catjsystem.CATHttpResponse image = _c.Get(title.Groups[1].Value);
        Assert.Equal(200, image.status);
        Assert.Equal(0x89, image.body[0]); // PNG
        Assert.Equal(new SkiaSharp.SKColor(0x7a, 0x96, 0xc2), SkiaSharp.SKBitmap.Decode(image.body).GetPixel(0, 0)); // skin WebPartFrame.Title
        Assert.Matches("<td class=WebPartContent[^>]*>\\s*<!-- Render '[^']*News/Inside'", page);
        // Without border only the content is written.
        Assert.Matches("Content/Plain' \\(CATWebPartFrame\\) -->\\s*<!-- Render '[^']*Plain/Inside'", page);

        page = post("/html/WebPart", "JdgFrame", "top", w + "WebPart_Content_News_Inside_Press", "Activate");
        Assert.Contains("Pressed&nbsp;in&nbsp;the&nbsp;web-part&nbsp;frame", page);
    }

    [Fact]
    public void WorkAreaFramesLoadTheirCommandsAndTheTransientAreaSplitsTheFrameset()
    {
        string w;
        string page = open("WorkArea", out w);
        Assert.Contains("<FRAMESET id='WorkAreaFS' rows='100%,0' framespacing=0 border=4 bordercolor='#808080'>", page);
        string persistent = frameSrc(page, "Persistent");
        Assert.Matches("^/html/nocache/\\d+\\?JdgFrame=top\\.Persistent$", persistent);
        Assert.EndsWith("?JdgFrame=top.Transient", frameSrc(page, "Transient"));

        string list = _c.Get(persistent).text();
        Assert.Contains("<body class=StdFrame", list);
        Assert.Contains("<input Name='JdgFrame' Type=Hidden Value='top.Persistent'>", list);
        Assert.Contains("Open&nbsp;a&nbsp;part&nbsp;in&nbsp;the&nbsp;lower&nbsp;area", list);
        // Half a spacing right of the first column, none right of the last one.
        Assert.Matches("style='padding-right:2;padding-top:2;'[^>]*>\\s*<!-- Render '[^']*Content/Bolt'", list);
        Assert.Matches("style='padding-left:2;padding-top:2;'[^>]*>\\s*<!-- Render '[^']*Content/Nut'", list);
        // Each area's page has the areas' script; the maximize/restore icon only while both show.
        Assert.Contains("/WorkArea.js?", list);
        Assert.Contains("WA_INDEX=1;\nWA_OTHER_NAME='Transient';", list);
        Assert.DoesNotContain("MAXMIN@", list);

        // A command starts in the transient area: the work area's window reloads, so the posting
        // frame is not rendered.
        string answer = post(persistent.Substring(0, persistent.IndexOf('?')), "JdgFrame", "top.Persistent", w + "WorkArea_Persistent_AreaList_Content_Bolt", "Activate");
        Assert.DoesNotContain("<!-- Render", answer);
        Assert.Contains("Jdg_refreshFrame(top,'top','/html/WorkArea',false);", answer);
        page = _c.Get("/html/WorkArea").text();
        Assert.Contains("rows='50%,50%' framespacing=4", page);
        string detail = _c.Get(frameSrc(page, "Transient")).text();
        Assert.Contains("Details&nbsp;of&nbsp;the&nbsp;part&nbsp;Bolt", detail);
        Assert.Contains("WA_INDEX=2;\nWA_OTHER_NAME='Persistent';", detail);
        string icon = "name='MAXMIN@" + w + "WorkArea' align=absmiddle src='/file/resources/graphic/Theme_Classic/PortletRestore.gif' style='cursor:hand;' onClick=\"wa_maximizeOrRestore('JdgForm', '" + w + "WorkArea', event);\" title='Maximize or restore'";
        Assert.Contains(icon, detail);
        Assert.Contains(icon, _c.Get(frameSrc(page, "Persistent")).text());

        // Closing it empties the transient area again.
        post("/html/nocache/1", "JdgFrame", "top.Transient", w + "WorkArea_Transient_AreaDetail_Content_Close", "Activate");
        Assert.Contains("rows='100%,0'", _c.Get("/html/WorkArea").text());
    }

    [Fact]
    public void BrowserFramesetsLoadTheirWidgetsAndAUrlChangeReloadsTheContentFrame()
    {
        string w;
        string page = open("Browser", out w);
        Assert.Contains("<FRAMESET NAME='ToolbarFS' cols='55,*'", page);
        Assert.Contains("<FRAMESET NAME='BrowserFS' cols='30%,*'", page);
        Assert.Contains("<FRAMESET rows='*,15%' framespacing=6>", page);
        foreach (string f in new string[] { "Toolbar", "SysTB", "Tree", "Ppty", "Content" })
            Assert.EndsWith("?JdgFrame=top." + f, frameSrc(page, f));
        Assert.Contains("The&nbsp;browser&#039;s&nbsp;content&nbsp;frame", _c.Get(frameSrc(page, "Content")).text().Replace("'", "&#039;"));
        Assert.Contains("<body class=Browser", _c.Get(frameSrc(page, "Tree")).text());
        Assert.Contains("Showing:&nbsp;Welcome", _c.Get(frameSrc(page, "Ppty")).text());

        // A script queued for the toolbar frame runs in it, named from the posting frame.
        CATHTMLSessionManager sm = (CATHTMLSessionManager)CATSessionManager.getSessionManager(_c.Session);
        sm.getJdgFrame("top.Toolbar").addLocalScript("hello(^this^);");
        string answer = post("/html/nocache/1", "JdgFrame", "top.Tree", w + "Browser_Nav_PageA", "Activate");
        Assert.Contains("Jdg_refreshFrame(top,'top.Content','/page/PageA',false);", answer);
        Assert.Matches("Jdg_refreshFrame\\(top,'top.Ppty','/html/nocache/\\d+\\?JdgFrame=top.Ppty',true\\);", answer);
        Assert.Contains("hello(top.frames['Toolbar']);", answer);
        // Another command, then a new browser: the Content frame showing a URL outlives the first.
        _c.Get("/html/Tabs");
        _c.Get("/html/Browser");
        answer = post("/html/nocache/1", "JdgFrame", "top.Tree", w + "Browser_Nav_PageB", "Activate");
        Assert.Contains("Jdg_refreshFrame(top,'top.Content','/page/PageB',false);", answer);

        // Back to the dialog: the content frame loads it again.
        answer = post("/html/nocache/1", "JdgFrame", "top.SysTB", w + "Browser_Toolbar", "Welcome");
        Assert.Matches("Jdg_refreshFrame\\(top,'top.Content','/html/nocache/\\d+\\?JdgFrame=top.Content',true\\);", answer);
    }

    [Fact]
    public void ViewersWriteTheirTableAndTheIframeScript()
    {
        string w;
        string page = open("Viewer", out w);
        Assert.Matches("<script type=\"text/javascript\" src='/file/resources/jscript/CATViewer.js[^']*'>", page);
        foreach (string v in new string[] { "Part", "Drawing", "Model" })
        {
            string name = w + "Viewer_Content_" + v;
            Assert.Contains("<table id='" + name + "'></table>", page);
            Assert.Matches("VIEWER_createIframe\\('" + name + "', '/\\w+\\?uuid=" + name + "'\\);", page);
            Assert.IsType<CATPosition>(_c.Session.getProperty(name + "CATRect"));
        }
        Assert.Matches("Content/Drawing' \\(CAT2DViewer\\)", page);
    }

    [Fact]
    public void PopupAndUrlWindowsOpenWithTheirSizeAndThePopupRefreshesItsOpener()
    {
        string w;
        open("Windows", out w);
        string answer = post("/html/Windows", "JdgFrame", "top", w + "Windows_Content_Open", "Activate");
        Match opened = Regex.Match(answer, "top\\.open\\('(/html/nocache/\\d+\\?JdgFrame=Note)','Note','width=480,height=320,resizable=yes,status=yes'\\);");
        Assert.True(opened.Success);

        string popup = _c.Get(opened.Groups[1].Value).text();
        Assert.Contains("<input Name='JdgFrame' Type=Hidden Value='Note'>", popup);
        Assert.Contains("Type&nbsp;a&nbsp;note", popup);
        answer = post("/html/nocache/1", "JdgFrame", "Note", "JDGW_Note_Note_Content_Text", "Hi", "JDGW_Note_Note_Content_Send", "Activate");
        Assert.Contains("Jdg_refreshFrame(top.opener,'top','/html/Windows',false);", answer);
        Assert.Contains("Note:&nbsp;Hi", _c.Get("/html/Windows").text());

        answer = post("/html/Windows", "JdgFrame", "top", w + "Windows_Content_URL", "Activate");
        Assert.Contains("top.open('/page/Hello','Page','width=500,height=300,resizable=yes,status=yes');", answer);
        // The window is open: a later page does not open it again.
        Assert.DoesNotContain("top.open(", post("/html/Windows", "JdgFrame", "top"));
    }

    // A frame whose root goes first in an event takes its child frame with it at the end of the
    // event; the child's own check then leaves it as it is.
    [Fact]
    public void FramesWhoseRootsGoInOneEventAreDestroyedOnce()
    {
        _c.Get("/html/Home");
        CATDialog window = CATSessionManager.getSessionManager(_c.Session).getDialog("/Win1");
        CATDialog parentRoot = new CATFrame(window, "ParentRoot"), childRoot = new CATFrame(window, "ChildRoot");
        CATJdgFrameImpl top = CATJdgFrameImpl.newMainWindow();
        CATJdgFrameImpl parent = CATJdgFrameImpl.newFrame(top, "Parent"), child = CATJdgFrameImpl.newFrame(parent, "Child");
        parent.setRoot(parentRoot);
        child.setRoot(childRoot);
        parentRoot.destroy();
        childRoot.destroy();
        com.quavanex.catjdialog.catjdghtml.CATPrivate.fireEndOfEventProcessing(_c.Session);
        Assert.Null(top.getChildren());
    }
}
