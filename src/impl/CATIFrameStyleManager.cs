/*
 * Declares a pluggable step that writes a frame's root dialog; CATJdgFrameImpl.renderFrame calls
 * it instead of its default renderFrameRoot when one is set.
 */
using System;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml.impl
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIFrameStyleManager
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		void  renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, System.String iPathInfo, java.util.Hashtable iParams);
	}
}
