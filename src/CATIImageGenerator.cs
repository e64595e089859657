/*
 * Declares a named image generator that reports an image's size for a theme and arguments, and
 * draws it onto a graphic context.
 */
using System;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIImageGenerator
	{
		
		
		void  drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, System.String[] iArgs);
		
		CATSize getImageSize(CATTheme iTheme, System.String[] iArgs);
		
		System.String getName();
	}
}
