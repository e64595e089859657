/*
 * Declares what widget renderers get from the frame that renders them: the frame, the session and
 * document managers, browser properties, icon and resource addresses, HTML names and sizes of
 * dialogs, and a render call that writes one dialog into a document writer at a position.
 */
using System;
using System.IO;
using com.quavanex.catjsystem;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATHTMLRenderer
	{
		
		
		void  needRefresh(CATDialog iDialog);
		
		CATHTMLFrame getFrame();
		
		CATHTMLSessionManager getSessionManager();
		
		CATDocumentManager getDocumentManager();
		
		CATBrowserProperties getBrowser();
		
		System.String getIconURI(System.String iPath);
		
		System.String getResourceURI(System.String iPath);
		
		System.String getName(CATDialog iDialog);
		/// <summary>
		/// The frame implementation writes nothing for a null or invisible dialog, and leaves the
		/// widget's HTML to the dialog's "html" extension.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		void  render(CATHTMLDocumentWriter documentWriter, CATDialog iDialog, CATRect iPosition);
		
		CATSize getSize(System.Object iDialog);
		
		[Obsolete()]
		System.String getId();
		
		[Obsolete()]
		CATHTMLFrame getTopFrame();
		[Obsolete()]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		void  render(java.io.OutputStream iStream, System.String iServletURL, java.util.Hashtable parameters);
	}
}
