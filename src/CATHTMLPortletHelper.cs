using  com.ms.vjsharp.lang;
using  java.io;
using  java.util;
using  com.quavanex.catjsystem;
using  com.quavanex.catjsystem.catjsymonitor;
using  com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml {

    /// <summary>
    /// Provides a set of methods that help to integrate a Dialog-based
    /// application into a Portal. Typical examples of portals are
    /// WebSphere Portal Server from IBM(WPS) and SPS from Microsoft(SPS).
    /// <p>
    /// Any Java-based portal that supports the JSR-168 specification
    /// for portlet implementation should be compatible.
    /// <p>
    /// These methods must be called from reserved entry points of the BIB.
    /// </summary>
    public class CATHTMLPortletHelper {

        /// <summary>
        /// Animation trace
        /// </summary>
        private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATHTMLPortletHelper));

        /// <summary>
        /// Constant to be used in {@link #initPortalSession(CATSession,int,String)}.
        /// </summary>
        public const int WP_PORTALTYPE = 16;
        /// <summary>
        /// Constant to be used in {@link #initPortalSession(CATSession,int,String)}.
        /// </summary>
        public const int SPS_PORTALTYPE = 32;
        /// <summary>
        /// Constant to be used in {@link #initPortalSession(CATSession,int,String)}.
        ///
        /// The Portal supports IBM-style portlet API.
        /// </summary>
        public const int IBM_WPAPI = 64;
        /// <summary>
        /// Constant to be used in {@link #initPortalSession(CATSession,int,String)}.
        ///
        /// The Portal supports the JSR 168-style portlet API.
        /// </summary>
        public const int JSR168_WPAPI = 128;

        //-------------------------------------------------------------------------

        private static void trace(System.String iMessage) {
            _trace.traceText(iMessage);
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Runs the CATIA session. This function can only be called once. Following
        /// call will return immediately.
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortalType">
        /// Any combination of #WP_PORTALTYPE, #SPS_PORTALTYPE, #IBM_WPAPI,
        /// and #JSR168_WPAPI.<br>
        /// For an IBM Portal Server, specify the two constants
        /// #WP_PORTALTYPE(WebSphere Portal) and #IBM_WPAPI. For an SPS Server,
        /// specify portalType with the constant #SPS_PORTALTYPE.<br>
        /// For a Java-based portal compatible with the JSR-168 specification for
        /// portlet implementation, specify the two constants #WP_PORTALTYPE
        /// and #JSR168_WPAPI.<br>
        /// </param>
        /// <param name="iUserAgent">
        /// user-agent used to determine CATIA properties interpreted by the client
        /// browser
        /// </param>
        public static void initPortalSession(CATSession iSession, int iPortalType, System.String iUserAgent) {
            // Only the first call creates a manager. Later calls keep the existing manager and
            // ignore the new portal type and user agent.
            CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(iSession);
            if (mgr == null) {
                CATIJdgFrame wnd = CATJdgFrameImpl.newMainWindow();
                // The value 2 is always OR-ed into the portal type flags, e.g.
                // WP_PORTALTYPE|IBM_WPAPI (16|64) becomes 82.
                mgr = new CATHTMLSessionManager(iSession, wnd, CATBrowserProperties.get(iUserAgent), 2|iPortalType, false);
                // The manager must be registered on the session, because every other helper method
                // looks it up here.
                CATSessionManager.setSessionManager(iSession, mgr);
                trace("SessionManager created: " + mgr + " - user agent :" + iUserAgent);
            }
            else {
                trace("SessionManager already exists: " + mgr);
            }
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Creates a new instance of the portlet.
        /// <p>
        /// Multiple portlet instances are allowed, that is, the method can be
        /// called multiple times during the lifetime of a session.
        /// Each successful call returns a distinct portlet ID.
        /// <p>
        /// The dialog-based application may be either application specific
        /// dialogs or an HTML browser dialog using #loadHTML(String).
        /// In that case, the HTML page should be able to communicate with
        /// the dialog-based application.
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        public static CATDocumentManager newPortlet(CATSession session) {
            trace("Portlet: newPortlet()");
            try {
                // initPortalSession must run first. Otherwise mgr is null, and the resulting
                // exception is caught below so the method returns null.
                CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(session);
                CATDocumentManager window = mgr.newCommandWindowCreated(null, false);
                return window;
            }
            catch (System.Exception e) {
                // The .NET exception is wrapped so the Java stack trace printing can be used.
                java.lang.Throwable t = ThrowableWrapper.wrapThrowable(e);
                trace("Portlet: Exception in newPortlet():");
                t.printStackTrace();
                // Callers must handle null, because no portlet is created on failure.
                return null;
            }
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Destroys the specified portlet instance.
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortletID">
        /// Portlet ID returned from #newPortlet()
        /// </param>
        public static void destroyPortlet(CATSession session, System.String iPortletID) {
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Translates an Action Request from a Portal.
        /// <p>
        /// Example of such incoming HTML request is:
        /// <br> -> http://serverX/Portal/PageK.html?CATIA=1&commandId=64
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortletID">
        /// Portlet ID returned from #newPortlet()
        /// </param>
        /// <param name="iParameters">
        /// Name-value pairs containing HTTP request parameters.<br/>
        /// If <tt>iDecodeParams</tt> is set to true, parameters should be URL-encoded.<br/>
        /// If <tt>iDecodeParams</tt> is set to false (default), parameters do not
        /// need to be URL-encoded.
        /// </param>
        [System.Obsolete(null, false)]
        public static void translateMessage(CATSession iSession, System.String iPortletID, Hashtable iParameters) {
            // Defaults to no decoding, as for Portlet API 0.9 and earlier. JSR-168 portals need
            // the four-argument overload with true.
            translateMessage(iSession, iPortletID, iParameters, false);
        }

        /// <summary>
        /// Translates an Action Request from a Portal.
        /// <p>
        /// Example of such incoming HTML request is:
        /// <br> -> http://serverX/Portal/PageK.html?CATIA=1&commandId=64
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortletID">
        /// Portlet ID returned from #newPortlet()
        /// </param>
        /// <param name="iParameters">
        /// Name-value pairs containing HTTP request parameters.
        /// </param>
        /// <param name="iDecodeParams">
        /// Whether parameters should be decoded before sent to the dialog.
        /// <p>
        /// When Portlet API 0.9 and earlier is used, we do not need to URL-encode
        /// parameters. So set this parameter to false. This is the default behavior, too.
        /// <p>
        /// JSR168 require URL-encoded parameters. So set this parameter to true. If
        /// Portal automatically decodes the parameters, set this parameter to false to
        /// avoid double-decoding by Dialog API.
        /// </param>
        public static void translateMessage(CATSession iSession, System.String iPortletID, Hashtable iParameters, bool iDecodeParams) {
            trace("Portlet [" + iPortletID + "]: translateMessage(" + iParameters + ")");
            CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(iSession);
            if (mgr == null) {
                trace("ERROR: session manager not found!");
            }
            else {
                CATDocumentManager window = mgr.getCommandWindow(iPortletID);
                if (window == null) {
                    trace("ERROR: document manager '" + iPortletID + "' not found!");
                }
                else {
                    // Messages are translated against the top window, while the portlet ID selects
                    // the target document.
                    CATIJdgFrame topWindow = mgr.getTopWindow(null);
                    CATNotificationList notifications = new CATNotificationList();
                    mgr.translateMessage(topWindow, (System.String)null, iPortletID, iParameters, notifications, iDecodeParams);
                    // Flushes notifications only after translation, so they are delivered after
                    // the message has been applied.
                    notifications.flush();

                    // The parameters are kept as a volatile property so the next render can
                    // restore scroll and divider positions from them.
                    iSession.setVolatileProperty("JDialog.Req." + iPortletID, iParameters);

                    trace("Portlet [" + iPortletID + "]: end of translateMessage()");
                }
            }
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Handles a portlet generation request.
        /// iWriter is normally supplied with the portlet's outputStream.
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortletID">
        /// Portlet ID returned from #newPortlet()
        /// </param>
        /// <param name="iWriter">
        /// outputStream to which the request is rendered
        /// </param>
        /// <param name="iActionURI">
        /// Portal URI from portlet requests should be made
        /// </param>
        /// <param name="iMinWidth">
        /// Minimum width in pixels with which the portlet must be rendered.
        /// Set about 10 for minimum value.
        /// </param>
        /// <param name="iMinHeight">
        /// Minimum height in pixels with which the portlet must be rendered.
        /// Set about 10 for minimum value.
        /// </param>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public static void render(CATSession session, System.String iPortletID, Writer iWriter, System.String iActionURI, int iMinWidth, int iMinHeight) {
            trace("Portlet [" + iPortletID + "]: render()");
            CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(session);
            if (mgr == null) {
                trace("ERROR: session manager not found!");
            }
            else {
                CATDocumentManager doc = mgr.getCommandWindow(iPortletID);
                if (doc == null) {
                    trace("ERROR: document manager '" + iPortletID + "' not found!");
                }
                else if (doc.isTerminated()) {
                    trace("document manager is terminated.");
                    renderClosePortlet(iWriter);
                    iWriter.flush();
                }
                else {
                    Hashtable renderingParams = new Hashtable();
                    // Sizes below 10 pixels are raised to 10, e.g. a minimum width of 4 is
                    // rendered as "10".
                    renderingParams.put("wWidth", System.Convert.ToString((System.Math.Max(iMinWidth, 10))));
                    renderingParams.put("wHeight", System.Convert.ToString(System.Math.Max(iMinHeight, 10)));

                    // Reads the parameters saved by the last translateMessage. When there was no
                    // action request, this is null and no positions are restored.
                    Hashtable requestParams = (Hashtable)session.getVolatileProperty("JDialog.Req." + iPortletID);
                    if (requestParams != null) {
                        System.String sTop = (System.String)requestParams.get("sTop");
                        if (sTop != null) {
                            renderingParams.put("sTop", sTop);
                        }
                        System.String sLeft = (System.String)requestParams.get("sLeft");
                        if (sLeft != null) {
                            renderingParams.put("sLeft", sLeft);
                        }

                        System.String sDivPos = (System.String)requestParams.get("sDivPos");
                        if (sDivPos != null) {
                            renderingParams.put("sDivPos", sDivPos);
                        }
                    }
                    CATIJdgFrame topWindow = mgr.getTopWindow(null);
                    // The document writer is shared per session through a volatile property, so
                    // multiple portlets in one request reuse it.
                    CATDocWriterImpl docWriter = CATHTMLPortletHelper.getSharedDocWriter(session,mgr.getBrowser());

                    // Without an action URI the element ID is "0" instead of the portlet ID.
                    System.String elementID = (iActionURI != null) ? iPortletID : "0";
                    docWriter.newElement(iPortletID, elementID);

                    mgr.render(topWindow, doc, docWriter, null, renderingParams);
                    // Unlike the rendering parameters, the raw minimum sizes are passed here
                    // without the 10-pixel floor.
                    docWriter.renderHTMLDocument(iWriter, iActionURI, iMinWidth, iMinHeight);
                    // Flushes only; the portal owns the writer, so it is not closed here.
                    iWriter.flush();
                    trace("Portlet [" + iPortletID + "]: end of render()");
                }
            }
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Retrieve the title of the dialog that would be rendered for a specific
        /// portlet.
        /// </summary>
        /// <param name="iSession">
        /// Portal session object
        /// </param>
        /// <param name="iPortletID">
        /// Portlet ID returned from #newPortlet()
        /// </param>
        public static System.String getTitle(CATSession session, System.String iPortletID) {
            trace("Portlet [" + iPortletID + "]: getTitle()");
            CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(session);
            if (mgr == null) {
                trace("ERROR: session manager not found!");
                return null;
            }
            else {
                CATDocumentManager window = mgr.getCommandWindow(iPortletID);
                if (window == null) {
                    trace("ERROR: document manager '" + iPortletID + "' not found!");
                    return null;
                }
                else {
                    CATDialog dlg = window.getActiveCommand();
                    if (dlg == null) {
                        // Returns the text "null", not a null reference, so renderTitle still
                        // writes the logo and this text.
                        return "null";
                    }
                    else if ((dlg is CATITitleDialog)) {
                        return ((CATITitleDialog)dlg).getTitle();
                    }
                    else {
                        // Falls back to the dialog name when no "Title" NLS entry exists.
                        return dlg.getNLS("Title", dlg.getName());
                    }
                }
            }
        }

        /// <summary>
        /// Render the title of the dialog in HTML.
        /// </summary>
        /// <param name="iSession">
        /// Session.
        /// </param>
        /// <param name="iPortletID">
        /// Portlet identifier.
        /// </param>
        /// <param name="iWriter">
        /// Html writer.
        /// </param>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public static void renderTitle(CATSession session, System.String iPortletID, Writer iWriter) {
            System.String title = getTitle(session, iPortletID);
            // A missing manager or document yields no output at all.
            if (title == null) {
                return;
            }
            CATHTMLSessionManager mgr = (CATHTMLSessionManager)CATSessionManager.getSessionManager(session);
            iWriter.write("<img align=absmiddle style='margin-right: 5;' src='" + mgr.getResourceURI("resources/graphic/portlet_logo.gif") + "'>");
            iWriter.write(CATHTMLUtilities.encodeAsHTML(title, false));
        }

        /// <summary>
        /// Notify Dialog components, that the document has been completely transfered to the browser.<br>
        /// This permit to do processes that could not be done during the document render.<br>
        /// For example, it allow to do some state calculation procedure, that dependent
        /// of the status of Dialog components. With this, the writer can emit javascript call
        /// to update the concerned Dialog component, just after the end of the transfer.<br>
        /// It could also be used to regenerate the document, before the SeDialog Server end the precessing.<br>
        /// <br>
        /// Works only on Servlet Server (JdgOnServlet.zip) as the job is synchrone to affect all browsers.<br>
        /// </summary>
        /// <param name="iSession">
        /// Session.
        /// </param>
        /// <param name="iPortletID">
        /// unused.
        /// </param>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public static void endOfRendering(CATSession iSession, System.String iPortletID) {
            // The portlet ID is not used; only the session's current request is ended.
            iSession.endRequest();
        }

        //-------------------------------------------------------------------------
        private static CATDocWriterImpl getSharedDocWriter(CATSession iSession, CATBrowserProperties iBrowser) {
            CATDocWriterImpl docWriter = (CATDocWriterImpl)iSession.getVolatileProperty("JdgDocWriter");
            if (docWriter != null) {
                trace("Reuse Shared Document Writer (thread: " + java.lang.Thread.currentThread() + ")");
                return docWriter;
            }
            else {
                trace("Create a new Shared Document Writer (thread: " + java.lang.Thread.currentThread() + ")");

                // Created with the browser properties of the first portlet rendered in this
                // request. Later calls reuse it whatever browser is passed.
                docWriter = new CATDocWriterImpl(iSession, iBrowser, CATDocWriterImpl.ELEMENT_MODE);
                iSession.setVolatileProperty("JdgDocWriter", docWriter);
                return docWriter;
            }
        }

        //-------------------------------------------------------------------------
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        private static void renderClosePortlet(Writer iWriter) {
            iWriter.write("This Portlet is closed.");
        }

        //-------------------------------------------------------------------------

        /// <summary>
        /// Default constructor
        /// </summary>
        public CATHTMLPortletHelper() {
        }

        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual System.Object MemberwiseClone() {
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override System.String ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
} //end of namespace com.quavanex.catjdialog.catjdghtml
