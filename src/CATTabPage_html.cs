/*
 * Renders a tab page as an HTML table whose border pieces and tab headers are images drawn by the
 * theme, with the selected tab's child rendered inside. render lays out three rows. The top row
 * holds the corners, a tiled top edge and the tab strip, which may be wrapped in a scroll area.
 * The middle row holds the left and right edges around the child, and the bottom row holds the
 * corners and the bottom edge. Each image URI from getURI carries code strings, which drawImage
 * and getImageSize read back as iArgs. computeSize and getTabsSize use the same margins and tab
 * sizes as render.
 */
namespace com.quavanex.catjdialog.catjdghtml;

using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

using System;


using CATDialog = com.quavanex.catjdialog.CATDialog;
using CATTabPage = com.quavanex.catjdialog.CATTabPage;
using CATRect = com.quavanex.catjdialog.CATRect;
using CATSize = com.quavanex.catjdialog.CATSize;
using CATCallbackSource = com.quavanex.catjdialog.CATCallbackSource;
using CATNotificationList = com.quavanex.catjdialog.CATNotificationList;

using CATSkin = com.quavanex.catjdialog.theme.CATSkin;
using CATTheme = com.quavanex.catjdialog.theme.CATTheme;
using CATIGraphicContext = com.quavanex.catjdialog.theme.CATIGraphicContext;
using CATIColor = com.quavanex.catjdialog.theme.CATIColor;
using IEnumerator = System.Collections.IEnumerator;
using com.quavanex.catjdialog.theme;

#pragma warning disable CS0162 // Unreachable code detected

[JavaInterfaces("1;com/quavanex/catjdialog/catjdghtml/CATIImageGenerator;")]

public class CATTabPage_html : CATHTMLWidgetRenderer, CATIImageGenerator
{
	/// <summary>
	/// Length in pixels along the edge of the tiled edge images (T, B, L, R); they are used as cell
	/// backgrounds, so only the other dimension has to match the margins.
	/// </summary>
	public const int FIXED_BORDER_LENGTH = 10;

	/// <summary>
	/// Scroll renderer fetched once and used to size the scroller and to wrap the tab strip in a
	/// scroll area.
	/// </summary>
	private CATScrollRenderer _sr;

	public CATTabPage_html()
	{
		_sr = CATScrollRenderer.get();
		// Registers this instance with the draw servlet; it is the same object passed to
		// getImageURI in getURI.
		CATDrawServlet.register(this);
	}

	/// <summary>
	/// Image URI with one code (for example "LT" or "T"), which becomes iArgs[0] in drawImage.
	/// </summary>
	private string getURI(CATDialog iDialog, int w, int h, string iName)
	{
		return CATDrawServlet.getImageURI(iDialog, this, new CATSize(w, h), new[] { iName });
	}

	/// <summary>
	/// Tab image URI: iName1 is the state code ("N", "H" or "S") and iName2 is the label, so they
	/// become iArgs[0] and iArgs[1].
	/// </summary>
	private string getURI(CATDialog iDialog, int w, int h, string iName1, string iName2)
	{
		return CATDrawServlet.getImageURI(iDialog, this, new CATSize(w, h), new[] { iName1, iName2 });
	}

	public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition)
	{
		CATTabPage tp = (CATTabPage)iDialog;
		((CATCallbackSource)tp).addCallback(CATPrivate._refreshSelection, iRenderer, "onInternalChange", null);

		// The selected tab's child is simplified against a GC covering the whole area; with no
		// child, nothing at all is written, not even the hidden input.
		CATHTMLUtilities.DialogAndConstr child = CATHTMLUtilities.simplifyChild(tp.getChild(tp.getSelection()), new com.quavanex.catjdialog.GC(0, 0, iPosition.w, iPosition.h, 0, 3));
		if (child == null)
		{ return; }

		string name = iRenderer.getName(iDialog);
		// A 1x1 blank image keeps the edge cells, which otherwise hold only a background, from
		// collapsing.
		string spacer = "<img src=\"" + iRenderer.getIconURI("blank.gif") + "\" width=\"1\" height=\"1\" border=\"0\">";
		// This hidden input named after the dialog holds the selection; the click script of each
		// unselected tab submits this same name with its own tab name.
		iWriter.addHiddenInput(name, tp.getSelection());

		CATTheme th = CATHTMLTheme.getTheme(iDialog);
		CATSkin th_B = th.getSkin("TabPage.Border");
		// Border margins: x is the left width, y the top height, w the right width and h the
		// bottom height, as drawImage's slicing assumes.
		CATRect M = th_B.getMargins();

		iWriter.write("<table cellpadding=0");
		if (CATHTMLUtilities.isHtmlDebugMode(iDialog))
		{
			iWriter.write(" cellspacing=2");
			CATHTMLUtilities.writeDebugTableBorderTags(iRenderer, iWriter, iDialog);
		}
		else
		{
			iWriter.write(" cellspacing=0");
		}

		if (CATPosition.isLooseConstr(iPosition))
		{
			if (CATPosition.isHJustOrUnk(iPosition))
			{ iWriter.write(" width='100%'"); }
			if (CATPosition.isVJustOrUnk(iPosition))
			{ iWriter.write(" height='100%'"); }
		}
		else
		{
			// With a fixed size, cells get pixel sizes, so the writer is asked to reload on resize
			// instead of using 100% widths.
			iWriter.setReloadOnResize();
		}
		iWriter.writeln(">");

		/* ------------------------------ Haut */
		iWriter.write("<tr>");
		// Tab strip area between the top corners, for example iPosition.w=300 with M=(5,4,5,4)
		// gives 290 wide and 4 high; the height then grows to the tallest tab, say 20.
		CATRect tabW = new CATRect(0, 0, iPosition.w - M.x - M.w, M.y);
		bool scrollNeeded = false;
		if (tp.getTabVisibility())
		{
			/* --- Calcul de la taille des onglets */
			CATSize n = getTabsSize(iDialog);
			tabW.h = Math.Max(tabW.h, n.h);
			// In a loose layout the final width is unknown, so a scroll area is always opened.
			if (CATPosition.isLooseConstr(iPosition))
			{
				scrollNeeded = true;
			}
			else
			{
				// In a fixed layout, scrolling is used only when the tabs overflow, and the strip
				// shrinks by the scroller width: tabs 350 wide in 290 with a 30-wide scroller
				// leave 260.
				if (n.w > tabW.w)
				{
					scrollNeeded = true;
					CATSize p = _sr.getScrollerSize(th, false);
					tabW.w -= p.w;
				}
			}
		}
		iWriter.write("<td nowrap align=right valign=bottom");
		iWriter.write(" width=");
		// The left corner cell is M.x wide but as tall as the strip; the M.x by M.y corner image
		// is bottom-aligned, so it meets the top edge even when tabs are taller than the margin.
		iWriter.write(StringImpl.valueOf(M.x));
		iWriter.write(" height=");
		iWriter.write(StringImpl.valueOf(tabW.h));
		iWriter.write("><img class=JdgDynImg src='");
		iWriter.write(getURI(iDialog, M.x, M.y, "LT"));
		iWriter.write("'></td>");
		// The top edge is a background tiled from a FIXED_BORDER_LENGTH-wide image as high as the
		// strip, its edge at the bottom (see drawImage "T").
		iWriter.write("<td nowrap"); iWriter.write(" class=JdgTopWPF"); iWriter.write(" width='100%'"); iWriter.write(" background='"); iWriter.write(getURI(iDialog, FIXED_BORDER_LENGTH, tabW.h, "T")); iWriter.write("'>");
		if (tp.getTabVisibility())
		{
			if (scrollNeeded)
			{
				_sr.renderOpenScrollArea(iRenderer, iWriter, iDialog, tabW, false);
			}
			for (IEnumerator e = tp.getTabs(); e.MoveNext(); )
			{
				string tabName = ((string)e.Current);
				string label = tp.getTabTitle(tabName);
				bool selected = StringImpl.equals(tabName, tp.getSelection());
				// Sizes are measured with "S" or "N"; the hover image "H" reuses the "N" width.
				CATSize tabSize = getImageSize(th, new[] { selected ? "S" : "N", label });
				if (selected)
				{
					// The selected tab gets no rollover image and no click script.
					string iU = getURI(iDialog, tabSize.w, tabW.h, "S", label);
					CATButton_html.renderClickImage(iRenderer,
						 iWriter,
						 iU,
						 null,
						 "TAB_" + tabName + "@" + name,
						 null,
						 true,
						 label,
						 false);
				}
				else
				{
					string iU = getURI(iDialog, tabSize.w, tabW.h, "N", label);
					string isU = getURI(iDialog, tabSize.w, tabW.h, "H", label);
					// The script stores tabName in the hidden input and submits the form.
					string iH = "return submitHidden('" + name + "','" + tabName + "','" + iWriter.getFormName() + "');";

					CATButton_html.renderClickImage(iRenderer,
								   iWriter,
								   iU,
								   isU,
								   "TAB_" + tabName + "@" + name,
								   iH,
								   true,
								   label,
								   false);
				}
			}
			if (scrollNeeded)
			{
				_sr.renderCloseScrollArea(iRenderer, iWriter, iDialog, tabW, false);
			}
		}
		iWriter.writeln("</td>");
		// The top-right corner mirrors the left one: M.w wide, bottom-aligned.
		iWriter.write("<td nowrap align=left valign=bottom"); iWriter.write(" width="); iWriter.write(StringImpl.valueOf(M.w)); iWriter.write("><img class=JdgDynImg src='"); iWriter.write(getURI(iDialog, M.w, M.y, "TR")); iWriter.writeln("'></td>");
		iWriter.writeln("</tr>");

		/* ------------------------------ Milieu */
		iWriter.write("<tr>");
		int bw = iPosition.w - M.x - M.w;
		// Content height subtracts the strip height tabW.h rather than M.y, so taller tabs replace
		// the top margin instead of adding to it: h=200, tabW.h=20, M.h=4 gives 176.
		int bh = iPosition.h - tabW.h - M.h;
		/* -------------------- Bordure Gauche --------------------------------- */
		iWriter.write("<td nowrap align=right"); iWriter.write(" background='"); iWriter.write(getURI(iDialog, M.x, FIXED_BORDER_LENGTH, "L")); iWriter.write("'>");
		iWriter.write(spacer);
		iWriter.writeln("</td>");
		/* -------------------- Contenu du Dialog ----------------------------------- */
		iWriter.write("<td class=");
		iWriter.write("TabPageContent");
		if (CATPosition.isLooseConstr(iPosition))
		{
			if (CATPosition.isHJustOrUnk(iPosition))
			{ iWriter.write(" width='100%'"); }
			if (CATPosition.isVJustOrUnk(iPosition))
			{ iWriter.write(" height='100%'"); }
		}
		else
		{
			iWriter.write(" width=");
			iWriter.write(StringImpl.valueOf(bw));
			iWriter.write(" height=");
			iWriter.write(StringImpl.valueOf(bh));
		}
		iWriter.write(" valign=top");

		iWriter.write(">");
		// The child is placed at the origin of the content cell, with its size and the
		// justification from the simplified GC.
		iRenderer.render(iWriter, child._dialog,
			(CATRect)new CATPosition(0, 0, bw, bh, child._gc._justify));
		iWriter.write("</td>");
		/* -------------------- Bordure Droite --------------------------------- */
		iWriter.write("<td nowrap align=left"); iWriter.write(" background='"); iWriter.write(getURI(iDialog, M.w, FIXED_BORDER_LENGTH, "R")); iWriter.write("'>");
		iWriter.write(spacer);
		iWriter.writeln("</td>");
		iWriter.write("</tr>");

		/* ------------------------------ Bas */
		iWriter.write("<tr>");
		/* -------------------- Coin Bas Gauche --------------------------------- */
		iWriter.write("<td nowrap align=right valign=top");
		iWriter.write(" height=");
		iWriter.write(StringImpl.valueOf(M.h));
		iWriter.write("><img class=JdgDynImg src='");
		iWriter.write(getURI(iDialog, M.x, M.h, "BL"));
		iWriter.writeln("' border=0></td>");
		/* -------------------- Bordure Bas --------------------------------- */
		iWriter.write("<td nowrap valign=top"); iWriter.write(" background='"); iWriter.write(getURI(iDialog, FIXED_BORDER_LENGTH, M.h, "B")); iWriter.write("'>");
		iWriter.write(spacer);
		iWriter.writeln("</td>");
		/* -------------------- Coin Bas Droite --------------------------------- */
		iWriter.write("<td nowrap align=right valign=top");
		// This corner cell has no size attributes; the M.w by M.h image sets its size.
		iWriter.write("><img class=JdgDynImg src='");
		iWriter.write(getURI(iDialog, M.w, M.h, "BR"));
		iWriter.writeln("'></td>");
		iWriter.writeln("</tr></table>");
	}

	/// <summary>
	/// The incoming message is handed to the tab page as the new selection, along with the
	/// notification list.
	/// </summary>
	public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, string iMessage, string iMessageEx)
	{
		((CATTabPage)iDialog)._internalSetSelection(iNotifications, iMessage);
	}

	/// <summary>
	/// Zero when there is no selected child, matching render. Otherwise the child plus the side
	/// margins, and the taller of the strip and top margin plus the bottom margin: child 200x150,
	/// M=(5,4,5,4), tabs 20 high gives 210x174. The total tab width is not counted.
	/// </summary>
	public override CATSize computeSize(CATDialog iDialog)
	{
		CATTabPage tp = (CATTabPage)iDialog;
		CATDialog child = tp.getChild(tp.getSelection());
		if (child == null)
		{
			return new CATSize(0, 0);
		}

		CATTheme th = CATHTMLTheme.getTheme(iDialog);
		CATSkin th_B = th.getSkin("TabPage.Border");
		CATRect M = th_B.getMargins();
		CATSize tabs = getTabsSize(iDialog);
		CATSize cst = getSize(child);
		int w = cst.w + M.x + M.w;
		int h = Math.Max(tabs.h, M.y) + cst.h + M.h;

		return new CATSize(w, h);
	}

	/// <summary>
	/// Sums the tab widths and takes the largest height, each tab measured in its selected or
	/// normal state; the result is 0x0 when tabs are hidden.
	/// </summary>
	public virtual CATSize getTabsSize(CATDialog iDialog)
	{
		CATTabPage tp = (CATTabPage)iDialog;
		CATTheme th = CATHTMLTheme.getTheme(iDialog);

		IEnumerator e = tp.getTabs();
		int w = 0;
		int h = 0;
		if (tp.getTabVisibility())
		{
			while (e.MoveNext())
			{
				string tabName = ((string)e.Current);
				string label = tp.getTabTitle(tabName);
				CATSize tabSize =getImageSize(th, new[] { StringImpl.equals(tabName, tp.getSelection()) ? "S" : "N", label });
				w += tabSize.w;
				h = Math.Max(h, tabSize.h);
			}
		}

		return new CATSize(w, h);
	}

	/// <summary>
	/// Tab codes draw the label iArgs[1] on the skin for their state. Arrow codes paint their skin
	/// over the whole image. Any other code is a border piece: the skin is painted at margin size
	/// plus the image, offset negatively so only the wanted slice lands inside. For example, TR is
	/// painted at x=-M.x, so only the right M.w columns show.
	/// </summary>
	public virtual void drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, string[] iArgs)
	{
		if (StringImpl.equals(iArgs[0], "N"))
		{
			CATDrawServlet.drawText(iGC, iTheme.getSkin("TabPage.Normal"), iTheme.getFont("TabPage.Font"), iTheme.getColor("TabPage.Text"), iArgs[1], iSize);
			return;
		}

		if (StringImpl.equals(iArgs[0], "H"))
		{
			CATDrawServlet.drawText(iGC, iTheme.getSkin("TabPage.Highlight"), iTheme.getFont("TabPage.Highlight"), iTheme.getColor("TabPage.Highlight"), iArgs[1], iSize);
			return;
		}

		if (StringImpl.equals(iArgs[0], "S"))
		{
			CATDrawServlet.drawText(iGC, iTheme.getSkin("TabPage.Selected"), iTheme.getFont("TabPage.Selected"), iTheme.getColor("TabPage.Selected"), iArgs[1], iSize);
			return;
		}
		if (StringImpl.equals(iArgs[0], "Next"))
		{
			CATSkin th_next = iTheme.getSkin("TabPage.Next");
			th_next.paint(iGC, 0, 0, iSize.w, iSize.h);
			return;
		}
		if (StringImpl.equals(iArgs[0], "Previous"))
		{
			CATSkin th_prev = iTheme.getSkin("TabPage.Previous");
			th_prev.paint(iGC, 0, 0, iSize.w, iSize.h);
			return;
		}
		if (StringImpl.equals(iArgs[0], "Next.Disable"))
		{
			CATSkin th_next = iTheme.getSkin("TabPage.Next.Disable");
			th_next.paint(iGC, 0, 0, iSize.w, iSize.h);
			return;
		}
		if (StringImpl.equals(iArgs[0], "Previous.Disable"))
		{
			CATSkin th_prev = iTheme.getSkin("TabPage.Previous.Disable");
			th_prev.paint(iGC, 0, 0, iSize.w, iSize.h);
			return;
		}

		// Background fill first, so parts of the image the skin leaves uncovered are not left
		// blank.
		CATSkin th_B = iTheme.getSkin("TabPage.Border");
		CATIColor col = iTheme.getColor("Background");
		iGC.fillRect(col, 0, 0, iSize.w, iSize.h);

		CATRect M = th_B.getMargins();
		if (StringImpl.equals(iArgs[0], "LT"))
		{
			th_B.paint(iGC, 0, 0, M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "TR"))
		{
			th_B.paint(iGC, -M.x, 0, M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "BL"))
		{
			th_B.paint(iGC, 0, -M.y, M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "BR"))
		{
			th_B.paint(iGC, -M.x, -M.y, M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "T"))
		{
			// The straight part lands inside the image: the corners fall outside at -M.x and at
			// iSize.w. The top band is pushed to the bottom M.y rows to line up with the
			// bottom-aligned corners.
			th_B.paint(iGC, -M.x, iSize.h - M.y, iSize.w + M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "B"))
		{
			th_B.paint(iGC, -M.x, -M.y, iSize.w + M.x + M.w, M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "L"))
		{
			// The left margin column is aligned to the right of the image, and the corners are
			// shifted off it vertically by -M.y.
			th_B.paint(iGC, iSize.w - M.x, -M.y, M.x + M.w, iSize.h + M.y + M.h);
		}
		else
		if (StringImpl.equals(iArgs[0], "R"))
		{
			th_B.paint(iGC, -M.x, -M.y, M.x + M.w, iSize.h + M.y + M.h);
		}
	}

	/// <summary>
	/// Sizes only the three tab states and the Next and Previous arrows; any other code, including
	/// the ".Disable" arrows and border pieces, returns null.
	/// </summary>
	public virtual CATSize getImageSize(CATTheme iTheme, string[] iArgs)
	{
		if (StringImpl.equals(iArgs[0], "N"))
		{
			return CATDrawServlet.getTextSize(iTheme.getSkin("TabPage.Normal"), iTheme.getFont("TabPage.Font"), iArgs[1]);
		}
		if (StringImpl.equals(iArgs[0], "H"))
		{
			return CATDrawServlet.getTextSize(iTheme.getSkin("TabPage.Highlight"), iTheme.getFont("TabPage.Highlight"), iArgs[1]);
		}
		if (StringImpl.equals(iArgs[0], "S"))
		{
			return CATDrawServlet.getTextSize(iTheme.getSkin("TabPage.Selected"), iTheme.getFont("TabPage.Selected"), iArgs[1]);
		}
		if (StringImpl.equals(iArgs[0], "Next"))
		{
			CATSkin th_next = iTheme.getSkin("TabPage.Next");
			return th_next.getPreferredSize();
		}
		if (StringImpl.equals(iArgs[0], "Previous"))
		{
			CATSkin th_prev = iTheme.getSkin("TabPage.Previous");
			return th_prev.getPreferredSize();
		}

		return null;
	}
	public virtual string getName() { return "Tab"; }
}
