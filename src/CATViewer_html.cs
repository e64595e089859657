using com.quavanex.catjsystem;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.util;
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
    public class CATViewer_html : CATHTMLWidgetRenderer
    {
        [JavaThrownExceptions("1;java/io/IOException;")]
        public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition)
        {
            // refresh VIEWER Dialog url, change by dragging the image map or double-click the node tree
            iDialog.addCallback(CATPrivate._refreshUrl, iRenderer, "onInternalChange", null);  //$NON-NLS-1$ //$NON-NLS-2$
            String htmlname = iRenderer.getName(iDialog);

            //Globale Threadeable variables
            //Then in CATEditorServlet.processRequest we can get objets
            //In dialogue "refresh Image" calling in CATEditorServlet.processRequest.
            CATSession.getCurrentSession().setProperty(htmlname + "CATDialog", iDialog);  //$NON-NLS-1$
            CATSession.getCurrentSession().setProperty(htmlname + "CATHTMLRenderer", iRenderer); //$NON-NLS-1$
            CATSession.getCurrentSession().setProperty(htmlname + "CATRect", iPosition); //$NON-NLS-1$

            //Add TABLE leading the CATIla.js.
            iWriter.write("<table id='" + htmlname + "'></table>"); //$NON-NLS-1$ //$NON-NLS-2$
            //Initialization in Browser session.
            //Include js and call initHTML.
            String url = CATServletManager.getURI(iDialog.getSession(), "");  //$NON-NLS-1$
            //Checking the session whether it belongs to the WSRP session. If yes, use JS with WSRP edition.
            if (iDialog.getSession().getProperty("CATJDialogProxy.URL") == null)

                iWriter.includeScript("CATViewer.js"); //$NON-NLS-1$

            else

                iWriter.includeScript("CATViewerWSRP.js"); //$NON-NLS-1$

            String viewerURL = url + "enoviaWebViewer?uuid=" + htmlname; //$NON-NLS-1$
            // The iframe is created on page load and points at the viewer URL, with the HTML name
            // passed as uuid.
            iWriter.addBodyEventHandler("onLoad", "VIEWER_createIframe('" + htmlname + "', '" + viewerURL + "');"); //$NON-NLS-1$ //$NON-NLS-2$
        }

        public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
        {

        }
    }
}
