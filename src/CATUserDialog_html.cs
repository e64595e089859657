/*
 * Delegates rendering and sizing to the dialog's first child through that child's HTML renderer;
 * further children are neither drawn nor measured. A dialog without children renders nothing and
 * reports 0x0. Incoming messages are ignored.
 */
using com.ms.vjsharp.cor;
using java.util;
using System;

namespace com.quavanex.catjdialog.catjdghtml
{    /// <summary>
 ///  This class is a rendering object for the HTML display mode <br>
 /// @since V5R20</span> 
 /// @see CATUserDialog 
 /// </summary>
    public class CATUserDialog_html : CATHTMLWidgetRenderer
    {
        [JavaThrownExceptions("1;java/io/IOException;")]
        public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
        {
            Enumeration children = iDialog.getChildren();
            // Only the first child is rendered, at the position given to this dialog.
            if (children.hasMoreElements())

            {
                CATDialog child = (CATDialog)children.nextElement();
                iRenderer.render(iDocumentWriter, child, iPosition);

            }
        }
        public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
        {
        }
        public override CATSize computeSize(CATDialog iDialog)
        {
            Enumeration children = iDialog.getChildren();
            if (children.hasMoreElements())

            {
                CATDialog child = (CATDialog)children.nextElement();
                // The first child's "html" extension must be a CATHTMLWidgetRenderer, otherwise
                // this cast throws.
                return ((CATHTMLWidgetRenderer)child.getExtension("html")).computeSize(child);

            }
            else

                return new CATSize(0, 0);

        }
    }
}
