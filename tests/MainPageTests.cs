/*
 * Drives the example application through a Client, as a browser would: a GET of /html renders the
 * Home page, and its form is posted back with the text field filled and the Copy button's hidden
 * input set to Activate. The helpers take the generated widget names and the form's action from
 * the rendered HTML, so the tests never hard-code them. Each test uses its own Client, and the
 * session that Client keeps holds the state from one request to the next.
 */
using System;
using System.Text.RegularExpressions;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using Xunit;

// Open the application (GET /html), act in it (POST the form), the page is rendered again.
public class MainPageTests
{
    // The value of the first group of iPattern in iPage; fails when it is not there.
    private static string find(string iPage, string iPattern)
    {
        // Only the first match counts, and the result is its first capture group.
        Match m = Regex.Match(iPage, iPattern);
        Assert.True(m.Success, "not in the page: " + iPattern);
        return m.Groups[1].Value;
    }

    /// <summary>
    /// The lazy group and the trailing \s* trim the label's text. A render comment marks where the
    /// label starts.
    /// </summary>
    private static string label(string iPage) { return find(iPage, @"\(CATLabel\) -->\s*([^<]*?)\s*</td>"); }
    private static string field(string iPage) { return find(iPage, @"<input class='textfield' name=(JDGW_\w+_Text)"); }
    /// <summary>
    /// The name is read from the button's submitHidden call, and the hidden input of the same name
    /// carries the button's state.
    /// </summary>
    private static string button(string iPage) { return find(iPage, @"submitHidden\('(JDGW_\w+_Copy)','Activate','JdgForm'\)"); }
    private static string action(string iPage) { return find(iPage, @"<form name='JdgForm' method=""POST"" onSubmit='return false;' action='([^']*)'"); }

    [Fact]
    public void GetHtmlShowsHomeWithItsWidgets()
    {
        CATHttpResponse r = new Client().Get("/html");
        string page = r.text();
        Assert.Equal(200, r.status);
        Assert.StartsWith("text/html", r.headers["Content-Type"]);
        Assert.Contains("<title>Home</title>", page);
        Assert.Contains("<link rel='stylesheet' type='text/css' href='/css/Classic'>", page);
        Assert.Matches(@"<script type=""text/javascript"" src='/file/resources/jscript/CATJDialog.js\?[^']*'></script>", page);
        Assert.Contains("onLoad='onLoadJdgForm();'", page);
        Assert.Contains("<input Name='JdgFrame' Type=Hidden Value='top'>", page);
        Assert.Equal("Type&nbsp;a&nbsp;text&nbsp;and&nbsp;press&nbsp;Copy", label(page));
        // The button's input starts at NotActivated, and only a post of Activate runs the button.
        Assert.Contains("<input Name='" + button(page) + "' Type=Hidden Value='NotActivated'>", page);
        Assert.Matches(@"<input type=image [^>]*src='/draw\?Args=Classic/SIButton/\d+/\d+/4E6F726D616C/436F7079'", page);
        Assert.Contains("onKeyDown=\"return activateButtonOnReturn(event, '" + button(page) + "', 'JdgForm');\"", page);
        Assert.Contains("name=" + field(page) + " ", page);
    }

    [Fact]
    public void ActivatedButtonCopiesTheTextIntoTheLabel()
    {
        Client c = new Client();
        string page = c.Get("/html").text();
        // Non-ASCII text travels as UTF-8 bytes and is decoded again by translateMessage.
        string next = c.Post(action(page), "JdgFrame", "top", field(page), "Grüße <b>", button(page), "Activate").text();
        // In the label, spaces become &nbsp; and angle brackets become entities. The field's value
        // at the next line keeps a plain space.
        Assert.Equal("Grüße&nbsp;&lt;b&gt;", label(next));
        Assert.Contains("value=\"Grüße &lt;b&gt;\"", next);
        // The state lives on: a plain GET of the command's address shows it again.
        Assert.Equal("Grüße&nbsp;&lt;b&gt;", label(c.Get("/html/Home").text()));
    }

    [Fact]
    public void ReInitStartsANewSessionManager()
    {
        Client c = new Client();
        string page = c.Get("/html").text();
        c.Post(action(page), "JdgFrame", "top", field(page), "before", button(page), "Activate");
        // Read after the post, so the manager has already served an action.
        CATSessionManager first = CATSessionManager.getSessionManager(c.Session);
        Assert.NotNull(first);
        string again = c.Get("/html?ReInit=1").text();
        // The session's manager is a different object after the ReInit request.
        Assert.NotSame(first, CATSessionManager.getSessionManager(c.Session));
        Assert.Equal("Type&nbsp;a&nbsp;text&nbsp;and&nbsp;press&nbsp;Copy", label(again));
    }

    [Fact]
    public void FailureInsideProcessRequestAnswersTheErrorPage()
    {
        // Registers a command whose start always throws. The message holds angle brackets to check
        // that the error page escapes them.
        CATDocumentManager.registerCommand("MainPageFailing", (dm, doc) => { throw new InvalidOperationException("the command <could> not start"); });
        Client c = new Client();
        CATHttpResponse r = c.Get("/html/MainPageFailing");
        string page = r.text();
        // A failure still answers 200, with the error page instead of the form.
        Assert.Equal(200, r.status);
        Assert.Contains("<title>System Error</title>", page);
        Assert.Contains("the command &lt;could&gt; not start", page);
        Assert.Contains("InvalidOperationException", page);
        Assert.DoesNotContain("<form name='JdgForm'", page);
        // The session survives: the next request renders normally.
        Assert.Contains("(CATLabel)", c.Get("/html/Home").text());
    }
}
