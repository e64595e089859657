/*
 * Builds a theme-dependent CSS stylesheet for each request and sends it as text/css. request sets
 * the content type and caching headers, finds the theme from the session and the path minus its
 * first character, and reads the browser properties. It then passes all of these to getCSS, which
 * writes the whole sheet into one StringBuilder before anything is printed. getCSS emits rule
 * blocks in a fixed order and pulls colours, fonts, skins and integers from the theme by key.
 * printbg and printbrdrbgclr choose a value from the kind of skin, printfont writes the font
 * lines, and the println overloads join pieces and end each line.
 */
using System;
using System.Text;

namespace com.quavanex.catjdialog.catjdghtml
{
	/// <summary>
	/// Serves the stylesheet through the CATServlet request override. It holds no instance fields,
	/// so each call builds its output only from the path, session and request it is given.
	/// </summary>
	public class CATCSSServlet : com.quavanex.catjsystem.CATServlet
	{
		/// <summary>
		/// Static and shared by every instance and request; it is used only to print the incoming
		/// path.
		/// </summary>
		private static com.quavanex.catjsystem.CATTrace _trace = new com.quavanex.catjsystem.CATTrace("CATHTML.CSSServlet");
		/// <exception cref="java.io.IOException"></exception>
		public override void request(string iPathInfo, com.quavanex.catjsystem.CATSession iSession, com.quavanex.catjsystem.CATServletRequest iRequest)
		{
			// The path is traced before any header is set, so it still appears in the trace if the
			// theme lookup or CSS generation throws later.
			_trace.println(iPathInfo);
			iRequest.setContentType("text/css");
			// One timestamp feeds all three headers. Last-Modified and Date get the current time
			// and Expires gets 3600000 milliseconds (one hour) later. The sheet is regenerated on
			// every request, so these headers are what let a client reuse it for that hour.
			long time = java.lang.System.currentTimeMillis();
			iRequest.setDateHeader("Last-Modified", time);
			iRequest.setDateHeader("Date", time);
			iRequest.setDateHeader("Expires", time + 3600000L);
			// The theme is looked up from the session and the theme name of the path.
			com.quavanex.catjdialog.theme.CATTheme theme = CATHTMLTheme.getTheme(iSession, iPathInfo.Substring(1));
			// The browser type and version read here decide the cursor keyword, the Chroma filter
			// line and the old Netscape branches inside getCSS.
			com.quavanex.catjsystem.CATBrowserProperties properties = iRequest.getBrowserProperties();
			java.io.PrintWriter w = new java.io.PrintWriter(iRequest.getOutput());
			// The sheet is built in memory and written with a single print. An exception raised
			// while reading the theme therefore happens before any CSS text is written, although
			// the headers above are already set by then.
			w.print(getCSS
                (iPathInfo.Substring(1), theme, iSession, properties).ToString
                ());
            // The flush pushes the buffered text to the request output; without it the CSS could
            // stay in the writer's buffer. The writer is not closed here.
            w.flush();
		}

		/// <summary>
		/// Each rule block opens with a selector line, adds property lines from theme lookups and
		/// closes with "}". Results of getColor and getFont are dereferenced with no null check,
		/// except for the custo font lookup. A key that yields null therefore throws here.
		/// iThemeName feeds only the tree image path; every other value comes from iTheme.
		/// </summary>
		private StringBuilder getCSS(string iThemeName, com.quavanex.catjdialog.theme.CATTheme iTheme, com.quavanex.catjsystem.CATSession iSession, com.quavanex.catjsystem.CATBrowserProperties iBrowser)
		{
			com.quavanex.catjdialog.theme.CATTheme t = iTheme;
			StringBuilder sb = new StringBuilder();
			// BT_IENXX browsers get the cursor keyword "hand" and every other type gets "pointer".
			// The chosen word is reused by every clickable class below.
			string pointer = iBrowser.getType() != com.quavanex.catjsystem.CATBrowserProperties.BT_IENXX ? "pointer" : "hand";
			// This is true only for Netscape below version 6: version 4.7 gives true and 6.0 gives
			// false. When true, text inputs lose their colour, border and padding lines, and the
			// table loop adds a.T rules.
			bool oldNetscape = iBrowser.getType() == com.quavanex.catjsystem.CATBrowserProperties.BT_NETSCAPE && iBrowser.getVersion() < 6.0f;
			// Used as the cursor for table headers and table toolbars.
			string defaultcursor = "default";
			// Base URI for static files, taken from the session's "file" servlet. The trailing
			// slash lets paths such as "resources/graphic/..." be appended directly.
			string resourceURI = com.quavanex.catjsystem.CATServletManager.getURI(iSession, "file") + "/";
			// When the session has a proxy URL property, the resource URI goes through convertURL.
			// It is wrapped in angle brackets for that call, and afterwards one character is cut
			// from each end of the result, the same count the brackets added.
			if (iSession.getProperty("CATJDialogProxy.URL") != null)
			{
				resourceURI = CATHTMLUtilities.convertURL("<" + resourceURI + ">");
			    resourceURI = resourceURI.Substring(1, resourceURI.Length - 2);
			}
			println(sb, ".JdgDynImg {");
			// The Chroma filter line is written only when CATDrawServlet has a transparent colour
			// and the browser type is BT_IENXX. Otherwise .JdgDynImg is written as an empty rule.
			if (CATDrawServlet._transparentColor != null && iBrowser.getType() == com.quavanex.catjsystem.CATBrowserProperties.BT_IENXX) println(sb, "    filter:progid:DXImageTransform.Microsoft.Chroma(color=", CATDrawServlet._transparentColor.getName(), ");");
			println(sb, "}");
			// Fixed rule with no theme values: the background sits at the bottom of the cell and
			// repeats only horizontally.
			println(sb, "td.JdgTopWPF {");
			println(sb, "    background-position:bottom;");
			println(sb, "    background-repeat:repeat-x;");
			println(sb, "}");
			println(sb, ".JdgDefBody {");
			// printbg writes either a background image or a background colour for the "Background"
			// key, depending on the skin the theme holds for it.
			printbg(sb, t, resourceURI, "Background");
			println(sb, "    color:", t.getColor("Text").getName(), ";");
			printfont(sb, t.getFont("Font"));
			println(sb, "    margin: 0;");
			println(sb, "}");
			// body.JdgDefBody is more specific than .JdgDefBody, so body elements get margin 2 and
			// other elements with the class keep margin 0.
			println(sb, "body.JdgDefBody {");
			println(sb, "    margin: 2;");
			println(sb, "}");
			println(sb, ".JdgDef {");
			println(sb, "    color:", t.getColor("Text").getName(), ";");
			printfont(sb, t.getFont("Font"));
			println(sb, "}");
			// The banner body takes its scrollbar colours from the shared "Scroll." keys and its
			// track colour from the portal header background.
			println(sb, "body.Portal_Banner {");
			printbg(sb, t, resourceURI, "Portal.Banner.Background");
			println(sb, "    color:", t.getColor("Portal.Banner.Text").getName(), ";");
			println(sb, "    margin: 0;");
			println(sb, "    scrollbar-arrow-color:", t.getColor("Scroll.Arrow").getName(), ";");
			println(sb, "    scrollbar-darkshadow-color:", t.getColor("Scroll.Background").getName(), ";");
			println(sb, "    scrollbar-face-color:", t.getColor("Scroll.Background").getName(), ";");
			println(sb, "    scrollbar-highlight-color:", t.getColor("Scroll.Border").getName(), ";");
			println(sb, "    scrollbar-shadow-color:", t.getColor("Scroll.Border").getName(), ";");
			println(sb, "    scrollbar-track-color:", t.getColor("Portal.Header.Background").getName(), ";");
			println(sb, "}");
			int i;
			// Writes four starter frame bodies, Portal_Starter_0 to Portal_Starter_3. Each takes
			// its background and scrollbar track colour from "Portal.Starter.<i>.Background" and
			// shares the other scrollbar colours with the banner.
			for (i = 0; i < 4; i++)
			{
				println(sb, "body.Portal_Starter_" + i + " {");
				println(sb, "    background-color:", t.getColor("Portal.Starter." + i + ".Background").getName(), ";");
				println(sb, "    margin: 0;");
				println(sb, "    scrollbar-arrow-color:", t.getColor("Scroll.Arrow").getName(), ";");
				println(sb, "    scrollbar-darkshadow-color:", t.getColor("Scroll.Background").getName(), ";");
				println(sb, "    scrollbar-face-color:", t.getColor("Scroll.Background").getName(), ";");
				println(sb, "    scrollbar-highlight-color:", t.getColor("Scroll.Border").getName(), ";");
				println(sb, "    scrollbar-shadow-color:", t.getColor("Scroll.Border").getName(), ";");
				println(sb, "    scrollbar-track-color:", t.getColor("Portal.Starter." + i + ".Background").getName(), ";");
				println(sb, "}");
			}
			println(sb, "td.PortletTitleBar {");
			printbg(sb, t, resourceURI, "Portal.TitleBar.Background");
			println(sb, "    color:", t.getColor("Portal.TitleBar.Text").getName(), ";");
			printfont(sb, t.getFont("Portal.TitleBar.Font"));
			println(sb, "    margin: 0;");
			println(sb, "    padding: 0;");
			println(sb, "}");
			// Inputs and selects in the portlet title bar drop their right border and take the
			// title bar's combo background, text colour and font.
			println(sb, "select.PortletTitleBar, input.PortletTitleBar {");
			println(sb, "   border-right-width: 0;");
			println(sb, "    background-color:", t.getColor("Portal.TitleBar.Combo.Background").getName(), ";");
			println(sb, "    color:", t.getColor("Portal.TitleBar.Text").getName(), ";");
			printfont(sb, t.getFont("Portal.TitleBar.Font"));
			println(sb, "}");
			println(sb, "table.TBCombo {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: solid;");
			println(sb, "   border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "}");
			println(sb, "td.TBCombo {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: solid;");
			println(sb, "   border-color: ", t.getColor("Portal.TitleBar.Menu.Background").getName(), ";");
			printfont(sb, t.getFont("Portal.TitleBar.Menu.Font"));
			println(sb, "   color:", t.getColor("Portal.TitleBar.Menu.Text").getName(), ";");
			println(sb, "   background-color:", t.getColor("Portal.TitleBar.Menu.Background").getName(), ";");
			println(sb, "   padding-left: 2px;");
			println(sb, "   padding-right: 16px;");
			println(sb, "}");
			// The highlighted title-bar menu entry uses an outset border in the page background
			// colour, with its own highlight font, text and background keys.
			println(sb, "td.TBComboH {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: outset;");
			println(sb, "   border-color: ", t.getColor("Background").getName(), ";");
			printfont(sb, t.getFont("Portal.TitleBar.Menu.Highlight.Font"));
			println(sb, "   color:", t.getColor("Portal.TitleBar.Menu.Highlight.Text").getName(), ";");
			println(sb, "   background-color:", t.getColor("Portal.TitleBar.Menu.Highlight.Background").getName(), ";");
			println(sb, "   padding-left: 2px;");
			println(sb, "   padding-right: 16px;");
			println(sb, "}");
			// The homelet title bar blocks below follow the portlet ones line for line, reading
			// "Homelet." keys instead of "Portal." keys.
			println(sb, "td.HomeletTitleBar {");
			printbg(sb, t, resourceURI, "Homelet.TitleBar.Background");
			println(sb, "    color:", t.getColor("Homelet.TitleBar.Text").getName(), ";");
			printfont(sb, t.getFont("Homelet.TitleBar.Font"));
			println(sb, "    margin: 0;");
			println(sb, "    padding: 0;");
			println(sb, "}");
			println(sb, "select.HomeletTitleBar, input.HomeletTitleBar {");
			println(sb, "   border-right-width: 0;");
			println(sb, "   background-color:", t.getColor("Homelet.TitleBar.Combo.Background").getName(), ";");
			println(sb, "   color:", t.getColor("Homelet.TitleBar.Text").getName(), ";");
			printfont(sb, t.getFont("Homelet.TitleBar.Font"));
			println(sb, "}");
			println(sb, "table.HBCombo {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: solid;");
			println(sb, "   border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "}");
			println(sb, "td.HBCombo {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: solid;");
			println(sb, "   border-color: ", t.getColor("Homelet.TitleBar.Menu.Background").getName(), ";");
			printfont(sb, t.getFont("Homelet.TitleBar.Menu.Font"));
			println(sb, "   color:", t.getColor("Homelet.TitleBar.Menu.Text").getName(), ";");
			println(sb, "   background-color:", t.getColor("Homelet.TitleBar.Menu.Background").getName(), ";");
			println(sb, "   padding-left: 2px;");
			println(sb, "   padding-right: 16px;");
			println(sb, "}");
			println(sb, "td.HBComboH {");
			println(sb, "   border-width: 1px;");
			println(sb, "   border-style: outset;");
			println(sb, "   border-color: ", t.getColor("Background").getName(), ";");
			printfont(sb, t.getFont("Homelet.TitleBar.Menu.Highlight.Font"));
			println(sb, "   color:", t.getColor("Homelet.TitleBar.Menu.Highlight.Text").getName(), ";");
			println(sb, "   background-color:", t.getColor("Homelet.TitleBar.Menu.Highlight.Background").getName(), ";");
			println(sb, "   padding-left: 2px;");
			println(sb, "   padding-right: 16px;");
			println(sb, "}");
			// The message area table gets its background, text colour and font from
			// "Portal.MessageArea." keys.
			println(sb, "table.MessageArea {");
			printbg(sb, t, resourceURI, "Portal.MessageArea.Background");
			println(sb, "    color:", t.getColor("Portal.MessageArea.Text").getName(), ";");
			printfont(sb, t.getFont("Portal.MessageArea.Font"));
			// The border is written only when the border colour's name is not the exact string
			// "#000000". For example, "#808080" adds a 2px solid border, while "#000000" leaves
			// the table with no border lines.
			if (!(t.getColor("Portal.MessageArea.BorderColor").getName().Equals("#000000")))
			{
				println(sb, "    border-width: 2px;");
				println(sb, "    border-style: solid;");
				println(sb, "    border-color: ", t.getColor("Portal.MessageArea.BorderColor").getName(), ";");
			}
			println(sb, "}");
			println(sb, "body.Browser {");
			printbg(sb, t, resourceURI, "Tree.Background");
			println(sb, "    margin: 0;");
			println(sb, "}");
			println(sb, "body.StdFrame {");
			printbg(sb, t, resourceURI, "Background");
			println(sb, "    margin: 0;");
			println(sb, "}");
			println(sb, ".textfield {");
			printfont(sb, t.getFont("TextField.Font"));
			// For old Netscape the text field keeps only its font; its background, text colour,
			// border and padding are left out.
			if (!oldNetscape)
			{
				println(sb, "    background-color:", t.getColor("TextField.Background").getName(), ";");
				println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
				println(sb, "    border-width: 1px;");
				println(sb, "    border-style: solid;");
				println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
				println(sb, "    padding: 1px;");
			}
			println(sb, "}");
			// An input cell has a transparent background and no border. Its focus variant below
			// adds the text field background and a 1px border and cuts padding to 0, so the total
			// size stays the same.
			println(sb, ".inputcell {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    background-color:transparent;");
			println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
			println(sb, "    border-width: 0px;");
			println(sb, "    padding: 1px;");
			println(sb, "}");
			println(sb, ".inputcellfocus {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    background-color:", t.getColor("TextField.Background").getName(), ";");
			println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "    padding: 0px;");
			println(sb, "}");
			println(sb, "input.Combo {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    background-color:", t.getColor("TextField.Background").getName(), ";");
			println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-right-width: 0;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "    padding: 1px;");
			println(sb, "}");
			println(sb, "table.Combo {");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "}");
			println(sb, "td.Combo {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    padding-left: 2px;");
			println(sb, "    padding-right: 16px;");
			println(sb, "}");
			// The highlighted combo row uses colours written as literals rather than theme keys,
			// so a theme change does not alter it.
			println(sb, "td.ComboH {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    color:white;");
			println(sb, "    background-style:solid;");
			println(sb, "    background-color:#0a246a;");
			println(sb, "    padding-left: 2px;");
			println(sb, "    padding-right: 16px;");
			println(sb, "}");
			println(sb, "textarea.MVCombo {");
			printfont(sb, t.getFont("TextField.Font"));
			// Same old Netscape rule as for .textfield: the multi-value combo text area keeps only
			// its font.
			if (!oldNetscape)
			{
				println(sb, "    background-color:", t.getColor("TextField.Background").getName(), ";");
				println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
				println(sb, "    border-width: 1px;");
				println(sb, "    border-style: solid;");
				println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
				println(sb, "    padding: 1px;");
			}
			println(sb, "}");
			println(sb, "table.MVCombo {");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
			println(sb, "}");
			println(sb, "td.MVCombo {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			// printbrdrbgclr writes only a border-color, picked from the skin or colour stored
			// under "Background".
			printbrdrbgclr(sb, t, resourceURI, "Background");
			println(sb, "    padding-left: 2px;");
			println(sb, "    padding-right: 16px;");
			println(sb, "}");
			println(sb, "td.MVComboH {");
			printfont(sb, t.getFont("TextField.Font"));
			println(sb, "    color:white;");
			println(sb, "    background-style:solid;");
			println(sb, "    background-color:#0a246a;");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color:#0a246a;");
			println(sb, "    padding-left: 2px;");
			println(sb, "    padding-right: 16px;");
			println(sb, "}");
			println(sb, "td.Banner {");
			printfont(sb, t.getFont("Banner.Font"));
			println(sb, "    color:", t.getColor("Banner.Text").getName(), ";");
			println(sb, "}");
			println(sb, "img.TableToolbar {");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			println(sb, "table.InsideFrame {");
			printbg(sb, t, resourceURI, "Background");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Text").getName(), ";");
			println(sb, "    border-width: 2;");
			println(sb, "}");
			println(sb, "table.PackedFrame {");
			printbg(sb, t, resourceURI, "Packed.Background");
			println(sb, "}");
			println(sb, "table.WebPart {");
			println(sb, "    margin: 4;");
			println(sb, "}");
			// Web part content and title rules are written only when the matching skin is a
			// CATSkinFlat, using that skin's border colour and width. With any other skin, or
			// none, td.WebPartContent and td.WebPartTitle get no rule here.
			com.quavanex.catjdialog.theme.CATSkin skin = t.getSkin("WebPartFrame.Border");
			if (skin is com.quavanex.catjdialog.theme.CATSkinFlat)
			{
				println(sb, "td.WebPartContent {");
				println(sb, "    border-style: solid;");
				println(sb, "    border-color: ", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getBorderColor().getName(), ";");
				println(sb, "    border-width: ", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getBorderWidth(), ";");
				println(sb, "}");
			}
			skin = t.getSkin("WebPartFrame.Title");
			if (skin is com.quavanex.catjdialog.theme.CATSkinFlat)
			{
				println(sb, "td.WebPartTitle {");
				println(sb, "    border-style: solid;");
				println(sb, "    border-color: ", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getBorderColor().getName(), ";");
				println(sb, "    border-width: ", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getBorderWidth(), ";");
				println(sb, "    color:", t.getColor("WebPartFrame.Title").getName(), ";");
				printfont(sb, t.getFont("WebPartFrame.Title.Font"));
				println(sb, "}");
			}
			println(sb, "table.Wizard {");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Wizard.Text").getName(), ";");
			println(sb, "    border-width: 2;");
			println(sb, "    margin: 0;");
			println(sb, "}");
			println(sb, "td.Wizard {");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Wizard.Text").getName(), ";");
			println(sb, "    border-width: 2;");
			println(sb, "    margin: 0;");
			println(sb, "}");
			println(sb, "table.Table {");
			println(sb, "    border-style: solid;");
			println(sb, "    border-bottom-color: ", t.getColor("Table.Header.Background").getName(), ";");
			println(sb, "    border-left-color: ", t.getColor("Table.BorderRight").getName(), ";");
			println(sb, "    border-right-color: ", t.getColor("Table.BorderLeft").getName(), ";");
			println(sb, "    border-top-color: ", t.getColor("Table.Header.BorderBottom").getName(), ";");
			println(sb, "    border-width: 1;");
			println(sb, "}");
			println(sb, "td.TableHeader {");
			println(sb, "    background: ", t.getColor("Table.Header.Background").getName(), ";");
			println(sb, "    color: ", t.getColor("Table.Header.Text").getName(), ";");
			println(sb, "    border-style: solid;");
			println(sb, "    border-top-color: " + t.getColor("Table.Header.BorderTop").getName() + ";");
			println(sb, "    border-left-color: " + t.getColor("Table.Header.BorderLeft").getName() + ";");
			println(sb, "    border-bottom-color: " + t.getColor("Table.Header.BorderBottom").getName() + ";");
			println(sb, "    border-right-color: " + t.getColor("Table.Header.BorderRight").getName() + ";");
			println(sb, "    border-width: 1;");
			println(sb, "    cursor: ", defaultcursor, ";");
			printfont(sb, t.getFont("Table.Header.Font"));
			println(sb, "}");
			println(sb, ".TableCusto {");
			println(sb, "    background-color:", t.getColor("TextField.Background").getName(), ";");
			println(sb, "    color:", t.getColor("TextField.Text").getName(), ";");
			println(sb, "    border-width: 1px;");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("TextField.Border").getName(), ";");
			// The two-argument lookup with false can return null, which the check below handles.
			com.quavanex.catjdialog.theme.CATIFont custoFont = t.getFont("Table.Header.Custo.Font", false);
			if (custoFont != null) printfont(sb, custoFont); else
			{
				com.quavanex.catjdialog.theme.CATIFont titleFont = t.getFont("Table.Header.Font");
				// The fallback copies only the size, less 2 points, and the family of the header
				// font. A 10pt header font gives "font-size:8pt;", and the fallback never carries
				// bold or italic.
				println(sb, "    font-size:", titleFont.getSize() - 2, "pt;");
				println(sb, "    font-family: ", titleFont.getFamily(), ";");
			}
			println(sb, "}");
			println(sb, "a.SortableHeader {");
			println(sb, "    color: ", t.getColor("Table.Header.Text").getName(), ";");
			printfont(sb, t.getFont("Table.Header.Font"));
			println(sb, "}");
			println(sb, "a.SortableHeader:hover {");
			println(sb, "    color: ", t.getColor("Highlight").getName(), ";");
			println(sb, "}");
			println(sb, "td.TableToolbar {");
			println(sb, "    background: ", t.getColor("Table.Toolbar.Background").getName(), ";");
			println(sb, "    color: ", t.getColor("Table.Toolbar.Text").getName(), ";");
			println(sb, "    cursor: ", defaultcursor, ";");
			println(sb, "    padding-right: 8px;");
			printfont(sb, t.getFont("Table.Toolbar.Font"));
			println(sb, "}");
			println(sb, "a.Roll {");
			println(sb, "    color: ", t.getColor("Table.Toolbar.Text").getName(), ";");
			printfont(sb, t.getFont("Table.Toolbar.Font"));
			// The roll link's cursor is a file under the resource URI, so it follows the proxy
			// rewrite above.
			println(sb, "    cursor: url(", resourceURI, "resources/graphic/slider.cur);");
			println(sb, "}");
			println(sb, "a.Roll:hover {");
			println(sb, "    color: ", t.getColor("Highlight").getName(), ";");
			println(sb, "}");
			// Writes five row levels, 0 to 4, each with a plain class and a "Bis" class. Their
			// colours, borders and fonts come from "Table.<i>." and "Table.<i>.Bis." keys, so i2 =
			// 2 writes td.Table2 and td.Table2Bis.
			for (int i2 = 0; i2 < 5; i2++)
			{
				println(sb, "td.Table" + i2 + " {");
				println(sb, "    background: ", t.getColor("Table." + i2 + ".Background").getName(), ";");
				println(sb, "    color: ", t.getColor("Table." + i2 + ".Text").getName(), ";");
				println(sb, "    border-style: solid;");
				println(sb, "    border-top-color: " + t.getColor("Table." + i2 + ".BorderTop").getName() + ";");
				println(sb, "    border-left-color: " + t.getColor("Table." + i2 + ".BorderLeft").getName() + ";");
				println(sb, "    border-bottom-color: " + t.getColor("Table." + i2 + ".BorderBottom").getName() + ";");
				println(sb, "    border-right-color: " + t.getColor("Table." + i2 + ".BorderRight").getName() + ";");
				println(sb, "    border-width: 1;");
				printfont(sb, t.getFont("Table." + i2 + ".Font"));
				// The integer is joined to " ;" and written with no unit, so a value of 4 gives "
				// padding-left: 4 ;".
				println(sb, "    padding-left: ", t.getInteger("Table." + i2 + ".Padding-left") + " ;");
				println(sb, "    padding-right: ", t.getInteger("Table." + i2 + ".Padding-right") + " ;");
				println(sb, "}");
				println(sb, "td.Table" + i2 + "Bis {");
				println(sb, "    background: ", t.getColor("Table." + i2 + ".Bis.Background").getName(), ";");
				println(sb, "    color: ", t.getColor("Table." + i2 + ".Bis.Text").getName(), ";");
				println(sb, "    border-style: solid;");
				println(sb, "    border-top-color: " + t.getColor("Table." + i2 + ".Bis.BorderTop").getName() + ";");
				println(sb, "    border-left-color: " + t.getColor("Table." + i2 + ".Bis.BorderLeft").getName() + ";");
				println(sb, "    border-bottom-color: " + t.getColor("Table." + i2 + ".Bis.BorderBottom").getName() + ";");
				println(sb, "    border-right-color: " + t.getColor("Table." + i2 + ".Bis.BorderRight").getName() + ";");
				println(sb, "    border-width: 1;");
				printfont(sb, t.getFont("Table." + i2 + ".Bis.Font"));
				// Bis rows read the plain level's padding keys, so both classes of one level
				// always get the same horizontal padding.
				println(sb, "    padding-left: ", t.getInteger("Table." + i2 + ".Padding-left") + " ;");
				println(sb, "    padding-right: ", t.getInteger("Table." + i2 + ".Padding-right") + " ;");
				println(sb, "}");
				// Only for old Netscape, anchor classes a.T<i> and a.T<i>B are added. They turn
				// off underlining and copy the colour and font of the matching cell class.
				if (oldNetscape)
				{
					println(sb, "a.T" + i2 + " {");
					println(sb, "    text-decoration: none;");
					println(sb, "    color: ", t.getColor("Table." + i2 + ".Text").getName(), ";");
					printfont(sb, t.getFont("Table." + i2 + ".Font"));
					println(sb, "}");
					println(sb, "a.T" + i2 + "B {");
					println(sb, "    text-decoration: none;");
					println(sb, "    color: ", t.getColor("Table." + i2 + ".Bis.Text").getName(), ";");
					printfont(sb, t.getFont("Table." + i2 + ".Bis.Font"));
					println(sb, "}");
				}
			}
			// The selected row uses the "Table.Highlight" keys and the general "Table." padding
			// keys rather than a level's keys.
			println(sb, "td.TableSelected {");
			println(sb, "    background: ", t.getColor("Table.Highlight").getName(), ";");
			println(sb, "    color: ", t.getColor("Table.Highlight.Text").getName(), ";");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Table.Background").getName(), ";");
			println(sb, "    border-width: 1;");
			println(sb, "    padding-left: ", t.getInteger("Table.Padding-left") + " ;");
			println(sb, "    padding-right: ", t.getInteger("Table.Padding-right") + " ;");
			printfont(sb, t.getFont("Table.Highlight.Font"));
			println(sb, "}");
			println(sb, "div.Tree {");
			println(sb, "    overflow: auto;");
			printbg(sb, t, resourceURI, "Tree.Background");
			println(sb, "}");
			println(sb, "table.Tree {");
			println(sb, "    color: ", t.getColor("Tree.Text").getName(), ";");
			println(sb, "    padding:0; border-style: none; border-width: 0; margin: 0;");
			printfont(sb, t.getFont("Tree.Font"));
			println(sb, "}");
			println(sb, "td.TreeV {");
			println(sb, "    background-position: left; background-repeat: repeat-y; vertical-align: top;");
			// The tree's vertical line image comes from a folder named after iThemeName, so "Blue"
			// gives ".../resources/graphic/Theme_Blue/Tree_V.gif".
			println(sb, "    background-image: url(", resourceURI, "resources/graphic/Theme_" + iThemeName + "/Tree_V.gif);");
			println(sb, "    vertical-align: top;");
			println(sb, "}");
			println(sb, "td.Tree {");
			println(sb, "    vertical-align: top;");
			println(sb, "}");
			println(sb, "td.TreeNode {");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "    padding: 1px;");
			println(sb, "    vertical-align: top;");
			println(sb, "}");
			println(sb, "span.Tree {");
			println(sb, "    text-decoration: none;");
			println(sb, "    color: ", t.getColor("Text").getName(), ";");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			// Writes headings h1 to h4; i3 runs from 1 to 4, so no h5 rule is written. The int
			// overload of println turns i3 into the digit in "h1 {". Margin values follow the CSS
			// shorthand order top, right, bottom, left, joined by single spaces and written with
			// no unit.
			for (int i3 = 1; i3 < 5; i3++)
			{
				com.quavanex.catjdialog.theme.CATIFont headingFont = t.getFont("Heading" + i3 + ".Font");
				println(sb, "h", i3, " {");
				println(sb, " color:", t.getColor("Heading" + i3 + ".Text").getName(), ";");
				println(sb, " margin:", t.getInteger("Heading" + i3 + ".Margin-top") + " " + t.getInteger("Heading" + i3 + ".Margin-right") + " " + t.getInteger("Heading" + i3 + ".Margin-bottom") + " " + t.getInteger("Heading" + i3 + ".Margin-left"), ";");
				println(sb, " padding:", t.getInteger("Heading" + i3 + ".Margin-top") + " " + t.getInteger("Heading" + i3 + ".Margin-right") + " " + t.getInteger("Heading" + i3 + ".Margin-bottom") + " " + t.getInteger("Heading" + i3 + ".Margin-left"), ";");
				printfont(sb, headingFont);
				println(sb, "}");
			}
			// The dialog frame title reuses the Heading1 colour and font, so it matches h1.
			println(sb, "td.DialogFrameTitle {");
			println(sb, " color:", t.getColor("Heading1.Text").getName(), ";");
			printfont(sb, t.getFont("Heading1.Font"));
			println(sb, "}");
			println(sb, "table.Toolbar { background:none; }");
			println(sb, "td.Toolbar {");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			// The tooltip styles are fixed literal values, not theme keys.
			println(sb, "div.Tooltip {");
			println(sb, "    background: #FFFFE1;");
			println(sb, "    border: 1px solid black;");
			println(sb, "    font-family: tooltip;");
			println(sb, "    font-size: 8pt;");
			println(sb, "}");
			println(sb, "table.JdgTooltip {");
			println(sb, "    font-family: tooltip;");
			println(sb, "    font-size: 8pt;");
			println(sb, "}");
			// Popup menus and menu rows share "Menu.Background". The disabled and highlighted row
			// classes override only the text colour or the background.
			println(sb, "div.PopupMenu {");
			println(sb, "    background:", t.getColor("Menu.Background").getName(), ";");
			println(sb, "    z-index: 0;");
			println(sb, "    border-style: outset;");
			println(sb, "    border-width: 1;");
			println(sb, "}");
			println(sb, "table.Menu {");
			printfont(sb, t.getFont("Menu.Font"));
			println(sb, "    margin: 2px;");
			println(sb, "    cursor: default;");
			println(sb, "}");
			println(sb, "tr.Menu {");
			println(sb, "    background:", t.getColor("Menu.Background").getName(), ";");
			println(sb, "    padding-right: 16px;");
			println(sb, "    padding-left: 8px;");
			println(sb, "}");
			println(sb, "tr.MenuDisabled {");
			println(sb, "    color:", t.getColor("Menu.Disabled").getName(), ";");
			println(sb, "}");
			println(sb, "tr.MenuHighlight {");
			println(sb, "    background:", t.getColor("Menu.Highlight").getName(), ";");
			println(sb, "}");
			println(sb, "td.Menu {");
			println(sb, "    padding-left : 8px;");
			println(sb, "    padding-right: 16px;");
			println(sb, "}");
			// The calendar table and its title cells share "Calendar.TitleBackground", and
			// navigation cells use it as their border colour.
			println(sb, "table.Cal {");
			println(sb, "    background-color: ", t.getColor("Calendar.TitleBackground").getName(), ";");
			println(sb, "}");
			println(sb, "table.CalMonth {");
			println(sb, "    background-color: ", t.getColor("Calendar.MonthBackground").getName(), ";");
			println(sb, "}");
			println(sb, "td.CalTitle {");
			println(sb, "    background-color: ", t.getColor("Calendar.TitleBackground").getName(), ";");
			printfont(sb, t.getFont("Calendar.Title.Font"));
			println(sb, "    color:", t.getColor("Calendar.Title.Color").getName(), ";");
			println(sb, "}");
			println(sb, "td.CalNav {");
			// printbg lets the navigation cells use a skin image as well as a plain colour.
			printbg(sb, t, resourceURI, "Calendar.Nav.Background");
			printfont(sb, t.getFont("Calendar.Nav.Font"));
			println(sb, "    color:", t.getColor("Calendar.Nav.Color").getName(), ";");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Calendar.TitleBackground").getName(), ";");
			println(sb, "    border-width: 1;");
			println(sb, "}");
			println(sb, "td.CalDayHeader {");
			printbg(sb, t, resourceURI, "Calendar.DayHeader.Background");
			printfont(sb, t.getFont("Calendar.DayHeader.Font"));
			println(sb, "    color:", t.getColor("Calendar.DayHeader.Color").getName(), ";");
			println(sb, "}");
			// Each day cell's border colour is the same as its background, so the 1px border is
			// invisible until another rule changes it.
			println(sb, "td.CalDay {");
			printfont(sb, t.getFont("Calendar.Day.Font"));
			println(sb, "    color:", t.getColor("Calendar.Day.Color").getName(), ";");
			println(sb, "    background-color: ", t.getColor("Calendar.Day.Background").getName(), ";");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Calendar.Day.Background").getName(), ";");
			println(sb, "    border-width: 1;");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			// Weekend days differ from ordinary days only in the background and border colour key.
			println(sb, "td.CalWEDay {");
			printfont(sb, t.getFont("Calendar.Day.Font"));
			println(sb, "    color:", t.getColor("Calendar.Day.Color").getName(), ";");
			println(sb, "    background-color: ", t.getColor("Calendar.Day.Background.WeekEnd").getName(), ";");
			println(sb, "    border-style: solid;");
			println(sb, "    border-color: ", t.getColor("Calendar.Day.Background.WeekEnd").getName(), ";");
			println(sb, "    border-width: 1;");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			// The selected day uses the general "Highlight" colour and no border lines.
			println(sb, "td.CalSelDay {");
			printfont(sb, t.getFont("Calendar.Day.Font"));
			println(sb, "    color:", t.getColor("Calendar.Day.Color").getName(), ";");
			println(sb, "    background-color: ", t.getColor("Highlight").getName(), ";");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			println(sb, "td.TabPageContent {");
			printbg(sb, t, resourceURI, "TabPage.Background");
			println(sb, "}");
			println(sb, "a.Link {");
			printfont(sb, t.getFont("Link.Font"));
			println(sb, "    color:", t.getColor("Link.Text").getName(), ";");
			println(sb, "    text-decoration: underline;");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			println(sb, "a.LinkDisabled {");
			printfont(sb, t.getFont("Link.Disabled.Font"));
			println(sb, "    color:", t.getColor("Link.Disabled.Text").getName(), ";");
			println(sb, "    text-decoration: underline;");
			println(sb, "}");
			// Visited links keep the underline and pointer cursor but take their own font and
			// colour keys.
			println(sb, "a.Link:visited {");
			printfont(sb, t.getFont("Link.Visited.Font"));
			println(sb, "    color:", t.getColor("Link.Visited.Text").getName(), ";");
			println(sb, "    text-decoration: underline;");
			println(sb, "    cursor: ", pointer, ";");
			println(sb, "}");
			// The caller turns the builder into a string and prints it.
			return sb;
		}

		/// <summary>
		/// Writes background lines for one theme key. With no skin, or a skin that is neither image
		/// nor flat, it writes the theme colour stored under the same key. An image skin writes a
		/// background-image URL under resources/graphic plus a fixed attachment. A flat skin writes
		/// its own colour.
		/// </summary>
		private static void printbg(StringBuilder s, com.quavanex.catjdialog.theme.CATTheme iTheme, string iResourceURI, string iName)
		{
			com.quavanex.catjdialog.theme.CATSkin skin = iTheme.getSkin(iName);
			if (skin == null) println(s, "    background-color:", iTheme.getColor(iName).getName(), ";"); else
			if (skin is com.quavanex.catjdialog.theme.CATSkinImage)
			{
				string name = ((com.quavanex.catjdialog.theme.CATSkinImage)skin).getImageName();
				// An image name with no dot gets ".jpg" appended, so "Sky" becomes
				// "resources/graphic/Sky.jpg" after the resource URI, while "Sky.gif" is kept as
				// is.
				if (name.IndexOf('.') < 0) name = name + ".jpg";
				println(s, "   background-image: url(", iResourceURI + "resources/graphic/" + name, ");");
				println(s, "   background-attachment: fixed;");
			} else
			if (skin is com.quavanex.catjdialog.theme.CATSkinFlat)
				println(s, "    background-color:", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getColor().getName(), ";");
			else
				println(s, "    background-color:", iTheme.getColor(iName).getName(), ";");
		}

		/// <summary>
		/// Border counterpart of printbg for one key. An image skin yields the literal colour
		/// white, a flat skin yields its own colour, and no skin or any other skin yields the theme
		/// colour for the key.
		/// </summary>
		private static void printbrdrbgclr(StringBuilder s, com.quavanex.catjdialog.theme.CATTheme iTheme, string iResourceURI, string iName)
		{
			com.quavanex.catjdialog.theme.CATSkin skin = iTheme.getSkin(iName);
			if (skin == null) println(s, "    border-color:", iTheme.getColor(iName).getName(), ";"); else
			if (skin is com.quavanex.catjdialog.theme.CATSkinImage) println(s, "    border-color: white;"); else
			if (skin is com.quavanex.catjdialog.theme.CATSkinFlat) println(s, "    border-color:", ((com.quavanex.catjdialog.theme.CATSkinFlat)skin).getColor().getName(), ";"); else println(s, "    border-color:", iTheme.getColor(iName).getName(), ";");
		}

		/// <summary>
		/// Always writes size in points and family. Style bit 1 adds bold and bit 2 adds italic, so
		/// a style of 3 adds both lines and 0 adds neither.
		/// </summary>
		private static void printfont(StringBuilder s, com.quavanex.catjdialog.theme.CATIFont iFont)
		{
			println(s, "    font-size:", iFont.getSize(), "pt;");
			println(s, "    font-family: ", iFont.getFamily(), ";");
			if ((iFont.getStyle() & 1) != 0) println(s, "    font-weight: bold;");
			if ((iFont.getStyle() & 2) != 0) println(s, "    font-style: italic;");
		}

		/// <summary>
		/// Each println overload appends its pieces in order and ends with a single "\n". No
		/// separator is added between pieces, so callers put any spaces inside the strings.
		/// </summary>
		private static void println(StringBuilder iBuffer, string iString)
		{
			iBuffer.Append(iString);
			iBuffer.Append("\n");
		}

		private static void println(StringBuilder iBuffer, string iString1, string iString2)
		{
			iBuffer.Append(iString1);
			iBuffer.Append(iString2);
			iBuffer.Append("\n");
		}

		private static void println(StringBuilder iBuffer, string iString1, string iString2, string iString3)
		{
			iBuffer.Append(iString1);
			iBuffer.Append(iString2);
			iBuffer.Append(iString3);
			iBuffer.Append("\n");
		}

		/// <summary>
		/// Append(int) writes the value as decimal digits. This overload is used for heading
		/// numbers and font sizes, so 8 becomes "8".
		/// </summary>
		private static void println(StringBuilder iBuffer, string iString1, int iInt2, string iString3)
		{
			iBuffer.Append(iString1);
			iBuffer.Append(iInt2);
			iBuffer.Append(iString3);
			iBuffer.Append("\n");
		}
	}
}
