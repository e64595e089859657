using System;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
/// <summary> This class renders a script giving the focus
/// to the browser window. 
/// </summary>
/// <seealso cref="CATWidget_html" />
public class CATFocus_html : CATHTMLWidgetRenderer
{
	/// <summary>
	/// Emits a script that focuses the browser window each time this widget is rendered.
	/// </summary>
	public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition)
    {
      
       
        iWriter.writeln("<script type=\"text/javascript\">");


	    iWriter.addIndent();
	    {
	      iWriter.writeln("window.focus();");
    	  
	    }
	    iWriter.removeIndent();

        iWriter.writeln("</script>");

    }

	/// <summary>
	/// The widget sends no input back, so there is nothing to translate.
	/// </summary>
	public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
	{
	}
}
}
