/*
 * Renders a CATFileUploader as an HTML file input and turns the posted value back into the
 * widget's file name. render marks the document writer as an upload form, which requires the
 * writer to be a CATDocWriterImpl. When the position is horizontally justified, it first reserves
 * the width computeSize returns and stretches the input to 100%. computeSize estimates that width
 * from the theme font.
 */
using System;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
///<summary> This class is used by CATFileUploader to render the file uploader 
/// HTML button in order to select the file to upload through http into the 
/// portal
///</summary>
///<seealso cref="CATFileUploader" />
///<seealso cref="CATWidget_html" />
    public class CATFileUploader_html : CATHTMLWidgetRenderer
{
    /// <summary>
    /// A fixed allowance added to the estimated text field size; the button is not measured.
    /// </summary>
    private static CATSize BrowseButtonSize = new CATSize(80, 22); // the browser's own "Browse..." button

    public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
    {
        CATFileUploader fu = (CATFileUploader)iDialog;

        ((CATDocWriterImpl)iDocumentWriter).setUploadForm(true);

        if (CATPosition.isHJust(iPosition))
            CATHTMLUtilities.renderMinWidth(iDocumentWriter, computeSize(fu).w);

        iDocumentWriter.write("<input type=FILE");
        iDocumentWriter.write(" class='textfield'");
        iDocumentWriter.write(" name='");
        iDocumentWriter.write(CATHTMLSessionManager.getHTMLName(iDialog));
        iDocumentWriter.write("'");

        iDocumentWriter.write(" SIZE=");
        iDocumentWriter.write(fu.getWidth().ToString());

        if (fu.getTooltip() != null)
        {
            iDocumentWriter.write(" title=\"");
            iDocumentWriter.write(CATHTMLUtilities.encodeAsHTML(fu.getTooltip(), false));
            iDocumentWriter.write("\"");
        }
        if (!fu.getEnable())
            iDocumentWriter.write(" disabled");

        if (CATPosition.isHJust(iPosition))
            iDocumentWriter.write(" style='width: 100%;'");

        iDocumentWriter.write(">");
    }

    public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
    {
        CATFileUploader fu = (CATFileUploader)iDialog;      
        fu._internalSetFileName(iNotifications, iMessage);
    }

    public override CATSize computeSize(CATDialog iDialog)
    {
        CATFileUploader fu = (CATFileUploader)iDialog;
  
        CATTheme theme = CATHTMLTheme.getTheme(iDialog);

        CATIFont ft = theme.getFont("Font");

        CATSize s = ft.getStringDimension("X");
        // Width is getWidth characters, each as wide as X, plus the button. Height is the font
        // height plus 6, but at least the button height. With X at 7x14 and a width of 20
        // characters, the result is 140+80 = 220 wide and max(20,22) = 22 high.
        CATSize result = new CATSize(s.w * fu.getWidth() + BrowseButtonSize.w,
                                 Math.Max(s.h + 6, BrowseButtonSize.h));
        return result;
    }
}
}
