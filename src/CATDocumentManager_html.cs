/*
 * Forwards a document manager's work to its active command. As a document root, it hands the root
 * definition to the command's html renderer, and falls back to a frame root when there is no
 * command or no renderer. As a widget, it renders the command, or the text "No active document"
 * when there is none, and takes its size from the command.
 */
namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATDocumentManager_html : CATHTMLWidgetRenderer
	{
		public override void renderDocumentRoot(CATHTMLRenderer iRenderer, CATHTMLRootDef iRootDef, CATDialog iRootDialog, CATRect iPosition)
		{
			CATDocumentManager dm=(CATDocumentManager)iRootDialog;
			CATDialog command=dm.getCommand();
			if (command!=null) {
			  CATHTMLWidgetRenderer renderer=(CATHTMLWidgetRenderer)command.getExtension("html");
			  if (renderer!=null) {
			    renderer.renderDocumentRoot(iRenderer, iRootDef, command, iPosition);
			    return;
			  }
			}
			iRootDef.setType(CATHTMLRootDef.FRAME);
		}
		
		public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			CATDocumentManager dm=(CATDocumentManager)iDialog;
			// Routes the manager's active-command-changed notification to the renderer's
			// onInternalChange, so a change of command reaches the renderer.
			dm.addCallback(dm.getActiveCommandChangedNotification(), iRenderer, "onInternalChange", null);
			CATDialog command=dm.getCommand();
			if (command!=null) {
				iRenderer.render(iDocumentWriter, command, iPosition);
			} else {
				iDocumentWriter.writeln("No active document");
			}
		}
		
		public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, string iMessage, string iMessageEx)
		{
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			CATDialog command=((CATDocumentManager)iDialog).getCommand();
			// As in renderDocumentRoot, a command with no html renderer counts as none.
			if (command!=null && command.getExtension("html")!=null) {
				return ((CATHTMLWidgetRenderer)command.getExtension("html")).computeSize(command);
			} else {
				return new CATSize(0, 0);
			}
		}
	}
}
