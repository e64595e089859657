/*
 * Renders and sizes a dialog by delegating to its first child only, so further children are
 * neither drawn nor measured; incoming messages are ignored.
 */
using java.util;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATDialog_html : CATHTMLWidgetRenderer
	{
		public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
		    Enumeration children=iDialog.getChildren();
			if(children.hasMoreElements())
			{
			    CATDialog child=(CATDialog)children.nextElement();
				iRenderer.render(iDocumentWriter, child, iPosition);
			}
		}
		
		public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, string iMessage, string iMessageEx)
		{
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
		    Enumeration children=iDialog.getChildren();
			if(children.hasMoreElements())
			{
			    CATDialog child=(CATDialog)children.nextElement();
				// Sizing calls the child's html extension directly; a dialog with no children
				// sizes as 0 by 0.
				return ((CATHTMLWidgetRenderer)child.getExtension("html")).computeSize(child);
			}
			
			return new CATSize(0, 0);
		}
	}
}
