namespace com.quavanex.catjdialog.catjdghtml
{
	/// <summary>
	/// Renders a command container, one of the two areas of a work area, as the root of its
	/// frame: the areas' script and, while both areas show, the maximize/restore icon, then the
	/// active command as a document manager does.
	/// </summary>
	public class CATCommandContainer_html : CATDocumentManager_html
	{
		public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			CATCommandContainer container=(CATCommandContainer)iDialog;
			CATWorkArea wa=(CATWorkArea)container.getParent();
			CATWorkArea_html.renderWorkAreaScript(CATPrivate.countChildren(wa.getTransientArea())>0, iRenderer, iDocumentWriter, container);
			base.render(iRenderer, iDocumentWriter, iDialog, iPosition);
		}
	}
}
