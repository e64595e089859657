/*
 * Sends the browser back to a frame's page after an upload posted through an iframe. The frame is
 * found from the JdgFrame path parameter through the session's HTML session manager. A null
 * uploader marks a timeout and sends nothing.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    /**
     * Servlet used to handle POST by iframe.
     */
    public class CATHTMLUploadServlet : CATUploadServlet
    {
        private static CATTrace _trace = new CATTrace("CATHTML.UploadServlet");

        public override void requestRender(CATIUploader iUploader,
            String iPathInfo, CATSession iSession, CATServletRequest iRequest)
        {
            _trace.println("requestRender(" + iUploader + ") - params: " + iRequest.getParameters());

            if (iUploader == null)
                return; // it was a timeout

            CATHTMLSessionManager aMgr = (CATHTMLSessionManager) CATSessionManager.getSessionManager(iSession);

            String aFrame = getParameter(iPathInfo, "JdgFrame");
            // A missing JdgFrame path gives the main window, and a path that breaks off partway
            // gives the last frame matched.
            CATIJdgFrame aJdgFrame = aMgr.getJdgFrame(aFrame);
            String aNewURL = aJdgFrame.getFullURL();
            if (aNewURL == null) // Sometimes uploader is not updated in time...
                aNewURL = getParameter(iPathInfo, "FromURL");
            _trace.println("Redirect to: " + aNewURL);
            iRequest.sendFullRedirect(aNewURL);
        }
    }
}
