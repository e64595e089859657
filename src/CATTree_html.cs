/*
 * Renders a CATTree as an HTML table that the browser fills on load by calling JdgTree_makeTree
 * with a nested JavaScript array. render() registers three callbacks that share one CallbackData,
 * so later selection, content and node changes queue scripts or a refresh on the frame that drew
 * the tree. Incoming selection messages are decoded by translateMessage, and getEncodedSelection
 * produces the matching string for the page, in four modes: key path or single key, each single or
 * multiple. When data caching is enabled, the tree array string is cached per tree and dropped on
 * content or node changes.
 */
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog.catjdghtml.impl;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace com.quavanex.catjdialog.catjdghtml
{
    /// <summary>
    /// Rendering object that displays a CATTree instance as a table. 
    /// User in thin-client works through JavaScript code. On HTML rendering, the CATTree is let's say synchronized.
    /// Rendering contract : consider the renderer as dummy, it cannot store information (nor internal state) on a per request basis.
    /// If needed, the information should be stored in the internal logic of the attached widget
    /// @since V5R20</span> 
    /// </summary> 
    public class CATTree_html : CATHTMLWidgetRenderer, CATIWidgetMenuSupport
    {
        #region Inner classes

        /// <summary>
        /// Carries the tree, the frame it was drawn in and the form name to the callbacks, which
        /// need them to address their scripts.
        /// </summary>
        private class CallbackData
        {
            ///  A tree attached to a GUI node. 
            ///  @since V5R20 
            public CATTree _tree;
            ///  A frame containing a tree. 
            public CATHTMLFrame _frame;
            ///  The form id. 
            public String _formName;

            ///  Constructs the object 
            public CallbackData(CATTree iTree, CATHTMLFrame iFrame, String iFormName)
            {
                // The three fields are set once here and read by the callbacks; no other member
                // changes them.
                this._tree = iTree;
                this._frame = iFrame;
                this._formName = iFormName;
            }
            public override bool Equals(Object iObject)
            {
                // Equality depends only on the tree, so data for the same tree compare equal even
                // when the frame or form name differs.
                if (!(iObject is CallbackData))
                    return false;
                CallbackData data = (CallbackData)iObject;
                return data._tree.Equals(_tree);
            }
            [SuppressMessage("Microsoft.Usage", "CA2218:OverrideGetHashCode", Justification = "Codegen")]
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(4227077)]
            public virtual Object MemberwiseClone()
            {
                // Runs the runtime's clone hook before the shallow copy.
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
        #endregion

        /// <summary>
        /// Trace manager 
        /// </summary>
        private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATTree_html));

        // CATHTMLEventListener
        public virtual void onNewSelection(CATDialog iDialog, CATNotification iNotification, Object iData)
        {
            // A tree that is not displayed gets no script, since the page has no element to
            // update.
            CATTree tree = (CATTree)iDialog;
            if (!tree.isDisplayed())
                return;
            CallbackData data = (CallbackData)iData;
            // An empty selection is sent as '' so the client clears its selection instead of
            // receiving a null.
            String sel = getEncodedSelection(tree);
            if (sel == null)
                sel = "";
            // Calls JdgTree_setSelection on the "^this^" target with the form name, the tree's
            // HTML name, the encoded selection and true.
            String script = new java.lang.StringBuffer().append("^this^").append(".JdgTree_setSelection('").append(data._formName).append("','").append(CATHTMLSessionManager.getHTMLName(tree)).append("','").append(sel).append("',true);").ToString();
            data._frame.addLocalScript(script);
            _trace.traceText("Asynchronous tree selection script: " + script);
        }
        public virtual void onContentChanged(CATDialog iDialog, CATNotification iNotification, Object iData)
        {
            CallbackData data = (CallbackData)iData;
            // The cache is dropped before the displayed check, so a hidden tree does not keep a
            // stale array for its next render.
            CATHTMLUtilities.invalidateDataCaching(data._tree);
            if (!data._tree.isDisplayed())
                return;
            // Content changes are not patched in place; the whole frame is marked for refresh.
            data._frame.needRefresh();
        }

        public virtual void onNodeRefresh(CATDialog iDialog, CATNotification iNotification, Object iData)
        {
            CallbackData data = (CallbackData)iData;
            CATHTMLUtilities.invalidateDataCaching(data._tree);
            if (!data._tree.isDisplayed())
                return;
            // The notification is cast to CATNodeRefreshNotification to get the path of the
            // changed node, and only that node's subtree is rebuilt through the servlet helper.
            String[] keyPath = ((CATNodeRefreshNotification)iNotification).getKeyPath();
            String script = CATTreeServlet.getRefreshTreeNodeScript(data._tree, keyPath, "^this^", data._formName);
            data._frame.addLocalScript(script);
            _trace.traceText("Asynchronous refresh tree node script: " + script);
        }

        [JavaThrownExceptions("1;java/io/IOException;")]
        public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
        {
            CATTree tree = (CATTree)iDialog;
            // Callback data captures the current frame and form name, since scripts raised later
            // must go to the frame that drew the tree.
            CallbackData data = new CallbackData(tree, iRenderer.getFrame(), iDocumentWriter.getFormName());
            tree.addCallback(CATPrivate._refreshSelection, this, "onNewSelection", data); //$NON-NLS-1$
            iDialog.addCallback(CATPrivate._refreshTree, this, "onContentChanged", data); //$NON-NLS-1$
            // Node refresh is registered with a CATNodeRefreshNotification built on an empty
            // string.
            iDialog.addCallback(new CATNodeRefreshNotification(""), this, "onNodeRefresh", data); //$NON-NLS-1$ //$NON-NLS-2$
            renderJavascript(iRenderer, iDocumentWriter, iDialog, iPosition);
        }
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void renderApplet(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, int iIndentOFF)
        {
            // Applet rendering lists five jars in the archive attribute, each prefixed with the
            // "file" servlet URI and /docs/java/ and joined by commas.
            iDocumentWriter.write("<Applet width=100% height=100% code=com.quavanex.catjdialog.catjdgawtclt.CATJDialogApplet");
            String[] jars = new String[] { "CATJdgAwtClt.jar", "CATJDialog.jar", "CATJSystem.jar", "CATJdgAwtObj.jar", "CATJdgTheme.jar" };  //$NON-NLS-1$ //$NON-NLS-2$ //$NON-NLS-3$ //$NON-NLS-4$ //$NON-NLS-5$
            if (jars.Length >= 1)
            {
                String sHttpDir = new java.lang.StringBuffer().append(CATServletManager.getURI(iDialog.getSession(), "file")).append("/docs/java/").ToString();
                iDocumentWriter.write(" archive='" + sHttpDir + jars[0]);
                for (int i = 1; i < jars.Length; i++)
                    iDocumentWriter.write("," + sHttpDir + jars[i]);
                iDocumentWriter.write("'");
            }
            iDocumentWriter.writeln(">");
            // The applet gets the "xml" servlet URI, Browser as its location, the dialog path as
            // Root and the HTTP session id.
            iDocumentWriter.writeln(new java.lang.StringBuffer().append("<Param Name=servlet Value='").append(CATServletManager.getURI(iDialog.getSession(), "xml")).append("/'>").ToString());
            iDocumentWriter.writeln("<Param Name=location Value='Browser'>");
            String parameters = new java.lang.StringBuffer().append("Root=").append(iDialog.getPath()).ToString(); //$NON-NLS-1$
            iDocumentWriter.writeln("<Param Name=parameters Value='" + parameters + "'>");
            iDocumentWriter.writeln(new java.lang.StringBuffer().append("<Param Name=sessionID Value='").append(iDialog.getSession().getProperty("HTTP.Session")).append("'>").ToString());
            iDocumentWriter.writeln("</Applet>");
        }
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void renderJavascript(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
        {
            CATTree tree = (CATTree)iDialog;
            // This name is used for the table id, the DIV@ wrapper, the hidden selection input and
            // the JdgTree_makeTree call.
            String htmlName = iRenderer.getName(iDialog);
            //  Resource include
            iDocumentWriter.includeScript("Tree.js");
            // The menu library is included only for trees that have a menu.
            if (tree.hasMenu())
                iDocumentWriter.includeScript("Menu.js");

            // Init script should be written nevertheless
            writeTreeInitScript(iDocumentWriter, iDialog.getSession(), iRenderer);
            // Selection support
            iDocumentWriter.addHiddenInput(new java.lang.StringBuffer().append(htmlName).append("&Selection").ToString(), getEncodedSelection(tree));
            // Scrolling and resizing
            CATHTMLFrame frame = iRenderer.getFrame();
            if (tree.getScrollable())
            {
                // The minimum size comes from computeSize, that is character-based minimum width
                // and rows.
                CATSize size = computeSize(tree);

                // Mozilla browsers get onLoad and onResize handlers that size the DIV through
                // script. Other browsers get an empty zero-height table of the minimum width that
                // props the layout open.
                if (iRenderer.getBrowser().getType() == CATBrowserProperties.BT_MOZILLA)
                {
                    iDocumentWriter.addBodyEventHandler("onLoad", new java.lang.StringBuffer().append("Jdg_initResizableDiv('DIV@").append(htmlName).append("',").append(size.w).append(",").append(size.h).append(")").ToString(), true);
                    iDocumentWriter.addBodyEventHandler("onLoad", "Jdg_resizeDivs()"); //$NON-NLS-1$
                    iDocumentWriter.addBodyEventHandler("onResize", "Jdg_resizeDivs()"); //$NON-NLS-1$
                }
                else
                {
                    iDocumentWriter.write("<TABLE border=0 cellpadding=0 cellspacing=0 height=0 width="); //$NON-NLS-1$
                    iDocumentWriter.write(StringImpl.valueOf(size.w));
                    iDocumentWriter.write("></TABLE>"); //$NON-NLS-1$
                }
                iDocumentWriter.write("<div"); //$NON-NLS-1$
                iDocumentWriter.write(" id='DIV@"); //$NON-NLS-1$
                iDocumentWriter.write(htmlName);
                iDocumentWriter.write("'"); //$NON-NLS-1$
                iDocumentWriter.write(" style='width:100%;height:100%;"); //$NON-NLS-1$
                // Debug mode colours and outlines the scroll DIV so its bounds can be seen.
                if (CATHTMLUtilities.isHtmlDebugMode(iDialog))
                    iDocumentWriter.write("background-color:aquamarine;border:2px dashed black;"); //$NON-NLS-1$
                iDocumentWriter.writeln("'>"); //$NON-NLS-1$
            }
            // Tree model writing
            iDocumentWriter.write("<table class=Tree cellspacing=0 cellpadding=0"); //$NON-NLS-1$
            iDocumentWriter.write(" id='"); //$NON-NLS-1$
            iDocumentWriter.write(htmlName);
            iDocumentWriter.write("'>"); //$NON-NLS-1$
            // Without a key path model the table stays empty and no make-tree script is added.
            if (tree.getKeyPathModel() != null)
            {
                String treeData = null;
                if (CATHTMLUtilities.useDataCaching())

                {
                    // A cached array string is used when present, skipping the walk of the model.
                    treeData = CATHTMLUtilities.getDataCaching(tree);
                    if (treeData == null)

                        _trace.traceText("No DataCaching model. Using Model"); //$NON-NLS-1$

                    else

                        _trace.traceText("Using DataCaching model."); //$NON-NLS-1$

                }
                if (treeData == null)

                {
                    // Gets the root
                    String rootKey = tree.getKeyPathModel().getRootKey(tree);
                    java.lang.StringBuffer sb = new java.lang.StringBuffer();
                    // The array is built from the model's root key as a one-element key path, with
                    // only expanded nodes carrying children.
                    CATTreeServlet.renderTreeAsJSArray(tree, new String[] { rootKey }, sb);
                    treeData = sb.ToString();

                }
                java.lang.StringBuffer script = new java.lang.StringBuffer();
                script.append("var treeArray = "); //$NON-NLS-1$
                script.append(treeData);
                script.append(";\n"); //$NON-NLS-1$
                // JdgTree_makeTree receives the array, the HTML name, the display-root,
                // multiple-selection, menu, selection-callback and key-path flags, and the form
                // name, in that order.
                script.append(new java.lang.StringBuffer().append("JdgTree_makeTree(treeArray, \"").append(htmlName).append("\", ").append(tree.getDisplayRoot()).append(", ").append(tree.getMultipleSelection()).append(", ").append(tree.hasMenu()).append(", ").append(tree.hasCallback(tree.getSelectionNotification())).append(", ").append(tree.isKeyPathMode()).append(", '").append(iDocumentWriter.getFormName()).append("');\n").ToString());
                iDocumentWriter.addBodyEventHandler("onLoad", script.ToString(), true);
                // The array just used is stored back, so the next render reuses it until a content
                // or node notification invalidates it.
                if (CATHTMLUtilities.useDataCaching())

                    CATHTMLUtilities.setDataCaching(tree, treeData);

            }
            iDocumentWriter.writeln("</table>"); //$NON-NLS-1$
            // Closes the scroll DIV opened above, under the same getScrollable test.
            if (tree.getScrollable())
            {
                iDocumentWriter.writeln("</div>");

            }
        }
        public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
        {
            // Null or empty messages change nothing and are not traced.
            if (iMessage == null || StringImpl.length(iMessage) == 0)
                return;
            _trace.traceText(new java.lang.StringBuffer().append("translateMessage: [").append(iMessageEx).append("/").append(iMessage).append("]").ToString());
            CATTree tree = (CATTree)iDialog;
            // Only "Selection" messages are handled. The trailing else-if binds to the key-path
            // test, so the four branches are: key paths, one key path, keys, one key.
            if (iMessageEx.Equals("Selection")) //$NON-NLS-1$
            if (tree.isKeyPathMode())
                if (tree.getMultipleSelection())

                {
                    // Multiple key paths are decoded into one String array per selected node and
                    // applied as a whole.
                    String[][] keyPaths = CATHTMLUtilities.decodeIDPathArray(iMessage);
                    tree._internalSetSelectedKeyPaths(iNotifications, keyPaths);

                }
                else

                {
                    String[] keyPath = CATHTMLUtilities.decodeIDPath(iMessage);
                    tree._internalSetSelectedKeyPath(iNotifications, keyPath);

                }
            else if (tree.getMultipleSelection())

                {
                    String[] keys = CATHTMLUtilities.decodeIDArray(iMessage);
                    tree._internalSetSelectedKeys(iNotifications, keys);

                }
                else

                {
                    String key = CATHTMLUtilities.decodeID(iMessage);
                    tree._internalSetSelectedKey(iNotifications, key);

                }

        }
        //  CATIWidgetMenuSupport

        /// <param name="iEncodedItemID">
        ///  @since V5R20 </param>

        public virtual Object getMenuContext(CATDialog iDialog, String iEncodedItemID)
        {
            // The menu context depends on the mode: a decoded key path array in key path mode, the
            // wrapped model's node when the model is a CATTreeModelWrapper, otherwise the decoded
            // key string.
            CATTree tree = (CATTree)iDialog;
            if (tree.isKeyPathMode())
                return CATHTMLUtilities.decodeIDPath(iEncodedItemID);
            else if (tree.getKeyPathModel() is CATTreeModelWrapper)

            {
                String key = CATHTMLUtilities.decodeID(iEncodedItemID);
                return ((CATTreeModelWrapper)tree.getKeyPathModel()).key2Node(key);

            }
            return CATHTMLUtilities.decodeID(iEncodedItemID);

        }

        // Helpers
        private String getEncodedSelection(CATTree iTree)
        {
            // Starts empty, so when there is no selection (null, or an empty array in multiple
            // mode) the result is "" and not null.
            String encodedSelection = "";
            if (iTree.isKeyPathMode())
                if (iTree.getMultipleSelection())

                {
                    String[][] sel = iTree.getSelectedKeyPaths();
                    if (sel != null && sel.Length > 0)
                        encodedSelection = CATHTMLUtilities.encodeIDPathArray(sel);

                }
                else

                {
                    String[] sel = iTree.getSelectedKeyPath();
                    if (sel != null)
                        encodedSelection = CATHTMLUtilities.encodeIDPath(sel);

                }
            else if (iTree.getMultipleSelection())

                {
                    String[] sel = iTree.getSelectedKeys();
                    if (sel != null && sel.Length > 0)
                        encodedSelection = CATHTMLUtilities.encodeIDArray(sel);

                }
                else

                {
                    String sel = iTree.getSelectedKey();
                    if (sel != null)
                        encodedSelection = CATHTMLUtilities.encodeID(sel);

                }
            return encodedSelection;
        }

        public override CATSize computeSize(CATDialog iDialog)
        {
            CATTheme theme = CATHTMLTheme.getTheme(iDialog);
            CATIFont font = theme.getFont("Tree.Font"); //$NON-NLS-1$
            // The width and height of "A" in the theme's Tree.Font serve as the unit: with
            // minWidth 20, minRows 10 and a 7x16 glyph the size is 140x160.
            CATSize st = font.getStringDimension("A"); //$NON-NLS-1$
            CATTree tree = (CATTree)iDialog;
            return new CATSize(tree.getMinWidth() * st.w, tree.getMinRows() * st.h);
        }
        // Items initialization
        private void writeTreeInitScript(CATHTMLDocumentWriter iDocumentWriter, CATSession iSession, CATHTMLRenderer iRenderer)
        {
            // The "TreeInit" key makes the script appear once per document no matter how many
            // trees are rendered.
            if (iDocumentWriter.isScriptWritten("TreeInit"))
                return;
            java.lang.StringBuffer script = new java.lang.StringBuffer();
            script.append("<script type=\"text/javascript\">\n"); //$NON-NLS-1$
            String servletURI = CATServletManager.getURI(iSession, "tree");
            // Defines the global treeServletURI from the URI registered as "tree", for the client
            // tree code to send requests to.
            script.append(new java.lang.StringBuffer().append("var treeServletURI='").append(servletURI).append("';\n").ToString());
            script.append("</script>\n"); //$NON-NLS-1$
            iDocumentWriter.writeScript("TreeInit", script.ToString()); //$NON-NLS-1$
        }
    }
}
