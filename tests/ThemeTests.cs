/*
 * Tests the theme stylesheet and the generated images by sending requests through an in-process
 * Client to the host's /css and /draw paths. Stylesheet tests cut one rule out of the CSS text
 * with Rule and look for declarations in it. Image tests decode the response body with SkiaSharp
 * and check its content type, size and pixels. The user agent changes both outputs: the IE string
 * gets a Chroma filter, a hand cursor and JPEG images instead of PNG.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using Xunit;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;

// The theme stylesheet and generated images, through the host's dispatch.
public class ThemeTests
{
    private const string IE = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";

    /// <summary>
    /// Encodes the hex-encoded segments of a draw path, such as the skin state and the title.
    /// </summary>
    private static string Hex(string iText) { return CATUtilities.encodeToHexString(iText); }

    /// <summary>
    /// Expects the CSS to start with a newline so a rule on the first line matches too. Requiring
    /// the newline before the selector keeps ".JdgDefBody" from matching inside a longer selector
    /// that ends with it. The result runs from the selector through the first closing brace: with
    /// the match at 10 and "}" at 30, it is Substring(11, 20), which covers characters 11 to 30.
    /// </summary>
    private static string Rule(string iCss, string iSelector)
    {
        int start = iCss.IndexOf("\n" + iSelector + " {\n", StringComparison.Ordinal);
        Assert.True(start >= 0, "no rule " + iSelector);
        return iCss.Substring(start + 1, iCss.IndexOf("}", start, StringComparison.Ordinal) - start);
    }

    [Fact]
    public void StylesheetIsBuiltFromTheThemeValues()
    {
        CATHttpResponse r = new Client().Get("/css/Classic");
        Assert.Equal(200, r.status);
        Assert.StartsWith("text/css", r.headers["Content-Type"]);
        string css = "\n" + r.text();
        string body = Rule(css, ".JdgDefBody");
        Assert.Contains("background-color:#ece9d8;", body);   // flat skin "Background"
        Assert.Contains("color:#000000;", body);              // colour "Text"
        Assert.Contains("font-size:9pt;", body);              // font "Font"
        Assert.Contains("font-family: DejaVu Sans;", body);
        Assert.Contains("font-weight: bold;", Rule(css, "td.TableHeader"));
        Assert.Contains("margin:4 0 4 0;", Rule(css, "h2"));
        Assert.Contains("padding-left: 3 ;", Rule(css, "td.Table4Bis"));
        // Flat web-part border skin: the rule the web-part renderer's content cell uses.
        Assert.Contains("border-color: #7a96c2;", Rule(css, "td.WebPartContent"));
        Assert.Contains("url(/file/resources/graphic/Theme_Classic/Tree_V.gif)", Rule(css, "td.TreeV"));
    }

    [Fact]
    public void ProxySessionGetsProxiedResourceURLs()
    {
        Client c = new Client();
        Assert.Equal(200, c.Get("/css/Classic").status);
        // The response after these two properties are set puts the proxy URL in front of resource
        // URLs, with a psID segment naming the session.
        c.Session.setProperty("CATJDialogProxy.URL", "http://proxy.example/app");
        c.Session.setProperty("HTTP.Session", "S1");
        CATHttpResponse r = c.Get("/css/Classic");
        Assert.Equal(200, r.status);
        Assert.Contains("cursor: url(http://proxy.example/app/file/psID=S1/resources/graphic/slider.cur);", r.text());
    }

    [Fact]
    public void IEGetsChromaFilterAndHandCursor()
    {
        Client c = new Client();
        c.UserAgent = IE;
        string css = "\n" + c.Get("/css/Classic").text();
        Assert.Contains("Chroma(color=" + CATDrawServlet._transparentColor.getName() + ")", Rule(css, ".JdgDynImg"));
        Assert.Contains("cursor: hand;", Rule(css, "td.TreeNode"));
    }

    /// <summary>
    /// iArgs is theme/generator/width/height followed by hex-encoded arguments. It fails unless the
    /// status is 200 and the content type is exactly iType.
    /// </summary>
    private static SKBitmap Draw(Client iClient, string iArgs, string iType)
    {
        CATHttpResponse r = iClient.Get("/draw?Args=" + iArgs);
        Assert.Equal(200, r.status);
        Assert.Equal(iType, r.headers["Content-Type"]);
        return SKBitmap.Decode(r.body);
    }

    [Fact]
    public void ButtonImageIsAPngOfTheAskedSizeWithTitleOnSkin()
    {
        CATSimpleImageGenerator.get("Button");
        SKBitmap png = Draw(new Client(), "Classic/SIButton/80/24/" + Hex("Normal") + "/" + Hex("OK"), "image/png");
        Assert.Equal(80, png.Width);
        Assert.Equal(24, png.Height);
        // Pixel (0,0) is on the border, and (5,5) is inside it on the skin colour.
        Assert.Equal(new SKColor(0x7a, 0x7a, 0x7a), png.GetPixel(0, 0));     // border of skin Button.Normal
        Assert.Equal(new SKColor(0xe8, 0xe6, 0xdc), png.GetPixel(5, 5));     // its colour
        int dark = 0;                                                        // the title, in Button.Normal.Text
        // Counts pixels whose red is below 0x60 in a 20x12 box in the middle of the button. More
        // than 10 means a title was drawn.
        for (int x = 30; x < 50; x++)
            for (int y = 6; y < 18; y++)
                if (png.GetPixel(x, y).Red < 0x60) dark++;
        Assert.True(dark > 10, "no title drawn");
    }

    [Fact]
    public void IEGetsAJpeg()
    {
        CATSimpleImageGenerator.get("Button");
        Client c = new Client();
        c.UserAgent = IE;
        SKBitmap jpeg = Draw(c, "Classic/SIButton/40/20/" + Hex("Highlight") + "/" + Hex("Go"), "image/jpeg");
        Assert.Equal(40, jpeg.Width);
        Assert.Equal(20, jpeg.Height);
    }

    // The portal's double image: both images side by side, as high as the taller one.
    [Fact]
    public void DoppleGangerImageHoldsBothImages()
    {
        Client c = new Client();
        c.Get("/html");
        CATDialog window = CATSessionManager.getSessionManager(c.Session).getDialog("/Win1");
        string uri = CATDoppleGanger.getDoppleGanger().getImageURI(window, CATHTMLTheme.getTheme(window), "Globe.gif", "Check.gif");
        Assert.Contains("/Dopple/28/16/", uri);
        // Draw takes only the part after "Args=", which is five characters long.
        SKBitmap png = Draw(c, uri.Substring(uri.IndexOf("Args=") + 5), "image/png");
        Assert.Equal(28, png.Width);
        Assert.Equal(16, png.Height);
    }

    [Fact]
    public void UnknownGeneratorIs404_TooLargeImageIs400()
    {
        Assert.Equal(404, new Client().Get("/draw?Args=Classic/NoSuchGenerator/10/10/null").status);
        CATSimpleImageGenerator.get("Button");
        // A width of 4097 is rejected with 400, whereas the same request at 80 wide succeeds
        // above.
        Assert.Equal(400, new Client().Get("/draw?Args=Classic/SIButton/4097/20/" + Hex("Normal") + "/" + Hex("OK")).status);
    }
}
