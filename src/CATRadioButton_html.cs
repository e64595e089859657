/*
 * Writes a radio button as an HTML input preceded by a hidden input under the widget's name. It
 * also turns a posted "on" message back into a checked state, and sizes the widget from the theme
 * font's measure of its title.
 */
using System;
namespace com.quavanex.catjdialog.catjdghtml
{
	
	using CATRadioButton = com.quavanex.catjdialog.CATRadioButton;
	using CATDialog = com.quavanex.catjdialog.CATDialog;

	using CATSize = com.quavanex.catjdialog.CATSize;
	using CATTheme = com.quavanex.catjdialog.theme.CATTheme;
	using CATIFont = com.quavanex.catjdialog.theme.CATIFont;
	using CATNotificationList = com.quavanex.catjdialog.CATNotificationList;
	public class CATRadioButton_html:CATHTMLWidgetRenderer
	{
		
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			
			
			CATRadioButton w = (CATRadioButton) iDialog;
			System.String name = iRenderer.getName(iDialog);
			// The hidden input carries the plain name, while the radio's own name gets a prefix,
			// so the two form fields have different names.
			iDocumentWriter.addHiddenInput(name, "");
			
			iDocumentWriter.write("<input type=radio");
			
			iDocumentWriter.write(" name='RADIO@"); // On ajoute RADIO@ pour que le script cote client sache que c'est un radio
			iDocumentWriter.write(name);
			iDocumentWriter.write("'");
			
			if (w.getState())
				iDocumentWriter.write(" checked");
			
			
			if (w.getEnable())
			{
				iDocumentWriter.write(" onClick=\"updateCheck(this, '" + name + "', '" + iDocumentWriter.getFormName() + "');");
				// The click posts the form only when a state-changed callback is registered or the
				// button belongs to a group; otherwise the click only runs updateCheck.
				if (w.hasCallback(w.getStateChangedNotification()) || w.getGroup() != null)
				{
					iDocumentWriter.write("sendData('" + iDocumentWriter.getFormName() + "');");
				}
				iDocumentWriter.write("\"");
			}
				else
				iDocumentWriter.write(" DISABLED");
			
			iDocumentWriter.write(">");
			
			System.String title = ((CATRadioButton) iDialog).getTitle();
			iDocumentWriter.writeln(title!=null?CATHTMLUtilities.encodeAsHTML(title, false):title);
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
			// Only "on" is handled, and it only sets the state to true; any other message leaves
			// the state unchanged.
			if (iMessage.Equals("on"))
				((CATRadioButton) iDialog)._internalSetState(iNotifications, true);
		}



		
		public override CATSize  computeSize(CATDialog iDialog)
		{
			CATRadioButton rb = (CATRadioButton) iDialog;
			
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			CATIFont font = theme.getFont("Font");
			CATSize s1 = font.getStringDimension(rb.getTitle());
			
			// Adds 19 to the title width and 6 to its height, with 13 as the smallest height: a
			// 40x12 title gives 59x18, and a 30x5 title gives 49x13.
			return new CATSize(s1.w + 19, System.Math.Max((s1.h + 6), 13));
		}
	}
}
