/*
 * Renders a wizard as a three-row HTML table: a centered <h1> title across both columns, then the
 * wizard image beside the current page child, then the "PrivateButtonArea" child aligned right.
 * render and computeSize share the same measurements: the Heading1 title height scaled by 1.5, the
 * image size and the button area size. Under loose constraints the cells use percentage or natural
 * sizes. Otherwise fixed pixel sizes are derived from the position, and the writer is set to
 * reload on resize.
 */
using System;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATWizard_html:CATHTMLWidgetRenderer
	{
		public override void translateMessage(CATNotificationList iNotifications,CATDialog iDialog,String iMessage,String iMessageEx)
		{
		}

		public override void render(CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iDocumentWriter,CATDialog iDialog,CATRect iPosition)
		{
			CATWizard wiz=(CATWizard)iDialog;
			// Name of the child page shown in the second column; when it is null, a non-breaking
			// space is written instead.
			String privPos=wiz.getPosition();
			CATTheme theme=CATHTMLTheme.getTheme(iDialog);
			CATIFont font=theme.getFont("Heading1.Font");
			CATSize szTit=font.getStringDimension(wiz.getTitle());
			// The title row gets 1.5 times the font height, with the cast truncating; for example,
			// 21 becomes 31.
			szTit.h=(int)(szTit.h*1.5);
			CATSize szIm=CATHTMLTheme.getImageSize(wiz.getImage());
			CATSize szBA=getSize(iDialog.getChild("PrivateButtonArea"));

			// Example: a 400x300 position gives a 396x292 inner box. With an image 80 wide, a
			// 30-high title and 40-high buttons, the page cell is 396-80-12 = 304 wide and
			// 292-30-40-20 = 202 high.
			int wCB=iPosition.w-4;
			int hCB=iPosition.h-8;

			int wWP=wCB-szIm.w-12;
			int hWP=hCB-szTit.h-szBA.h-20;

			if(CATPosition.isLooseConstr(iPosition))
			{
				iDocumentWriter.writeln("<table class=Wizard border=0 cellspacing=2 cellpadding=0 width='100%' height='100%'>");
				iDocumentWriter.writeln("<tr>");
				iDocumentWriter.write("<td colspan="+(2)+" nowrap align=center valign=top>");
			}
			else
			{
				iDocumentWriter.writeln("<table class=Wizard border=0 cellspacing=2 cellpadding=0>");
				iDocumentWriter.writeln("<tr>");
				iDocumentWriter.setReloadOnResize();
				iDocumentWriter.write("<td colspan="+(2)+" width=\""+(wCB-4)+"\" height=\""+szTit.h+"\" nowrap align=center valign=top>");
			}
			// A null title is concatenated as an empty string, leaving an empty heading.
			iDocumentWriter.write("<h1>"+(wiz.getTitle()!=null?CATHTMLUtilities.encodeAsHTML(wiz.getTitle(),false):wiz.getTitle())+"</h1>");
			iDocumentWriter.writeln("</td>");
			iDocumentWriter.writeln("</tr>");

			iDocumentWriter.writeln("<tr>");
			if(CATPosition.isLooseConstr(iPosition))
				iDocumentWriter.write("<td nowrap align=left valign=top bcolor=gold>");
			else
				iDocumentWriter.write("<td width=\""+szIm.w+"\" height=\""+hWP+"\" nowrap align=left valign=top bcolor=gold>");
			iDocumentWriter.write("<img border=0 src=\""+iRenderer.getIconURI(wiz.getImage())+"\">");
			iDocumentWriter.writeln("</td>");

			if(CATPosition.isLooseConstr(iPosition))
				iDocumentWriter.write("<td class=Wizard width='100%' height='100%' nowrap align=left valign=top>");
			else
				iDocumentWriter.write("<td class=Wizard width=\""+wWP+"\" height=\""+hWP+"\" nowrap align=left valign=top>");
			// The page is given the computed wWP by hWP box in both layout modes.
			if(privPos==null)
				iDocumentWriter.writeln("&nbsp;");
			else
				iRenderer.render(iDocumentWriter,wiz.getChild(privPos),new CATRect(0,0,wWP,hWP));
			iDocumentWriter.writeln("</td>");

			iDocumentWriter.writeln("</tr>");
			iDocumentWriter.writeln("<tr>");
			if(CATPosition.isLooseConstr(iPosition))
				iDocumentWriter.write("<td colspan="+(2)+" nowrap align=right valign=middle>");
			else
				iDocumentWriter.write("<td colspan="+(2)+" width=\""+(wCB-4)+"\" height=\""+szBA.h+"\" nowrap align=right valign=middle>");

			iRenderer.render(iDocumentWriter,iDialog.getChild("PrivateButtonArea"),new CATRect(0,0,szBA.w,szBA.h));
			iDocumentWriter.writeln("</td>");
			iDocumentWriter.writeln("</tr>");
			iDocumentWriter.writeln("</table>");
		}

		public override CATSize computeSize(CATDialog iDialog)
		{
			CATWizard wiz=(CATWizard)iDialog;
			String privPos=wiz.getPosition();
			CATTheme theme=CATHTMLTheme.getTheme(iDialog);
			CATIFont font=theme.getFont("Heading1.Font");
			CATSize szTit=font.getStringDimension(wiz.getTitle());
			szTit.h=(int)(szTit.h*1.5);
			CATSize szIm=CATHTMLTheme.getImageSize(wiz.getImage());
			CATSize szWP=privPos!=null?getSize(wiz.getChild(privPos)):new CATSize(0,0);
			CATSize szBA=getSize(iDialog.getChild("PrivateButtonArea"));

			// Width is the widest of the title plus 12, the image plus the page plus 6, and the
			// buttons plus 4. Height stacks the title, the taller of image and page, the buttons
			// and 20.
			int w=szTit.w+12;
			w=Math.Max(w,szIm.w+szWP.w+6);
			w=Math.Max(w,szBA.w+4);

			int h=szTit.h;
			h+=Math.Max(szIm.h,szWP.h);
			h+=szBA.h;
			h+=20;
			return new CATSize(w,h);
		}
	}
}
