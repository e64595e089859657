/*
 * Keeps a tree of HTML frames and browser windows, each showing a root dialog or an external URL,
 * and renders them. A frame is marked for refresh when its root or URL changes or a dialog it
 * watches notifies it. The refresh pass, renderRefreshScripts, walks the tree from the frame the
 * request came from and writes JavaScript that runs queued scripts, reloads a frame or opens a
 * window. When a root dialog is destroyed, onCheckStatus runs at the end of event processing and
 * destroys the frame unless a new root or URL arrived. getFullURL builds each frame's address with
 * its path in the JdgFrame parameter, and renderFrame writes that path back as a hidden input.
 */
using System;
using System.IO;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.catjdghtml;

namespace com.quavanex.catjdialog.catjdghtml.impl
{
	
	[com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjdialog/catjdghtml/impl/CATIJdgFrame;com/quavanex/catjdialog/catjdghtml/CATHTMLRenderer;")]
	public partial class CATJdgFrameImpl : CATIJdgFrame, CATHTMLRenderer
	{
		/// <summary>
		/// Trace monitor shared by all frames; used for creation, destruction and refresh messages.
		/// </summary>
		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor _trace = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.getMonitor(typeof(CATJdgFrameImpl));
		/// <summary>
		/// Feature suffixes for window.open; the one that adds toolbar and location bar is used
		/// only when the window's address maps to a command (isShowingURL).
		/// </summary>
		private static System.String HIDE_URL_OPTIONS = ",resizable=yes,status=yes";
		private static System.String SHOW_URL_OPTIONS = ",resizable=yes,status=yes,toolbar=yes,location=yes";
		/// <summary>
		/// Lower bound for a computed window size: a root of 300x200 becomes 350x260 after the
		/// margins and is then raised to 480x320.
		/// </summary>
		private static CATSize MIN_WIN_SIZE = new CATSize(480, 320);
		
		/// <summary>
		/// The main window has no parent and no opener, and is not marked for refresh, so no open()
		/// call is written for it.
		/// </summary>
		public static CATJdgFrameImpl newMainWindow()
		{
			return new CATJdgFrameImpl(null, "top");
		}
		
		/// <summary>
		/// A secondary window is a separate top with an opener. It is marked for refresh so that
		/// the next refresh pass from another window writes a window.open call for it.
		/// </summary>
		public static CATJdgFrameImpl newSecondaryWindow(CATHTMLFrame iOpener, System.String iName)
		{
			CATJdgFrameImpl c = new CATJdgFrameImpl(null, iName);
			c._opener = iOpener;
			c.needRefresh();
			return c;
		}
		
		/// <summary>
		/// Same, but the given size replaces the size computed from the root when the window is
		/// opened.
		/// </summary>
		public static CATJdgFrameImpl newSecondaryWindow(CATHTMLFrame iOpener, System.String iName, CATSize iSize)
		{
			CATJdgFrameImpl c = new CATJdgFrameImpl(null, iName);
			c._opener = iOpener;
			c._size = iSize;
			c.needRefresh();
			return c;
		}
		
		/// <summary>
		/// iFather must be a CATJdgFrameImpl or the cast throws; the constructor registers the new
		/// frame and destroys any existing child with the same name.
		/// </summary>
		public static CATJdgFrameImpl newFrame(CATHTMLFrame iFather, System.String iName)
		{
			return new CATJdgFrameImpl((CATJdgFrameImpl) iFather, iName);
		}
		
		/// <summary>
		/// With a null name the constructor does not add the frame to the parent's children, so
		/// getChild and getChildren never return it, although getParent and getPath work.
		/// </summary>
		public static CATJdgFrameImpl getRequestHiddenFrame(CATHTMLFrame iFather)
		{
			return new CATJdgFrameImpl((CATJdgFrameImpl) iFather, null);
		}
		
		/// <summary>
		/// Writes a FRAME tag for a widget. With a null dialog the tag has no NAME or src and null
		/// is returned. Otherwise an existing child of that name is reused so its state survives,
		/// or a new one is created under the renderer's frame.
		/// </summary>
		public static CATJdgFrameImpl renderFrameForWidget(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, System.String iArgs, System.String iFrameName)
		{
			
			CATJdgFrameImpl iFrame = null;
			iDocumentWriter.write("<FRAME");
			iDocumentWriter.write(" marginwidth=0 marginheight=0");
			if (iArgs != null)
			{
				iDocumentWriter.write(" ");
				iDocumentWriter.write(iArgs);
			}
			if (iDialog != null)
			{
				CATHTMLFrame c = iRenderer.getFrame().getChild(iFrameName);
				if (c == null || !(c is CATJdgFrameImpl))
					iFrame = newFrame(iRenderer.getFrame(), iFrameName);
				else
					iFrame = (CATJdgFrameImpl) c;
				// setRoot marks the frame for refresh; setRefreshed clears that flag and its
				// queued scripts at once, because the src written here already loads the frame.
				iFrame.setRoot(iDialog);
				iFrame.setRefreshed();
				iDocumentWriter.write(" NAME='");
				iDocumentWriter.write(iFrameName);
				iDocumentWriter.write("'");
				iDocumentWriter.write(" src='");
				iDocumentWriter.write(iFrame.getFullURL());
				iDocumentWriter.write("'");
			}
			iDocumentWriter.writeln(">");
			return iFrame;
		}
		
		/// <summary>
		/// Writes a FRAME tag for an existing frame from its name and full URL without touching its
		/// refresh state.
		/// </summary>
		public static void  renderFrame(CATHTMLFrame iFrame, CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, System.String iArgs)
		{
			iDocumentWriter.write("<FRAME");
			iDocumentWriter.write(" marginwidth=0 marginheight=0");
			if (iArgs != null)
			{
				iDocumentWriter.write(" ");
				iDocumentWriter.write(iArgs);
			}
			iDocumentWriter.write(" NAME='");
			iDocumentWriter.write(iFrame.getName());
			iDocumentWriter.write("'");
			iDocumentWriter.write(" src='");
			iDocumentWriter.write(iFrame.getFullURL());
			iDocumentWriter.write("'");
			iDocumentWriter.writeln(">");
		}
		[com.ms.vjsharp.cor.JavaFlags(0x0004)]
		public CATJdgFrameImpl(CATJdgFrameImpl iParent, System.String iName)
		{
			InitBlock();
			_name = iName;
			_parent = iParent;
			// Only named frames join the parent's children. A same-named sibling is destroyed
			// before this one is appended, so its destroy, which looks itself up by name, removes
			// the old frame and not this one.
			if (_parent != null && iName != null)
			{
				CATJdgFrameImpl r = _parent.getChild(iName) as CATJdgFrameImpl;
				if (r != null)
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("Warning: frame ").append(_parent).append(" already has a child named '").append(iName).append("' :").append(r).append(" it will be destroyed.").ToString());
					r.destroy();
				}
				if (_parent._children == null)
					_parent._children = new java.util.Vector();
				_parent._children.addElement(this);
			}
			_trace.traceText(new java.lang.StringBuffer().append("New: ").append(this).ToString());
		}
		
		/// <summary>
		/// Short class name and dotted path, for example "CATJdgFrameImpl(top.main)".
		/// </summary>
		public override System.String ToString()
		{
			return new java.lang.StringBuffer().append(CATPrivate.getShortClassName(com.ms.vjsharp.lang.ObjectImpl.getClass(this))).append("(").append(getPath()).append(")").ToString();
		}
		
		public virtual System.String getName()
		{
			return _name;
		}
		
		public virtual CATHTMLFrame getParent()
		{
			return _parent;
		}
		
		/// <summary>
		/// Follows parents only, never openers, so a secondary window is its own top.
		/// </summary>
		public virtual CATHTMLFrame getTop()
		
		{
			if (_parent == null)
				return this;
			return _parent.getTop();
		}
		
		/// <summary>
		/// Compares names ordinally and returns the first match; a null name or no children gives
		/// null.
		/// </summary>
		public virtual CATHTMLFrame getChild(System.String iName)
		
		{
			if (_children == null || iName == null)
				return null;
			java.util.Enumeration e = _children.elements();
			while (e.hasMoreElements())
			{
				CATJdgFrameImpl c = (CATJdgFrameImpl) e.nextElement();
				if (System.String.CompareOrdinal(c.getName(), iName) == 0)
					return c;
			}
			return null;
		}
		
		/// <summary>
		/// Returns null rather than an empty array. The array is a copy, so callers may destroy
		/// children while iterating it.
		/// </summary>
		public virtual CATHTMLFrame[] getChildren()
		
		{
			if (_children == null || _children.size() == 0)
				return null;
			CATJdgFrameImpl[] ac = new CATJdgFrameImpl[_children.size()];
			_children.copyInto(ac);
			return ac;
		}
		
		/// <summary>
		/// The order matters. _killed is set first so a pending onCheckStatus does nothing.
		/// setRoot(null) drops the destroy callback. Each child removes itself from this vector
		/// through its parent link, so the loop ends when the vector is empty. Finally the frame
		/// leaves its parent's vector by looking up its own name.
		/// </summary>
		public virtual void  destroy()
		{
			_trace.traceText(new java.lang.StringBuffer().append("Destroy: ").append(this).ToString());
			_killed = true;
			setRoot(null);
			setURL(null);
			if (_children != null)
			{
				while (_children.size() > 0)
					((CATJdgFrameImpl) _children.lastElement()).destroy();
				_children.removeAllElements();
				_children = null;
			}
			if (_parent != null)
				_parent._children.removeElement(_parent.getChild(_name));
		}
		
		/// <summary>
		/// Names joined by dots from the top down, for example "top.main.tree"; openers are not
		/// part of the path.
		/// </summary>
		public virtual System.String getPath()
		{
			if (_parent == null)
				return _name;
			return new java.lang.StringBuffer().append(_parent.getPath()).append(".").append(_name).ToString();
		}
		
		public virtual bool  isRefreshNeeded()
		{
			return _needRefresh;
		}
		
		public virtual void  needRefresh()
		{
			_needRefresh = true;
		}
		
		/// <summary>
		/// Clears the flag and the queued scripts of this frame and of every descendant, so the
		/// whole subtree counts as loaded.
		/// </summary>
		public virtual void  setRefreshed()
		{
			if (_scripts != null)
				_scripts.setLength(0);
			_needRefresh = false;
			if (_children == null)
				return ;
			java.util.Enumeration e = _children.elements();
			while (e.hasMoreElements())
			{
				CATJdgFrameImpl c = (CATJdgFrameImpl) e.nextElement();
				c.setRefreshed();
			}
		}
		
		/// <summary>
		/// Returns the nearest ancestor that is marked for refresh, or null when none is marked or
		/// there is no parent.
		/// </summary>
		public virtual CATHTMLFrame getAncestorFrameToRefresh()
		
		{
			if (_parent == null)
				return null;
			if (_parent.isRefreshNeeded())
				return _parent;
			return _parent.getAncestorFrameToRefresh();
		}
		[System.Obsolete()]
		public virtual CATHTMLFrame getFrameByChild(CATDialog iDialog)
		{
			return this;
		}
		
		public virtual CATHTMLFrame getOpener()
		{
			return _opener;
		}
		
		/// <summary>
		/// Runs at the end of event processing after the root dialog was destroyed; the frame
		/// survives only if a new root or URL was set in between. A frame destroyed meanwhile
		/// (with its parent, or replaced by a new frame of its name) is left as it is.
		/// </summary>
		public virtual void  onCheckStatus(CATDialog iDialog, CATNotification iNotification, System.Object iData)
		{
			if (_killed)
				return ;
			if (_root == null && _url == null)
				destroy();
			else
				_trace.traceText(new java.lang.StringBuffer().append("Frame ").append(this).append(" saved (new Root Dialog or URL).").ToString());
		}
		
		/// <summary>
		/// The decision is deferred to the end of event processing so a handler of the same event
		/// can still give the frame a new root. The callback method is named by a string, so
		/// renaming onCheckStatus requires this string to change as well.
		/// </summary>
		public virtual void  onDialogDestroyed(CATDialog iDialog, CATNotification iNotification, System.Object iData)
		{
			CATPrivate.registerToEndOfEventProcessing(iDialog.getSession(), this, "onCheckStatus", null);
			setRoot(null);
		}
		
		public virtual CATDialog getRoot()
		{
			return _root;
		}
		
		/// <summary>
		/// The session manager is cached on the first call even if the root is unchanged. Setting
		/// the same root does nothing more. Otherwise the destroy callback moves from the old root
		/// to the new one, any URL is cleared because a frame shows a root or a URL but not both,
		/// and the frame is marked even when the new root is null.
		/// </summary>
		public virtual void  setRoot(CATDialog iRoot)
		
		{
			if (_sm == null)
				_sm = (CATHTMLSessionManager) CATSessionManager.getSessionManager((iRoot != null)?iRoot.getSession():CATSession.getCurrentSession());
			if (iRoot == _root)
				return ;
			if (_root != null)
				((CATCallbackSource) _root).removeCallback(_root.getDestroyNotification(), this, "onDialogDestroyed", null);
			_url = null;
			_root = iRoot;
			if (_root != null)
				((CATCallbackSource) _root).addCallback(_root.getDestroyNotification(), this, "onDialogDestroyed", null);
			needRefresh();
		}
		
		/// <summary>
		/// Clearing the root comes first. If both the old and new URL are null nothing else
		/// happens; setting a non-null URL always marks the frame, even when it is the same URL.
		/// </summary>
		public virtual void  setURL(System.String iURL)
		{
			setRoot(null);
			if (_url == null && iURL == null)
				return ;
			_url = iURL;
			needRefresh();
		}
		
		public virtual void  setStyleManager(CATIFrameStyleManager iStyleManager)
		{
			_styleManager = iStyleManager;
		}
		
		public virtual CATIFrameStyleManager getStyleManager()
		{
			return _styleManager;
		}
		
		/// <summary>
		/// Queues JavaScript to run in this frame on the next refresh pass, unless the frame is
		/// reloaded in that pass, which drops the queue. Each piece is ended with a newline, hence
		/// the extra capacity of one character.
		/// </summary>
		public virtual void  addLocalScript(System.String iCode)
		{
			if (_scripts == null)
				_scripts = new java.lang.StringBuffer(iCode.Length + 1);
			_scripts.append(iCode);
			if (!(iCode.EndsWith("\n")))
				_scripts.append("\n");
		}
		
		/// <summary>
		/// Builds the JavaScript expression that reaches this frame from iFromFrame's window. In
		/// the same window it starts with "top", from a window opened by this frame's top it starts
		/// with "top.opener", and any other relation gives null. Example: frame top.main.tree seen
		/// from its own window gives "top.frames['main'].frames['tree']"; the top's own name is not
		/// included.
		/// </summary>
		private System.String getJavascriptVariable(CATHTMLFrame iFromFrame)
		
		{
			CATHTMLFrame vtop = this.getTop();
			CATHTMLFrame otop = (iFromFrame != null)?iFromFrame.getTop():vtop;
			System.String jsTopName = null;
			if (vtop == otop)
				jsTopName = "top";
			else if (otop.getOpener() == vtop)
				jsTopName = "top.opener";
			else
				return null;
			System.Text.StringBuilder vpath = new System.Text.StringBuilder();
			for (CATHTMLFrame f = this; f != vtop; f = f.getParent())
				vpath.Insert(0, new java.lang.StringBuffer().append(".frames['").append(f.getName()).append("']").ToString());
			vpath.Insert(0, jsTopName);
			return vpath.ToString();
		}
		
		public virtual void  renderRefreshScripts(java.lang.StringBuffer iBuffer, CATHTMLFrame iFromFrame)
		{
			_trace.traceText(new java.lang.StringBuffer().append("renderRefreshScripts: ").append(this).ToString());
			// The requesting frame is rendered anew by this response, so its subtree is only
			// marked as refreshed and its descendants are not visited.
			if (this == iFromFrame)
			{
				setRefreshed();
			}
			else if (!isRefreshNeeded())
			{
				if (_scripts != null)
				{
					System.String jsName = getJavascriptVariable(iFromFrame);
					// If the scripts cannot reach the frame, it is marked and handled again by the
					// reload branch below; that branch's setRefreshed drops the queued scripts.
					if (jsName == null)
					{
						needRefresh();
						renderRefreshScripts(iBuffer, iFromFrame);
						return ;
					}
					System.String code = _scripts.ToString();
					// The queue is cleared before the code is written so each script runs only
					// once.
					_scripts = null;
					int pos = 0;
					int pos2 = 0;
					// Copies the code while replacing each marker. For example, "^this^.focus();"
					// with jsName "top.frames['main']" becomes "top.frames['main'].focus();".
					while (pos < code.Length && (pos2 = code.IndexOf(CATHTMLFrame.THIS_JS_MARKER, pos, System.StringComparison.Ordinal)) >= 0)
					{
						if (pos2 > pos)
							iBuffer.append(code.Substring(pos, pos2 - pos));
						iBuffer.append(jsName);
						pos = pos2 + CATHTMLFrame.THIS_JS_MARKER.Length;
					}
					if (pos < code.Length)
						iBuffer.append(code.Substring(pos));
				}
				CATHTMLFrame[] children = getChildren();
				if (children != null)
				{
					for (int i = 0; i < children.Length; i++)
						((CATJdgFrameImpl) children[i]).renderRefreshScripts(iBuffer, iFromFrame);
				}
			}
			else
			{
				// This frame is marked. If its window is reachable, it is reloaded in place;
				// otherwise its top window is opened by name, using the top's URL.
				CATHTMLFrame vtop = getTop();
				CATHTMLFrame otop = (iFromFrame != null)?iFromFrame.getTop():vtop;
				System.String jsTopName = null;
				if (vtop == otop)
					jsTopName = "top";
				else if (otop.getOpener() == vtop)
					jsTopName = "top.opener";
				// window.open is called on the requesting window, or on its opener when that
				// window was itself opened by another.
				if (jsTopName == null)
				{
					if (otop.getOpener() == null)
						iBuffer.append("top");
					else
						iBuffer.append("top.opener");
					iBuffer.append(".open('");
					System.String url = vtop.getFullURL();
					System.Text.StringBuilder urlBuffer = new System.Text.StringBuilder(url.Length);
					// Rewrites the URL for the single-quoted JavaScript string: backslashes are
					// doubled, quotes become a backslash plus an HTML entity, newline and tab
					// become escapes, and angle brackets become entities.
					for (int i = 0; i < url.Length; ++i)
					{
						switch (url[i])
						{
							
							case '\\': 
								urlBuffer.Append("\\\\");
								break;
							
							case '"': 
								urlBuffer.Append("\\&quot;");
								break;
							
							case '\'': 
								urlBuffer.Append("\\&#039;");
								break;
							
							case '\n': 
								urlBuffer.Append("\\n");
								break;
							
							case '\t': 
								urlBuffer.Append("\\t");
								break;
							
							case '>': 
								urlBuffer.Append("&gt;");
								break;
							
							case '<': 
								urlBuffer.Append("&lt;");
								break;
							
							default: 
								urlBuffer.Append(url[i]);
								break;
							
						}
					}
					url = urlBuffer.ToString();
					iBuffer.append(url);
					iBuffer.append("','");
					iBuffer.append(vtop.getName());
					iBuffer.append("','");
					// The explicit size of a sized secondary window wins. Otherwise the root's
					// computed size gets 50 extra width and 60 extra height, then is raised to
					// 480x320; for example, 600x400 gives 650x460. Without a root the size is
					// 800x600.
					CATSize size = _size;
					if (size == null)
					{
						if (_root != null)
						{
							size = ((CATHTMLWidgetRenderer) _root.getExtension("html")).computeSize(_root);
							size.h += 60;
							size.w += 50;
							size.w = System.Math.Max(size.w, MIN_WIN_SIZE.w);
							size.h = System.Math.Max(size.h, MIN_WIN_SIZE.h);
						}
						else
						{
							size = new CATSize(800, 600);
						}
					}
					iBuffer.append("width=");
					iBuffer.append(System.Convert.ToString(size.w));
					iBuffer.append(",height=");
					iBuffer.append(System.Convert.ToString(size.h));
					if (isShowingURL())
						iBuffer.append(SHOW_URL_OPTIONS);
					else
						iBuffer.append(HIDE_URL_OPTIONS);
					iBuffer.append("');\n");
					// The whole subtree of the new window counts as loaded by this open call.
					vtop.setRefreshed();
				}
				else
				{
					System.String url = getFullURL();
					// getFullURL returns null only for a main window with no root and no opener.
					if (url == null)
					{
						// In WPS mode the portlet frame named by the last onInternalChange is
						// refreshed with an empty URL, and the method returns at once.
						if (isWPS)
						{
							iBuffer.append("Jdg_refreshFrame(");
							iBuffer.append("null");
							iBuffer.append(",'");
							iBuffer.append("top." + WPSframename);
							iBuffer.append("','");
							iBuffer.append("");
							iBuffer.append("',");
							iBuffer.append("false");
							iBuffer.append(");\n");
							setRefreshed();
							return ;
						}
						else
						{
							
							iBuffer.append("top.Jdg_smartReload(");
							iBuffer.append(jsTopName);
							iBuffer.append(");\n");
						}
					}
					else
					{
						// Arguments are the window expression, the dotted path, the encoded URL
						// and a flag. The flag is true only when the frame does not map its
						// address to a command and shows no external URL.
						iBuffer.append("Jdg_refreshFrame(");
						iBuffer.append(jsTopName);
						iBuffer.append(",'");
						iBuffer.append(getPath());
						iBuffer.append("','");
						iBuffer.append(CATHTMLUtilities.encodeAsJsString(url));
						iBuffer.append("',");
						if (!(isShowingURL()) && _url == null)
							iBuffer.append("true");
						else
							iBuffer.append("false");
						iBuffer.append(");\n");
					}
				}
				// Descendants are not visited in this branch; clearing the subtree drops their
				// flags and queued scripts along with this frame's.
				setRefreshed();
			}
		}
		
		/// <summary>
		/// An external URL wins. A frame that maps its address to a command gets the servlet base
		/// plus "/command" and "/document" when present, for example ".../Edit/Part1". Any other
		/// frame gets "/nocache/" plus a generated ID and "?JdgFrame=" plus its path; a main window
		/// with no root and no opener gets null.
		/// </summary>
		public virtual System.String getFullURL()
		
		{
			if (_url != null)
				return _url;
			System.String iURL = CATServletManager.getURI(getSessionManager().getSession(), "html");
			if (isShowingURL())
			{
				if (getRoot() == null)
					return iURL;
				// Reached only with a non-null root, which must be a CATDocumentManager for this
				// cast to succeed.
				CATDocumentManager rootMgr = (CATDocumentManager) getRoot();
				CATDialog cmd = rootMgr.getCommand();
				if (cmd != null && cmd.getName() != null)
				{
					iURL += "/" + cmd.getName();
					System.String doc = CATDocumentManager.getDocument(cmd);
					if (doc != null && doc.Length > 0)
						iURL += "/" + doc;
				}
				return iURL;
			}
			
			if (getRoot() == null && getTop() == this && getOpener() == null)
				return null;
			iURL += "/nocache/" + CATPrivate.getGeneratedID(getSessionManager().getSession());
			iURL += "?" + CATHTMLFrame.PATH_PARAMNAME + "=" + getPath();
			return iURL;
		}
		
		/// <summary>
		/// Skips a leading character and splits at the next "/". "/Edit/Part1/x" gives ["Edit",
		/// "Part1/x"], "/Home" gives ["Home", ""], and null gives ["", ""].
		/// </summary>
		private System.String[] decodeCmdAndDoc(System.String iURL)
		{
			if (iURL == null)
				return new System.String[]{"", ""};
			System.String cmd = null;
			System.String doc = null;
			int pos = iURL.IndexOf('/', 1);
			if (pos >= 0)
			{
				cmd = iURL.Substring(1, pos - 1);
				doc = iURL.Substring(pos + 1);
			}
			else
			{
				cmd = iURL.Substring(1);
				doc = "";
			}
			return new System.String[]{cmd, doc};
		}
		
		/// <summary>
		/// Only a main window with a root reacts. A null address falls back to the CATDialogHome
		/// environment value, "/Home" by default, with a leading slash added, and the decoded
		/// command and document are then activated on the root.
		/// </summary>
		public virtual void  translateURL(System.String iURL)
		{
			if (!isShowingURL())
				return ;
			if (getRoot() == null)
				return ;
			if (iURL == null)
			{
				iURL = getRoot().getSession().getEnv().getValue("CATDialogHome", "/Home");
				if (!(iURL.StartsWith("/")))
					iURL = "/" + iURL;
			}
			System.String[] cmdAndDoc = decodeCmdAndDoc(iURL);
			((CATDocumentManager) getRoot())._internalDoActivate(true, cmdAndDoc[0], cmdAndDoc[1]);
		}
		/// <summary>
		/// Returns the frame's current full URL when the posted path differs from the root's
		/// current command and document, and null otherwise. A missing command counts as "" on both
		/// sides, so a null path matches a root with no command.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0x0004)]
		public virtual System.String hasURLChanged(System.String iURL)
		{
			if (!isShowingURL())
				return null;
			if (getRoot() == null)
				return null;
			System.String[] cmdAndDoc = decodeCmdAndDoc(iURL);
			System.String cmdName = null;
			System.String docName = null;
			CATDocumentManager rootMgr = (CATDocumentManager) getRoot();
			CATDialog cmd = rootMgr.getCommand();
			if (cmd != null && cmd.getName() != null)
			{
				cmdName = cmd.getName();
				docName = CATDocumentManager.getDocument(cmd);
			}
			if (cmdName == null)
				cmdName = "";
			if (docName == null)
				docName = "";
			if (cmdAndDoc[0].Equals(cmdName) && cmdAndDoc[1].Equals(docName))
				return null;
			return getFullURL();
		}
		
		/// <summary>
		/// True only for a top frame with no opener that shows a root dialog, that is, a main
		/// window whose address maps to a command.
		/// </summary>
		public virtual bool  isShowingURL()
		{
			if (getParent() != null)
				return false;
			if (getOpener() != null)
				return false;
			if (_root == null)
				return false;
			return true;
		}
		
		/// <summary>
		/// Each time iSource fires the notification, onInternalChange marks this frame for refresh.
		/// </summary>
		public virtual void  refreshOn(CATDialog iSource, CATNotification iNotification)
		{
			((CATCallbackSource) iSource).addCallback(iNotification, this, "onInternalChange", null);
		}
		
		/// <summary>
		/// A destroyed frame is only traced, not skipped, and is still marked. Dialogs that are not
		/// displayed are ignored.
		/// </summary>
		public virtual void  onInternalChange(CATDialog iDialog, CATNotification iNotification, System.Object iData)
		{
			if (_killed)
				_trace.traceText(new java.lang.StringBuffer().append(" -> warning: zombie window: ").append(this).append(" called ").ToString());
			if (!iDialog.isDisplayed())
				return ;
			
			if (isWPS)
			{
				// In WPS mode the first segment of the dialog path names the frame:
				// "/Portlet1/panel" and "/Portlet1" both give "Portlet1". Paths of two characters
				// or fewer are kept as they are.
				WPSframename = iDialog.getPath();
				if (WPSframename != null && WPSframename.Length > 2)
				{
					int slashIndex = WPSframename.IndexOf("/", 2);
					if (slashIndex <= 0)
						slashIndex = WPSframename.Length;
					WPSframename = WPSframename.Substring(1, slashIndex - 1);
				}
			}
			
			_trace.traceText(new java.lang.StringBuffer().append("onInternalChange: ").append(iDialog.getPath()).append(" (").append(iNotification).append(") -> refresh.").ToString());
			needRefresh();
		}
		
		/// <summary>
		/// The dialog is ignored; the whole frame is marked.
		/// </summary>
		public virtual void  needRefresh(CATDialog iDialog)
		{
			needRefresh();
		}
		/// <summary>
		/// Form name of the writer from the last renderFrame, or "Root0" before any render.
		/// </summary>
		[System.Obsolete()]
		public virtual System.String getId()
		{
			if (_curWriter == null)
				return "Root0";
			return _curWriter.getFormName();
		}
		[System.Obsolete()]
		public virtual CATHTMLFrame getTopFrame()
		{
			return this;
		}
		
		public virtual CATHTMLFrame getFrame()
		{
			return this;
		}
		
		public virtual void  setSessionManager(CATHTMLSessionManager iSM)
		{
			_sm = iSM;
		}
		
		/// <summary>
		/// Looks first at its own cache, then the parent's manager, then the opener's, and finally
		/// the current session's; only that last result is cached here.
		/// </summary>
		public virtual CATHTMLSessionManager getSessionManager()
		{
			if (_sm != null)
				return _sm;
			if (getParent() != null)
				return ((CATJdgFrameImpl) getParent()).getSessionManager();
			if (getOpener() != null)
				return ((CATJdgFrameImpl) getOpener()).getSessionManager();
			_sm = (CATHTMLSessionManager) CATSessionManager.getSessionManager(CATSession.getCurrentSession());
			return _sm;
		}
		
		public virtual CATDocumentManager getDocumentManager()
		{
			return CATPrivate.getTopDocMgr(_root);
		}
		
		public virtual CATBrowserProperties getBrowser()
		{
			return getSessionManager().getBrowser();
		}
		
		public virtual System.String getIconURI(System.String iName)
		{
			return getSessionManager().getIconURI(iName);
		}
		
		public virtual System.String getResourceURI(System.String iName)
		{
			return getSessionManager().getResourceURI(iName);
		}
		
		public virtual System.String getName(CATDialog iDialog)
		{
			return CATHTMLSessionManager.getHTMLName(iDialog);
		}
		[System.Obsolete()]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  render(java.io.OutputStream iStream, System.String iServletURL, java.util.Hashtable parameters)
		{
		}
		/// <summary>
		/// Synchronized on the frame. The visibility callback is added even for a hidden dialog, so
		/// showing it later marks the frame for refresh.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  render(CATHTMLDocumentWriter documentWriter, CATDialog iDialog, CATRect iPosition)
		{
			if (iDialog == null)
				return ;
			((CATCallbackSource) iDialog).addCallback(CATPrivate._refreshVisibility, this, "onInternalChange", null);
			if (iDialog.getVisibility())
			{
				if (iDialog.getAsyncRefreshable())
				{
					// Method 1 registers the dialog with the callback servlet and, once per
					// document, loads the "hcb" URI for the dialog's document manager into the
					// hidden iframe 'CB' on load. Method 2 calls Jdg_smartReload once per document
					// after the server's interval. isScriptWritten keeps one copy when several
					// such dialogs share a page.
					CATAsyncCallbackServer cbs = (CATAsyncCallbackServer) CATServerManager.getServer(iDialog.getSession().getEnv(), "CATAsyncCallback");
					if (cbs.getMethod() == 1)
					{
						CATHTMLCallbackServlet.listen(iDialog);
						if (!documentWriter.isScriptWritten("CallbackInit"))
						{
							System.Text.StringBuilder cbInitScript = new System.Text.StringBuilder();
							cbInitScript.Append("<script type=\"text/javascript\">\n");
							cbInitScript.Append("function initCallback() {\n");
							cbInitScript.Append("var callbackRequestURL='" + CATServletManager.getURI(iDialog.getSession(), "hcb") + "?ID=" + CATDocumentManager.getDocumentManager(iDialog).getName() + "';\n");
							cbInitScript.Append("getHiddenIframe(window, 'CB').location.replace(callbackRequestURL);\n");
							cbInitScript.Append("}\n");
							cbInitScript.Append("</script>\n");
							documentWriter.writeScript("CallbackInit", cbInitScript.ToString());
							documentWriter.addBodyEventHandler("onLoad", "initCallback();");
						}
					}
					else if (cbs.getMethod() == 2)
					{
						if (!documentWriter.isScriptWritten("AutoRefresh"))
						{
							System.Text.StringBuilder cbScript = new System.Text.StringBuilder();
							cbScript.Append("<script type=\"text/javascript\">\n");
							cbScript.Append("function autoRefresh() {\n");
							cbScript.Append("setTimeout(\"Jdg_smartReload()\"," + cbs.getInterval() + ");\n");
							cbScript.Append("}\n");
							cbScript.Append("</script>\n");
							documentWriter.writeScript("AutoRefresh", cbScript.ToString());
							documentWriter.addBodyEventHandler("onLoad", "autoRefresh();");
						}
					}
				}
				// A dialog without an "html" extension writes nothing. The HTML comment gives the
				// path and the class name without its package, for example "a.b.CATFrame" becomes
				// "CATFrame".
				System.Object widget = iDialog.getExtension("html");
				if (widget != null)
				{
					
					documentWriter.newline();
					documentWriter.write("<!-- Render '");
					documentWriter.write(iDialog.getPath());
					documentWriter.write("' (");
					System.String rbn = com.ms.vjsharp.lang.ObjectImpl.getClass(iDialog).getName();
					int index = rbn.LastIndexOf('.');
					documentWriter.write(index <= 0?rbn:rbn.Substring(index + 1));
					documentWriter.writeln(") -->");
					documentWriter.addIndent();
					((CATHTMLWidgetRenderer) widget).render(this, documentWriter, iDialog, iPosition);
					documentWriter.removeIndent();
					documentWriter.newline();
				}
			}
		}
		
		/// <summary>
		/// Renders this frame's document for iRoot: keeps the writer (getId reads its form name),
		/// writes the frame path as a hidden JdgFrame input so the next post comes back to this
		/// frame, then lets the style manager, or the default root rendering, write the root.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  renderFrame(CATDialog iRoot, CATDocWriterImpl iWriter, System.String iPathInfo, java.util.Hashtable iParams)
		{
			_trace.traceText(new java.lang.StringBuffer().append("renderFrame: ").append(this).ToString());
			_curWriter = iWriter;
			isWPS = getSessionManager().getWPSIFrameEnable();
			iWriter.addHiddenInput(CATHTMLFrame.PATH_PARAMNAME, getPath());
			// The command changed: the page is loaded again from the new address, so the address
			// shown, and the form's action, follow the command.
			System.String newURL = hasURLChanged(iPathInfo);
			if (newURL != null)
				iWriter.addBodyEventHandler("onLoad", "Jdg_refreshFrame(null,'" + getPath() + "','" + CATHTMLUtilities.encodeAsJsString(newURL) + "',false);");
			// Without a root the document holds only the hidden input and, if the command changed,
			// the onLoad handler.
			if (iRoot == null)
				return ;
			if (_styleManager != null)
				_styleManager.renderFrameRoot(iRoot, this, iWriter, iPathInfo, iParams);
			else
				renderFrameRoot(iRoot, this, iWriter, iParams, CATPosition.FILL);
		}
		
		/// <summary>
		/// Default root rendering of a frame: the root's renderer chooses the document type (page or
		/// frameset), then the root is rendered at its computed size, raised to the wWidth/wHeight
		/// parameters when given (the portlet helper passes them).
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public static void  renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, java.util.Hashtable iParams, int iJustification)
		{
			CATHTMLWidgetRenderer renderer = (CATHTMLWidgetRenderer) iRoot.getExtension("html");
			CATSize size = renderer.computeSize(iRoot);
			System.String w = (System.String) iParams.get("wWidth");
			System.String h = (System.String) iParams.get("wHeight");
			// parseInt throws on text that is not a number. Sizes are only raised: a computed
			// width of 500 with wWidth "800" gives 800, and with "300" it stays 500.
			if (w != null)
				size.w = System.Math.Max(size.w, java.lang.Integer.parseInt(w));
			if (h != null)
				size.h = System.Math.Max(size.h, java.lang.Integer.parseInt(h));
			CATPosition position = new CATPosition(0, 0, size.w, size.h, iJustification);
			// The document root is set up first, then the widget tree is written through
			// iRenderer.render.
			renderer.renderDocumentRoot(iRenderer, iWriter, iRoot, position);
			iRenderer.render(iWriter, iRoot, position);
		}
		
		/// <summary>
		/// Recomputed on each call from the dialog's "html" extension, which must be a
		/// CATHTMLWidgetRenderer.
		/// </summary>
		public virtual CATSize getSize(System.Object iDialog)
		{
			return ((CATHTMLWidgetRenderer) ((CATDialog) iDialog).getExtension("html")).computeSize((CATDialog) iDialog);
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(0x408005)]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		/// <summary>
		/// Null for main and secondary windows.
		/// </summary>
		private CATJdgFrameImpl _parent;
		private System.String _name;
		/// <summary>
		/// Created on the first named child and set to null by destroy; it holds only named frames.
		/// </summary>
		private java.util.Vector _children;
		private bool _needRefresh;
		/// <summary>
		/// _root and _url are never both set, because setRoot clears _url and setURL clears the
		/// root.
		/// </summary>
		private CATDialog _root;
		private System.String _url;
		/// <summary>
		/// Set only by the sized newSecondaryWindow.
		/// </summary>
		private CATSize _size;
		/// <summary>
		/// Writer of the last renderFrame; only getId reads it.
		/// </summary>
		private CATDocWriterImpl _curWriter;
		/// <summary>
		/// Scripts waiting for the next refresh pass; emptied by setRefreshed and cleared after
		/// being written.
		/// </summary>
		private java.lang.StringBuffer _scripts;
		private CATHTMLFrame _opener;
		private CATHTMLSessionManager _sm;
		private CATIFrameStyleManager _styleManager;
		/// <summary>
		/// Set by destroy and never reset; onCheckStatus uses it to skip frames that are already
		/// destroyed.
		/// </summary>
		private bool _killed;
		/// <summary>
		/// Taken from the session manager on each renderFrame; it selects the WPS refresh path.
		/// </summary>
		private bool isWPS;
		private System.String WPSframename;
		/// <summary>
		/// Sets field defaults; it runs first in the constructor, before the frame registers with
		/// its parent.
		/// </summary>
		private void  InitBlock()
		{
			{
				_children = null;
				_needRefresh = false;
				_killed = false;
				isWPS = false;
				WPSframename = "";
			}
		}
	}
}
