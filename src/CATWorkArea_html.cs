/*
 * Renders a work area as a two-row HTML frameset, with the persistent area on top and the
 * transient area below, each in its own frame. When the transient area has children, the row
 * percentages come from both areas' measured heights, each raised to WA_MIN_HEIGHT, with the split
 * clamped by WA_MIN_PERCENT. When the transient area is empty it gets a zero row, and a callback
 * on it requests rendering again. renderWorkAreaScript, called with one of the two containers,
 * exports the same limits, the icon URLs and the other area's name as script variables for
 * WorkArea.js, and can add a maximize/restore icon.
 */
using System;
using System.Text;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATWorkArea_html:CATHTMLWidgetRenderer
	{
		/// <summary>
		/// Minimum pixel height counted for each area when splitting rows, also exported to the
		/// script as WA_MIN_HEIGHT.
		/// </summary>
		private static int WA_MIN_HEIGHT=50;
		/// <summary>
		/// Smallest percentage either row may take, also exported to the script.
		/// </summary>
		private static int WA_MIN_PERCENT=10;

		public override void renderDocumentRoot(CATHTMLRenderer iRenderer,CATHTMLRootDef iRootDef,CATDialog iRootDialog,CATRect iPosition)
		{
			// The root is marked as a frameset type, matching the FRAMESET that render writes.
			iRootDef.setType(CATHTMLRootDef.FRAMESET);
		}

		public override void render(CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iDocumentWriter,CATDialog iDialog,CATRect iPosition)
		{
			CATWorkArea wa=(CATWorkArea)iDialog;
			CATTheme theme=CATHTMLTheme.getTheme(iDialog);
			iDocumentWriter.write("<FRAMESET id='WorkAreaFS'");
			if(CATPrivate.countChildren(wa.getTransientArea())>0)
			{
				CATSize s1=iRenderer.getSize(wa.getPersistentArea());
				s1.h=Math.Max(s1.h,WA_MIN_HEIGHT);
				CATSize s2=iRenderer.getSize(wa.getTransientArea());
				s2.h=Math.Max(s2.h,WA_MIN_HEIGHT);
				// Example: a persistent height of 300 and a transient height of 30, raised to 50,
				// give 100*300/350 = 85 after integer truncation; this is kept because it lies
				// between 10 and 90.
				int p1=100*s1.h/(s1.h+s2.h);
				if(p1<WA_MIN_PERCENT)
					p1=WA_MIN_PERCENT;
				else
				if(p1>100-WA_MIN_PERCENT)
					p1=100-WA_MIN_PERCENT;
				iDocumentWriter.write(" rows='"+p1+"%,"+(100-p1)+"%'");
				iDocumentWriter.write(" framespacing=4 border=4");
			}
			else
			{
				iDocumentWriter.write(" rows='100%,0'");
				iDocumentWriter.write(" framespacing=0 border=4");
			}
			iDocumentWriter.write(" bordercolor='");
			iDocumentWriter.write(theme.getColor("Portal.WorkArea.Sep").getName());
			iDocumentWriter.write("'");
			iDocumentWriter.writeln(">");
			// Both frames get the same attributes, are named after their area and receive a
			// "StdFrame" body class style manager.
			CATJdgFrameImpl fp=CATJdgFrameImpl.renderFrameForWidget(iRenderer,iDocumentWriter,wa.getPersistentArea(),"scrolling=no frameborder=1 style='border-style: solid; border-width: 0;'",wa.getPersistentArea().getName());
			fp.setStyleManager(new CATPortal_html.BodyClassStyleManager("StdFrame"));
			CATJdgFrameImpl fr=CATJdgFrameImpl.renderFrameForWidget(iRenderer,iDocumentWriter,wa.getTransientArea(),"scrolling=no frameborder=1 style='border-style: solid; border-width: 0;'",wa.getTransientArea().getName());
			fr.setStyleManager(new CATPortal_html.BodyClassStyleManager("StdFrame"));
			// With an empty transient area, the work area's frame is watched so the frameset is
			// rendered again, split, once content appears.
			if(CATPrivate.countChildren(wa.getTransientArea())==0)
			{
				wa.getTransientArea().addCallback(CATPrivate._refreshSelection,iRenderer,"onInternalChange",null);
			}
			iDocumentWriter.writeln("</FRAMESET>");
		}
		
		public override void translateMessage(CATNotificationList iNotifications,CATDialog iDialog,String iMessage,String iMessageEx)
		{
		}
		
		public static void renderWorkAreaScript(bool iRenderIcons,CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iDocumentWriter,CATCommandContainer container)
		{
			// The container's parent must be the work area, or this cast throws.
			CATWorkArea wa=(CATWorkArea)container.getParent();
			String name=iRenderer.getName(wa);
			String cn="Theme_"+CATTheme.getThemeName(container);
			String iconMax=iRenderer.getIconURI(cn+"/PortletMax.gif");
			String iconRestore=iRenderer.getIconURI(cn+"/PortletRestore.gif");
			
			iDocumentWriter.includeScript("WorkArea.js");
			StringBuilder s=new StringBuilder("<script type=\"text/javascript\">\n");
			s.Append("WA_MAXIMIZE_ICON_URL='");
			s.Append(iconMax);
			s.Append("';\n");
			s.Append("WA_RESTORE_ICON_URL='");
			s.Append(iconRestore);
			s.Append("';\n");
			s.Append("WA_MIN_PERCENT="+WA_MIN_PERCENT);
			s.Append(";\n");
			s.Append("WA_MIN_HEIGHT="+WA_MIN_HEIGHT);
			s.Append(";\n");
			// WA_INDEX is 1 for the persistent area and 2 for the transient one, and WA_OTHER_NAME
			// holds the name of the other area.
			if(container==wa.getPersistentArea())
			{
				s.Append("WA_INDEX=1;\n");
				s.Append("WA_OTHER_NAME='");
				s.Append(wa.getTransientArea().getName());
				s.Append("';\n");
			}
			else
			{
				s.Append("WA_INDEX=2;\n");
				s.Append("WA_OTHER_NAME='");
				s.Append(wa.getPersistentArea().getName());
				s.Append("';\n");
			}
			// The preferred height is exported only while the container has an active command.
			if(container.getActiveCommand()!=null)
			{
				s.Append("WA_PREFERED_HEIGHT=");
				s.Append(iRenderer.getSize(container).h);
				s.Append(";\n");
			}
			s.Append("</script>\n");
			iDocumentWriter.writeScript("WAInit",s.ToString());

			// A visibility value stored in the session under the container path plus "@VISIBILITY"
			// is consumed once: it is removed here and replayed through wa_setVisibility on load.
			String visib=(String)container.getSession().getProperty(container.getPath()+"@VISIBILITY");
			if(visib!=null)
			{
				container.getSession().removeProperty(container.getPath()+"@VISIBILITY");
				iDocumentWriter.addBodyEventHandler("onLoad","wa_setVisibility('"+iDocumentWriter.getFormName()+"', '"+name+"', "+visib+");");
			}
			
			if(iRenderIcons)
			{
				String js="wa_maximizeOrRestore('"+iDocumentWriter.getFormName()+"', '"+name+"', event);";
				CATMessageCatalog m=container.getSession().getMessageCatalog();
				String tooltip=m.get("CATCmdContainerTooltips","MaximizeRestore");
				// The icon starts as the restore image, and wa_updateIcon is then called on load
				// with the same form and name.
				CATButton_html.renderClickImage(iRenderer,iDocumentWriter,iconRestore,null,"MAXMIN@"+name,js,false,tooltip,true);
				iDocumentWriter.addBodyEventHandler("onLoad","wa_updateIcon('"+iDocumentWriter.getFormName()+"', '"+name+"');");
			}
		}

		public override CATSize computeSize(CATDialog iDialog)
		{
			return new CATSize(0,0);
		}
	}
}
