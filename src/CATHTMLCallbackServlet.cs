using  com.ms.vjsharp.lang;
using  com.quavanex.catjsystem;
using  java.io;
using  com.quavanex.catjsystem.catjsymonitor;
using  com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml {

    /// <summary>
    /// </summary>
    /// <version>V50 Mar, 17 2003</version>
    ///    - [02/08/2006] push mecanism.
    /// <version>R211 jun, 20 2005</version>
    ///    - [18/11/2005] CATFileLocator chnage in renderFramesetFile
    ///    - [12/09/2005] refreshTextToolUpdate in request decoded by trace
    ///    - [07/09/2005] changes for initial request (url added in createModelDialog)
    ///    - [21/06/2005] request decoded with trace
    /// <version>R209 jul, 1 2004</version>
    ///    -[08/12/2004] translcateMessage(parameters) becomes request(parameters)
    ///    -[03/12/2004] overload of renderFramesetFile
    ///    -[15/10/2004] to avoid infinite loop if updates are permanent
    ///    -[08/10/2004] IDialogEvent(TICK) management
    ///    -[29/04/2004] if input is daisplayed, request
    /// <version>R13 apr, 14 2004</version>
    ///    - [09/03/2004] prepareClose when page unload
    ///    - [14/01/2004] addHistoryEntry
    ///    - [05/01/2004] CATErrorWindow
    /// <version>R12 juil, 1 2003</version>
    ///    -[23/06/2003] Windows bookmarks navigatioon modification
    ///    -[29/05/2003] bookmarks navigation
    ///    -[20/03/2003] bug correction: JavaScript error in Netscape
    /// <version>V5 Mar, 17 2003</version>
    ///    -[28/02/2003] CATBrowserProperties translation
    ///    -[22/11/2002] renderCATErrorWindow
    ///    -[30/08/2001] hidden page notification
    /// </summary>
    public class CATHTMLCallbackServlet : CATServlet {
        /// <summary>
        /// Trace
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(12)]
        public static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATHTMLCallbackServlet));
        
        /// <summary>
        /// Listener to start and use Asynchronous refresh
        /// - by subclassing method <code>onAsynchRefresh</code> might be
        /// overloaded to delay notification
        /// </summary>
        private static Listener _listener = new Listener();
        
        /// <summary>
        /// Request
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public override void request(/* final */System.String iPathInfo, CATSession iSession, CATServletRequest iRequest) {

            _trace.traceText("(HTML) request(" + iPathInfo + ") - session: " + iSession.getID() + " - parameters: " + iRequest.getParameters());
            // The ID parameter names the page's notifier; it must match the document manager name
            // used by Listener.onAsynchRefresh, since both build the same "CallbackQueue." key.
            System.String notifier = iRequest.getParameter("ID");
            // One queue per notifier per session. A missing ID still works, but every such request
            // shares the key "CallbackQueue.null".
            CATMessageQueue queue = (CATMessageQueue)iSession.getProperty("CallbackQueue." + notifier);

            // Session begin.
            // Start the session may be done iin this servlet mehtod, but IBM impose
            // to do it in session listener. This change was honoured for Symphony 3.5:
            //      com.quavanex.catjsystem.CATSystemServlet


            if (queue == null) {
                // The first long-poll for a notifier creates its queue. Until then, refresh
                // messages for that notifier are dropped and only traced by the listener.
                queue = CATMessageQueue.newQueue("HTMLCallback");
                iSession.setProperty("CallbackQueue." + notifier, queue);
            }

            // The async callback server is looked up on every request only to read the wait
            // interval.
            CATAsyncCallbackServer server = (CATAsyncCallbackServer)CATServerManager.getServer(iSession.getEnv(), "CATAsyncCallback");

            // This blocks the request thread for up to the server interval. Each open page holds
            // one thread while it waits.
            CATDialog notification = (CATDialog)queue.waitMessage(server.getInterval());

            // No notification found in timeout -> refresh page
            PrintWriter writer = new PrintWriter(iRequest.getOutput());
            // A timeout returns null. Reloading the page starts a new poll and picks up any state
            // that changed without a notification.
            if (notification == null) {
                // Requesting page refresh
                java.lang.StringBuffer sc = new java.lang.StringBuffer();
                sc.append("<script type=\"text/javascript\">\n");
                // reload(true) asks the browser to fetch again instead of using its cache.
                sc.append("window.location.reload(true);\n");
                sc.append("</script>\n");
                writer.write(sc.ToString());
            }

            // Notification found
            else {

                // Only one message is taken per request. Others stay queued and are delivered on
                // the following polls.
                _trace.traceText("(HTML) Notification from widget: " + notification + " in session: " + iSession.getID());

                // Notify parent iFrame to send messages
                java.lang.StringBuffer sc = new java.lang.StringBuffer();
                sc.append("<script type=\"text/javascript\">\n");
                // The response is assumed to load in an iframe whose parent page defines
                // sendData().
                sc.append("parent.sendData();\n");
                sc.append("</script>\n");
                writer.write(sc.ToString());
            }
            // Flush before close so the script reaches the browser even if closing the writer does
            // not flush.
            writer.flush();
            writer.close();
        }

        /// <summary>
        /// Registers a dialog for asynchronous refresh. Dialogs that are not async-refreshable are
        /// ignored without any trace.
        /// </summary>
        public static void listen(CATDialog iDialog) {
            if (iDialog.getAsyncRefreshable()) {
                _trace.traceText("Listen: " + iDialog);
                _listener.listen(iDialog);
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public CATHTMLCallbackServlet() {
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public override System.Object MemberwiseClone() {
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override System.String ToString() {
            return ObjectImpl.jloToString(this);
        }

        /// <summary>
        /// Routes a dialog's asynchronous refresh notification into its session's callback queue.
        /// Subclasses may override onAsynchRefresh to delay or filter notifications.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class Listener {
            [com.ms.vjsharp.cor.JavaFlags(4)]
            public virtual void listen(CATDialog iDialog) {
                // The callback is bound by method name, so renaming onAsynchRefresh breaks
                // delivery without a compile error.
                iDialog.addCallback(CATPrivate._asynchronousRefresh, this, "onAsynchRefresh", null);
            }

            /// <summary>
            /// The notification is sent only when both the document manager and its queue exist.
            /// Otherwise it is traced and lost, not retried.
            /// </summary>
            public virtual void onAsynchRefresh(CATDialog iDialog, CATNotification iNotification, System.Object iData) {
                CATDocumentManager mgr = CATDocumentManager.getDocumentManager(iDialog);
                if (mgr == null) {
                    CATHTMLCallbackServlet._trace.traceText("!!! No DocumentManager for " + iDialog);
                }
                else {
                    // The key must equal the one the servlet builds from the request's ID
                    // parameter.
                    CATMessageQueue queue = (CATMessageQueue)iDialog.getSession().getProperty("CallbackQueue." + mgr.getName());
                    if (queue == null) {
                        CATHTMLCallbackServlet._trace.traceText("!!! No MessageQueue for " + iDialog);
                    }
		            else {
                        // The dialog itself is the message, and the waiting servlet request only
                        // tests it for null.
                        queue.sendMessage(iDialog);
                    }
                }
            }

            [com.ms.vjsharp.cor.JavaFlags(4)]
            public Listener()
                : base() {
            }

            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual System.Object MemberwiseClone() {
                // Runs the vjslib clone check first, so the Java CloneNotSupportedException rules
                // apply before the copy is made.
                ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [com.ms.vjsharp.cor.JavaFlags(4227073)]
            public override System.String ToString() {
                return ObjectImpl.jloToString(this);
            }
        }
    }
} //end of namespace com.quavanex.catjdialog.catjdghtml
