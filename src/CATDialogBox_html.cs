/*
 * Supplies the dialog-box parts that the frame renderer asks for: whether the box is packed, and
 * the size and drawing of its ButtonArea child, placed at the origin.
 */
namespace com.quavanex.catjdialog.catjdghtml
{
  public class CATDialogBox_html : CATDialogFrame_html {
    public override bool isPacked(CATDialogFrame dialog) {
      return ((CATDialogBox)dialog).getPacked();
    }
    
    public override CATSize getButtonsSize(CATDialogFrame dialog) {
      CATDialog d = ((CATDialog)dialog).getChild("ButtonArea");
      return getSize(d);
    }
    
    public override void renderButtons(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialogFrame dialog, CATSize iSize) {
      CATDialog d = ((CATDialog)dialog).getChild("ButtonArea");
      iRenderer.render(iWriter, d, new CATRect(0, 0, iSize.w, iSize.h));
    }
  }
}
