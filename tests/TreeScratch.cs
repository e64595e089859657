using System;
using Xunit;
using Xunit.Abstractions;
using com.quavanex.catjdialog;

public class TreeScratch
{
    private readonly ITestOutputHelper _out;
    public TreeScratch(ITestOutputHelper o) { _out = o; }
    [Fact]
    public void Scratch()
    {
        CATDocumentManager.registerCommand("TreeBrowserTest", (dm, doc) => {
            CATBrowser b = new CATBrowser(dm, "Browser");
            CATToolbar t = new CATToolbar(b, "Toolbar");
            CATMenuModel m = new CATMenuModel();
            m.addItem(null, "Back", "Back", "Theme_Classic/DefaultToolbar.gif");
            m.addItem(null, "Bold", "Bold", "Theme_Classic/DefaultToolbar.gif");
            m.setChecked("Bold", true);
            t.setModel(m);
            b.setURL("/file/resources/HTML/CATJDialogLogOut.html");
            return b;
        });
        Client c = new Client();
        var r = c.Get("/html/TreeBrowserTest");
        string t = r.text();
        _out.WriteLine(r.status + " " + t);
        var m2 = System.Text.RegularExpressions.Regex.Match(t, "name='Toolbar'[^>]*src='([^']*)'|src='([^']*)'[^>]*name='Toolbar'");
        string src = m2.Groups[1].Value + m2.Groups[2].Value;
        _out.WriteLine("SRC " + src);
        r = c.Get(src.Replace("&amp;", "&"));
        _out.WriteLine(r.status + " " + r.text());
    }
}
