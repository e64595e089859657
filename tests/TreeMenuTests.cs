using System;
using System.Text;
using Xunit;
using Xunit.Abstractions;

public class TreeMenuTests
{
    private readonly ITestOutputHelper _out;
    public TreeMenuTests(ITestOutputHelper o) { _out = o; }
    const string Folders = "JDGW_Win1_Tree_Content_Folders", Parts = "JDGW_Win1_Tree_Content_Parts", Tools = "JDGW_Win1_Tree_Content_Tools";
    static string Hex(string s) { return Convert.ToHexString(Encoding.UTF8.GetBytes(s)); }
    static string Path(params string[] keys) { return string.Join("/", Array.ConvertAll(keys, Hex)); }

    [Fact]
    public void Scratch()
    {
        Client c = new Client();
        var r = c.Get("/html/Tree");
        r = c.Get("/tree?JdgFrame=top&JdgForm=JdgForm&Root=" + Folders + "&Action=Expand&Node=" + Path("Home", "Documents"));
        _out.WriteLine(r.status + " " + r.text());
        r = c.Get("/tree?JdgFrame=top&JdgForm=JdgForm&Root=" + Folders + "&Action=Select&Sel=" + Path("Home", "Documents"));
        _out.WriteLine(r.status + " " + r.text());
        r = c.Get("/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + Folders + "&ItemID=" + Path("Home", "Documents") + "&x=10&y=20");
        _out.WriteLine(r.status + " " + r.text());
        r = c.Get("/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + Folders + "&ItemID=" + Path("Home", "Documents") + "&Command=SelectParent");
        _out.WriteLine(r.status + " " + r.text());
        r = c.Get("/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + Folders + "&ItemID=" + Path("Home", "Documents") + "&Command=NewFolder");
        _out.WriteLine(r.status + " " + r.text());
        r = c.Get("/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + Folders + "&ItemID=" + Path("Home", "Documents") + "&Command=Reset");
        _out.WriteLine(r.status + " " + r.text());
    }
}
