using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog;
using Xunit;

// The table through the example command "Table": 25 parts, 8 rows a page, columns
// Name (10 characters, sortable), Kind (image), In stock (check), Details (action link).
// DataCaching runs on a host whose settings turn on CATHtmlDataCaching, which the back end then
// keeps for the whole process (read by every table and tree page): these tests run alone, after
// the others.
[CollectionDefinition("ProcessSetting", DisableParallelization = true)]
public class ProcessSetting { }

[Collection("ProcessSetting")]
public class TableTests
{
    private const string T = "JDGW_Win1_Table_Content_Parts";
    private Client _c = new Client();
    private string _page;

    private static readonly Lazy<CATServletHost> _cachingHost = new Lazy<CATServletHost>(() =>
    {
        Assert.NotNull(Client.Host); // the example's commands are registered
        CATEnvironment env = CATEnvironment.load(Path.Combine(AppContext.BaseDirectory, "settings", "CATSettings.txt"));
        env.setValue("CATHtmlDataCaching", "true");
        CATServletHost h = new CATServletHost(env);
        h.register("html", new CATHTMLServlet());
        return h;
    });

    private static string hex(string iKey) { return CATUtilities.encodeToHexString(iKey); }

    private string open()
    {
        _page = _c.Get("/html/Table/Doc").text();
        Assert.Contains("ID='" + T + "'", _page);
        return _page;
    }

    // Posts the page's form as the table's script does: the table's fields, "&Action" last set.
    private string post(params string[] iFields)
    {
        string[] form = new string[iFields.Length + 2];
        form[0] = "JdgFrame"; form[1] = "top";
        for (int i = 0; i < iFields.Length; i += 2)
        {
            form[i + 2] = iFields[i].StartsWith("Data&") ? iFields[i] : T + "&" + iFields[i];
            form[i + 3] = iFields[i + 1];
        }
        _page = _c.Post("/html/Table/Doc", form).text();
        Assert.Contains("ID='" + T + "'", _page);
        return _page;
    }

    private CATTable table() { return (CATTable)CATSessionManager.getSessionManager(_c.Session).getDialog("/Win1/Table/Content/Parts"); }
    private string roll() { return Regex.Match(_page, "Class=Roll[^>]*>([^<]*)<").Groups[1].Value; }
    private string[] rows() { return Array.ConvertAll(Regex.Matches(_page, "<TR ID='(5[0-9A-F]+)'").ToArray(), m => CATUtilities.decodeFromHexString(m.Groups[1].Value)); }
    private string[] headers() { return Array.ConvertAll(Regex.Matches(_page, "<TD class=TableHeader[^>]* ID='\\d+'[^>]*>(.*?)</TD>").ToArray(), m => Regex.Replace(m.Groups[1].Value, "<[^>]*>", "").Trim()); }
    private string row(int iIndex) { return Regex.Matches(_page, "<TR ID='5.*?</TR>", RegexOptions.Singleline)[iIndex].Value; }
    private string label(string iName) { return Regex.Match(_page, "Render '/Win1/Table/Content/" + iName + "' \\(CATLabel\\) -->\\s*([^<]*?)\\s*<").Groups[1].Value.Replace("&nbsp;", " "); }

    // Rows and columns from the model: header, images with tooltips, check boxes, truncated
    // text with its tooltip, links; Link/<col>-<hexKey> reaches the application.
    [Fact]
    public void RowsColumnsCellsAndLink()
    {
        open();
        Assert.Equal(new[] { "Name", "Kind", "In stock", "Details" }, headers());
        Assert.Equal(new[] { "P01", "P02", "P03", "P04", "P05", "P06", "P07", "P08" }, rows());
        Assert.Contains("title='Led part' style='margin-right:5px' SRC='/file/resources/graphic/GreenLed.gif'>Led", _page);
        Assert.Contains("JdgTableThumbnail_LoadImg('THUMB@", _page);
        Assert.Contains("graphic/Check.gif'>yes", _page);
        Assert.Contains("graphic/Uncheck.gif'>no", _page);
        Assert.Contains("initTooltip(this, \"Part P01 spare part\");' onMouseOut=\"stopTooltip(this);\"", _page);
        Assert.Contains(">Part P01 s...</TD>", _page);
        Assert.Contains("<A class=SortableHeader href=# name='SORT_0@" + T + "'", _page); // §6.14: the anchor keeps its name
        Assert.Contains("initTable('JdgForm','" + T + "',1,true,true,true,true);", _page);
        Assert.Contains("tableAction('" + T + "','Link/3-" + hex("P02") + "','JdgForm')", _page);
        post("Action", "Link/3-" + hex("P02"));
        Assert.Equal("Details of P02", label("Action"));
        Assert.Equal("P02", table().getActivatedLink()._key);
    }

    // Paging, sorting (the header shows the arrow and offers the other way), column shift.
    [Fact]
    public void PagingSortingAndShift()
    {
        open();
        Assert.Equal("1-8/25", roll());
        Assert.Contains("tableAction('" + T + "','Go/8','JdgForm');", _page);
        post("Action", "Go/8");
        Assert.Equal("9-16/25", roll());
        Assert.Equal("P09", rows()[0]);
        Assert.Contains("tableAction('" + T + "','Go/0','JdgForm');", _page);
        post("Action", "Sort/D/0");
        Assert.Equal("1-8/25", roll());
        Assert.Equal(new[] { "P25", "P24", "P23" }, rows()[0..3]);
        Assert.Contains("Theme_Classic/SortedDesc.gif", _page);
        Assert.Contains("'Sort/A/0'", _page);
        post("Action", "Sort/A/2");
        Assert.Contains("graphic/Uncheck.gif'>no", row(0));
        Assert.Contains("Theme_Classic/SortedAsc.gif", _page);
        post("Action", "Filter/0/P0");
        Assert.Equal("P0", table().getFilter(0));
        post("Action", "Custo");
        post("Action", "ShiftRight/0");
        Assert.Equal(new[] { "Kind", "Name", "In stock", "Details" }, headers());
        post("Action", "ShiftLeft/3");
        Assert.Equal(new[] { "Kind", "Name", "Details", "In stock" }, headers());
        post("Action", "Custo/CANCEL");
        Assert.Equal(new[] { "Name", "Kind", "In stock", "Details" }, headers());
    }

    // Row selection, single and multiple, and cell selection, to the application's
    // callbacks; the cell action.
    [Fact]
    public void SelectionAndCellAction()
    {
        open();
        post("Selection", hex("P03"), "ShiftSelectedID", hex("P03"));
        Assert.Equal("Selected: P03", label("Status"));
        Assert.Contains("Name='" + T + "&amp;ShiftSelectedID' Type=Hidden Value='" + hex("P03") + "'", _page);
        post("Selection", hex("P03") + ";" + hex("P05") + ";" + hex("P06"));
        Assert.Equal("Selected: P03, P05, P06", label("Status"));
        Assert.Contains("Value='" + hex("P03") + ";" + hex("P05") + ";" + hex("P06") + "'", _page);
        post("Action", "CellAction/2-" + hex("P03"));
        Assert.Equal("Cell action: P03 column 2", label("Action"));
        Assert.Contains("graphic/Check.gif'>yes", row(2));
        CATTable t = table();
        t.setSelectionMode(2);
        bool selected = false;
        t.addCallback(t.getCellSelectNotification(), new Listener(() => selected = true), "on", null);
        post("Selection", "1-" + hex("P04"));
        Assert.True(selected);
        Assert.Equal(new CATCellSelection(1, "P04"), t.getSelection());
        Assert.Contains("initTable('JdgForm','" + T + "',2,true,true,true,true);", _page);
        Assert.Contains("&amp;Selection' Type=Hidden Value='1-" + hex("P04") + "'", _page);
    }

    private class Listener
    {
        private Action _a;
        public Listener(Action iA) { _a = iA; }
        public void on(CATDialog iSource, CATNotification iNotification, object iData) { _a(); }
    }

    // Customisation: columns shown, widths, number of rows; OK saves, Cancel drops, Reset
    // goes back to the defaults; texts from the table catalog.
    [Fact]
    public void Customisation()
    {
        open();
        Assert.Contains("Choose the columns, their order and widths, and the number of rows\">Customize</A>", _page);
        post("Action", "Custo");
        Assert.Contains(">Customizing:</TD>", _page);
        Assert.Contains("name='CUSTO_OK@" + T + "'", _page);
        Assert.Contains("'Custo/RESET'", _page);
        Assert.Contains("name='" + T + "&NbRows' maxlength=3 size=3", _page);
        // §6.15: the width sentence "Width (%c %w)" ends, with its last character, inside its cell.
        Assert.Contains("name='" + T + "&ColWidth/0' maxlength=2 size=2 title=\"Width in characters (empty: free)\" onKeyDown=\"return checkNumber(event, 'JdgForm', '" + T + "', 'Custo/APPLY');\" value=\"10\">)</TD>", _page);
        post("ViewCol/1", "off", "NbRows", "5", "ColConstr/0", "min", "ColWidth/0", "12", "Action", "Custo/APPLY");
        Assert.Contains(">Customizing:</TD>", _page);
        Assert.Contains("value=\"5\"", _page);
        post("ViewCol/1", "off", "NbRows", "5", "ColConstr/0", "min", "ColWidth/0", "12", "Action", "Custo/OK");
        Assert.DoesNotContain(">Customizing:</TD>", _page);
        Assert.Equal(new[] { "Name", "In stock", "Details" }, headers());
        Assert.Equal(5, rows().Length);
        // §6.13: a minimum width is a pixel width (12 characters are more than 12 pixels).
        int px = int.Parse(Regex.Match(_page, "ID='0' width='100%'><TABLE border=0 cellpadding=0 cellspacing=0 height=0 width=(\\d+)>").Groups[1].Value);
        Assert.True(px > 12 * 4, px.ToString());
        Assert.Null(table()._internalGetPrefsRepo());
        open();
        Assert.Equal(5, rows().Length);
        post("Action", "Custo");
        post("NbRows", "3", "Action", "Custo/CANCEL");
        Assert.Equal(5, rows().Length);
        post("Action", "Custo");
        post("Action", "Custo/RESET");
        Assert.Equal(new[] { "Name", "Kind", "In stock", "Details" }, headers());
        Assert.Equal(8, rows().Length);
        Assert.Matches("ID='0' width=\\d+><A", _page);
    }

    // Table toolbar command; context menu through the menu servlet (getMenuContext → decodeCell).
    [Fact]
    public void ToolbarAndContextMenu()
    {
        open();
        Assert.Contains("onClick=\"tableAction('" + T + "','ToolbarCommand/Add','JdgForm');\"", _page);
        post("Action", "ToolbarCommand/Add");
        Assert.Equal("Toolbar: Add", label("Action"));
        Assert.Equal("1-8/26", roll());
        Assert.Contains("onContextMenu=\"return _tM(event)\"", _page);
        string menu = "/htmlmenu?JdgFrame=top&JdgForm=JdgForm&Widget=" + T + "&ItemID=1-" + hex("P04");
        string answer = _c.Get(menu + "&Selection=" + hex("P04") + "&x=10&y=20").text();
        Assert.Contains("parent.raisePopUp('" + T + "', 'JdgForm', '1-" + hex("P04") + "', menuArray, parent, 10, 20);", answer);
        Assert.Contains("Order", answer);
        Assert.Equal(new[] { "P04" }, table().getSelectedKeys());
        _c.Get(menu + "&Command=Discard");
        open();
        Assert.Equal("Menu: Discard on P04", label("Action"));
        Assert.Equal("Selected: P04", label("Status"));
    }

    // The export link, when the table is exportable.
    [Fact]
    public void ExportLink()
    {
        open();
        Assert.Contains("<A href='/reporting/export.csv?processor=com.quavanex.catjdialog.CATTableExport&dialog=/Win1/Table/Content/Parts&iswindows=false' TARGET='Export' title=\"Export the table to a CSV file\">Export</A>", _page);
        table().setExportable(false);
        open();
        Assert.DoesNotContain("/reporting/export", _page);
    }

    // With CATHtmlDataCaching the visible page goes into the form and comes back as the
    // table's model on the next post; any action but a selection drops it.
    [Fact]
    public void DataCaching()
    {
        _c = new Client(_cachingHost.Value);
        open();
        string state = WebUtility(Regex.Match(_page, "<input Name='Data&amp;" + T + "' Type=Hidden Value='([^']*)'>").Groups[1].Value);
        Assert.StartsWith("0;4;4;0;Name;T;0;-10;", state);
        Assert.Contains(";8;" + "P01;P02;", state);
        string forged = state.Replace("Part P02 spare part", "Cached");
        post("Data&" + T, forged, "Selection", hex("P02"));
        Assert.Contains(">Cached</TD>", _page);
        Assert.Equal("Selected: P02", label("Status"));
        post("Data&" + T, forged, "Action", "Go/8");
        Assert.DoesNotContain(">Cached</TD>", _page);
        Assert.Equal("P09", rows()[0]);
    }

    private static string WebUtility(string iHtml) { return System.Net.WebUtility.HtmlDecode(iHtml); }

    // A page number out of range shows the last page; a negative one the first.
    [Fact]
    public void PageOutOfRange()
    {
        open();
        post("Action", "Go/999");
        Assert.Equal("18-25/25", roll());
        Assert.Equal("P25", rows()[7]);
        post("Action", "Go/-4");
        Assert.Equal("1-8/25", roll());
    }
}
