/*
 * Declares how a document root is set up: its type, FRAME or FRAMESET, named scripts, and
 * arguments and event handlers placed on the body.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATHTMLRootDef
	{
		public const int FRAME = 0;
		public const int FRAMESET = 1;
		void  setType(int type);
		
		void  writeScript(System.String scriptName, System.String scriptBody);
		
		bool includeScript(System.String scriptName);
		
		void  addBodyEventHandler(System.String @event, System.String handlerCode);
		
		void  addBodyArgument(System.String arg, System.String val);
	}
}
