using System;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using com.quavanex.catjdialog;

// Through the example's "Tree" command: the tree page, the tree servlet, the menu servlet
// and the toolbar.
public class TreeMenuTests
{
    const string Folders = "JDGW_Win1_Tree_Content_Folders", Parts = "JDGW_Win1_Tree_Content_Parts", Tools = "JDGW_Win1_Tree_Content_Tools";

    static string Hex(string s) { return Convert.ToHexString(Encoding.UTF8.GetBytes(s)); }
    static string KeyPath(params string[] keys) { return string.Join("/", Array.ConvertAll(keys, Hex)); }

    static Client Open()
    {
        Client c = new Client();
        Assert.Contains("JdgTree_makeTree", c.Get("/html/Tree").text());
        return c;
    }

    static string Tree(Client c, string root, string action, string rest)
    {
        return c.Get("/tree?JdgFrame=top&JdgForm=JdgForm&Root=" + root + "&Action=" + action + rest).text();
    }

    static string Menu(Client c, string item, string rest)
    {
        return c.Get("/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + Folders + "&ItemID=" + item + rest).text();
    }

    static string Label(string page)
    {
        return Regex.Match(page, @"\(CATLabel\) -->\s*([^<\r\n]*)").Groups[1].Value.Trim().Replace("&nbsp;", " ");
    }

    // The page builds each tree from its model: labels, icons, modes and selection flags.
    [Fact]
    public void PageBuildsTheTreesFromTheirModels()
    {
        string page = new Client().Get("/html/Tree").text();
        Assert.Contains("resources/jscript/Tree.js", page);
        Assert.Contains("resources/jscript/Menu.js", page);
        Assert.Contains("var treeServletURI='/tree';", page);
        Assert.Contains("Name='" + Folders + "&amp;Selection' Type=Hidden Value=''", page);
        // key-path mode, single selection, a menu and a selection callback; the root is open
        Assert.Contains("var treeArray = [2,\"" + Hex("Home") + "\",\"Home\",\"Folder.gif\",[[1,\"" + Hex("Documents") + "\",\"Documents\",\"Folder.gif\"]", page);
        Assert.Contains("[0,\"" + Hex("Notes.txt") + "\",\"Notes.txt\",\"Document.gif\"]", page);
        Assert.Contains("JdgTree_makeTree(treeArray, \"" + Folders + "\", true, false, true, true, true, 'JdgForm');", page);
        // key mode, multiple selection, hidden root (shown open), no menu, no callback
        Assert.Contains("[2,\"" + Hex("Parts") + "\",\"Parts\",null,[[1,\"" + Hex("Engine") + "\",\"Engine\",null]", page);
        Assert.Contains("JdgTree_makeTree(treeArray, \"" + Parts + "\", false, true, false, false, false, 'JdgForm');", page);
    }

    // Expand answers the node's children; the expansion state is the model's; collapse closes it.
    [Fact]
    public void TreeServletExpandsAndCollapses()
    {
        Client c = Open();
        string answer = Tree(c, Folders, "Expand", "&Node=" + KeyPath("Home", "Documents"));
        Assert.Contains("var treeArray = [2,\"" + Hex("Documents") + "\",\"Documents\",\"Folder.gif\",[[0,\"" + Hex("Archive") + "\",\"Archive\",\"Folder.gif\"], [0,\"" + Hex("Letter.txt") + "\"", answer);
        Assert.Contains("top.JdgTree_refreshNode(\"" + KeyPath("Home", "Documents") + "\", treeArray, \"" + Folders + "\", true, true, true);", answer);
        Assert.Contains("[2,\"" + Hex("Documents") + "\"", c.Get("/html/Tree").text());

        Tree(c, Folders, "Collapse", "&Node=" + KeyPath("Home", "Documents"));
        Assert.Contains("[1,\"" + Hex("Documents") + "\"", c.Get("/html/Tree").text());

        // key mode: the node is named by its key alone
        answer = Tree(c, Parts, "Expand", "&Node=" + Hex("Engine"));
        Assert.Contains("[2,\"" + Hex("Engine") + "\",\"Engine\",null,[[0,\"" + Hex("Piston") + "\",\"Piston\",null], [0,\"" + Hex("Valve") + "\",\"Valve\",null]]]", answer);
        Assert.Contains("top.JdgTree_refreshNode(\"" + Hex("Engine") + "\", treeArray, \"" + Parts + "\", false, false, true);", answer);
    }

    // Select runs the selection callback; its label change reloads the page. An unchanged
    // selection (as every later post of the page carries it) runs no callback.
    [Fact]
    public void TreeServletSelectRunsTheSelectionCallbackOnChangeOnly()
    {
        Client c = Open();
        string answer = Tree(c, Folders, "Select", "&Sel=" + KeyPath("Home", "Notes.txt"));
        Assert.Contains("Jdg_refreshFrame(top", answer);
        string page = c.Get("/html/Tree").text();
        Assert.Equal("Selected: Home/Notes.txt", Label(page));
        Assert.Contains("Name='" + Folders + "&amp;Selection' Type=Hidden Value='" + KeyPath("Home", "Notes.txt") + "'", page);

        Assert.Equal("Toolbar: New", Label(c.Post("/html/Tree", "JdgFrame", "top", Tools, "New").text()));
        Assert.Equal("Toolbar: New", Label(c.Post("/html/Tree", "JdgFrame", "top", Folders + "&Selection", KeyPath("Home", "Notes.txt")).text()));
        Assert.Equal("Selected: Home/Pictures", Label(c.Post("/html/Tree", "JdgFrame", "top", Folders + "&Selection", KeyPath("Home", "Pictures")).text()));
    }

    // The selection posted with the page reaches the model (multiple selection, key mode).
    [Fact]
    public void PageSelectionReachesTheModel()
    {
        Client c = Open();
        string page = c.Post("/html/Tree", "JdgFrame", "top", Parts + "&Selection", Hex("Piston") + ";" + Hex("Seat"), Tools, "Show").text();
        Assert.Equal("Parts: Piston, Seat", Label(page));
        Assert.Contains("Name='" + Parts + "&amp;Selection' Type=Hidden Value='" + Hex("Piston") + ";" + Hex("Seat") + "'", page);
    }

    // Changes made by the application come back as scripts: the selection (onNewSelection),
    // one node (onNodeRefresh), the whole content (onContentChanged reloads the page).
    [Fact]
    public void MenuCommandsComeBackAsRefreshScripts()
    {
        Client c = Open();
        string answer = Menu(c, KeyPath("Home", "Documents"), "&Command=SelectParent");
        Assert.Contains("top.JdgTree_setSelection('JdgForm','" + Folders + "','" + Hex("Home") + "',true);", answer);
        Assert.DoesNotContain("Jdg_refreshFrame", answer);

        answer = Menu(c, KeyPath("Home", "Pictures"), "&Command=NewFolder");
        Assert.Contains("top.JdgTree_refreshNode(\"" + KeyPath("Home", "Pictures") + "\", treeArray", answer);
        Assert.Contains("\"Folder 1\"", Tree(c, Folders, "Expand", "&Node=" + KeyPath("Home", "Pictures")));

        answer = Menu(c, KeyPath("Home"), "&Command=Reset");
        Assert.Contains("Jdg_refreshFrame(top", answer);
        Assert.DoesNotContain("Folder 1", Tree(c, Folders, "Expand", "&Node=" + KeyPath("Home", "Pictures")));
    }

    // Menu servlet without Command: the menu as a JS array (quoted items, separator, disabled
    // item) and raisePopUp; the posted selection is applied first.
    [Fact]
    public void MenuServletAnswersTheMenuArray()
    {
        Client c = Open();
        string answer = Menu(c, KeyPath("Home", "Documents"), "&x=10&y=20&Selection=" + KeyPath("Home", "Documents"));
        Assert.Contains("parent.popupExpandIcon = '/file/resources/graphic/Theme_Classic/PopupExpand.gif';", answer);
        Assert.Contains("var menuArray = [[1,'New folder',null,'NewFolder'],[1,'Select parent',null,'SelectParent'],0,[1,'Reset',null,'Reset'],[3,'Delete',null,'Delete']];", answer);
        Assert.Contains("parent.raisePopUp('" + Folders + "', 'JdgForm', '" + KeyPath("Home", "Documents") + "', menuArray, parent, 10, 20);", answer);
        Assert.Equal(-1, answer.IndexOf('\0'));
        Assert.Equal("Selected: Home/Documents", Label(c.Get("/html/Tree").text()));
    }

    // Toolbar: a click activates the item; the submenu is a popup whose items post like buttons;
    // the disabled item has no click; the checked item toggles.
    [Fact]
    public void ToolbarClickAndSubmenu()
    {
        Client c = new Client();
        string page = c.Get("/html/Tree").text();
        Assert.Contains("name='TOOL_New@" + Tools + "'", page);
        Assert.Contains("onClick=\"return submitHidden('" + Tools + "','New','JdgForm');\"", page);
        Assert.Contains("onClick=\"JdgToolbar_raisePopup(event, [[1,'Export',null,'Export',&quot;return submitHidden('" + Tools + "','Export','JdgForm');&quot;],[1,'Import',null,'Import',&quot;return submitHidden('" + Tools + "','Import','JdgForm');&quot;]])\"", page);
        Assert.Matches("name='TOOL_Print@" + Tools + "' src='[^']*/" + Hex("Disabled") + "/[^']*' title='Print'>", page);
        // A space follows the separator too: the last item ends where the toolbar's size does.
        string[] more = Regex.Match(page, "name='TOOL_More@" + Tools + "' src='[^']*Args=([^']*)'").Groups[1].Value.Split('/');
        Func<string, int> number = h => int.Parse(Encoding.UTF8.GetString(Convert.FromHexString(h)));
        Assert.Equal(number(more[8]), number(more[6]) + int.Parse(more[2]));

        Assert.Equal("Toolbar: Export", Label(c.Post("/html/Tree", "JdgFrame", "top", Tools, "Export").text()));
        Assert.Equal("Toolbar: Bold off", Label(c.Post("/html/Tree", "JdgFrame", "top", Tools, "Bold").text()));
        Assert.Equal("Toolbar: Bold on", Label(c.Post("/html/Tree", "JdgFrame", "top", Tools, "Bold").text()));
    }

    // Toolbar items are drawn by the draw servlet as icon (0), label (1) or label below (3).
    [Theory]
    [InlineData("0", true, false, "R")]
    [InlineData("1", false, true, "R")]
    [InlineData("3", true, true, "B")]
    public void ToolbarDrawnPerDisplayPolicy(string policy, bool icon, bool label, string position)
    {
        Client c = Open();
        c.Session.getEnv().setValue("CATDialogToolbarDisplayPolicy", policy);
        string page = c.Get("/html/Tree").text();
        string src = Regex.Match(page, "name='TOOL_New@" + Tools + "' src='([^']*)'").Groups[1].Value.Replace("&amp;", "&");
        string[] args = src.Substring(src.IndexOf("Args=") + 5).Split('/');
        Assert.Equal("TB", args[1]);
        Assert.Equal(icon ? Hex("Theme_Classic/DefaultToolbar.gif") : "null", args[11]);
        Assert.Equal(label ? Hex("New") : "null", args[12]);
        Assert.Equal(Hex(position), args[13]);
        var image = c.Get(src);
        Assert.Equal(200, image.status);
        Assert.Equal("image/png", image.headers["Content-Type"]);
    }

    // Inside a CATBrowser the toolbar is drawn browser-style (generator BTB): the checked item on
    // the highlight skin, the others on the button skin, each posting its item.
    [Fact]
    public void BrowserToolbarShowsTheCheckedItem()
    {
        CATDocumentManager.registerCommand("TreeBrowserToolbar", (iDocMgr, iDoc) =>
        {
            CATBrowser browser = new CATBrowser(iDocMgr, "Browser");
            CATMenuModel model = new CATMenuModel();
            model.addItem(null, "Back", "Back", "Theme_Classic/DefaultToolbar.gif");
            model.addItem(null, "Bold", "Bold", "Theme_Classic/DefaultToolbar.gif");
            model.setChecked("Bold", true);
            new CATToolbar(browser, "Toolbar").setModel(model);
            new CATToolbar(browser, "SystemToolbar").setModel(new CATMenuModel());
            browser.setTree(new CATTree(browser, "Nav"));
            return browser;
        });
        Client c = new Client();
        string frameset = c.Get("/html/TreeBrowserToolbar").text();
        string page = c.Get(Regex.Match(frameset, "NAME='Toolbar' src='([^']*)'").Groups[1].Value).text();
        string name = "JDGW_Win1_TreeBrowserToolbar_Toolbar";
        Assert.Contains("<img onClick=\"return submitHidden('" + name + "','Back','JdgForm');\" src='/draw?Args=Classic/BTB/60/42/" + Hex("Toolbar.Button") + "/", page);
        Match bold = Regex.Match(page, "submitHidden\\('" + name + "','Bold','JdgForm'\\);\" src='([^']*)'");
        Assert.Contains("/BTB/60/42/" + Hex("Toolbar.Highlight") + "/", bold.Groups[1].Value);
        var image = c.Get(bold.Groups[1].Value);
        Assert.Equal("image/png", image.headers["Content-Type"]);
    }

    // A harmless mistake: a key the model does not know answers an empty node, and the page goes on.
    [Fact]
    public void UnknownNodeKeyIsAnsweredEmpty()
    {
        Client c = Open();
        string answer = Tree(c, Parts, "Expand", "&Node=" + Hex("Nowhere"));
        Assert.Contains("var treeArray = null;", answer);
        Assert.Contains("JdgTree_makeTree(treeArray, \"" + Parts + "\"", c.Get("/html/Tree").text());
    }
}
