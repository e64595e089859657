/*
 * Declares one frame in a tree of HTML frames and browser windows: its name and dotted path, its
 * parent, opener, top and children, its refresh flag, JavaScript queued for it, and the address it
 * loads.
 */
using System;
using com.quavanex.catjdialog.catjdghtml;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATHTMLFrame
	{
		/// <summary>
		/// In renderRefreshScripts, each occurrence in a queued local script is replaced by the
		/// JavaScript expression that reaches this frame.
		/// </summary>
		public const System.String THIS_JS_MARKER = "^this^";
		/// <summary>
		/// Used both as the query parameter in generated frame addresses and as a hidden form
		/// input; both carry the frame's dotted path.
		/// </summary>
		public const System.String PATH_PARAMNAME = "JdgFrame";
		System.String getName();
		
		System.String getPath();
		
		CATHTMLFrame getParent();
		
		CATHTMLFrame getOpener();
		
		CATHTMLFrame getTop();
		
		CATHTMLFrame getChild(System.String iName);
		
		CATHTMLFrame[] getChildren();
		
		void  destroy();
		
		void  needRefresh();
		
		void  setRefreshed();
		
		void  refreshOn(CATDialog iSource, CATNotification iNotification);
		
		void  addLocalScript(System.String iJavascriptCode);
		
		System.String getFullURL();
		[System.Obsolete()]
		CATHTMLFrame getFrameByChild(CATDialog iDialog);
	}
}
