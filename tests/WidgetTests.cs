using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// The simple widgets of the command "Widgets" (example/WidgetsCommand.cs), through the
// html servlet: each shows in the page, and what the browser posts reaches the model and the
// callback, whose effect (the label "Result") shows in the next page.
public class WidgetTests
{
    private readonly Client _c = new Client();
    private readonly string _page;
    private readonly string _w; // JDGW_<window>_Widgets_Content_

    public WidgetTests()
    {
        _page = _c.Get("/html/Widgets").text();
        _w = Regex.Match(_page, "JDGW_[A-Za-z0-9]+_Widgets_Content_").Value;
    }

    // Posts the form as the page's script would: the frame, then widget name (without the
    // prefix) and value pairs. Answers the next page.
    private string post(params string[] iNameValues)
    {
        List<string> f = new List<string> { "JdgFrame", "top" };
        for (int i = 0; i < iNameValues.Length; i += 2)
        {
            f.Add(_w + iNameValues[i]);
            f.Add(iNameValues[i + 1]);
        }
        com.quavanex.catjsystem.CATHttpResponse r = _c.Post("/html/Widgets", f.ToArray());
        Assert.Equal(200, r.status);
        return r.text();
    }

    // The title of the label "Result" in a page.
    private static string result(string iPage)
    {
        Match m = Regex.Match(iPage, "Content/Result' \\(CATLabel\\) -->\\s*<h3>(.*?)</h3>");
        Assert.True(m.Success, "no Result label");
        return m.Groups[1].Value.Replace("&nbsp;", " ");
    }

    [Fact]
    public void LabelAndLongTextShowEncodedTitleHeadingImageTooltip()
    {
        Assert.Contains("<h3>Nothing&nbsp;happened&nbsp;yet</h3>", _page);
        Assert.Contains("A&nbsp;label&nbsp;with&nbsp;&lt;markup&gt;&nbsp;&amp;&nbsp;an&nbsp;image", _page);
        Assert.Matches("<img [^>]*name='LBLIMG@" + _w + "Label' src='/file/resources/graphic/GreenLed.gif' title='The label&#039;s tooltip'>", _page);
        Assert.Contains("<table class=JdgDef cellspacing=0 cellpadding=0><tr><td>A long text wraps", _page);
    }

    [Fact]
    public void LinkWithCallbackPostsGoAndNavigates()
    {
        Assert.Contains("onClick=\"submitHidden('" + _w + "Link','GO','JdgForm');\"", _page);
        // Without a navigate callback the link is a plain label: no anchor, no hidden input.
        Assert.Matches("PlainLink' \\(CATLink\\) -->\\s*Shown&nbsp;as&nbsp;a&nbsp;label", _page);
        Assert.DoesNotContain(_w + "PlainLink'", _page);
        Assert.Equal("Nothing happened yet", result(post("Link", "")));
        Assert.Equal("Link clicked 1 time(s)", result(post("Link", "GO")));
    }

    [Fact]
    public void WebLinkHasTargetUrlAndGlobe()
    {
        Assert.Contains("<a class=Link target='_blank' name='" + _w + "WebLink' href='/html'>This application in a new window<img src='/file/resources/graphic/Globe.gif' hspace=4></a>", _page);
    }

    [Fact]
    public void LiveLabelFallsBackToTitleWithoutCollaborationServer()
    {
        Assert.Matches("LiveLabel' \\(CATLiveLabel\\) -->\\s*Ada&nbsp;Lovelace\\s*</td>", _page);
    }

    [Fact]
    public void TextFieldsAndDefaultButtonReachModel()
    {
        Assert.Contains("name=" + _w + "Number maxlength=8 size=8", _page);
        Assert.Contains("onKeyUp=\"postCheckFormat(event, this, '^[0-9]*$');\"", _page);
        Assert.Contains("fillFormattedField(\"JdgForm\", \"" + _w + "Number\", \"\", \"^[0-9]*$\");", _page);
        Assert.Contains("name='REGEXP@" + _w + "Number'", _page);
        Assert.Contains("<textarea class='textfield' name=" + _w + "Notes cols=20 rows=3", _page);
        Assert.Matches("name=" + _w + "Password [^>]*type=password", _page);
        Assert.Contains("activateButtonOnReturn(event, '" + _w + "Copy', 'JdgForm')", _page);
        string next = post("Number", "123", "Notes", "two\r\nlines", "Password", "secret", "Copy", "Activate");
        Assert.Equal("Number 123, notes of 10 characters, password of 6, remember me off", result(next));
        // The typed text comes back through fillFormattedField (formatted) or the value.
        Assert.Contains("fillFormattedField(\"JdgForm\", \"" + _w + "Number\", \"123\",", next);
    }

    [Fact]
    public void ButtonImagesNormalHighlightAndDisabled()
    {
        Match b = Regex.Match(_page, "<input type=image [^>]*name='BUTTON@" + _w + "Copy' src='(/draw[^']*)'[^>]*>");
        Assert.True(b.Success);
        Assert.Contains("/486967686C69676874/", b.Value); // "Highlight" on mouse-over
        Assert.Equal(200, _c.Get(b.Groups[1].Value).status);
        Match m = Regex.Match(_page, "<img [^>]*name='BUTTON@" + _w + "Off'[^>]*>");
        Assert.True(m.Success);
        Assert.Contains("/SIButton/", m.Value);
        Assert.Contains("/44697361626C6564/", m.Value); // "Disabled" state
        Assert.DoesNotContain("onClick", m.Value);
        Assert.DoesNotContain("name='" + _w + "Off'", _page); // no hidden input
    }

    [Fact]
    public void DateEditorValueReachesModelAndRefillsField()
    {
        Assert.Contains("postCheckDateFormat(event, this)", _page);
        Assert.Contains("fillDateField('JdgForm', '" + _w + "Date', null);", _page);
        Assert.Contains("onClick=\"editDate(event,'JdgForm','" + _w + "Date')\"", _page);
        Assert.Contains("var CalDateFormat = \"dd/MM/yyyy\";", _page);
        Assert.Contains("var MonthNames = [\"January\"", _page);
        Assert.Contains("title=\"Enter&nbsp;a&nbsp;date&nbsp;as&nbsp;dd/MM/yyyy\"", _page);
        Assert.Contains("/jscript/Calendar.js", _page);
        Assert.Contains("/jscript/PopupWindow.js", _page);
        string next = post("Date", "5/3/2024");
        Assert.Equal("Date 5 3 2024", result(next));
        Assert.Contains("fillDateField('JdgForm', '" + _w + "Date', '5/3/2024', 5, 2, 2024);", next);
    }

    [Fact]
    public void RadioGroupPostsAtOnceAndSetsState()
    {
        Assert.Contains("onClick=\"updateCheck(this, '" + _w + "Small', 'JdgForm');sendData('JdgForm');\"", _page);
        Assert.Contains("name='RADIO@" + _w + "Medium' checked", _page);
        // Alone (no group, no callback): its state waits for the next post.
        Assert.Contains("onClick=\"updateCheck(this, '" + _w + "Remember', 'JdgForm');\">", _page);
        string next = post("Small", "on", "Medium", "", "Large", "");
        Assert.Equal("Size Small", result(next));
        Assert.Contains("name='RADIO@" + _w + "Small' checked", next);
        Assert.DoesNotContain("name='RADIO@" + _w + "Medium' checked", next);
        next = post("Remember", "on", "Copy", "Activate");
        Assert.EndsWith("remember me on", result(next));
    }

    [Fact]
    public void GeneratedImageLinksToServletAndChanges()
    {
        Assert.Contains("<A Target=_new HREF='/widgetimage/red'><IMG ALT='A generated image' Border=0 Width=96 Height=32 SRC='/widgetimage/red'></A>", _page);
        string next = post("NextColour", "Activate");
        Assert.Equal("Image green", result(next));
        Assert.Contains("SRC='/widgetimage/green'", next);
    }

    // Titles are text, not markup: the window's title, a radio button's, a generated image's ALT.
    [Fact]
    public void TitlesWithMarkupCharactersShowAsText()
    {
        com.quavanex.catjdialog.CATSessionManager sm = com.quavanex.catjdialog.CATSessionManager.getSessionManager(_c.Session);
        string path = "/" + _w.Split('_')[1] + "/Widgets";
        sm.getDialog(path).setTitle("Nuts & <bolts>");
        sm.getDialog(path + "/Content/Small").setTitle("Small <S>");
        sm.getDialog(path + "/Content/Image").setTitle("Bob's image");
        string next = post();
        Assert.Contains("<title>Nuts &amp; &lt;bolts&gt;</title>", next);
        Assert.Contains(">Small &lt;S&gt;", next);
        Assert.Contains("<IMG ALT='Bob&#039;s image' Border=0", next);
    }

    [Fact]
    public void FocusWritesWindowFocusScript()
    {
        Assert.Matches("Focus' \\(CATFocus\\) -->\\s*<script type=\"text/javascript\">\\s*window.focus\\(\\);\\s*</script>", _page);
    }

    // Harmless mistakes the code checks: the untouched button value "NotActivated" activates
    // nothing, and a date that does not exist keeps the typed text with no date (KO icon).
    [Fact]
    public void NotActivatedAndWrongDateChangeNothing()
    {
        string next = post("Copy", "NotActivated", "Number", "12x", "Date", "31/02/2024");
        Assert.Equal("Nothing happened yet", result(next));
        Assert.Contains("fillDateField('JdgForm', '" + _w + "Date', '31/02/2024');", next);
        // The text that fails the expected format still reaches the model; only the LED tells.
        Assert.Contains("\"" + _w + "Number\", \"12x\", \"^[0-9]*$\"", next);
    }
}
