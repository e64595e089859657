/*
 * Renders a web part frame either as its bare content or, with the border on, as an HTML table
 * whose corner and edge cells show border images. The constructor registers this instance with
 * CATDrawServlet, and getURI passes it to getImageURI along with a size and a piece code ("LT",
 * "T", "TR", "L", "R", "BL", "B", "BR"). drawImage paints the slice of the "WebPartFrame.Border"
 * skin that matches each code. The title is an image from a separate overlay generator, and its
 * size sets the header row height in both render and computeSize.
 */
using System;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATWebPartFrame_html:CATHTMLWidgetRenderer, CATIImageGenerator
	{
		/// <summary>
		/// Generator for the "WebPartFrame" title image, set in the constructor and used both for
		/// the header size and for the title image URI.
		/// </summary>
		private CATOverlayImageGenerator _ig=null;

		public CATWebPartFrame_html()
		{
			_ig=CATOverlayImageGenerator.get("WebPartFrame");
			CATDrawServlet.register(this);
		}

		/// <summary>
		/// The names array reaches drawImage as iArgs, whose first entry selects the border piece
		/// to paint.
		/// </summary>
		private String getURI(CATDialog iDialog,int w,int h,String iName)
		{
			return CATDrawServlet.getImageURI(iDialog,this,new CATSize(w,h),new String[]{iName});
		}

		private String getURI(CATDialog iDialog,int w,int h,String iName1,String iName2)
		{
			return CATDrawServlet.getImageURI(iDialog,this,new CATSize(w,h),new String[]{iName1,iName2});
		}

		public override void render(CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iWriter,CATDialog iDialog,CATRect iPosition)
		{
			CATWebPartFrame wpf=(CATWebPartFrame)iDialog;
			// Register notifications on children changes.
			wpf.addCallback(wpf.getNewChildNotification(),iRenderer,"onInternalChange",null);
			// Callbacks are added on every render call, before the border check, so they apply in
			// both the bare and bordered cases.
			wpf.addCallback(wpf.getRemoveChildNotification(),iRenderer,"onInternalChange",null);
			// Without a border the content is rendered directly at the given position, with no
			// table around it.
			if(!wpf.getBorder())
			{
				CATDialog ch=wpf.getContent();
				if(ch!=null) iRenderer.render(iWriter,ch,iPosition);
				return;
			}
			else
			{
				CATTheme t=CATHTMLTheme.getTheme(wpf);
				CATSkin skin=t.getSkin("WebPartFrame.Border");
				// Filler written into the side and bottom cells, whose visible part is their
				// background image.
				String sOneByOne="<img src=\""+iRenderer.getIconURI("blank.gif")+"\" width=\"1\" height=\"1\" border=\"0\">";
				CATRect mms=skin.getMargins();
				CATSize sz_title=getHeaderSize(iDialog);
				// Header row height is at least the top margin; for example, a 12-pixel title
				// under a 20-pixel margin gives a 20-pixel row.
				sz_title.h=Math.Max(mms.y,sz_title.h);
				iWriter.write("<table cellpadding=0");
				if(CATHTMLUtilities.isHtmlDebugMode(iDialog))
				{
					iWriter.write(" cellspacing=2");
					CATHTMLUtilities.writeDebugTableBorderTags(iRenderer,iWriter,iDialog);
				}
				else
					iWriter.write(" cellspacing=0");
				// Under loose constraints the table stretches to 100% on the justified axes;
				// otherwise fixed pixel sizes are written and the writer is set to reload on
				// resize.
				if(CATPosition.isLooseConstr(iPosition))
				{
					if(CATPosition.isHJust(iPosition)) iWriter.write(" width='100%'");
					if(CATPosition.isVJust(iPosition)) iWriter.write(" height='100%'");
				}
				else 
					iWriter.setReloadOnResize();
				iWriter.writeln(">");
				// Top line.
				iWriter.write("<tr>");
				if(mms.x>0)
				{
					iWriter.write("<td nowrap align=right valign=bottom width="+mms.x);
					iWriter.write(" height="+sz_title.h);
					iWriter.write("><img class=JdgDynImg src='");
					// Corner pieces are requested at exactly the margin size, while edge pieces
					// use a 10-pixel span along their tiling direction, such as "T" at 10 by
					// mms.y.
					iWriter.write(getURI(iDialog,mms.x,mms.y,"LT"));
					iWriter.write("'></td>");
				}
				iWriter.write("<td nowrap");
				iWriter.write(" class=JdgTopWPF");
				iWriter.write(" height="+sz_title.h);
				iWriter.write(" background='");
				iWriter.write(getURI(iDialog,10,mms.y,"T"));
				iWriter.write("'>");
				String t_title=wpf.getTitle();
				String t_style=wpf.getStyle();
				// A title image is written only for a non-empty title or a non-null style;
				// sz_title then becomes that image's size, which the content height below
				// subtracts.
				if((t_title!=null && t_title.Length>0) || t_style!=null)
				{
					sz_title=_ig.getImageSize(iDialog,"Title",t_style,t_title);
					iWriter.write("<img class=JdgDynImg");
					iWriter.write(" name='WPF@"+iRenderer.getName(iDialog)+"'");
					iWriter.write(" src='"+_ig.getImageURI(iDialog,sz_title,"Title",t_style,t_title)+"'");
					iWriter.write(">");
				}
				iWriter.writeln("</td>");
				if(mms.w>0)
				{
					iWriter.write("<td nowrap align=left valign=bottom width="+mms.w);
					iWriter.write(" height="+mms.y);
					iWriter.write("><img class=JdgDynImg src='");
					iWriter.write(getURI(iDialog,mms.w,mms.y,"TR"));
					iWriter.write("'></td>");
				}
				iWriter.writeln("</tr>");

				// Middle line.
				iWriter.write("<tr>");
				// Content size is the given position minus the borders and the title row (never
				// shorter than the top margin), e.g. 300 wide with 5 and 5 margins leaves 290.
				int wm_c=iPosition.w-mms.x-mms.w;
				// Height example: 200 tall with a top margin of 20, a title of 15 and a bottom
				// margin of 5 leaves 175.
				int hm_c=iPosition.h-Math.Max(mms.y,sz_title.h)-mms.h;
				if(mms.x>0)
				{
					iWriter.write("<td nowrap align=right width="+mms.x);
					iWriter.write(" background='");
					iWriter.write(getURI(iDialog,mms.x,10,"L"));
					iWriter.write("'>");
					iWriter.write(sOneByOne);
					iWriter.writeln("</td>");
				}
				// Content.
				CATHTMLUtilities.DialogAndConstr dc=CATHTMLUtilities.simplifyChild(wpf.getContent(),new GC(0,0,wm_c,hm_c,0,CATPosition.FILL));
				iWriter.write("<td class=WebPartContent");
				if(CATPosition.isLooseConstr(iPosition))
				{
					if(CATPosition.isHJust(iPosition)) iWriter.write(" width='100%'");
					if(CATPosition.isVJust(iPosition)) iWriter.write(" height='100%'");
				}
				else
				{
					iWriter.write(" width=");
					iWriter.write(""+wm_c);
					iWriter.write(" height=");
					iWriter.write(""+hm_c);
				}
				iWriter.write(" valign=top");
				iWriter.write(">");
				if(dc!=null) iRenderer.render(iWriter,dc._dialog,new CATPosition(0,0,wm_c,hm_c,dc._gc._justify));
				iWriter.writeln("</td>");
				if(mms.w>0)
				{
					iWriter.write("<td nowrap align=left width="+mms.w);
					iWriter.write(" background='");
					iWriter.write(getURI(iDialog,mms.w,10,"R"));
					iWriter.write("'>");
					iWriter.write(sOneByOne);
					iWriter.writeln("</td>");
				}
				iWriter.writeln("</tr>");

				// The bottom row is written only when the bottom margin is positive, and its
				// corner cells also depend on their own margins.
				if(mms.h>0)
				{
					// Bottom line.
					iWriter.write("<tr>");
					if(mms.x>0)
					{
						iWriter.write("<td nowrap align=right valign=top width="+mms.x);
						iWriter.write(" height="+mms.h);
						iWriter.write("><img class=JdgDynImg src='");
						iWriter.write(getURI(iDialog,mms.x,mms.h,"BL"));
						iWriter.writeln("' border=0></td>");
					}
					iWriter.write("<td nowrap valign=top height="+mms.h);
					iWriter.write(" background='");
					iWriter.write(getURI(iDialog,10,mms.h,"B"));
					iWriter.write("'>");
					iWriter.write(sOneByOne);
					iWriter.writeln("</td>");
					if(mms.w>0)
					{
						iWriter.write("<td nowrap align=right valign=top width="+mms.w);
						iWriter.write(" height="+mms.h);
						iWriter.write("><img class=JdgDynImg src='");
						iWriter.write(getURI(iDialog,mms.w,mms.h,"BR"));
						iWriter.writeln("'></td>");
					}
					iWriter.writeln("</tr>");
				}
				iWriter.writeln("</table>");
			}
		}

		public override void translateMessage(CATNotificationList iNotifications,CATDialog iDialog,String iMessage,String iMessageEx)
		{
		}

		public override CATSize computeSize(CATDialog iDialog)
		{
			// A hidden frame takes no space.
			if(!iDialog.getVisibility()) return new CATSize(0,0);
			CATWebPartFrame wpf=(CATWebPartFrame)iDialog;
			CATDialog cont=wpf.getContent();
			// When content exists, its size is measured on the first child from getChildren;
			// otherwise it counts as zero.
			CATSize p1=cont!=null?getSize((CATDialog)wpf.getChildren().nextElement()):new CATSize(0,0);
			if(!wpf.getBorder()) return p1;
			CATTheme t=CATHTMLTheme.getTheme(iDialog);
			CATSkin skin=t.getSkin("WebPartFrame.Border");
			CATRect mms=skin.getMargins();
			CATSize sz_title=getHeaderSize(iDialog);
			// Example: a title 120 wide, content 100 wide and margins of 5 and 5 give 130. The
			// height is the larger of title and top margin, plus the content, plus the bottom
			// margin.
			int _cw=Math.Max(sz_title.w,p1.w)+mms.x+mms.w;
			int _ch=Math.Max(sz_title.h,mms.y)+p1.h+mms.h;
			return new CATSize(_cw,_ch);
		}

		public virtual CATSize getHeaderSize(CATDialog iDialog)
		{
			CATWebPartFrame wpf=(CATWebPartFrame)iDialog;
			String s1=wpf.getTitle();
			String s2=wpf.getStyle();
			return _ig.getImageSize(iDialog,"Title",s2,s1);
		}

		/// <summary>
		/// The image is first filled with the theme background, then the skin is painted at an
		/// offset so that only the slice for the piece code lands inside the image. Corner codes
		/// place the skin's preferred size at the matching corner; edge codes stretch it by the
		/// image length plus the preferred size.
		/// </summary>
		public virtual void drawImage(CATTheme iTheme,CATIGraphicContext iGC,CATSize iSize,String[] iArgs)
		{
			CATSkin skin=iTheme.getSkin("WebPartFrame.Border");
			CATIColor c=iTheme.getColor("Background");
			iGC.fillRect(c,0,0,iSize.w,iSize.h);
			CATRect mms=skin.getMargins();
			CATSize sz=skin.getPreferredSize();
			if(iArgs[0].Equals("LT"))
				skin.paint(iGC,0,0,sz.w,sz.h);
			else
			if(iArgs[0].Equals("TR"))
				skin.paint(iGC,iSize.w-sz.w,0,sz.w,sz.h);
			else
			if(iArgs[0].Equals("BL"))
				skin.paint(iGC,0,iSize.h-sz.h,sz.w,sz.h);
			else
			if(iArgs[0].Equals("BR"))
				skin.paint(iGC,iSize.w-sz.w,iSize.h-sz.h,sz.w,sz.h);
			else
			if(iArgs[0].Equals("T"))
				skin.paint(iGC,-mms.x,iSize.h-mms.y,iSize.w+sz.w,sz.h);
			else
			if(iArgs[0].Equals("B"))
				skin.paint(iGC,-mms.x,iSize.h-sz.h,iSize.w+sz.w,sz.h);
			else
			if(iArgs[0].Equals("L"))
				skin.paint(iGC,iSize.w-mms.x,-mms.y,sz.w,iSize.h+sz.h);
			else
			if(iArgs[0].Equals("R"))
				skin.paint(iGC,iSize.w-sz.w,-mms.y,sz.w,iSize.h+sz.h);
		}

		public virtual CATSize getImageSize(CATTheme iTheme,String[] iArgs)
		{
			return null;
		}

		public virtual String getName()
		{
			return "WPF";
		}
	}
}
