/*
 * Renders a horizontal scroll area as HTML and produces the theme-drawn Previous and Next arrow
 * images it uses, acting as an image generator registered with CATDrawServlet under the name
 * "Tabs". Callers wrap content between renderOpenScrollArea and renderCloseScrollArea with the
 * same arguments; both do nothing when iVertical is true. The CATDialogHtmlRelativeLayout setting,
 * read through CATPosition.isLooseConstr, picks the layout. Loose mode wraps a one-line div in a
 * full-width table and hooks resize scripts, while fixed mode sizes the div to iPosition and adds
 * arrow buttons after it. The arrow image URIs are published once per document as script
 * variables.
 */
using System;
namespace com.quavanex.catjdialog.catjdghtml
{
	
	
	using CATDialog = com.quavanex.catjdialog.CATDialog;
	using CATSize = com.quavanex.catjdialog.CATSize;
	using CATTheme = com.quavanex.catjdialog.theme.CATTheme;
	using CATSkin = com.quavanex.catjdialog.theme.CATSkin;
	using CATIGraphicContext = com.quavanex.catjdialog.theme.CATIGraphicContext;

	/// <summary>/**
	///* Renderer of scroller
	///* @since CAA3.4 
	/// </summary>
	public class CATScrollRenderer : CATIImageGenerator
	{
		private static System.String _name = "Tabs";
		
		/// <summary>
		/// Reuses whatever CATDrawServlet.get returns for _name and builds an instance only when
		/// that lookup gives null; the private constructor registers each new instance with
		/// CATDrawServlet.
		/// </summary>
		public static CATScrollRenderer get()
		{
			CATScrollRenderer r = (CATScrollRenderer) CATDrawServlet.get(_name);
			if (r == null)
				r = new CATScrollRenderer();
			return r;
		}

		private CATScrollRenderer()
		{
			CATDrawServlet.register(this);
		}

		/// <summary>*
		///* Return size of the scroll arrows based on theme.
		///* @since CAA3.4 
		/// </summary>
		public CATSize getScrollerSize(CATTheme iTheme, bool iVertical)
		{
			CATSize s1, s2;
			s1 = getImageSize(iTheme, new System.String[]{"Previous"});
			s2 = getImageSize(iTheme, new System.String[]{"Next"});
			
			// Vertical arrows stack, so heights add and the Previous width is kept; horizontal
			// arrows sit side by side, so widths add and the Previous height is kept. With
			// Previous 10x16 and Next 12x16 this gives 10x32 or 22x16.
			if (iVertical)
				return new CATSize(s1.w, (s1.h + s2.h));
		else
				return new CATSize((s1.w + s2.w), s1.h);
		}

		/// <summary>*
		///* Render start tag for scroll area.
		///* CATHTMLWidgetRenderer.<br>
		///* It renders a div tag.<br>
		///* @see #renderCloseScrollArea
		///* @since CAA3.4 
		/// </summary>
		public void  renderOpenScrollArea(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition, bool iVertical)
		{
			if (iVertical)
				return ;
			
			System.String uniqueToken = ("SCROLL@" + iRenderer.getName(iDialog));


			// CATPosition.isLooseConstr reads only the CATDialogHtmlRelativeLayout setting and
			// ignores iPosition; renderCloseScrollArea reads the same setting, so the tags it
			// closes follow the same choice made here.
			bool looseConstr = CATPosition.isLooseConstr(iPosition);
			if (looseConstr)
			{
				// We must use a table with 100% , hoping for the best.
				renderInitScript(iRenderer, iDocumentWriter, iDialog, iPosition, iVertical);
				iDocumentWriter.write("<table cellspacing=0 cellpadding=0 width='100%'");
				if (CATHTMLUtilities.isHtmlDebugMode(iDialog))
					iDocumentWriter.write(" border=1 bgcolor=violet bordercolor=darkviolet");
				iDocumentWriter.write("><tr><td width='100%'>");
				
				iDocumentWriter.includeScript("Scroller.js");
				iDocumentWriter.addBodyEventHandler("onLoad", "Jdg_initScroller('" + uniqueToken + "')", true);
				// On appelle resize juste apres l'init car sinon l'init agrandit le contenu avec les scrollbar et le resize n'a jamais lieu 
				iDocumentWriter.addBodyEventHandler("onLoad", "Jdg_resizeDivs()");
				iDocumentWriter.addBodyEventHandler("onResize", "Jdg_resizeDivs()");
			}

			iDocumentWriter.write("<div");
			
			iDocumentWriter.write(" id='");
			iDocumentWriter.write(uniqueToken);
			iDocumentWriter.write("'");
			
			iDocumentWriter.write(" style='");
			if (CATHTMLUtilities.isHtmlDebugMode(iDialog))
				iDocumentWriter.write("background-color:tomato;border:1px dashed black;");
			iDocumentWriter.write("overflow:hidden;");
			iDocumentWriter.write("position:relative;");
			// Fixed mode writes iPosition.w and iPosition.h as the div size without units; loose
			// mode gives the div a width of 1 and no height, inside the full-width table cell
			// opened above.
			if (looseConstr)
				iDocumentWriter.write("width:1;");
			else
			{
				iDocumentWriter.write("width:");
				iDocumentWriter.write(Convert.ToString(iPosition.w));
				iDocumentWriter.write(";");
				iDocumentWriter.write("height:");
				iDocumentWriter.write(Convert.ToString(iPosition.h));
				iDocumentWriter.write(";");
			}
			iDocumentWriter.write("'");
			
			iDocumentWriter.write(">");
			// The nobr opened here is closed in renderCloseScrollArea before the div and the
			// table, in reverse order of opening.
			if (looseConstr)
				iDocumentWriter.write("<nobr>");
		}



			/// <summary>*
			///* Render close tag for scroll area.
			///* @see #renderOpenScrollArea
			///* @since CAA3.4
			/// </summary>
			public void  renderCloseScrollArea(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition, bool iVertical)
			{
				if (iVertical)
					return ;
				
				// Loose mode closes nobr, div and table and writes no arrow buttons; fixed mode
				// closes the div and then appends the Previous and Next buttons after it.
				if (CATPosition.isLooseConstr(iPosition))
				{
					iDocumentWriter.write("</nobr>");
					iDocumentWriter.write("</div>");
					iDocumentWriter.write("</td></tr></table>");
				}
				else
				{
					iDocumentWriter.write("</div>");
					renderScrollArrows(iRenderer, iDocumentWriter, iDialog, iPosition, iVertical);
				}
			}

		private void  renderScrollArrows(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition, bool iVertical)
		{
			// Builds the same token as renderOpenScrollArea, so the P_ and N_ ids and the
			// previousTab and nextTab calls refer to that area's div id.
			System.String uniqueToken = ("SCROLL@" + iRenderer.getName(iDialog));
			iDocumentWriter.includeScript("Scroller.js");
			
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			CATSize ds = getImageSize(theme, new System.String[]{"Previous"});
			{
				System.String previousCallback = "previousTab(event, '" + uniqueToken + "');";
				
				System.String previousURI = getURI(iDialog, ds.w, ds.h, "Previous");

				CATButton_html.renderClickImage(iRenderer, iDocumentWriter, previousURI, null, "P_" + uniqueToken, previousCallback, false, null, false);
				
			}
			
			{
				CATSize scrollsize = getImageSize(theme, new System.String[]{"Next"});
				System.String nextCallback = "nextTab(event, '" + uniqueToken + "');";
				
				System.String nextURI = getURI(iDialog, scrollsize.w, scrollsize.h, "Next");

				CATButton_html.renderClickImage(iRenderer, iDocumentWriter, nextURI, null, "N_" + uniqueToken, nextCallback, false, null, false);
			}
			// Writes the arrow URI variables if no earlier scroll area in this document has done
			// so, then queues updateTabArrows for this area on page load.
			renderInitScript(iRenderer, iDocumentWriter, iDialog, iPosition, iVertical);
			iDocumentWriter.addBodyEventHandler("onLoad", "updateTabArrows('" + uniqueToken + "');\n", false);
		}
		
		private void  renderInitScript(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition, bool iVertical)
		{
			
			// Add all the dhtml stuff (equivalent of script)
			
			if (iDocumentWriter.isScriptWritten("ScrollerInit"))
				return ;
			
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			
			CATSize previousSize = getImageSize(theme, new System.String[]{"Previous"});
			System.String previousImage = getURI(iDialog, previousSize.w, previousSize.h, "Previous");
			// getImageSize only knows Next and Previous, so the disabled images reuse the sizes of
			// the enabled ones.
			System.String previousImageDisable = getURI(iDialog, previousSize.w, previousSize.h, "Previous.Disable");
			
			
			
			CATSize nextSize = getImageSize(theme, new System.String[]{"Next"});
			System.String nextImage = getURI(iDialog, nextSize.w, nextSize.h, "Next");
			System.String nextImageDisable = getURI(iDialog, nextSize.w, nextSize.h, "Next.Disable");
			
			
			
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			
			buffer.Append("<script type=\"text/javascript\">\n");
			buffer.Append("var nextArrowTab='" + nextImage + "';\n");
			buffer.Append("var previousArrowTab='" + previousImage + "';\n");
			buffer.Append("var nextArrowDisableTab='" + nextImageDisable + "';\n");
			buffer.Append("var previousArrowDisableTab='" + previousImageDisable + "';\n");
			buffer.Append("</script>\n");
			
			iDocumentWriter.writeScript("ScrollerInit", buffer.ToString());
		}



			/// <summary>*
			///* Return URI for scroll buttons.<br> 
			///* @see com.quavanex.CATJdgDMU.CATDrawServlet#getImageURI
			///* @since CAA3.4
			/// </summary>
			public System.String getURI(CATDialog iDialog, int w, int h, System.String iName)
			{
				
				// Passes iName as a one-element argument array, the same shape that drawImage and
				// getImageSize read iArgs[0] from.
				return CATDrawServlet.getImageURI(iDialog, this, new CATSize(w, h), new System.String[]{iName});
			}
			
			/// <summary>
			///* Draw the scroll arrow in the input GC.<br>
			///* @since CAA3.4
			///* @see #getImageSize
			///* @see com.quavanex.CATJdgDMU.CATIImageGenerator#drawImage
			/// </summary>
			public virtual void  drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, System.String[] iArgs)
			{
				// Each name maps to the theme skin TabPage. plus that name, painted over the whole
				// requested size; any other name draws nothing.
				if (iArgs[0].Equals("Next"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Next");
					skin.paint(iGC, 0, 0, iSize.w, iSize.h);
					
				}
				else if (iArgs[0].Equals("Previous"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Previous");
					skin.paint(iGC, 0, 0, iSize.w, iSize.h);
				}
				else if (iArgs[0].Equals("Next.Disable"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Next.Disable");
					skin.paint(iGC, 0, 0, iSize.w, iSize.h);
					
				}
				else if (iArgs[0].Equals("Previous.Disable"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Previous.Disable");
					skin.paint(iGC, 0, 0, iSize.w, iSize.h);
				}
			}
			
			
			/// <summary>
			///* Get the scroll arrow size.<br>
			///* @see #drawImage
			///* @see com.quavanex.CATJdgDMU.CATIImageGenerator#getImageSize
			///* @since CAA3.4
			/// </summary>
			public virtual CATSize  getImageSize(CATTheme iTheme, System.String[] iArgs)
			{
				if (iArgs[0].Equals("Next"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Next");

					return skin.getPreferredSize();
				}
				else if (iArgs[0].Equals("Previous"))
				{
					CATSkin skin = iTheme.getSkin("TabPage.Previous");
					return skin.getPreferredSize();
				}
				else
					return null;
			}
			
			/// <summary>*
			///* Return the name of the generator. 
			///* @since CAA3.4 
			/// </summary>
			public virtual System.String getName()
			{
				// This is the same name that get uses to look the instance up in CATDrawServlet.
				return _name;
			}
	}
}
