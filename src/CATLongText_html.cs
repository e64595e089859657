/*
 * Renders a long text's encoded title inside a single-cell table, and adds heading tags when the
 * level is above zero. Nothing is written without a title. computeSize takes the title's font
 * dimension, made 1.5 times taller for headings, beside the image size. It keeps the width at
 * least 180 and adds the level's heading margins. translateMessage is empty.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATLongText_html : CATHTMLWidgetRenderer
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			CATLongText iLabel = (CATLongText) iDialog;
			// Registers the renderer's onInternalChange for title refreshes on every render, as
			// the label renderer does.
			iLabel.addCallback(CATPrivate._refreshTitle, iRenderer, "onInternalChange", null);
			if (iLabel.hasTitle()) 
			{
				iDocumentWriter.write("<table class=JdgDef cellspacing=0 cellpadding=0><tr><td>");
				if (iLabel.getLevel() > 0) 
					iDocumentWriter.write("<h" + iLabel.getLevel() + ">");
				iDocumentWriter.write(CATHTMLDocumentWriter.encodeAsHTML(iLabel.getTitle(),false));
				
				if (iLabel.getLevel() > 0) 
					iDocumentWriter.write("</h" + iLabel.getLevel() + ">");
				iDocumentWriter.write("</td></tr></table>");
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
			// no action implemented
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			CATLongText iLabel = (CATLongText) iDialog;
			CATSize size = new CATSize(0, 0);
			com.quavanex.catjdialog.theme.CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			int level = iLabel.getLevel();
			CATSize imageSize;
			if (iLabel.hasImage())
				imageSize = CATHTMLTheme.getImageSize(iLabel.getImage());
			else
				imageSize = new CATSize(0, 0);
			if (iLabel.hasTitle())
			{
				com.quavanex.catjdialog.theme.CATIFont font = theme.getFont((level <= 0)?"Font":"Heading" + level + ".Font");
				size = font.getStringDimension(iLabel.getTitle());
				// Example: a heading title 14 pixels high becomes doubleToInt(21.0) = 21.
				if (level > 0)
					size.h = com.ms.vjsharp.util.Utilities.doubleToInt(1.5 * size.h);
			}
			// Example: title width 120 and image width 16 give max(120, 180) + 16 = 196; the image
			// width is added even though render writes no image.
			size.w = System.Math.Max(size.w, 180) + imageSize.w;
			size.h = System.Math.Max(size.h, imageSize.h);
			size.h = size.h + theme.getInteger("Heading" + level + ".Margin-top");
			size.h = size.h + theme.getInteger("Heading" + level + ".Margin-bottom");
			return size;
		}
	}
}
