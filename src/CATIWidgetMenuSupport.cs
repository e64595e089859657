/*
 * Declares how to get the menu context for one item of a dialog.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIWidgetMenuSupport
	{
		
		
		System.Object getMenuContext(CATDialog iDialog, System.String iItemID);
	}
}
