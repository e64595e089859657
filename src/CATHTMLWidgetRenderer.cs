/*
 * Abstract base for the HTML widget renderers: subclasses write a dialog's markup through render
 * and turn posted form values into notifications through translateMessage. getSize is the sizer
 * entry point. It returns 0x0 for a null or invisible dialog. Otherwise it fetches the dialog's
 * "html" extension, casts it to this type and calls its computeSize, whose default here is also
 * 0x0. renderDocumentRoot by default only marks the root as a frame.
 */
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
	[com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjdialog/CATILayoutWidgetRenderer;com/quavanex/catjdialog/CATIDialogSizer;")]
	public abstract class CATHTMLWidgetRenderer : CATILayoutWidgetRenderer, CATIDialogSizer
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public abstract void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition);
		public abstract void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  renderDocumentRoot(CATHTMLRenderer iRenderer, CATHTMLRootDef iRootDef, CATDialog iRootDialog, CATRect iPosition)
		{
			// The default root handling sets only the root type; subclasses that need more than a
			// frame root override this method.
			iRootDef.setType(CATHTMLRootDef.FRAME);
		}
		public virtual CATSize computeSize(CATDialog iDialog)
		{
			return new CATSize(0, 0);
		}
		public virtual CATSize getSize(System.Object iDialog)
		{
			// A null dialog is checked first, so the cast and visibility call below never see
			// null.
			if (iDialog == null)
				return new CATSize(0, 0);
			else if (!((CATDialog) iDialog).getVisibility())
				return new CATSize(0, 0);
			else
				return ((CATHTMLWidgetRenderer) ((CATDialog) iDialog).getExtension("html")).computeSize((CATDialog) iDialog);
		}
		[Obsolete(null, false)]
		public static System.String encode(System.String iString)
		{
			return com.quavanex.catjsystem.CATUtilities.encodeToHexString(iString);
		}
		
		[Obsolete(null, false)]
		public static System.String decode(System.String iString)
		{
			return com.quavanex.catjsystem.CATUtilities.decodeFromHexString(iString);
		}
		public CATHTMLWidgetRenderer()
		{
		}
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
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
