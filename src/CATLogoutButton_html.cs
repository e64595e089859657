/*
 * Each render first writes a script that defines STLogout. It then draws the button through
 * CATButton_html.renderClickImage, with images from _ig sized to the width and height of
 * iPosition. An enabled button gets a hidden input plus "Normal" and "Highlight" images. A
 * disabled one gets a single "Disabled" image and no click handler. computeSize asks the same
 * generator for the "Normal" image size of the title.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	/// <summary>
	/// Draws the logout button from generated images; clicking calls STLogout, posts the click to
	/// the model (Jdg_logout) and then navigates to the "logout" servlet.
	/// </summary>
	public class CATLogoutButton_html : CATHTMLWidgetRenderer
	{
		/// <summary>
		/// _ig supplies the images for every state and for sizing; the constructor fills it with
		/// the "Button" generator before any render or computeSize.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public CATSimpleImageGenerator _ig;
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition)
		{
			
			CATButton iButton = (CATButton) iDialog;
			CATSize size = new CATSize(iPosition.w, iPosition.h);
			
			iWriter.write("<SCRIPT>");
			iWriter.write(" function STLogout()");
			iWriter.write(" {");
			// STLogout calls STLinksLogout only when the page defines it as a function, so the
			// click goes on to Jdg_logout either way.
			iWriter.write(" \tif (typeof STLinksLogout==\"function\")");
			iWriter.write("  \t\tSTLinksLogout();");
			iWriter.write(" }");
			iWriter.write("</SCRIPT>");
			
			System.String name = iRenderer.getName(iDialog);
			System.String tooltip = iButton.getTooltip();
			// With no tooltip set, the title is used as the tooltip.
			if (tooltip == null)
				tooltip = iButton.getTitle();
			if (iButton.getEnable())
			{
				// The hidden input starts at "NotActivated"; translateMessage ignores that value,
				// so a plain submit does not activate the button; Jdg_logout sets it to "Activate".
				iWriter.addHiddenInput(name, "NotActivated");
				System.String normalURI = _ig.getImageURI((CATDialog)iButton, size, "Normal", iButton.getTitle());
				
				System.String highlightURI = _ig.getImageURI((CATDialog)iButton, size, "Highlight", iButton.getTitle());
				
				// The handler returns Jdg_logout's result. The handler passes Jdg_logout the
				// widget name, the form name and the URI of the session's "logout" servlet.
				System.String onClick = "STLogout(); return Jdg_logout('" + name + "','" + iWriter.getFormName() + "','" + com.quavanex.catjsystem.CATServletManager.getURI(iButton.getSession(),"logout") + "');";
				
				CATButton_html.renderClickImage(iRenderer, iWriter, normalURI, highlightURI, "BUTTON@" + name, onClick, true, tooltip, false);
			}
			else
			{
				System.String statedURI = _ig.getImageURI((CATDialog)iButton, size, "Disabled", iButton.getTitle());
				CATButton_html.renderClickImage(iRenderer, iWriter, statedURI, null, "BUTTON@" + name, null, false, tooltip, false);
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
			// Only "NotActivated" is ignored; any other value, including null, activates the
			// button.
			if ((iMessage != null) && System.String.Equals(iMessage, "NotActivated"))
				return ;
			((CATButton) iDialog)._internalActivate(iNotifications);
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			CATButton iButton = (CATButton) iDialog;
			return _ig.getImageSize((CATDialog)iButton, "Normal", iButton.getTitle());
		}
		public CATLogoutButton_html()
		{
			_ig = CATSimpleImageGenerator.get("Button");
		}
	}
}
