using System;
using System.Runtime.CompilerServices;
using System.Text;
using java.io;
using java.lang;
using java.util;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    /**
     * Specialization of CATSessionManager for HTTP sessions.
     */
    public partial class CATHTMLSessionManager : CATSessionManager
    {
        /// <summary>
        /// Kept only for callers of the obsolete constructor; the session type now comes from the
        /// base class through getSessionType().
        /// </summary>
        [Obsolete]
        public const int SINGLECMD_MODE = 1;
        [Obsolete]
        public const int PORTAL_MODE = 2;

        private static CATIMonitor _trace = TheMonitorManager.getMonitor("CATHTML.SessionManager");

        /// <summary>
        /// Always ends with '/', because getIconURI, getResourceURI and the tree script append
        /// relative paths to it directly.
        /// </summary>
        public String _resourceURI;
        [NonSerialized]
        private String _statusMsg; // A message to set on the status line of the client window
        /// <summary>
        /// Element 0 is always the main frame: the constructor adds it first, and
        /// getTopWindow(null) returns element 0.
        /// </summary>
        private Vector _frames; // : Vector<CATIJdgFrame>

        /// <summary>
        /// Collects client calls between two flushScripts calls; they all run in the next page's
        /// onLoad handler.
        /// </summary>
        private StringBuffer _scriptBuffer = new StringBuffer(); // A buffer which contents JavaScripts to execute after page is loaded

        private static String WIDGET_PREFIX = "JDGW_";

        // Flag indicating that the session uses CAAPortalFrame instead of top-level frame
        private bool _isWpsIFrame = false;

        /**
         * Constructor.
         * @param iSession the CATJSystem session for which this frame manager is created.
         * @param iTopFrame the first frame to render
         * @param iBrowser the properties of the client browser
         * @param iMode the session mode, such as SINGLECMD_MODE
         */
        [Obsolete]
        public CATHTMLSessionManager(CATSession iSession, CATIJdgFrame iTopFrame, CATBrowserProperties iBrowser, int iMode)
            : this(iSession, iTopFrame, iBrowser, iMode, false)
        {
        }

        public CATHTMLSessionManager(CATSession iSession, CATIJdgFrame iTopFrame, CATBrowserProperties iBrowser, int iMode, bool isWpsIFrame)
            : base(iBrowser, iSession, iMode)
        {
            // Set before anything else so getWPSIFrameEnable is correct for code reached from
            // setSessionManager below.
            this._isWpsIFrame = isWpsIFrame;

            if (_frames == null)
                _frames = new Vector();
            // The top frame must be the first element; later windows are only ever appended.
            _frames.addElement(iTopFrame);

            ((CATJdgFrameImpl)iTopFrame).setSessionManager(this);

            // Default root "/file/" unless the session goes through the dialog proxy.
            _resourceURI = getSession().getEnv().getValue("CATDialogResourceURI", "/file/");

            // Behind the proxy the session id is carried in the path, e.g. URL "/proxy" and id
            // "abc" give "/proxy/file/psID=abc/".
            if (getSession().getProperty("CATJDialogProxy.URL") != null)
            {
                String pSID = (String)getSession().getProperty("HTTP.Session");
                String pURL = (String)getSession().getProperty("CATJDialogProxy.URL");
                // Syntaxe du chemin URL /psID=sdfgsdfg/
                _resourceURI = pURL + "/file/" + "psID=" + pSID + "/";
            }
        }

        /**
         * Gets the current mode.
         * @return either SINGLECMD_MODE or PORTAL_MODE
         */
        [Obsolete]
        public virtual int getMode() 
        {
            return getSessionType();
        }

        /**
         * Determine if the current session supports CAAPortalFrame.
         */
        public virtual bool getWPSIFrameEnable() 
        {
            return this._isWpsIFrame;
        }

        /**
         * Redefine opening primary command window to overload frame.
         * @param iID the command window's name
         * @param iAutoKill if true destroys the top css frame when the last command window is closed
         * @return the new dialog manager
         */
        public override CATDocumentManager newCommandWindow(String iID, bool iAutoKill)
        {
            CATDocumentManager anDM = base.newCommandWindow(iID, iAutoKill);

            // First, close window of same name (if any)

            CATIJdgFrame anOldFrame = getTopWindow(((CATDialog)anDM).getName());
            if (anOldFrame != null)
            {
                anOldFrame.destroy();
                _frames.removeElement(anOldFrame);
            }

            // Secondary windows always hang off the main frame.
            CATIJdgFrame aTopFrame = CATJdgFrameImpl.newSecondaryWindow((CATHTMLFrame) getTopWindow(null), ((CATDialog)anDM).getName());
            aTopFrame.setRoot(anDM);
            _frames.addElement(aTopFrame);

            return anDM;
        }

        /**
         * Redefine opening frame with URL to overload frame.
         * @param iID the new window's name
         * @param iURL the URL to display
         * @param iDefaultSize the default size of the new window
         * @return the name of the new window (defaults to iID if not specified.)
         */
        public override String newURLWindow(String iID, String iURL, CATSize iDefaultSize)
        {
            iID = base.newURLWindow(iID, iURL, iDefaultSize);

            // An existing frame with that name is reused and only its URL changes.
            CATIJdgFrame anFrame = getTopWindow(iID);
            if (anFrame == null)
            {
                anFrame = CATJdgFrameImpl.newSecondaryWindow((CATHTMLFrame) getTopWindow(null), iID, iDefaultSize);
                _frames.addElement(anFrame);
            }

            anFrame.setURL(iURL);

            return iID;
        }

        /**
         * Bookmark the current page in the client's favorites.
         * This function will be ingored if the client's browser can't
         * handle the bookmarking tequique.
         * @param iURL the URL to refresh the given window on success
         * @param iName the name of the bookmark to create in the client's browser
         * JavaScript Example:
         *     document.writeln('Bookmark CATJSync Reports');
         *     document.writeln('<A href="JavaScript:bookmark(\'http://localhost/servlets-examples/servlet/SessionExample\',\'CATJSync Reports\')">CATJSync Reports</A>');
         * @see #hasURLWindow
         */
        public override void setBookmark(String iURL, String iName)
        {
            // Only queued; the call reaches the client with the next flushScripts. Both arguments
            // are escaped because they sit inside single-quoted JavaScript strings.
            _scriptBuffer.append("bookmark('" + CATUtilities.encodeToJsString(iURL) + "','" + CATUtilities.encodeToJsString(iName) + "');\n");
        }

        /**
         * Indicates what text to put in the clipboard.
         */
        public override void setClipboard(String iText)
        {
            // The base class keeps the text server-side; flushScripts later sends its checksum so
            // the client can tell whether its copy matches.
            base.setClipboard(iText);
            _scriptBuffer.append("copyToClipboard('" + CATUtilities.encodeToJsString(iText) + "');\n");
        }

        /**
         * Overload super.newCommandWindow method to invoke proper
         * CATDocumentWriter and CATDocumentAccessor creation.
         * @param iID The name of the root command.
         * @param iAutoKill if true then close window when last ParentRoot command ends.
         * @return a new Dialog Manager ID
         */
        public virtual CATDocumentManager newCommandWindowCreated(String iID, bool iAutoKill)
        {
            // Unlike newCommandWindow, no frame is created or registered here.
            CATDocumentManager anDM = base.newCommandWindow(iID, iAutoKill);
            /* Don't create CATDocumentWriter or CATDocumentAccessor since we need special HTML classes */
            return anDM;
        }

        /**
         * Always reports that no prior client request is pending.
         */
        public static bool hasPriorClientRequest(CATSession iSession, String iPathInfo, Hashtable iParams, CATHTMLDocumentWriter iWriter)
        {
            return false;
        }

        /**
         * Handle the incoming events: asks the dialog manager to process the events.
         * @param iFrame The current targeted frame (for current top-level window)
         * @param iPathInfo the path from the request to fetch the dialog lookup.
         * @param iDocMgrName the name of the current affected document.
         * @param iParams the parameters received with the request.
         * @param iList the list of received messages to translate into events to the working dialog object.
         */
        [Obsolete]
        public virtual void translateMessage(CATIJdgFrame iFrame, String iPathInfo, String iDocMgrName, Hashtable iParams, CATNotificationList iList)
        {
            translateMessage(iFrame, iPathInfo, iDocMgrName, iParams, iList, true);
        }

        /**
         * Handle the incoming events: asks the dialog manager to process the events.
         * @param iFrame The current targeted frame (for current top-level window)
         * @param iPathInfo the path from the request to fetch the dialog lookup.
         * @param iDocMgrName the name of the current affected document.
         * @param iParams the parameters received with the request.
         * @param iList the list of received messages to translate into events to the working dialog object.
         */
        public virtual void translateMessage(CATIJdgFrame iFrame,
            String iPathInfo, String iDocMgrName,
            Hashtable iParams, CATNotificationList iList, bool iDecodeParams)
        {
            _trace.traceText("translateMessage(" + iParams.size() + " params)");

            // Handle client identification information, if any
            String aLook = (String) iParams.get("Look");
            if (aLook != null)
                getSession().getEnv().setValue("CATDialogLook", aLook);

            String aFormMethod = (String) iParams.get("FormMethod");
            if (aFormMethod != null)
                getSession().getEnv().setValue("CATDialogFormMethod", aFormMethod);
            
            String aClipboard = (String) iParams.get("JdgClipboard");
            if (aClipboard != null)
                _clipboard = iDecodeParams ? Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(aClipboard)) : aClipboard;
            
            // Stored on the thread's current session rather than getSession().
            if (iParams.get("htmldebug") != null)
                CATSession.getCurrentSession().setProperty("htmldebug", iParams.get("htmldebug"));

            // A frame that shows a URL is given the request path before any widget input is
            // handled.
            if (iFrame.isShowingURL())
                iFrame.translateURL(iPathInfo);

            // Read Data Cache

            CATHTMLUtilities.readDataCaching(this, iParams);

            // Pass all INPUT-IMG x,y coord to widgets

            String aPrefix = (iDocMgrName != null) ? WIDGET_PREFIX + iDocMgrName : WIDGET_PREFIX;
            Enumeration anEnum = iParams.keys();
            while (anEnum.hasMoreElements())
            {
                String aKey = (String)anEnum.nextElement();
                if (!aKey.StartsWith(aPrefix, StringComparison.Ordinal))
                    continue;

                String aValue = (String)iParams.get(aKey);
                // Only the "JDGW_" part is removed, so the document name stays in the dialog path.
                // Example: "JDGW_Doc_Panel_List&3" gives dialog "/Doc/Panel/List" and data key
                // "3".
                aKey = aKey.Substring(WIDGET_PREFIX.Length);
                String aDataKey = null;
                // An image input posts "name.x" and "name.y"; only ".x" is stripped, and it is
                // stripped before the '&' split, so "A&k.x" gives key "A" and data key "k".
                if (aKey.EndsWith(".x", StringComparison.Ordinal))
                    aKey = aKey.Substring(0, aKey.Length - 2);
                int aPos = aKey.LastIndexOf('&');
                if (aPos >= 0)
                {
                    aDataKey = aKey.Substring(aPos + 1);
                    aKey = aKey.Substring(0, aPos);
                }
                CATDialog aDialog = getDialog("/" + aKey.Replace('_', '/'));
                // Keys that match no dialog are ignored.
                if (aDialog == null)
                {
                    continue;
                }

                // Decode the incoming value if required

                if (iDecodeParams)
                {
                    // Same Latin-1-to-UTF-8 reinterpretation as the clipboard; each char keeps
                    // only its low 8 bits.
                    byte[] b = new byte[aValue.Length];
                    for (int c = 0; c < b.Length; c++)
                        b[c] = (byte) aValue[c];
                    aValue = Encoding.UTF8.GetString(b);
                }
                ((CATHTMLWidgetRenderer)aDialog.getExtension("html")).translateMessage(iList, aDialog, aValue, aDataKey);
            }
        }

        /**
         * Gets the dialog from form component name
         */
        public virtual CATDialog getComponent(String iHtmlName)
        {
            if (!iHtmlName.StartsWith(WIDGET_PREFIX, StringComparison.Ordinal))
                return null;
            else
            {
                iHtmlName = iHtmlName.Substring(WIDGET_PREFIX.Length);
                return getDialog("/"+iHtmlName.Replace('_','/'));
            }
        }

        /**
         * Computes an HTML name for the object (to be used in client).
         */
        public static String getHTMLName(CATDialog iDialog)
        {
            return WIDGET_PREFIX + iDialog.getPath().Substring(1).Replace('/', '_');
        }

        /**
         * Render the dialog objetc into the output writer. Main method to
         * parse the actions performed byt he client, dispatch to the
         * translateMessage routine to process them and regenerate the
         * appropriate HTML code whenever needed.
         */
        public virtual void render(CATIJdgFrame iFrame, CATDialog iRoot, CATDocWriterImpl iWriter, String iPathInfo, Hashtable iParams)
        {
            _trace.traceText("render()");

            // An inactive session gets the logout page copied verbatim instead of the dialog.
            if (!getSession().isActive())
            {
                // Load session expired page instead of default content
                Reader aSrc = CATPrivate.getResource(getSession(), getSession().getEnv().getValue("CATLogOutPage", "resources/HTML/CATJDialogLogOut.html"));
                char[] buffer = new char[4096];
                try
                {
                    for (; ; )
                    {
                        int n = aSrc.read(buffer);
                        // read returns -1 at end of stream; the reader is closed even if a write
                        // fails.
                        if (n <= 0)
                            break;
                        iWriter.write(buffer, 0, n);
                    }
                }
                finally
                {
                    aSrc.close();
                }
            }
            else
            {
                // Only the exact value "GET" switches the form method; anything else keeps POST.
                if (getSession().getEnv().getValue("CATDialogFormMethod", "POST").Equals("GET"))
                    iWriter.setFormMethod(CATDocWriterImpl.GET_METHOD);

                iWriter.writeInHeader("<!-- Generated by CATJDialog Copyright Tellenix Systemes 2001 -->\n");
                // A cache validity of 0 also tells the browser not to cache the page.
                if (CATHTMLUtilities.getCacheValidity() == 0)
                    iWriter.writeInHeader("<meta http-equiv=\"Pragma\" content=\"no-cache\">\n");

                // write SCRIPT/StyleSheet

                String aSheetURI = CATServletManager.getURI(getSession(), "css") + "/" + CATTheme.getThemeName(getSession());
                String aSheet = "<link rel='stylesheet' type='text/css' href='" + aSheetURI + "'>\n";
                iWriter.writeScript("StyleSheet", aSheet);

                // Include client-side JavaScript resources

                iWriter.includeScript("CATJDialog.js");

                // write SCRIPT/JdgTreeColors

                printDefineTreeColorsScript(iWriter);

                // write SCRIPT/CtxServlet

                printCtxServletScript(iWriter);

                // write SCRIPT/ComboServlet

                printComboServletScript(iWriter);

                // write closing Session

                if (isCloseRequested())
                {
                    // Without a restart command the logout servlet gets a null target. A restart
                    // document is appended only when non-empty, e.g. "Cmd" and "Doc" give "<html
                    // URI>/Cmd/Doc".
                    String aURL = null;
                    if (getRestartCommand() != null)
                    {
                        aURL = CATServletManager.getURI(getSession(), "html") + "/" + (((getRestartDocument() != null) && (getRestartDocument().Length > 0)) ? getRestartCommand() + "/" + getRestartDocument() : getRestartCommand());
                    }
                    String url = CATLogoutServlet.getUrlToLogoutServlet(getSession(), false, null, aURL);
                    _trace.traceText("Terminate session requested. Redirect to :" + url);
                    // On close nothing is rendered and flushScripts is not called, so queued
                    // scripts stay in the buffer.
                    iWriter.addBodyEventHandler("onLoad", "Jdg_redirect('" + url + "',top);" ,false);
                }
                else
                {
                    CATIJdgFrame anAncestorToRefresh = (CATIJdgFrame) iFrame.getAncestorFrameToRefresh();
                    // Rendering is skipped when an ancestor will be refreshed, but data caching
                    // and scripts are still written so queued calls are not lost.
                    if (anAncestorToRefresh != null)
                    {
                        _trace.traceText("Current frame: " + iFrame + " has an ancestor to refresh: " + anAncestorToRefresh + " - rendering skipped.");
                    }
                    else
                        iFrame.renderFrame(iRoot, iWriter, iPathInfo, iParams);

                    CATHTMLUtilities.writeDataCaching(this, iWriter);

                    // flush any remaining replace script.

                    flushScripts(iFrame, iWriter);

                    _trace.traceText("render() done");
                }
            }
        }

        private void printDefineTreeColorsScript(CATHTMLDocumentWriter iDocumentWriter)
        {
            // Each of these scripts is written at most once per writer, keyed by the same id
            // passed to writeScript.
            if (iDocumentWriter.isScriptWritten("DefineTreeColors"))
                return;
            CATTheme theme = CATHTMLTheme.getTheme(_session, CATTheme.getThemeName(_session));
            String waitText = _session.getMessageCatalog().get("JDialogMessages", "WaitText");
            // Falls back to English when the message catalog has no entry.
            if (waitText == null) waitText = "Please wait...";
            String aScript = "<script type=\"text/javascript\">\n" +
                "var treeNormalBackground='"+theme.getColor("Tree.Background").getName()+"';\n" +
                "var treeSelectedBackground='"+theme.getColor("Highlight").getName()+"';\n" +
                "var imagesRoot=\""+_resourceURI+"resources/graphic/\";\n" +
                "var treeIconRoot=\""+_resourceURI+"resources/graphic/Theme_"+CATTheme.getThemeName(_session)+"/\";\n" +
                "var waitingText = \""+CATUtilities.encodeToJsString(waitText)+"\";\n" +
                "</script>\n";
            iDocumentWriter.writeScript("DefineTreeColors", aScript);
        }


        private void printCtxServletScript(CATHTMLDocumentWriter iDocumentWriter)
        {
            if (iDocumentWriter.isScriptWritten("DefineCtxServlet"))
                return;
            String aScript = "<script type=\"text/javascript\">\n" +
                "var ctxMenuServletURI='"+CATServletManager.getURI(getSession(), "htmlmenu")+"';\n" +
                "</script>\n";
            iDocumentWriter.writeScript("DefineCtxServlet", aScript);
        }


        private void printComboServletScript(CATHTMLDocumentWriter iDocumentWriter)
        {
            if (iDocumentWriter.isScriptWritten("DefineComboServlet"))
                return;
            String aScript = "<script type=\"text/javascript\">\n" +
                "var comboServletURI='"+CATServletManager.getURI(getSession(), "htmlcombo")+"';\n" +
                "</script>\n";
            iDocumentWriter.writeScript("DefineComboServlet", aScript);
        }

        /**
         * Return the absolute URI to the icon image for the current application and theme
         * @see CATHTMLTheme#getImage
         */
        public virtual String getIconURI(String iName)
        {
            // Absolute http and https names are returned unchanged.
            if (iName == null)
                return null;
            if (iName.StartsWith("http:", StringComparison.Ordinal) || iName.StartsWith("https:", StringComparison.Ordinal))
                return iName;
            // A name with no dot at all gets ".jpg", e.g. "Open" becomes "Open.jpg"; a dot
            // anywhere, even in a directory part, counts as an extension.
            if (iName.IndexOf('.') < 0)
                iName += ".jpg";
            
            // Try theme images first, use generic images as fallback.
            String aURI = "resources/graphic/Theme_" + CATTheme.getThemeName(_session) + "/" + iName;
            // The theme variant is checked on disk under CATInstallPath; the generic path is
            // returned without checking.
            File f = CATUtilities.searchFile(
                _session.getEnv().getValue("CATInstallPath", null), aURI
            );
            if (f != null)
                return _resourceURI + aURI;
            else
                return _resourceURI + "resources/graphic/" + iName;
        }

        /**
         * Return the absolute URL to a resource from its relative name
         */
        public virtual String getResourceURI(String iName)
        {
            if (iName.StartsWith("http:", StringComparison.Ordinal) || iName.StartsWith("https:", StringComparison.Ordinal))
                return iName;
            return _resourceURI + iName;
        }

        /**
         * Flush all client scripts to onLoad event handler and verify sync state.
         */
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void flushScripts(CATHTMLFrame iFromFrame, CATHTMLDocumentWriter iDocumentWriter)
        {
            _trace.traceText("flushScripts()");

            // Frame refresh scripts come first so the cursor reset and status message below run
            // after them.
            for (int i = 0; i < _frames.size(); i++)
            {
                CATIJdgFrame aFrame = (CATIJdgFrame) _frames.elementAt(i);
                aFrame.renderRefreshScripts(_scriptBuffer, (CATIJdgFrame) iFromFrame);
            }

            // Send the clipboard checksum to the client

            iDocumentWriter.addHiddenInput("ClipboardChecksum", getQuickChecksum(_clipboard));

            // Reset the waiting cursor and show the status message, if any

            _scriptBuffer.append("setWaitingCursor(false");
            if (_statusMsg != null)
            {
                _scriptBuffer.append(", '");
                _scriptBuffer.append(CATUtilities.encodeToJsString(_statusMsg));
                _scriptBuffer.append("'");
                _statusMsg = null;
            }
            _scriptBuffer.append(");\n");

            // Notify quickbar components

            Vector aVector = (Vector)getSession().getProperty("JDialog.QuickBarCommands");
            // The property is removed before its entries are queued, so each quickbar message is
            // sent once.
            if (aVector != null)
            {
                getSession().removeProperty("JDialog.QuickBarCommands");
                for (int i = 0; i < aVector.size(); i++)
                {
                    String []arg = (String [])aVector.elementAt(i);
                    _scriptBuffer.append("sendQuickBarMessage('"+arg[0]+"','"+arg[1]+"');\n");
                }
            }

            if (_trace.isTracing(1))
                _trace.traceText("CATHTMLSessionManager: refresh script with stack: " + _scriptBuffer.ToString());

            // Run the collected scripts when the page is loaded

            iDocumentWriter.addBodyEventHandler("onLoad", _scriptBuffer.ToString());

            // Cleared only after its text has been handed to the writer, so the next page starts
            // with an empty buffer.
            _scriptBuffer.setLength(0);

            _trace.traceText("flushScripts() done");
        }

        /**
         * Returns top-level window by name
         * @param iName may be null to return main window.
         */
        public virtual CATIJdgFrame getTopWindow(String iName)
        {
            // With no frames this would throw, but the constructor always adds one.
            if (iName == null)
                return (CATIJdgFrame) _frames.elementAt(0); // Main frame
            for (int i = 0; i < _frames.size(); i++)
            {
                CATHTMLFrame aFrame = (CATHTMLFrame) _frames.elementAt(i);
                // The first frame with that name wins.
                if (aFrame is CATIJdgFrame && aFrame.getName().Equals(iName))
                    return (CATIJdgFrame) aFrame;
            }
            return null;
        }

        /// <summary>
        /// Finds the first top window whose root contains the dialog, then the deepest child frame
        /// that also contains it; falls back to the main frame.
        /// </summary>
        public virtual CATIJdgFrame getJdgFrame(CATDialog iDialog)
        {
            for (int i = 0; i < _frames.size(); i++)
            {
                CATIJdgFrame aFrame = (CATIJdgFrame) _frames.elementAt(i);
                if (CATPrivate.isChildOf(iDialog, aFrame.getRoot())) return getJdgFrame(aFrame, iDialog);
            }
            return getJdgFrame(getTopWindow(null), iDialog);
        }

        /// <summary>
        /// Descends into the first matching child at each level; returns the current frame when no
        /// child's root contains the dialog.
        /// </summary>
        private CATIJdgFrame getJdgFrame(CATIJdgFrame iFrame, CATDialog iDialog)
        {
            CATHTMLFrame [] aChildren = iFrame.getChildren();
            if (aChildren == null) return iFrame;
            for (int i = 0; i < aChildren.Length; i++)
                if (aChildren[i] is CATIJdgFrame && CATPrivate.isChildOf(iDialog, ((CATIJdgFrame)aChildren[i]).getRoot()))
                    return getJdgFrame((CATIJdgFrame)aChildren[i], iDialog);
            return iFrame;
        }

        /**
         * Get the frame of ending level by traversing path.
         * Each element of path is a child name. Root is identified by the element name "".
         */
        public virtual CATIJdgFrame getJdgFrame(String iPath)
        {
            if (iPath == null)
                return getTopWindow(null);
            // StringTokenizer drops empty tokens, so "" and "..." both resolve to the main frame.
            // Example: "Main.Left.Tree" names top window "Main", then its children.
            StringTokenizer aTokenizer = new StringTokenizer(iPath, ".");
            if (!aTokenizer.hasMoreTokens())
            {
                java.lang.System.err.println("Warning: FramePath [" + iPath + "] is empty: ");  // Don't use _trace because of boot issue
                return getTopWindow(null);
            }
            CATIJdgFrame aFrame = getTopWindow(aTokenizer.nextToken());
            if (aFrame == null)
            {
                java.lang.System.err.println("Error: First FramePath [" + iPath + "] doesn't match any top window");
                return getTopWindow(null);
            }
            while (aTokenizer.hasMoreTokens())
            {
                String aChild = aTokenizer.nextToken();
                CATHTMLFrame aTarget = aFrame.getChild(aChild);
                if (aTarget == null)
                {
                    java.lang.System.err.println("Error: Frame [" + aChild + "] not found in FramePath [" + iPath + "].");
                    // On a bad step the deepest frame resolved so far is returned, not null.
                    return aFrame;
                }
                if (!(aTarget is CATIJdgFrame))
                {
                    java.lang.System.err.println("Error: Frame [" + aChild + "] in FramePath [" + iPath + "] is not of type CATJdgFrame: " + aTarget);
                    return aFrame;
                }
                aFrame = (CATIJdgFrame) aTarget;
            }
            return aFrame;
        }

        /** Compute a CAPITAL checksum that is (almost) guaranteed to be different from another one */
        private static String getQuickChecksum(String text)
        {
            // Null and "" both give "0".
            if (text == null)
                return "0";
            int length = text.Length;
            // Length, then the low byte of the first, middle and last char, e.g. "Hello" gives
            // "5.486C6F". Chars that differ only above 0xFF give the same result.
            String chk = "" + length;
            if (length >= 1)
            {
                chk += ".";
                chk += getHex(text[0],2);
                if (length >= 2)
                {
                    chk += getHex(text[length/2],2);
                    if (length >= 3)
                        chk += getHex(text[length-1],2);
                }
            }
            return chk;
        }

        /** The iDigits lowest hexadecimal digits of the character code, in capitals */
        private static String getHex(char c, int iDigits)
        {
            // Most significant digit first, e.g. 'H' (0x48) with 2 digits gives "48".
            String hex = "";
            for (int i = iDigits - 1; i >= 0; i--)
                hex += "0123456789ABCDEF"[(c >> (4 * i)) & 0xF];
            return hex;
        }
    }
}
