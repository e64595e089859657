/*
 * Renders a label as the image and the HTML-encoded title, both optional, with the pair wrapped in
 * heading tags when the level is above zero. computeSize estimates the same layout from the theme.
 * The image width plus its padding sits beside the title's font dimension, the taller of the two
 * sets the height, and the level's heading margins are added. translateMessage does nothing.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATLabel_html : CATHTMLWidgetRenderer
	{
		private const int HSPACE = 4;
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			CATLabel iLabel = (CATLabel) iDialog;
			// The refresh callback is registered on every render, tying title changes back to the
			// renderer's onInternalChange.
			iLabel.addCallback(CATPrivate._refreshTitle, iRenderer, "onInternalChange", null);
			System.String name = iRenderer.getName(iLabel);
			
			// Level 2 writes <h2> here and the matching </h2> after the title; a level of 0 or
			// below writes neither.
			if (iLabel.getLevel() > 0) 
			{
				iDocumentWriter.write("<h");
				iDocumentWriter.write(iLabel.getLevel().ToString());
				iDocumentWriter.write(">");
			}
			
			if (iLabel.hasImage()) 
			{
				iDocumentWriter.write("<img border=0");
				iDocumentWriter.write(" hspace=" + HSPACE);
				// The image name "LBLIMG@" plus the widget name keeps it distinct from the
				// widget's own name.
				iDocumentWriter.write(" name='LBLIMG@" + name + "'");
				iDocumentWriter.write(" src='" + iRenderer.getIconURI(iLabel.getImage()) + "'");
				if (iLabel.getTooltip() != null) 
				{
					iDocumentWriter.write(" title='");
					iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(iLabel.getTooltip(), false));
					iDocumentWriter.write("'");
				}
				iDocumentWriter.write(">");
			}

            if (iLabel.hasTitle())
                iDocumentWriter.write(CATHTMLDocumentWriter.encodeAsHTML(iLabel.getTitle(), true));
			
			if (iLabel.getLevel() > 0) 
			{
				iDocumentWriter.write("</h");
				iDocumentWriter.write(iLabel.getLevel().ToString());
				iDocumentWriter.write(">");
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			
			CATLabel iLabel = (CATLabel) iDialog;
			CATSize size = new CATSize(0, 0);
			com.quavanex.catjdialog.theme.CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			int level = iLabel.getLevel();
			CATSize imageSize;
			if (iLabel.hasImage())
			{
				imageSize = CATHTMLTheme.getImageSize(iLabel.getImage());
				// 8 is twice HSPACE (4), because the HTML hspace attribute pads both the left and
				// right sides of the image.
				imageSize.w = imageSize.w + 8;
			}
			else
				imageSize = new CATSize(0, 0);
			if (iLabel.hasTitle())
			{
				// Level 0 or below uses "Font"; level 2 uses "Heading2.Font".
				com.quavanex.catjdialog.theme.CATIFont font = theme.getFont((level <= 0)?"Font":"Heading" + level + ".Font");
				size = font.getStringDimension(iLabel.getTitle());
			}
			
			size.w = size.w + imageSize.w;
			// Example: a 50x12 title and a 16x16 image (width becomes 24) give 74x16 before
			// margins.
			size.h = Math.Max(size.h, imageSize.h);
			
			// The margins are read for every level, including "Heading0.Margin-top" when the level
			// is 0.
			size.h = size.h + theme.getInteger("Heading" + level + ".Margin-top");
			size.h = size.h + theme.getInteger("Heading" + level + ".Margin-bottom");
			return size;
		}
	}
}
