/*
 * Serves the HTML pages of a dialog session. request checks the theme state, strips a
 * "/nocache/<token>" prefix from the path and sets the content type and cache headers. It then
 * builds a full-page document writer and passes it to processRequest. processRequest creates or
 * finds the session manager and frame, activates a command document for "WPS" requests, turns the
 * request parameters into notifications and flushes them between the before and end processing
 * hooks, then renders into the writer. request writes that document as UTF-8, or writeStackTrace's
 * HTML error page if processing threw, and finally syncs the session.
 */
using System;
using java.io;
using java.util;
using com.ms.vjsharp.lang;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using Throwable = java.lang.Throwable;


namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATHTMLServlet : CATServlet
	{
		/// <summary>
		/// One static monitor is shared by every instance; traceText calls throughout both methods
		/// go through it.
		/// </summary>
		private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATHTMLServlet));
		/// <summary>
		/// Static and set only by the constructor, never cleared here, so after one failed theme
		/// check every later request on any instance gets the error page.
		/// </summary>
		private static Throwable THEME_INIT_ERROR;

		public CATHTMLServlet ()
		{
			try
			{
				// A failure is only recorded and printed, not rethrown, so the servlet is still
				// constructed and usable.
				CATTheme.checkInitializable();
			} 
			catch (Exception  X)
			{
				Throwable  XE = ThrowableWrapper.wrapThrowable(X);
				java.lang.System.err.println("WARNING: 'html' servlet may not work due to error: " + XE.getMessage());

				THEME_INIT_ERROR = XE;
			}
		}

		/** 
		 * @throws java.io.IOException
		 */
		public override void  request (String  iPath, CATSession  iSession, CATServletRequest  iRequest)
		{
			// In this branch nothing is processed or traced, and the session is not synced.
			if (THEME_INIT_ERROR != null)
				writeStackTrace(new CATRuntimeError("CATHTMLServlet", "CATHTMLServlet.request", "WARNING: Theme couldn't initialize. The DISPLAY variable may not be defined in the server environment."), iRequest.getOutput());
			else
			{
				_trace.traceText("request(" + iPath + ") - params: " + iRequest.getParameters());

				// Example: "/nocache/abc/Home" has its next slash at index 12 (the search starts
				// at 9, the prefix length), so the path becomes "/Home". "/nocache/abc" has no
				// further slash and becomes "/".
				if ((iPath != null) && StringImpl.startsWith(iPath, "/nocache/"))
				{
					int  tabSlash;
					if ((tabSlash = StringImpl.indexOf(iPath, '/', StringImpl.length("/nocache/"))) > 0)
						iPath = StringImpl.substring(iPath, tabSlash);
					else
						iPath = "/";
				}

				// The session's "KillThread.KillFlag" property is removed at the start of each
				// processed request.
				iSession.removeProperty("KillThread.KillFlag");

				iRequest.setContentType("text/html; charset=utf-8");

				// Ca permet d'introduire un cache pour limiter les acces serveurs
				if (CATHTMLUtilities.getCacheValidity()>0) {
				  	iRequest.setCache(true);
				  	// The validity is added to currentTimeMillis, so it is taken in milliseconds
				  	// and the Expires header is that far in the future.
				  	iRequest.setDateHeader("Expires", (java.lang.System.currentTimeMillis()+CATHTMLUtilities.getCacheValidity()));
				}
				else
				  	iRequest.setCache(false);

				// The writer only collects the page. Nothing reaches the client until
				// renderHTMLDocument runs below, so an early return in processRequest sends
				// whatever it has collected so far.
				CATDocWriterImpl  writer = new CATDocWriterImpl(iSession, iRequest.getBrowserProperties(), CATDocWriterImpl.FULLPAGE_MODE);
				writer.setFormName("JdgForm");

				Throwable  error = null;

				try
				{
					processRequest(iPath, iSession, iRequest, writer);
				}
				catch (Exception  e)
				{
					// Any exception is kept rather than rethrown. Java exceptions go to the
					// monitor, and other throwables are printed to stderr.
					error = ThrowableWrapper.wrapThrowable(e);
					if (error is java.lang.Exception)
						_trace.traceException("Error in CATHTMLServlet:", error);
					else
					{
						_trace.traceText("Error in CATHTMLServlet:");
						error.printStackTrace();
					}
				}

				// Feed output ?
				try
				{
					// On error the error page is written instead, and anything collected in the
					// writer is dropped.
					if (error != null)
						writeStackTrace(error, iRequest.getOutput());
					else
					{
						// "UTF8" matches the charset declared in the content type set above.
						Writer  w = new OutputStreamWriter(iRequest.getOutput(), "UTF8");
						writer.renderHTMLDocument(w, iRequest.getRequestURI());
						w.flush();
					}
				} 
				catch (IOException  X)
				{
					// A write failure is only traced, and the request still continues to sync the
					// session.
					_trace.traceText("IOException while flushing HTML response");
					if (_trace.isTracing(0))
						X.printStackTrace();
				}

				// Because of defered acks, sync session now !
				iSession.sync();

				_trace.traceText("end of request");
			}
		}

		/** 
		 * @throws java.io.IOException
		 */
		public virtual void  processRequest (String  iPathInfo, CATSession  iSession, CATServletRequest  iReq, CATDocWriterImpl  docWriter)
		{

			// A "ReInit" parameter removes the stored session-manager property and flushes NLS
			// data before the manager is looked up just below.
			if (iReq.getParameter("ReInit") != null)
			{
				iSession.removeProperty("CATJDialog.CATSessionManager");
				CATSession.flushNLS();
			}

			CATHTMLSessionManager  smanager = ((CATHTMLSessionManager)(CATSessionManager.getSessionManager(iSession)));
			CATIJdgFrame  jdgFrame = null;

			if (smanager == null)	// 1st request
			{
				// A first request that already names a JdgFrame is treated as a timed-out session.
				// The page only gets an onLoad redirect to the logout servlet's URL and the method
				// returns without translating anything.
				if (iReq.getParameter("JdgFrame") != null)
				{
					String  urlToLogoutServlet = CATLogoutServlet.getUrlToLogoutServlet(iSession, false, null, null, 1);
					_trace.traceText("Session timeouted. Redirect to :" + urlToLogoutServlet);

					docWriter.includeScript("CATJDialog.js");
					docWriter.addBodyEventHandler("onLoad", "Jdg_redirect('" + urlToLogoutServlet + "',top);", false);
					return;
				}

				// When this returns true, processRequest stops, leaving the page to whatever
				// hasPriorClientRequest put into the writer.
				if (CATHTMLSessionManager.hasPriorClientRequest(iSession, iPathInfo, iReq.getParameters(), docWriter))
					return;

				if (iReq.getParameter("WPS") != null)
				{
					String  id = iReq.getParameter("ID");
					jdgFrame = CATJdgFrameImpl.newMainWindow();

					smanager = new CATHTMLSessionManager(iSession, jdgFrame, iReq.getBrowserProperties(), 2, true);
					CATSessionManager.setSessionManager(iSession, smanager);


					// The wait defaults to 1000 ms. A non-numeric setting makes parseInt throw,
					// and request turns that into the error page.
					int  initSessionTime = java.lang.Integer.parseInt(iSession.getEnv().getValue("CATWPInitSessionTime", "1000"));
					if (initSessionTime > 0)
					{
						CATSessionManager.setSessionManager(iSession, smanager);

						java.lang.System.@out.println("CATSessionManager created: " + smanager);
						java.lang.System.@out.println(" --> wait (" + initSessionTime + " milliseconds) and refresh");

						// Returns before command activation. The reloaded page comes back with an
						// existing manager, so processing continues in the else branch.
						renderWaitAndRefresh(docWriter, initSessionTime);

						return;
					}
				}
				else
				{
					jdgFrame = CATJdgFrameImpl.newMainWindow();
					smanager = new CATHTMLSessionManager(iSession, jdgFrame, iReq.getBrowserProperties(), 1, false);
					CATSessionManager.setSessionManager(iSession, smanager);

					// A plain first request opens a command window with a null id and makes it the
					// frame's root.
					CATDocumentManager  commandToFocus = smanager.newCommandWindowCreated(null, false);
					jdgFrame.setRoot(commandToFocus);
				}
				_trace.traceText("CATSessionManager created: " + smanager);
			}
			else	// a popup or client request is waiting to be translated
			{
				_trace.traceText("CATSessionManager found: " + smanager);
				jdgFrame = smanager.getJdgFrame(iReq.getParameter("JdgFrame"));
			}

			CATDocumentManager  wpsCommandDoc = null;
			if (iReq.getParameter("WPS") != null)
			{
				bool  newCommandCreated = false;

				String  id = iReq.getParameter("ID");
				if (id == null)
					java.lang.System.@out.println("!!Warning!!:  ID  parameter  is  missing  -->  taking  default  DocumentManager");

				// Example: path "/Home/doc1" gives "Home/doc1", split into cmdname "Home" and
				// dirName "doc1". A null path uses the "CATDialogHome" setting (default "Home");
				// without a slash, dirName becomes "".
				String  cmdAndDoc = ((iPathInfo != null) ? StringImpl.substring(iPathInfo, 1) : iSession.getEnv().getValue("CATDialogHome", "Home"));

				String  cmdname = cmdAndDoc;
				String  dirName = null;
				int  tabslash = StringImpl.indexOf(cmdname, '/');
				if (tabslash >= 0)
				{
					cmdname = StringImpl.substring(cmdAndDoc, 0, tabslash);
					dirName = StringImpl.substring(cmdAndDoc, tabslash + 1);
				}

				if (cmdname == null) cmdname = "";
				if (dirName == null) dirName = "";

				// An existing window for this ID is reused unchanged; page ID and activation are
				// applied only when the window is first created.
				wpsCommandDoc = smanager.getCommandWindow(id);
				if (wpsCommandDoc == null)
				{
					newCommandCreated = true;
					wpsCommandDoc = smanager.newCommandWindowCreated(id, false);

					String  pageID = iReq.getParameter("PageID");
					if (pageID != null)
						wpsCommandDoc._internalSetPageID(pageID);

					wpsCommandDoc._internalDoActivate(true, cmdname, dirName);
				}
			}


			// The root is read before translation, and the non-WPS render below uses this captured
			// root.
			CATDialog  root = jdgFrame.getRoot();
			CATNotificationList  nml = new CATNotificationList();
			if (iReq.getParameter("WPS") != null)
			{
				// WPS requests translate against the top window from getTopWindow(null), not
				// against the frame named by the JdgFrame parameter.
				CATIJdgFrame  wpsFrame = smanager.getTopWindow(null);
				smanager.translateMessage(wpsFrame, iPathInfo, null, iReq.getParameters(), nml, true);
			}
			else
				smanager.translateMessage(jdgFrame, iPathInfo, null, iReq.getParameters(), nml, true);
 
			// Notifications gathered by translateMessage are delivered by flush, bracketed by the
			// before and end processing hooks, so all of them run before rendering.
			CATPrivate.fireBeforeEventProcessing(iSession, nml);       
			nml.flush();
			CATPrivate.fireEndOfEventProcessing(iSession);


			if (iReq.getParameter("WPS") != null)
			{
				CATIJdgFrame  wpsFrame = smanager.getTopWindow(null);

				// WPS rendering targets only the command document and passes a null path.
				smanager.render(wpsFrame, wpsCommandDoc, docWriter, null, iReq.getParameters());
			}
			else
			{
				// it may have produced changes
				smanager.render(jdgFrame, root, docWriter, iPathInfo, iReq.getParameters());
			}
		}

		private String convertURL(CharArrayWriter  w)
		{
			return null;
		}

		private String[] decodeCmdAndDoc (String  iURL)
		{
			java.lang.System.@out.println("  ->  decodeCmdAndDoc : " + iURL);

			String  cmd;
			String  doc;
			if (iURL == null)
			{
				return new String[]{"", ""};
			}
			else
			{
				cmd = null;
				doc = null;
				int  idxSlash = StringImpl.indexOf(iURL, '/', 1);

				java.lang.System.@out.println("  ->  idxSlash : " + idxSlash);
				
				if (idxSlash >= 0)
				{
					cmd = StringImpl.substring(iURL, 1, idxSlash);
					java.lang.System.@out.println("  ->  cmd : " + cmd);
					doc = StringImpl.substring(iURL, idxSlash + 1);
					java.lang.System.@out.println("  ->  doc : " + doc);
				}
				else
				{
					cmd = StringImpl.substring(iURL, 1);
					doc = "";
				}

				return new String[]{cmd, doc};
			}
		}

 		/// <summary>
 		/// Writes a complete HTML page straight to the response stream. The stream is flushed but
 		/// not closed.
 		/// </summary>
 		private void writeStackTrace (Throwable  e, OutputStream  iOutput)
		{
			{
				java.io.PrintStream  @out = new java.io.PrintStream(iOutput);

				@out.println("<html>\n");
				@out.println("<head>\n");
				@out.println("<title>System Error</title>\n");
				@out.println("</head>\n");
				@out.println("<body bgcolor='#FFFFFF' style='font-family: Verdana' text='#192c8f'>\n");

				// CATRuntimeError shows its details, component and message class. Other throwables
				// show their message, or the class name when the message is null.
				CATRuntimeError  runtimeError = e is CATRuntimeError ? (CATRuntimeError)e : null;
				if (runtimeError != null)
				{
					@out.println("<h3 style='color: #AA5500;'>" + htmlEncode(runtimeError.getMessageDetails()) + "</h3>\n");
					@out.println("Error detected by component : " + htmlEncode(runtimeError.getComponent()) + "<BR>");
					@out.println("Error type : " + htmlEncode(runtimeError.getMessageClass()) + "<P>");
				}
				else
				{
					@out.println("<h3 style='color: #990000;'>" + htmlEncode(e.getMessage() != null ? e.getMessage() : ObjectImpl.getClass(e).getName()) + "</h3>\n");
					@out.println("Exception type : " + htmlEncode(ObjectImpl.getClass(e).getName()) + "<BR>");
				}

				StringWriter  sw = new StringWriter();
				PrintWriter  pw = new PrintWriter(sw);
				e.printStackTrace(pw);
				pw.close();

				StringTokenizer  stack = new StringTokenizer(sw.ToString(), "\n");
				// For other throwables, the first "at" frame is shown as the throw site. The
				// tokenizer is then recreated because this pass consumed it.
				if (runtimeError == null)
				{
					// skip exception name
					if (stack.hasMoreElements())
						stack.nextElement();

					// skip lines until first "at" line
					while (stack.hasMoreElements())
					{
						String  line = StringImpl.trim(stack.nextToken());
						if (StringImpl.startsWith(line, "at "))
						{
							line = StringImpl.substring(line, 3);
							@out.println("Exception thrown in :<BR><A style='color: #990000;'>" + htmlEncode(line) + "</A><P>");
							break;
						}
					}

					stack = new StringTokenizer(sw.ToString(), "\n");
				}

				@out.println("Stack trace :<BR><UL>");

				// skip exception name
				if (stack.hasMoreElements())
					stack.nextElement();

				// Only "at" lines are listed, with the prefix removed. Listing stops at the
				// reflection or HTTP servlet boundary.
				while (stack.hasMoreElements())
				{
					String  line = StringImpl.trim(stack.nextToken());
					if (StringImpl.startsWith(line, "at "))
						line = StringImpl.substring(line, 3);
					else
						continue;

					if (StringImpl.indexOf(line, "java.lang.reflect.Method.invoke") >= 0)
					{
						// invoked by reflection by CATJDialog, do not display more
						break;
					}
					if (StringImpl.indexOf(line, "javax.servlet.http.HttpServlet.service") >= 0)
					{
						// invoked by http server, do not display more
						break;
					}
					@out.println("<LI>" + htmlEncode(line) + "</LI>");
				}
				@out.println("</UL>");

				// The whole unfiltered trace goes into a hidden PRE block that the link's onClick
				// makes visible.
				@out.println("<A style='text-decoration: underline; cursor: hand;' onClick='stack.style.visibility=\"visible\";'>Show Full Stack</A><BR><PRE id=stack style='visibility: hidden;'>");
				@out.print(htmlEncode(sw.ToString()));
				@out.println("</PRE></BODY></HTML>\n");

				@out.flush();

				// The same trace is also printed to stderr.
				e.printStackTrace();
			}
		}

		private static String htmlEncode (Object  iValue)
		{
			// Convert.ToString turns null into an empty string, so a null message encodes as "".
			return global::System.Net.WebUtility.HtmlEncode(global::System.Convert.ToString(iValue));
		}

		/*
		Renders a page that waits a few millisecond without any response to the last user action, and then reloads the page to force information update.
		Usefull in a 'context activation at session creation' context, i.e. to optimize decentralized mode.
		*/
		/** 
		 * @throws java.io.IOException
		 */
		private void  renderWaitAndRefresh (CATHTMLDocumentWriter writer, int millis)
		{
			// Example: millis 1000 writes setTimeout("window.location.reload(true)",1000), which
			// reloads the page after one second.
			writer.writeln("<script type=\"text/javascript\">\n");
			writer.writeln("setTimeout(\"window.location.reload(true)\"," + millis + ");\n");
			writer.writeln("</script>\n");
		}
	}
}
