/*
 * Renders a link. When no callback is registered for the link's navigate notification, it falls
 * back to the label markup inherited from CATLabel_html. Otherwise it writes an anchor that wraps
 * the same heading, image and title markup, and whose click submits a hidden input named after the
 * widget. translateMessage turns the posted "GO" value into _internalNavigate. Sizing is inherited
 * unchanged from the label renderer.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATLink_html : CATLabel_html
	{
		private const int HSPACE = 4;
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			
			CATLink iLink = (CATLink) iDialog;
			CATNotification navigateNotification = iLink.getNavigateNotification();
			
			if (!iLink.hasCallback(navigateNotification))
			{
				// Default CATLabel
				base.render(iRenderer, iDocumentWriter, iDialog, iPosition);
			}
			else
			{
				// CATNavigateCallback on this -> rendering the a-link
				System.String name = iRenderer.getName(iDialog);
				
				// The hidden input starts empty. The onClick below passes 'GO' for it to
				// submitHidden, and "GO" is the only value translateMessage acts on.
				iDocumentWriter.addHiddenInput(name, "");
				
				iDocumentWriter.write("<a class=Link");
				iDocumentWriter.write(" name='" + name + "'");
				// A disabled link gets the disabled attribute and no onClick, so it cannot post
				// "GO".
				if (iLink.getEnable())
					iDocumentWriter.write(" onClick=\"submitHidden('" + name + "','GO','" + iDocumentWriter.getFormName() + "');\"");
				else
					iDocumentWriter.write(" disabled");
				
				if (iLink.getTooltip() != null) 
				{
					iDocumentWriter.write(" title='");
					iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(iLink.getTooltip(), false));
					iDocumentWriter.write("'");
				}
				
				iDocumentWriter.writeln(">");
				
				if (iLink.getLevel() > 0) 
				{
					iDocumentWriter.write("<h");
					iDocumentWriter.write(iLink.getLevel().ToString());
					iDocumentWriter.write(">");
				}
				
				if (iLink.hasImage())
				{
					iDocumentWriter.write("<img border=0");
					iDocumentWriter.write(" hspace=" + HSPACE);
					// "LINKIMG@" keeps the link's image name apart from both the anchor name and a
					// label's "LBLIMG@" image.
					iDocumentWriter.write(" name='LINKIMG@" + name + "'");
					iDocumentWriter.write(" src='" + iRenderer.getIconURI(iLink.getImage()) + "'");
					if (iLink.getTooltip() != null) 
					{
						iDocumentWriter.write(" title='");
						iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(iLink.getTooltip(), false));
						iDocumentWriter.write("'");
					}
					iDocumentWriter.write(">");
				}
				
                if (iLink.hasTitle())
                    iDocumentWriter.write(CATHTMLDocumentWriter.encodeAsHTML(iLink.getTitle(), true));

				if (iLink.getLevel() > 0) 
				{
					iDocumentWriter.write("</h");
					iDocumentWriter.write(iLink.getLevel().ToString());
					iDocumentWriter.write(">");
				}
				
				iDocumentWriter.writeln("</a>");
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
			// The static String.Equals returns false for a null message, so a null value does
			// nothing.
			if (System.String.Equals(iMessage, "GO"))
			((CATLink) iDialog)._internalNavigate(iNotifications);
		}
	}
}
