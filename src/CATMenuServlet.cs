/*
 * Serves popup-menu requests for a widget. request buffers everything in a full-page document
 * writer and runs processRequest. It logs any exception and then still writes the document to the
 * response as UTF-8, also tracing the source when level 0 is traced. processRequest resolves the
 * frame, the widget and the menu context from request parameters. With a "Command" parameter, it
 * fires the chosen command and flushes pending scripts. Otherwise it applies an optional
 * "Selection" and writes a script. That script passes the menu, built as a nested JavaScript array
 * by renderMenuAsJSArray, to parent.raisePopUp. A missing frame redirects to the logout URL
 * instead.
 */
using com.quavanex.catjdialog.catjdghtml.impl;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using java.io;
using java.lang;
using Exception = System.Exception;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATMenuServlet : CATServlet
	{
		private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATMenuServlet));
		/// <summary>
		/// QUOTE delimits the string fields in the generated menu array.
		/// </summary>
		private static char QUOTE = '\'';
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  request(System.String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			_trace.traceText("request(" + iPath + ") - params: " + iRequest.getParameters());
            
				// The declared utf-8 charset matches the UTF8 OutputStreamWriter used below.
				iRequest.setContentType("text/html; charset=utf-8");
			
			iRequest.setCache(false);
			CATDocWriterImpl iWriter = new CATDocWriterImpl(iSession, iRequest.getBrowserProperties(), CATDocWriterImpl.FULLPAGE_MODE);
			
			// Catching here means the response is still rendered, holding whatever processRequest
			// wrote before it failed.
			try
			{
				processRequest(iPath, iSession, iRequest, iWriter);
			}
			catch (System.Exception   thr)
			{
				var throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(thr);
				// Throwables that are not java.lang.Exception get a plain trace line plus a
				// printed stack trace; exceptions go through traceException.
				if (!(throwable is java.lang.Exception))
				{
					_trace.traceText("Error in CATMenuServlet:"); 
					throwable.printStackTrace(); 
				}
				else
					_trace.traceException("Error in CATMenuServlet:", throwable);
			}
			
			if (_trace.isTracing(0))
			{
				StringWriter strw = new StringWriter();
				// When tracing, the document is rendered twice: once into a string for the trace,
				// then again to the response.
				iWriter.renderHTMLDocument(strw, null);
				_trace.traceText("HTML source:\n" + strw);
				Writer w = new OutputStreamWriter(iRequest.getOutput(), "UTF8");
				iWriter.renderHTMLDocument(w, null);
				w.flush();
				
			}
			else
			{
				Writer w = new OutputStreamWriter(iRequest.getOutput(), "UTF8");
				iWriter.renderHTMLDocument(w, null);
				w.flush();
			}
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  processRequest(System.String iPath, CATSession iSession, CATServletRequest iRequest, CATHTMLDocumentWriter iWriter)
		{
			CATHTMLSessionManager sessionMgr = (CATHTMLSessionManager) (CATSessionManager.getSessionManager(iSession));
			// A missing session manager or an unknown "JdgFrame" value both give a null frame,
			// which is treated as a session timeout.
			CATIJdgFrame jdgFrame = (sessionMgr != null) ? sessionMgr.getJdgFrame(iRequest.getParameter("JdgFrame")):null;
			if (jdgFrame == null) 
			{
				System.String logoutUrl = CATLogoutServlet.getUrlToLogoutServlet(iSession, false, null, null, 1);
				// Timeout. redirect to main page
				_trace.traceText("Session timeouted. Redirect to :" + logoutUrl);
				iWriter.includeScript("CATJDialog.js");
				// The timeout page only loads CATJDialog.js and redirects the top window on load.
				iWriter.addBodyEventHandler("onLoad", "Jdg_redirect('" + logoutUrl + "',top);", false); 
				return;
			}
			CATJdgFrameImpl frame = CATJdgFrameImpl.getRequestHiddenFrame(jdgFrame);
			// frame will be not null. request is always relative to a form in an opened frame
			
			System.String formTTID = iRequest.getParameter("JdgForm");
			
			// The "Widget" dialog must have an "html" extension implementing CATIWidgetMenuSupport
			// and must itself be a CATIMenuProvider. Otherwise a cast fails, and request catches
			// and logs the exception.
			CATDialog iDialog = sessionMgr.getComponent(iRequest.getParameter("Widget"));
			CATIWidgetMenuSupport support = (CATIWidgetMenuSupport) iDialog.getExtension("html");
			System.String itemID = iRequest.getParameter("ItemID");
			System.Object context = support.getMenuContext(iDialog, itemID);
			CATIMenuProvider provider = (CATIMenuProvider) iDialog;
			System.String choice = iRequest.getParameter("Command");
			if (choice != null) 
			{
				// reaction on user choice
				CATPrivate.fireBeforeEventProcessing(iSession, null);
				// A CATIMenuFirer provider fires the command itself; any other provider has the
				// context and choice stored in its menu notification, which the dialog then sends.
				if (provider is CATIMenuFirer) 
				{
					((CATIMenuFirer) provider)._internalFireCommand(context, choice);
				}
				else 
				{
					CATMenuNotification v = provider.getMenuNotification();
					v.set(context, choice);
					iDialog.sendNotification(v);
				}
				CATPrivate.fireEndOfEventProcessing(iSession);
				iWriter.includeScript("CATJDialog.js");
				// Scripts queued during the command are written into this response for the
				// request's hidden frame.
				sessionMgr.flushScripts(frame, iWriter);
				
			}
			else 
			{
				System.String selection = iRequest.getParameter("Selection");
				if (selection != null) 
				{
					CATNotificationList notifications = new CATNotificationList();
					((CATHTMLWidgetRenderer) support).translateMessage(notifications, iDialog, selection, "Selection");
					notifications.flush();
					CATPrivate.fireEndOfEventProcessing(iSession);
				}
				CATMenuModel model = provider.getMenu(context);
				// A null menu model writes no script, so no popup is raised.
				if (model != null) 
				{
					System.String x = iRequest.getParameter("x");
					System.String y = iRequest.getParameter("y");
					iWriter.write("<script type=\"text/javascript\">\n");
					System.String widgetId = CATHTMLSessionManager.getHTMLName(iDialog);
					System.String jsMenu = renderMenuAsJSArray(model, null, context, sessionMgr, null);
					System.String theme = com.quavanex.catjdialog.theme.CATTheme.getThemeName(iDialog);
					iWriter.write("  parent.popupExpandIcon = '" + sessionMgr.getIconURI("Theme_" + theme + "/PopupExpand.gif") + "';\n");
					iWriter.write("  var menuArray = " + jsMenu + ";\n");
					// formTTID and itemID pass through toJsString, and x and y through toJsNumber,
					// so non-numeric coordinates arrive as null.
					iWriter.write("  parent.raisePopUp('" + widgetId + "', '" + toJsString(formTTID) + "', '" + toJsString(itemID) + "', menuArray, parent, " + toJsNumber(x) + ", " + toJsNumber(y) + ");\n");
					iWriter.write("</script>\n");
				}
				
			} 
		}
		private static System.String toJsString(System.String iValue)
		{
			// A null value gives the text null; the call site places it inside quotes, so the
			// script receives the string 'null'.
			return (iValue == null) ? "null" : CATHTMLUtilities.encodeAsJsString(iValue);
		}
		private static System.String toJsNumber(System.String iValue)
		{
			double parsed;
			// Example: "12.5" is returned unchanged, while "12px", "1,5" or null give "null",
			// because only invariant-culture float syntax parses.
			if (iValue != null && System.Double.TryParse(iValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
				return iValue;
			return "null";
		}
		[com.ms.vjsharp.cor.JavaFlags(12)]
		public static System.String renderMenuAsJSArray(CATMenuModel menu, System.String itemID, System.Object context, CATHTMLSessionManager iSessionMgr, CATHTMLUtilities.ScriptRenderer iScriptRenderer)
		{
			// Only models implementing CATMenuModelDisabledEx can mark items disabled; with any
			// other model every leaf gets type 1.
			CATMenuModelDisabledEx menuDis = null;
			if (menu is CATMenuModelDisabledEx) 
			{
				menuDis = (CATMenuModelDisabledEx) menu;
			}
			StringBuffer sb = new StringBuffer();
			sb.append('[');
			bool first = true;
			// A null itemID asks for the top-level items, and recursion passes the submenu's item
			// ID. A null enumeration yields "[]".
			for (java.util.Enumeration enumeration = menu.getItems(itemID, context); (enumeration != null) && enumeration.hasMoreElements(); ) 
			{
				if (first) 
					first = false;
				else
					sb.append(',');
				
				System.String item = (System.String) enumeration.nextElement();
				if (System.String.Equals(item, "$$$separator$$$")) 
				{
					// A separator is the bare number 0 rather than a nested array.
					sb.append('0');
				}
				else 
				{
					sb.append('[');
					
					bool disabled = (menuDis != null) && menuDis.isDisabled(item, context);
					bool submenu = menu.isSubMenu(item, context);
					System.String icon = menu.getItemIcon(item, context);
					System.String label = menu.getItemLabel(item, context);
					// Submenu beats disabled. Example: an enabled leaf "Open" with no icon and ID
					// "open" becomes [1,'Open',null,'open'].
					sb.append(submenu ? '2' : (disabled ? '3' : '1'));
					sb.append(',');
					sb.append(QUOTE);
					sb.append(CATHTMLUtilities.encodeAsJsString(label));
					sb.append(QUOTE);
					if (icon == null) 
						sb.append(",null");
					else 
					{
						sb.append(',');
						sb.append(QUOTE);
						sb.append(iSessionMgr.getIconURI(icon));
						sb.append(QUOTE);
					}
					sb.append(',');
					sb.append(QUOTE);
					sb.append(CATHTMLUtilities.encodeAsJsString(item));
					sb.append(QUOTE);
					if (submenu) 
					{
						sb.append(',');
						// A submenu's fifth field is its own nested array, built by the same
						// method with this item as parent.
						sb.append(renderMenuAsJSArray(menu, item, context, iSessionMgr, iScriptRenderer));
					}
					else if ((disabled == false) && (iScriptRenderer != null)) 
					{
						sb.append(',');
						// The script is wrapped in &quot; entities rather than literal quote
						// characters.
						sb.append("&quot;");
						sb.append(iScriptRenderer.getScript(item));
						sb.append("&quot;");
					}
					sb.append(']');
				}
			}
			sb.append(']');
			return sb.ToString();
		}
		public CATMenuServlet()
		{
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public override System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
