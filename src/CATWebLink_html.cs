/*
 * Renders a web link dialog as an HTML anchor and estimates its on-screen size. render writes the
 * opening tag with an optional target, a name, an href and an optional tooltip. It then writes the
 * content: an optional image, then the encoded title with an optional globe icon, wrapped in an
 * <hN> heading when the level is positive. computeSize follows the same layout, adding the image,
 * its padding, the measured title text and the icon width, and taking the tallest height.
 */
using System;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATWebLink_html:CATHTMLWidgetRenderer
	{
		/// <summary>
		/// Horizontal spacing in pixels, written as hspace on each image; computeSize counts it
		/// twice per image to match.
		/// </summary>
		private const int HSPACE=4;

		public override void render(CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iDocumentWriter,CATDialog iDialog,CATRect iPosition)
		{
			CATWebLink l=(CATWebLink)iDialog;
			string n=iRenderer.getName(iDialog);
			iDocumentWriter.write("<a class=Link");
			if(l.getTarget()!=null)
			{
				iDocumentWriter.write(" target='");
				iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(l.getTarget(),false));
				iDocumentWriter.write("'");
			}
			iDocumentWriter.write(" name='");
			iDocumentWriter.write(n);
			iDocumentWriter.write("'");
			iDocumentWriter.write(" href='");
			if(l.getURL()!=null) iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(l.getURL(),false));
			iDocumentWriter.write("'");

			// The tooltip attribute is built once and reused on the anchor and on both images; it
			// stays empty when there is no tooltip.
			String tt="";
			if(l.getTooltip()!=null)
			{
				tt=" title='"+CATHTMLUtilities.encodeAsHTML(l.getTooltip(),false)+"'";
			}

			if(l.getTooltip()!=null)
			{
				iDocumentWriter.write(tt);
			}
			iDocumentWriter.write(">");
				
			String imgTag=null;
			if(l.hasImage())
			{
				imgTag="<img border=0 "+tt+" src='"+iRenderer.getIconURI(l.getImage())+"' name='LINKIMG@"+n+"' hspace="+HSPACE+">";
			}

			if(l.hasTitle())
			{
				String icon=!CATHTMLUtilities.useIconOnLink()?"":("<img"+tt+" src='"+iRenderer.getIconURI("Globe.gif")+"' hspace="+HSPACE+">");
				String si=CATHTMLUtilities.encodeAsHTML(l.getTitle(),false)+icon;
				if(imgTag!=null) si=imgTag+si;
				// Example: level 2 wraps the image, title and icon in <h2>...</h2>; level 0 or
				// below writes no heading.
				if(l.getLevel()>0) si="<h"+l.getLevel()+">"+si+"</h"+l.getLevel()+">";
				iDocumentWriter.write(si);
			}
			else
			if(imgTag!=null) iDocumentWriter.write(imgTag);
			iDocumentWriter.writeln("</a>");
		}

		public override void translateMessage(CATNotificationList iNotifications,CATDialog iDialog,String iMessage,String iMessageEx)
		{
		}

		public override CATSize computeSize(CATDialog iDialog)
		{
			CATTheme t=CATHTMLTheme.getTheme(iDialog);
			CATWebLink l=(CATWebLink)iDialog;

			CATSize r1=new CATSize(0,0);
			CATSize r2=new CATSize(0,0);
			if(l.hasImage()) r1=CATHTMLTheme.getImageSize(l.getImage());
			// hspace pads both sides of the image too.
			if(l.hasImage()) r1.w+=HSPACE*2;
			if(l.hasTitle())
			{
				if(CATHTMLUtilities.useIconOnLink())
				{
					CATIImage img=t.getImage("Globe.gif");
					if(img!=null)
					{
						r2.w=img.getWidth()+HSPACE*2;
						r2.h=img.getHeight();
					}
				}
				int wi=r2.w;
				int hi=r2.h;
				int p=l.getLevel();
				// Level 0 or below measures with "Font", while level 3, for example, uses
				// "Heading3.Font", matching the heading tag render writes.
				CATIFont f=t.getFont(p<=0?"Font":"Heading"+p+".Font");
				// r2 is replaced by the text size, so the icon size saved in wi and hi is added
				// back here.
				r2=f.getStringDimension(l.getTitle());
				r2.w+=wi;
				r2.h=Math.Max(r2.h,hi);
			}
			r2.w+=r1.w;
			r2.h=Math.Max(r2.h,r1.h);
			return r2;
		}
	}
}
