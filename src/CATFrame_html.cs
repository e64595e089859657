/*
 * Lays out the visible children of a CATFrame as an HTML table built from a CATGridLayout grid,
 * and reports the frame's minimum size from the same layout. render collects the visible children
 * and their constraints and builds the grid. It then writes one row per grid row and one cell per
 * grid column, rendering each child at its origin cell through the renderer passed in. It also
 * registers callbacks on the frame and on hidden children, so the renderer is told when children
 * are added, removed or change visibility. Packed frames sit inside an extra outer table and take
 * their preferred size.
 */
using System;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
/// <summary> This class specialize the CATWidget class to render
/// the main panel. 
/// </summary>
/// <seealso cref="CATFrame" />
/// <seealso cref="CATWidget_html" />
public class CATFrame_html : CATHTMLWidgetRenderer
{
	/// <summary>
	/// When set, spacing becomes the table cellspacing. When not, each child cell gets half of it
	/// as padding on every side that faces another cell, so a spacing of 5 gives 2 on the left and
	/// top and 3 on the right and bottom.
	/// </summary>
	private static bool OUTER_MARGIN;

    public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
	{

    //	!! perf tunning !! one way to renderer a frame is to test the visibility first 
    //  before calling the HTMLCTH implementation and to return nothing if its not visible 
    //  This avoid preprocessing data to detect what toolbar is visible and justed it with 
    //  the other tool bar 
    //  theses computations are time consumming.
    	if (!iDialog.getVisibility())
    			return;

        CATTheme theTheme = CATHTMLTheme.getTheme(iDialog);

        int spacing = theTheme.getInteger("InnerSpacing");

		CATFrame iFrame = (CATFrame) iDialog;

		// Registered on every render so the renderer hears when children are added or removed.
		iFrame.addCallback(iFrame.getNewChildNotification(), iRenderer, "onInternalChange", null);
		iFrame.addCallback(iFrame.getRemoveChildNotification(), iRenderer, "onInternalChange", null);

        java.util.Enumeration e = iFrame.getChildren();

		if (e == null)
			return;

		// The first pass only counts visible children to size the arrays. Hidden children get a
		// visibility callback so the renderer is notified when they appear. With no visible child,
		// nothing at all is written.
		int i = 0;
		while (e.hasMoreElements()) {
			CATDialog child = (CATDialog) e.nextElement();
			if (child == null)
				continue;

			if (child.getVisibility()==false) {
				child.addCallback(CATPrivate._refreshVisibility, iRenderer, "onInternalChange", null);
			} else {
				i++;
			}
		}		
		if (i == 0)
			return;

		CATDialog[] comps = new CATDialog[i];
		GC[] constr = new GC[i];

		// The second pass fills comps and constr in the same enumeration order. A child without
		// constraints is reported through the session's Assert but keeps a null entry.
		e = iFrame.getChildren();
		i = 0;
		while (e.hasMoreElements()) {
			CATDialog child = (CATDialog)e.nextElement();
			if (child == null)
				continue;

			if (child.getVisibility()==false) {
				continue;
			}

			comps[i] = child;
			constr[i] = iFrame.getConstraints(comps[i].getName());
			if (constr[i] == null)
				iDialog.getSession().Assert("CATJDialog", "CATFrame_html", "Missing constaints for widget [" + comps[i].getName() + "] in frame [" + iDialog.getPath() + "]");
			++i;
		}

		CATGrid grid = null;

		if (iFrame.getPacked()) {
			iDocumentWriter.write("<table class=PackedFrame border=0 cellpadding=0 cellspacing=0");
			iDocumentWriter.addIndent();
			
			if (CATPosition.isLooseConstr(iPosition)) { 
				iDocumentWriter.writeln(" width='100%'");
				iDocumentWriter.writeln(" height='100%'");
			} else {
				iDocumentWriter.write(" width=" + iPosition.w);
			}

			iDocumentWriter.write(">");
			iDocumentWriter.write("<tr><td align=center valign=middle>");

			CATSize prefSize = new CATSize(0, 0);
			// A packed frame builds its grid with no target size and receives its preferred size.
			// That size then overwrites iPosition, so the fixed widths written below use it.
			grid = CATGridLayout.buildGrid(
				null, comps, constr, iFrame.getColumnW(), iFrame.getRowW(), this, spacing, spacing, prefSize);

			iPosition.w = prefSize.w;
			iPosition.h = prefSize.h;
		} else {
			CATSize newSize = new CATSize(iPosition.w, iPosition.h);
			// A non-packed frame fits the grid to the size in iPosition.
			grid = CATGridLayout.buildGrid(
				newSize, comps, constr, iFrame.getColumnW(), iFrame.getRowW(), this, spacing, spacing, null);
		}

		// A non-packed frame with fixed constraints writes pixel sizes, and the writer is asked to
		// reload when the window is resized.
		if (!iFrame.getPacked() && !CATPosition.isLooseConstr(iPosition))
			iDocumentWriter.setReloadOnResize();

		bool fillVertically = !iFrame.getPacked() && CATPosition.isVJustOrUnk(iPosition);

		// Sums the row weights over the grid's rows so that each row weight can become a
		// percentage. Weights of 1 and 3 give 4, so the rows get 25% and 75%. Rows without a
		// weight get no height attribute.
		int pixelHeight = 0;
		if (CATPosition.isLooseConstr(iPosition))
			if (fillVertically)
				for (int y = grid.getFirstRow(); y <= grid.getLastRow(); y++) {
					java.lang.Integer oi = (java.lang.Integer) iFrame.getRowW().get(new java.lang.Integer(y));
					if (oi != null)
						pixelHeight += oi.intValue();
				}

		bool fillHorizontally = !iFrame.getPacked() && CATPosition.isHJustOrUnk(iPosition);

		int pixelWidth = 0;
		if (CATPosition.isLooseConstr(iPosition))
			if (fillHorizontally)
				for (int x = grid.getFirstColumn(); x <= grid.getLastColumn(); x++) {
					java.lang.Integer oi = (java.lang.Integer) iFrame.getColumnW().get(new java.lang.Integer(x));
					if (oi != null)
						pixelWidth += oi.intValue();
				}

		iDocumentWriter.write("<table cellpadding=0");
		
		CATHTMLUtilities.writeDebugTableBorderTags(iRenderer, iDocumentWriter, iDialog);
		if (iFrame.getPacked())
			iDocumentWriter.write(" class=InsideFrame");
		else  
			iDocumentWriter.write(" class=JdgDef");

		if (OUTER_MARGIN) {
			iDocumentWriter.write(" cellspacing=");
			iDocumentWriter.write(spacing.ToString());
		}

		if (CATPosition.isLooseConstr(iPosition)) {
			if (fillHorizontally)
				iDocumentWriter.write(" width='100%'");

			if (fillVertically)
				iDocumentWriter.write(" height='100%'");
		} else {
			iDocumentWriter.write(" width=");
			iDocumentWriter.write(iPosition.w.ToString());
		}
		iDocumentWriter.writeln(">");
		iDocumentWriter.addIndent();

		for (int y = grid.getFirstRow(); y <= grid.getLastRow(); y++) {
			iDocumentWriter.write("<tr");

			if (CATPosition.isLooseConstr(iPosition)) {
				if (fillVertically) {
                    // With no weights at all, the rows share equally: three rows get 100/3 = 33%
                    // each.
                    if (pixelHeight == 0)
					{
						iDocumentWriter.write(" height='");
						iDocumentWriter.write((100 / (grid.getLastRow() - grid.getFirstRow() + 1)).ToString());
						iDocumentWriter.write("%'");
					} 
					else
						{ 
							java.lang.Integer oi = (java.lang.Integer) iFrame.getRowW().get(new java.lang.Integer(y));
							if (oi != null && oi.intValue() > 0) {
								iDocumentWriter.write(" height='");
								iDocumentWriter.write(((oi.intValue() * 100) / pixelHeight).ToString());
								iDocumentWriter.write("%'");
							}
						}
				}
			}

			iDocumentWriter.writeln(">");
			iDocumentWriter.addIndent();
			for (int x = grid.getFirstColumn(); x <= grid.getLastColumn(); x++) {
				CATDialog c = (CATDialog)grid.getComponent(x, y);

				GC gc = null;

				CATDialog simpleChild = c;
				GC realConstr = gc;

				if (c != null) {

					//	Treatment of the special case of overlaping components
					gc = iFrame.getConstraints(c.getName());
					// Only the cell matching the child's own _x and _y writes a td. Any other cell
					// where getComponent returns that child writes nothing, leaving it to the
					// colspan and rowspan of the origin cell.
					if (gc._x != x || gc._y != y)
						continue;

					//	In some cases, we cannot afford to simplify the child in its smallest
					// 	size, because the child will be stretched in the javascript renderer.
					
					if ((fillHorizontally && (gc._justify & CATPosition.FILLH) == 0)
								|| (fillVertically && (gc._justify & CATPosition.FILLV) == 0))
                    {
						// The frame stretches along an axis this child does not fill, so the child
						// keeps its own constraints.
						realConstr = gc;
                    } 
					else {
						// Otherwise simplifyChild may substitute another child and constraints,
						// and a null result turns the cell into an empty placeholder.
						CATHTMLUtilities.DialogAndConstr subst = CATHTMLUtilities.simplifyChild(c, gc);
						simpleChild = subst != null ? subst._dialog : null;
						realConstr = subst != null ? subst._gc : null;
					}

				}

				iDocumentWriter.write("<td");
				if (CATPosition.isLooseConstr(iPosition)) {
					if (fillHorizontally) {

						if (pixelWidth == 0)
						{
							iDocumentWriter.write(" width='");
							iDocumentWriter.write((100 / (grid.getLastColumn() - grid.getFirstColumn() + 1)).ToString());
							iDocumentWriter.write("%'");
						} 
						else
						{ 
							java.lang.Integer oi = (java.lang.Integer) iFrame.getColumnW().get(new java.lang.Integer(x));
							if (oi != null && oi.intValue() > 0) {
								iDocumentWriter.write(" width='");
								iDocumentWriter.write(((oi.intValue() * 100) / pixelWidth).ToString());
								iDocumentWriter.write("%'");
							}
						}
					}

					iDocumentWriter.write(" nowrap");
				} else {
					if (simpleChild == null) {
						// An empty cell in a fixed layout takes its column width and row height,
						// each minus one spacing.
						iDocumentWriter.write(" width=");
						iDocumentWriter.write((grid.getColumnWidth(x) - spacing).ToString());
						iDocumentWriter.write(" height=");
						iDocumentWriter.write((grid.getRowHeight(y) - spacing).ToString());
					} else {
						// Starts at minus one spacing and adds each spanned column, so columns of
						// 100 and 80 with a spacing of 4 give 176. The height is summed the same
						// way over the spanned rows.
						int cellWidth = -spacing;
						for (int idx = 0; idx < realConstr._w; idx++)
							cellWidth += grid.getColumnWidth(x + idx);
						iDocumentWriter.write(" width=");
						iDocumentWriter.write(cellWidth.ToString());

						int cellHeight = -spacing;
						for (int idx = 0; idx < realConstr._h; idx++)
							cellHeight += grid.getRowHeight(y + idx);
						iDocumentWriter.write(" height=");
						iDocumentWriter.write(cellHeight.ToString());
						iDocumentWriter.write(" nowrap");
					}
				}

				if (simpleChild == null)
					iDocumentWriter.writeln(">&nbsp;</td>");
				else {
					if (!OUTER_MARGIN) {
						int topHalfSpacing = spacing / 2;
						int bottomHalfSpacing = spacing - topHalfSpacing;

						iDocumentWriter.write(" style='");
						if (x > grid.getFirstColumn()) {
							iDocumentWriter.write("padding-left:");
							iDocumentWriter.write(topHalfSpacing.ToString());
							iDocumentWriter.write(";");
						}
						if (x < grid.getLastColumn()) {
							iDocumentWriter.write("padding-right:");
							iDocumentWriter.write(bottomHalfSpacing.ToString());
							iDocumentWriter.write(";");
						}

						if (y > grid.getFirstRow()) {
							iDocumentWriter.write("padding-top:");
							iDocumentWriter.write(topHalfSpacing.ToString());
							iDocumentWriter.write(";");
						}
						if (y < grid.getLastRow()) {
							iDocumentWriter.write("padding-bottom:");
							iDocumentWriter.write(bottomHalfSpacing.ToString());
							iDocumentWriter.write(";");
						}

						iDocumentWriter.write("'");
					}
					if (realConstr._w > 1) {
						iDocumentWriter.write(" colspan=");
						iDocumentWriter.write("" + realConstr._w);
					}
					if (realConstr._h > 1) {
						iDocumentWriter.write(" rowspan=");
						iDocumentWriter.write("" + realConstr._h);
					}

					iDocumentWriter.write(" align=");
					// Bit 1 means left and wins over bit 2, right; neither gives center. Likewise,
					// bit 4 means top and wins over bit 8, bottom; neither gives middle.
					iDocumentWriter.write((realConstr._align & 1) == 0 ? ((realConstr._align & 2) == 0 ? "center" : "right") : "left");
					iDocumentWriter.write(" valign=");
					iDocumentWriter.write((realConstr._align & 4) == 0 ? ((realConstr._align & 8) == 0 ? "middle" : "bottom") : "top");
					iDocumentWriter.writeln(">");
					// The child is placed at this cell's grid position and keeps its justification
					// flags.
					iRenderer.render(iDocumentWriter, simpleChild, new CATPosition(grid.getPosition(x, y), realConstr._justify));
					iDocumentWriter.writeln("</td>");
				}
			}
			iDocumentWriter.removeIndent();
			iDocumentWriter.writeln("</tr>");
		}
		iDocumentWriter.removeIndent();
		iDocumentWriter.writeln("</table>");

		// Closes the outer table opened for packed frames and undoes the indent added with it.
		if (iFrame.getPacked()) {
			iDocumentWriter.removeIndent();
			iDocumentWriter.writeln("</td></tr></table>\n");
		}
	}

	public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
	{
	}

	public override CATSize computeSize(CATDialog iDialog)
	{
		// A hidden frame takes no room.
		if (iDialog.getVisibility() == false)
			return new CATSize(0,0);;

		CATFrame iFrame = (CATFrame)iDialog;

        CATTheme theTheme = CATHTMLTheme.getTheme(iDialog);

        int spacing = theTheme.getInteger("InnerSpacing");

        java.util.Enumeration e = iFrame.getChildren();

		if (e == null || e.hasMoreElements() == false)
			return new CATSize(0, 0);

		// Counts every child the enumeration yields, visible or not, then asks the grid layout for
		// the minimum size, with the spacing between rows and columns.
		int i = 0;
		while (e.hasMoreElements()) {
			e.nextElement();
			++i;
		}

		if (i == 0)
			return new CATSize(0, 0);

		CATDialog[] comps = new CATDialog[i];
		GC[] constr = new GC[i];

		e = iFrame.getChildren();
		i = 0;
		while (e.hasMoreElements()) {
			comps[i] = (CATDialog)e.nextElement();
			constr[i] = iFrame.getConstraints(comps[i].getName());
			if (constr[i] == null)
				iDialog.getSession().Assert("CATJDialog", "CATFrame_html", "Missing constaints for widget [" + comps[i].getName() + "] in frame [" + iDialog.getPath() + "]");
			++i;
		}

        CATSize result = CATGridLayout.getMinimumSize(comps, constr, iFrame.getColumnW(), iFrame
			.getRowW(), this, spacing, spacing);

		return result;
	}
}
}
