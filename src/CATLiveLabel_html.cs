/*
 * Renders a live label's title, either through a renderer loaded by class name or as plain encoded
 * text. The delegate is used when the label has a key and the server registered as
 * "CMYServicesSAStarter" reports CATSERVER_UP. In that case the title, the key and a flag are
 * stored as session properties before the delegate's render is called. computeSize measures only
 * the title in the theme's "Font".
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATLiveLabel_html : CATHTMLWidgetRenderer
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			CATLiveLabel iLabel = (CATLiveLabel) iDialog;
			iLabel.addCallback(CATPrivate._refreshTitle, iRenderer, "onInternalChange", null);
			System.String name = iRenderer.getName(iLabel);
			System.String key = iLabel.getKey();
			if (iLabel.hasTitle())
			{
				com.quavanex.catjsystem.CATServer theServer = com.quavanex.catjsystem.CATServerManager.getServer(iDialog.getSession().getEnv(),"CMYServicesSAStarter");
				// A null key, a missing server or any other server status falls to the plain
				// encoded-title branch.
				if(key!=null && theServer != null && theServer.getServerStatus() == com.quavanex.catjsystem.CATServer.CATSERVER_UP){
					CATHTMLWidgetRenderer theTableCellRenderer;
					try {
						// The class is loaded and instantiated before any session property is set,
						// so a load failure leaves the session properties unchanged.
						theTableCellRenderer  = (CATHTMLWidgetRenderer) java.lang.Class.forName("com.quavanex.enovcollaborationui.enovwdgcollaboration.html.ENOVTableCellRenderer").newInstance();
						iDialog.getSession().setProperty("ENOVCOLLABORATION.CURRENT_NAME_TO_RENDER", iLabel.getTitle());
						iDialog.getSession().setProperty("ENOVCOLLABORATION.CURRENT_KEY", key);
						iDialog.getSession().setProperty("ENOVCOLLABORATION.ISALIVENAME", new java.lang.Boolean(true));//prevent click link
						theTableCellRenderer.render(iRenderer, iDocumentWriter, iDialog, iPosition);
					} catch (java.lang.ClassNotFoundException cnfe) {
						cnfe.printStackTrace();
					} catch (java.lang.IllegalAccessException ile) {
						ile.printStackTrace();
					} catch (java.lang.InstantiationException ie) {
						ie.printStackTrace();
					}
				}else{
					System.String iTitle = iLabel.getTitle();
					iTitle = CATHTMLDocumentWriter.encodeAsHTML(iTitle, true);
					iDocumentWriter.write(iTitle);
				}
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			CATLiveLabel iLabel = (CATLiveLabel) iDialog;
			CATSize size = new CATSize(0, 0);
			com.quavanex.catjdialog.theme.CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			// Without a title the size stays 0x0.
			if (iLabel.hasTitle())
			{
				com.quavanex.catjdialog.theme.CATIFont font = theme.getFont("Font");
				size = font.getStringDimension(iLabel.getTitle());
			}	
			return size;
		}
	}
}
