using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
///<summary> This widget renderer is in  charge of the rendering of
/// generated image widgets. It emits a link and an image tag, both pointing
/// to the image served by the servlet of the widget.
///</summary>
///<seealso cref="CATGraph_html" />
///<seealso cref="CATWidget_html" />
///<seealso cref="CATHTMLWidgetRenderer" />
public class CATGeneratedImage_html : CATHTMLWidgetRenderer
{
	public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
	{
	}

	/// <summary>
	/// The link and the image both use the same servlet URI, and the link opens it in a new window.
	/// </summary>
	public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition)
	{
		CATGeneratedImage gi = (CATGeneratedImage)iDialog;

		String uri = CATServletManager.getURI(iDialog.getSession(), gi.getServlet()) + "/" + gi.getImageID();

		iWriter.write("<A Target=_new HREF='");
		iWriter.write(uri);
		iWriter.write("'><IMG ALT='");
		// The title is HTML-encoded because it sits inside a quoted attribute.
		iWriter.write(gi.getTitle()!=null?CATHTMLUtilities.encodeAsHTML(gi.getTitle(),false):gi.getTitle());
		iWriter.write("' Border=0 Width=" + gi.getWidth());
		iWriter.write(" Height=" + gi.getHeight());
		iWriter.write(" SRC='");
		iWriter.write(uri);
		iWriter.write("'></A>\n");
	}

	/// <summary>
	/// The size comes only from the widget's declared width and height, which also set the IMG
	/// attributes.
	/// </summary>
	public override CATSize computeSize(CATDialog iDialog)
	{
		CATGeneratedImage gi = (CATGeneratedImage)iDialog;

		return new CATSize(gi.getWidth(), gi.getHeight());
	}
}
}
