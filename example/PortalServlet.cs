using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;

// A portal page showing one portlet through CATHTMLPortletHelper (the portal's part and no
// more). The portlet runs the command "Helpers"; its form posts back here, and the post is
// handed to the portlet before it is rendered again.
public class PortalServlet : CATServlet
{
    // The portal's own request headers are not at hand here: any current browser.
    private const string USER_AGENT = "Mozilla/5.0";

    public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
    {
        CATHTMLPortletHelper.initPortalSession(iSession, CATHTMLPortletHelper.WP_PORTALTYPE | CATHTMLPortletHelper.JSR168_WPAPI, USER_AGENT);
        string id = (string)iSession.getProperty("Portal.PortletID");
        if (id == null)
        {
            CATDocumentManager portlet = CATHTMLPortletHelper.newPortlet(iSession);
            portlet._internalDoActivate(true, "Helpers", "");
            id = portlet.getName();
            iSession.setProperty("Portal.PortletID", id);
        }
        else if (iRequest.getMethod() == "POST")
            CATHTMLPortletHelper.translateMessage(iSession, id, iRequest.getParameters(), true);

        iRequest.setContentType("text/html; charset=utf-8");
        java.io.Writer w = new java.io.OutputStreamWriter(iRequest.getOutput(), "UTF8");
        w.write("<html>\n<head><title>Example portal</title></head>\n<body>\n<h2>Example portal</h2>\n<table border=1 cellpadding=4 width=600><tr><th align=left>");
        CATHTMLPortletHelper.renderTitle(iSession, id, w);
        w.write("</th></tr>\n<tr><td>\n");
        CATHTMLPortletHelper.render(iSession, id, w, iRequest.getRequestURI(), 400, 200);
        w.write("</td></tr></table>\n</body>\n</html>\n");
        w.flush();
        CATHTMLPortletHelper.endOfRendering(iSession, id);
    }
}
