/*
 * Serves the tree's asynchronous browser requests. request() prepares an uncached UTF-8 HTML reply
 * and lets processRequest apply an Expand, Collapse or Select action to the tree named by the Root
 * parameter. It then writes the accumulated document even when processing threw. processRequest
 * records tree changes in a notification list, fires the before and end event hooks around
 * flushing it, and finally writes the pending scripts. The static helpers turn a node and its
 * expanded descendants into a nested JavaScript array and a JdgTree_refreshNode call; the tree's
 * HTML renderer reuses them for the first page and for node refresh callbacks.
 */
#pragma warning disable 109

using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog.catjdghtml.impl;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;
using System;
namespace com.quavanex.catjdialog.catjdghtml
{


                                                                            
  
    /// <summary>
    /// Default servlet to manage the requests on CATTree. 
    /// It receives the Expand, Collapse and select requests and returns the UI synchronization JavaScript.
    /// </summary>
    /// @since V5R20
    /// @see CATTreeServletRequest
    /// @see CATTree
    /// @see CATTree_html
    /// @see CATTreeModelWrapper </span> 

    public class CATTreeServlet : CATServlet
    {
        /// <summary>
        /// Class-wide monitor; its tracing level decides whether request() also logs the full
        /// generated HTML.
        /// </summary>
        private static CATIMonitor _trace = CATMonitorManager.getMonitor(__vj2csConversion.GetTypeOf(typeof(CATTreeServlet)));

        /// <summary>
        /// Method called to process the request. 
        /// It renders an HTML doc with the JavaScript to synchronize the UI.
        /// </summary>
        /// <param name="iPath">
        ///  The path of the servlet 
        ///  Ex: /tree/$CATTreeModelName_To_TreeElementPath
        /// </param>
        /// <param name="iSession">
        ///  The session requesting the Servlet 
        /// </param>
        /// <param name="iRequest">
        ///  The request of this servlet. A subinterface providing more APIs to handle additional request.
        /// </param>
        /// <exception cref="System.IO.IOException"> throws if writing failed
        ///  @since V5R20 </exception>

        [JavaThrownExceptions("1;java/io/IOException;")]
        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            // Logs the path and the raw parameter set before anything is decoded, so failed
            // requests can still be matched to their input.
            _trace.traceText(new java.lang.StringBuffer().append("request(").append(iPath).append(") - params: ").append(iRequest.getParameters()).ToString());
            iRequest.setContentType("text/html; charset=utf-8");
            iRequest.setCache(false);
            // The document writer collects scripts, includes and body handlers in memory; nothing
            // reaches the client until renderHTMLDocument is called below.
            CATDocWriterImpl writer = new CATDocWriterImpl(iSession, iRequest.getBrowserProperties(), CATDocWriterImpl.FULLPAGE_MODE);
            try
            {
                // Any exception from here is caught below and only traced, so the client still
                // receives whatever the writer had collected before the failure.
                processRequest(iPath, iSession, iRequest, writer);
            }
            catch (System.Exception e)
            {
                // The caught exception is converted to a java Throwable; only java.lang.Exception
                // instances can go through traceException, so any other throwable is traced as
                // text and its stack printed.
                java.lang.Throwable wrappedThrowable = ThrowableWrapper.wrapThrowable(e);
                if (wrappedThrowable is java.lang.Exception)
                {
                    _trace.traceException("Error in CATTreeServlet:", (java.lang.Exception)wrappedThrowable);
                }
                else
                {
                    _trace.traceText("Error in CATTreeServlet:");
                    wrappedThrowable.printStackTrace();
                }
            }
            // With tracing at level 0 the document is rendered twice: once into a string for the
            // trace log, then again into the response stream.
            if (_trace.isTracing(0))
            {
                java.io.StringWriter sw = new java.io.StringWriter();
                writer.renderHTMLDocument(sw, null);
                _trace.traceText("HTML source:\n" + sw.ToString());
                // Final reply
                java.io.Writer w = new java.io.OutputStreamWriter(iRequest.getOutput(), "UTF8");
                // The output is flushed but not closed; the response stream's lifetime stays with
                // the request object.
                writer.renderHTMLDocument(w, null);
                w.flush();
            }
            else
            {
                java.io.Writer w = new java.io.OutputStreamWriter(iRequest.getOutput(), "UTF8");
                writer.renderHTMLDocument(w, null);
                w.flush();
            }
        }
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void processRequest(String iPath, CATSession iSession, CATServletRequest iRequest, CATHTMLDocumentWriter iWriter)
        {
            // The shared client library is included first so that handlers added later, such as
            // Jdg_redirect, are defined when they run.
            iWriter.includeScript("CATJDialog.js");
            CATHTMLSessionManager manager = (CATHTMLSessionManager)CATSessionManager.getSessionManager(iSession);
            // The frame comes from the JdgFrame parameter; a missing session manager is treated
            // the same as an unknown frame.
            CATIJdgFrame frame = manager != null ? manager.getJdgFrame(iRequest.getParameter("JdgFrame")) : null;
            // A null frame means the session no longer knows this page, so the reply only
            // redirects the top window to the logout servlet. Past this check manager is never
            // null.
            if (frame == null)
            {
                String redir = CATLogoutServlet.getUrlToLogoutServlet(iSession, false, null, null, 1);
                _trace.traceText(new java.lang.StringBuffer().append("Session timeouted. Redirect to :").append(redir).ToString());
                iWriter.addBodyEventHandler("onLoad", new java.lang.StringBuffer().append("Jdg_redirect('").append(redir).append("',top);").ToString(), false);
                return;
            }
            // Pending scripts are flushed into this hidden request frame at the end, not into the
            // visible frame.
            CATJdgFrameImpl frameImpl = CATJdgFrameImpl.getRequestHiddenFrame(frame);
            String formName = iRequest.getParameter("JdgForm");
            // The Root parameter must name a CATTree component; any other component type makes
            // this cast throw, which request() traces.
            CATTree tree = (CATTree)manager.getComponent(iRequest.getParameter("Root"));
            String action = iRequest.getParameter("Action");
            // A missing Action becomes an empty string, which matches no branch; notifications are
            // still fired and scripts still flushed.
            if (action == null) action = "";
            CATRecord rec = tree.getRecordSupport();
            CATNotificationList nl = new CATNotificationList();
            if (action.Equals("Collapse"))
            {
                String[] keyPath = null;
                // In key path mode Node carries the whole encoded path from the root; otherwise it
                // carries a single encoded key, wrapped here into a one-element array.
                if (tree.isKeyPathMode())
                {
                    keyPath = CATHTMLUtilities.decodeIDPath(iRequest.getParameter("Node"));
                    tree._internalCollapseKeyPath(nl, keyPath);
                }
                else
                {
                    String key = CATHTMLUtilities.decodeID(iRequest.getParameter("Node"));
                    keyPath = new String[] { key };
                    tree._internalCollapse(nl, key);
                }
                // A collapse can hide the selected node, so the client may send the selection it
                // now holds; it is applied through the same decoding as a plain Select.
                String selection = iRequest.getParameter("Selection");
                if (selection != null)
                {
                    CATHTMLWidgetRenderer treeRenderer = (CATHTMLWidgetRenderer)tree.getExtension("html");
                    treeRenderer.translateMessage(nl, tree, selection, "Selection");
                }
            }
            else if (action.Equals("Expand"))
            {
                String[] keyPath = null;
                if (tree.isKeyPathMode())
                {
                    keyPath = CATHTMLUtilities.decodeIDPath(iRequest.getParameter("Node"));
                    tree._internalExpandKeyPath(nl, keyPath);
                }
                else
                {
                    String key = CATHTMLUtilities.decodeID(iRequest.getParameter("Node"));
                    keyPath = new String[] { key };
                    tree._internalExpand(nl, key);
                }
                // Only expansion sends new data back: the script rebuilds the expanded node with
                // its newly visible children. "^this^" is passed as the JavaScript expression for
                // the tree frame.
                frame.addLocalScript(getRefreshTreeNodeScript(tree, keyPath, "^this^", formName));
            }
            else if (action.Equals("Select"))
            {
                CATHTMLWidgetRenderer treeRenderer = (CATHTMLWidgetRenderer)tree.getExtension("html");
                // Select reads its value from the Sel parameter, while Collapse reads Selection;
                // both are decoded as a "Selection" message.
                treeRenderer.translateMessage(nl, tree, iRequest.getParameter("Sel"), "Selection");
            }

            // Notify AWL Application UI code
            CATPrivate.fireBeforeEventProcessing(iSession, nl);

            // Flushing changes
            nl.flush();

            // Notify AWL Application UI code
            CATPrivate.fireEndOfEventProcessing(iSession);

            // Adding JS
            manager.flushScripts(frameImpl, iWriter);
        }
        /// <param name="iFormName">
        ///  @deprecated V5R18 replaced by {@link #renderTreeAsJSArray(com.quavanex.catjdialog.catjdghtml.CATTree , java.lang.String            ,java.lang.StringBuffer )} </param>

        public static String getRefreshTreeNodeScript(CATTree iTree, String[] iKeyPath, String jsVarToTreeFrame, String iFormName)
        {
            // Builds a script that assigns the node's array to treeArray and then calls
            // JdgTree_refreshNode with the encoded key path, the array, the tree's HTML name, the
            // menu flag, the selection-callback flag and true.
            java.lang.StringBuffer result = new java.lang.StringBuffer();
            result.append("  var treeArray = ");
            renderTreeAsJSArray(iTree, iKeyPath, result);
            result.append(";\n");
            String id = CATHTMLSessionManager.getHTMLName(iTree);
            // Keeps the text between the first and second underscore of the HTML name; for a name
            // "a_b_c" the id is "b". It is used only in WPS iframe mode to find the frame by name.
            id = StringImpl.substring(id, id.IndexOf("_") + 1, id.IndexOf("_", id.IndexOf("_") + 1));
            // In WPS iframe mode the call targets the named frame under top directly; otherwise it
            // is guarded by an if on the given frame expression, so nothing runs when that
            // expression is falsy.
            if (((CATHTMLSessionManager)CATSessionManager.getSessionManager(iTree.getSession())).getWPSIFrameEnable())
            {
                java.lang.System.@out.println("jsVarToTreeFrame:  top.frames[\"" + id + "\"].JdgTree_refreshNode");
                result.append("    top.frames[\"" + id + "\"].JdgTree_refreshNode(");
            }
            else
            {
                result.append(new java.lang.StringBuffer().append("  if(").append(jsVarToTreeFrame).append(")\n").ToString());
                result.append(new java.lang.StringBuffer().append("    ").append(jsVarToTreeFrame).append(".JdgTree_refreshNode(").ToString());
            }
            result.append("\"");
            // The key path is re-encoded the same way the client sent it, so the browser can find
            // the node to replace.
            result.append(CATHTMLUtilities.encodeIDPath(iKeyPath));
            result.append("\"");
            result.append(new java.lang.StringBuffer().append(", treeArray, \"").append(CATHTMLSessionManager.getHTMLName(iTree)).append("\", ").append(iTree.hasMenu()).append(", ").append(iTree.hasCallback(iTree.getSelectionNotification())).append(", true);\n").ToString());
            return result.ToString();
        }

        /// <param name="sb">
        ///  @since V5R18 </param>
        [JavaFlags(12)]
        public static void renderTreeAsJSArray(CATTree iTree, String[] iKeyPath, java.lang.StringBuffer sb)
        {
            // Without a key path model nothing is appended at all.
            CATKeyPathTreeModel model = iTree.getKeyPathModel();
            if (model == null)
                return;
            // Expansion state decides both the node type code and whether children are walked; the
            // model also receives it, so it can skip computing children for collapsed nodes.
            bool expanded = iTree.isKeyPathExpanded(iKeyPath);
            CATTreeNodeInfo info = model.getNodeInfo(iTree, iKeyPath, expanded);
            // A node the model does not know becomes the JavaScript literal null in the array.
            if (info == null)
                sb.append("null");
            else
            {
                // Each node is written as [type,"key","label",icon] with an optional fifth element
                // holding the children array. Type is 0 for a leaf, 1 for a closed folder and 2
                // for an open folder.
                sb.append("[");
                if (!info.isExpandable())
                    sb.append("0"); // Leaf
                else
                {
                    if (!expanded)
                        sb.append("1"); // Folder
                    else
                        sb.append("2"); // OpenFolder
                }
                sb.append(",\"");
                // Only the last key of the path is written; the client rebuilds full paths from
                // nesting. The path must therefore contain at least one key.
                sb.append(CATHTMLUtilities.encodeID(iKeyPath[iKeyPath.Length - 1]));
                sb.append("\",\"");
                sb.append(CATUtilities.encodeToJsString(info.getLabel()));
                sb.append("\",");
                String icon = info.getIcon();
                if (icon == null)
                    sb.append("null");
                else
                {
                    sb.append("\"");
                    sb.append(icon);
                    // A bare icon name gets ".gif" appended. "folder" becomes "folder.gif", while
                    // "img/a.png" (has a dot), "/icons/a" (starts with a slash) and "http..."
                    // names stay unchanged.
                    if (icon.IndexOf(".") < 0 && icon.IndexOf("/") != 0 && icon.IndexOf("http") != 0)
                        sb.append(".gif");
                    sb.append("\"");
                }
                // Children are listed only for expandable, expanded nodes; an expanded node with
                // no children still gets an empty array.
                if (info.isExpandable() && expanded)
                {
                    sb.append(",");
                    sb.append("[");
                    String[] children = info.getChildrenKeys();
                    if (children != null && children.Length > 0)
                    {
                        // One child path array is built per level and its last slot is overwritten
                        // for each child; the recursive call copies it into its own longer array,
                        // so siblings do not interfere.
                        String[] path = new String[iKeyPath.Length + 1];
                        java.lang.System.arraycopy(iKeyPath, 0, path, 0, iKeyPath.Length);
                        for (int i = 0; i < children.Length; i++)
                        {
                            if (i != 0)
                                sb.append(", ");
                            path[path.Length - 1] = children[i];
                            // Recursion depth follows the depth of expanded nodes. For an open
                            // root with one leaf child the output is
                            // [2,"r","Root","folder.gif",[[0,"a","A",null]]].
                            renderTreeAsJSArray(iTree, path, sb);
                        }
                    }
                    sb.append("]");
                }
                sb.append("]");
            }
        }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2218:OverrideGetHashCode", Justification = "Codegen")]
        [JavaFlags(4227077)]
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public override object MemberwiseClone()
        {
            // Runs the runtime's clone hook on this object before making the shallow copy.
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
        [JavaFlags(4227073)]
        public override String ToString()
        {
            // Defers to the runtime's Java-style toString helper.
            return ObjectImpl.jloToString(this);
        }

    }
}
