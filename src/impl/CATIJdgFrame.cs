/*
 * Extends the frame interface with what rendering needs: a frame shows either a root dialog or an
 * external URL, renders its own document, turns a browser address into a command, and writes
 * JavaScript that refreshes frames as seen from the requesting frame.
 */
using System;
using com.quavanex.catjdialog.catjdghtml.impl;
using com.quavanex.catjdialog.catjdghtml;

namespace com.quavanex.catjdialog.catjdghtml.impl
{
	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjdialog/catjdghtml/CATHTMLFrame;")]
	public interface CATIJdgFrame : CATHTMLFrame
	{
		CATDialog getRoot();
		
		void setRoot(CATDialog iDialog);
		
		void setURL(String iURL);
		
		bool isShowingURL();
		
		void  translateURL(String iURL);
		
		CATHTMLFrame getAncestorFrameToRefresh();
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		void  renderFrame(CATDialog iRoot, CATDocWriterImpl iWriter, String iPathInfo, java.util.Hashtable iParams);
		
		void  renderRefreshScripts(java.lang.StringBuffer iBuffer, CATHTMLFrame iFromFrame);
		
		void  setStyleManager(CATIFrameStyleManager iStyleManager);
	}
}
