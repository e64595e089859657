/*
 * Renders a toolbar dialog as HTML and works out its layout size, in one of two styles. When the
 * dialog's parent is a CATBrowser, renderBrowserToolbar writes a table of fixed 60x42 skin buttons
 * whose images come from BrowserToolbarImageGen. Otherwise renderToolbar walks the menu model and
 * asks the shared ToolbarDrawer for each item's size and image URI. It then writes clickable
 * images whose scripts call submitHidden or raise a popup menu. getToolbarSize and renderToolbar
 * apply the same sizing rules, so the total they compute matches the offsets the drawer uses to
 * paint each image as a slice of one continuous background. Clicks come back through
 * translateMessage, which forwards non-empty messages to the toolbar.
 */
namespace com.quavanex.catjdialog.catjdghtml
{
	using String = com.ms.vjsharp.lang.StringImpl;
	using CATSetting = com.quavanex.catjsystem.CATSetting;
	using CATSession = com.quavanex.catjsystem.CATSession;
	using CATTheme = com.quavanex.catjdialog.theme.CATTheme;
	using CATColorFactory = com.quavanex.catjdialog.theme.CATColorFactory;
	using CATIColor = com.quavanex.catjdialog.theme.CATIColor;
	using CATIFont = com.quavanex.catjdialog.theme.CATIFont;
	using CATIGraphicContext = com.quavanex.catjdialog.theme.CATIGraphicContext;
	using CATIImage = com.quavanex.catjdialog.theme.CATIImage;
	using CATIImageFilter = com.quavanex.catjdialog.theme.CATIImageFilter;
	using CATImageFactory = com.quavanex.catjdialog.theme.CATImageFactory;
	using CATMaskFilter = com.quavanex.catjdialog.theme.CATMaskFilter;
	using CATSkin = com.quavanex.catjdialog.theme.CATSkin;
	using CATSkinDefault = com.quavanex.catjdialog.theme.CATSkinDefault;
	using CATSkinImage = com.quavanex.catjdialog.theme.CATSkinImage;
    using Enumeration = java.util.Enumeration;
	using Vector = java.util.Vector;
	using ObjectImpl = com.ms.vjsharp.lang.ObjectImpl;
	using JavaFlags = com.ms.vjsharp.cor.JavaFlags;
	using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfaces;
	using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptions;
	
	/// <summary>
	/// HTML widget renderer for CATToolbar. The public static helpers renderToolbar and
	/// getToolbarSize take a theme prefix and a script renderer instead of fixed values; render
	/// passes "Toolbar" and a ToolbarScriptRenderer.
	/// </summary>
	public  class CATToolbar_html : CATHTMLWidgetRenderer
	{
		
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void  render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			// Toolbars placed directly in a browser get the browser-style rendering. All others
			// use the themed item rendering, which needs a menu model and writes nothing without
			// one.
			if (iDialog.getParent() is CATBrowser)
				renderBrowserToolbar(iRenderer, iDocumentWriter, iDialog, iPosition);
			else
			{
				CATToolbar toolbar = (CATToolbar) iDialog;
				// Layout 0 means vertical; any other value lays the items out in a row.
				bool vertical = (toolbar.getLayout() == 0);
				CATMenuModel model = toolbar.getModel();
				if (model == null)
					return ;
				CATSetting setting = new CATSetting(iDialog.getSession().getEnv(), false);
				// The display policy decides icon and caption: 1 drops the icon, 0 drops the
				// caption, 3 puts the caption below the icon, and any other value puts it to the
				// right.
				int policy = CATJDialogPrefs.getToolbarDisplayPolicy(setting);
				
				System.String htmlName = iRenderer.getName(iDialog);
				// The hidden input carries the toolbar's HTML name, and the item scripts built by
				// ToolbarScriptRenderer pass this same name to submitHidden. Both must therefore
				// come from iRenderer.getName(iDialog).
				iDocumentWriter.addHiddenInput(htmlName, "");
				
				// Scrolling is off for a plain toolbar. When iPosition is null, renderToolbar
				// falls back to the preferred size.
				renderToolbar(iRenderer, iDocumentWriter, toolbar, model, iPosition, policy, vertical, false, new ToolbarScriptRenderer(htmlName, iDocumentWriter.getFormName()), "Toolbar");
			}
		}
		
		public override void  translateMessage(CATNotificationList iNotifications, CATDialog iDialog, System.String iMessage, System.String iMessageEx)
		{
			// Null or empty messages are dropped without activating anything; any other text is
			// passed on unchanged with the notification list.
			if (iMessage == null || String.length(iMessage) == 0)
				return ;
			
			((CATToolbar) iDialog)._internalActivate(iNotifications, iMessage);
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
			// This is tested before the browser case, so a hidden browser toolbar also reports
			// 0x0.
			if (iDialog.getVisibility() == false)
				return new CATSize(0, 0);
			
			// This fixed size equals what BrowserToolbarImageGen.getImageSize reports, so the
			// layout and the generated button images agree.
			if (iDialog.getParent() is CATBrowser)
				return new CATSize(60, 42);
			
			CATToolbar toolbar = (CATToolbar) iDialog;
			CATMenuModel model = toolbar.getModel();
			if (model == null)
				return new CATSize(0, 0);
			
			bool vertical = (toolbar.getLayout() == 0);
			CATSetting setting = new CATSetting(iDialog.getSession().getEnv(), false);
			int policy = CATJDialogPrefs.getToolbarDisplayPolicy(setting);
			// Uses the same policy and orientation as render, so the space reserved here equals
			// the area renderToolbar fills.
			return getToolbarSize(iDialog, model, policy, vertical, "Toolbar");
		}
		
		/// <summary> Displays the toolbar</summary>
		/// <param name="iRenderer">The renderer
		/// </param>
		/// <param name="iDialog">The toolbar
		/// </param>
		/// <param name="iMenuModel">The toolbar items
		/// </param>
		/// <param name="iPosition">The toolbar pixel position
		/// </param>
		/// <param name="iWithScroll">Use an automatic scrolling
		/// </param>
		/// <exception cref=""> IOException
		/// </exception>    
		[JavaThrownExceptions("1;java/io/IOException;")]
        public static void  renderToolbar(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATMenuModel iMenuModel, CATRect iPosition, int iPolicy, bool iVertical, bool iWithScroll, CATHTMLUtilities.ScriptRenderer iScriptRenderer, System.String iThemePrefix)
		{
			// The model is asked with a null first argument. A null enumeration ends rendering
			// before any markup is written, so no wrapper is left open.
			Enumeration items = iMenuModel.getItems(null, iDialog);
			if (items == null)
				return ;
			
			System.String dialogName = iRenderer.getName(iDialog);
			// Items are copied into a Vector because the loop needs both the total count and each
			// index. ToolbarDrawer uses them to add end margins to the first and last items only.
			Vector buildItems = new Vector();
			while (items.hasMoreElements())
				buildItems.addElement(items.nextElement());
			
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			// The whole-toolbar size comes first because every item image is drawn at its offset
			// inside this full size, and each item's cross dimension is stretched to match it.
			CATSize preferedSize = getToolbarSize(iDialog, iMenuModel, iPolicy, iVertical, iThemePrefix);
			if (iPosition == null)
				iPosition = new CATRect(0, 0, preferedSize.w, preferedSize.h);
			
			// With scrolling, the items are wrapped in a scroll area instead of a nobr element. A
			// vertical toolbar always gets a one-column table.
			if (iWithScroll)
				_sr.renderOpenScrollArea(iRenderer, iDocumentWriter, iDialog, iPosition, iVertical);
			
			if (iVertical)
				iDocumentWriter.writeln("<table cellspacing=0 cellpadding=0>");
			else if (!iWithScroll)
				iDocumentWriter.writeln("<nobr>");
			
			// Only models of type CATMenuModelDisabledEx can report disabled items; for any other
			// model every item is treated as enabled.
			CATMenuModelDisabledEx modelDisabledEx = null;
			if (iMenuModel is CATMenuModelDisabledEx)
				modelDisabledEx = (CATMenuModelDisabledEx) iMenuModel;
			
			// The theme returns the space as (0, dim) or (dim, 0), and setting the cross dimension
			// to the toolbar's makes it drawable. For example, a horizontal toolbar 30 high with a
			// space of 4 gets a 4x30 space image.
			CATSize spaceSize = _tbd.getSpaceSize(iDialog, iThemePrefix, iVertical);
			if (iVertical)
				spaceSize.w = preferedSize.w;
			else
				spaceSize.h = preferedSize.h;
			
			// The space and separator URIs are built lazily, once, with the offsets where each is
			// first needed. The same URI is then reused for every later space or separator.
			System.String spaceURI = null;
			CATSize separatorSize = null;
			System.String separatorURI = null;
			// x and y track the running offset of the next image within the full toolbar; only the
			// one along the orientation advances.
			int x = 0, y = 0;
			for (int i = 0; i < buildItems.size(); i++)
			{
				System.String item = (System.String) buildItems.elementAt(i);
				// Items equal to this marker string are drawn as separators rather than tools.
				if (String.equals("$$$separator$$$", item))
				{
					if (separatorURI == null)
					{
						separatorSize = _tbd.getSeparatorSize(iDialog, iThemePrefix, iVertical);
						if (iVertical)
							separatorSize.w = preferedSize.w;
						else
							separatorSize.h = preferedSize.h;
						separatorURI = _tbd.getSeparatorURI(iDialog, separatorSize, iThemePrefix, iVertical, x, y, preferedSize);
					}
					
					if (iVertical)
						iDocumentWriter.writeln("<tr><td>");
					// The separator gets no highlight image, id, script or label.
					CATButton_html.renderClickImage(iRenderer, iDocumentWriter, separatorURI, null, null, null, true, null, false);
					if (iVertical)
						iDocumentWriter.writeln("</td></tr>");
					
					if (iVertical)
						y += separatorSize.h;
					else
						x += separatorSize.w;
				}
				else
				{
					System.String itemIcon = null;
					// Policy 1 means no icon. Otherwise a missing icon name, or one the theme
					// cannot load, falls back to the default toolbar icon.
					if (iPolicy != 1)
					{
						itemIcon = iMenuModel.getItemIcon(item, iDialog);
						if (itemIcon == null || theme.getImage(itemIcon) == null)
							itemIcon = DEFAULT_TOOLBAR_ICON;
					}
					System.String itemLabel = iMenuModel.getItemLabel(item, iDialog);
					// Without a label, the item name itself becomes the caption and the tooltip.
					if (itemLabel == null)
						itemLabel = item;
					System.String imgCaption = null;
					if (iPolicy != 0)
						imgCaption = itemLabel;
					
					char imgCaptionLocation = (iPolicy != 3)?'R':'B';
					// Sizing always uses the Normal mode, so the Disabled and Highlight images get
					// the same dimensions. The index and item count let the drawer add end margins
					// to the first and last items.
					CATSize imageSize = _tbd.getImageSize(iDialog, iThemePrefix, iVertical, "Normal", itemIcon, imgCaption, imgCaptionLocation, i, buildItems.size());
					if (iVertical)
						imageSize.w = preferedSize.w;
					else
						imageSize.h = preferedSize.h;
					
					System.String imageURI = null;
					System.String imageHighlightURI = null;
					System.String script = null;
					bool isMenuTool = iMenuModel.isSubMenu(item, iDialog);
					// Disabled items get only a disabled image, with no highlight image and no
					// script.
					if (modelDisabledEx != null && modelDisabledEx.isDisabled(item, iDialog))
					{
						imageURI = _tbd.getImageURI(iDialog, imageSize, iThemePrefix, iVertical, "Disabled", itemIcon, imgCaption, isMenuTool, x, y, preferedSize, imgCaptionLocation);
					}
					else
					{
						imageURI = _tbd.getImageURI(iDialog, imageSize, iThemePrefix, iVertical, "Normal", itemIcon, imgCaption, isMenuTool, x, y, preferedSize, imgCaptionLocation);
						// The normal and highlight images share size and offsets, so the two
						// images line up exactly.
						imageHighlightURI = _tbd.getImageURI(iDialog, imageSize, iThemePrefix, iVertical, "Highlight", itemIcon, imgCaption, isMenuTool, x, y, preferedSize, imgCaptionLocation);
						
						if (isMenuTool)
						{
							CATHTMLSessionManager sessionManager = (CATHTMLSessionManager) CATSessionManager.getSessionManager(iDialog.getSession());
							// The menu script and the popup expand icon variable are written once
							// per document, guarded by the InitMenu key, however many submenu
							// tools exist.
							if (!iDocumentWriter.isScriptWritten("InitMenu"))
							{
								iDocumentWriter.includeScript("Menu.js");
								iDocumentWriter.writeScript("InitMenu", "<script>\n" + "popupExpandIcon = '" + sessionManager.getIconURI("Theme_" + CATTheme.getThemeName(iDialog) + "/PopupExpand.gif") + "';\n</script>");
							}
							
							// A submenu tool does not submit. Its click raises a popup from a
							// JavaScript array built by CATMenuServlet from the item, the session
							// manager and iScriptRenderer.
							script = "JdgToolbar_raisePopup(event, " + CATMenuServlet.renderMenuAsJSArray(iMenuModel, item, iDialog, sessionManager, iScriptRenderer) + ')';
						}
						else
							script = iScriptRenderer.getScript(item);
					}
					
					if (iVertical)
						iDocumentWriter.writeln("<tr><td>");
					// The element id joins TOOL_, the item name passed through normalize, an at
					// sign and the dialog name. For example, item "File/Open" in dialog tb1 gives
					// "TOOL_File_Open@tb1".
					CATButton_html.renderClickImage(iRenderer, iDocumentWriter, imageURI, imageHighlightURI, "TOOL_" + normalize(item) + '@' + dialogName, script, true, itemLabel, false);
					if (iVertical)
						iDocumentWriter.writeln("</td></tr>");
					
					// Advancing by the stretched size keeps the offsets in step with
					// getToolbarSize, which sums the same sizes plus the spaces.
					if (iVertical)
						y += imageSize.h;
					else
						x += imageSize.w;
				}
				
				// Spaces are added only when the theme gives a positive size, and only between
				// items (a separator being one), never after the last one, as getToolbarSize sums them.
				if (spaceSize.w > 0 && spaceSize.h > 0)
				{
					if (i < buildItems.size() - 1)
					{
						if (spaceURI == null)
							spaceURI = _tbd.getSpaceURI(iDialog, spaceSize, iThemePrefix, iVertical, x, y, preferedSize);
						
						if (iVertical)
							iDocumentWriter.writeln("<tr><td>");
						CATButton_html.renderClickImage(iRenderer, iDocumentWriter, spaceURI, null, null, null, false, null, false);
						if (iVertical)
							iDocumentWriter.writeln("</td></tr>");
						
						if (iVertical)
							y += spaceSize.h;
						else
							x += spaceSize.w;
					}
				}
			}
			
			// Closes whichever wrapper was opened above, under the same conditions.
			if (iVertical)
				iDocumentWriter.writeln("</table>");
			else if (!iWithScroll)
				iDocumentWriter.writeln("</nobr>");
			
			// The scroll area is closed last, after the table or nobr closing tag, mirroring the
			// opening order.
			if (iWithScroll)
				_sr.renderCloseScrollArea(iRenderer, iDocumentWriter, iDialog, iPosition, iVertical);
		}
		
		/// <summary> Retrieves the preferred size of the toolbar
		/// 
		/// </summary>
		/// <param name="iDialog">The dialog
		/// </param>
		/// <param name="iMenuModel">The toolbar items
		/// </param>
		/// <param name="iPolicy">The display policy
		/// </param>
		/// <param name="iVertical">'true' if vertical
		/// </param>
		public static CATSize getToolbarSize(CATDialog iDialog, CATMenuModel iMenuModel, int iPolicy, bool iVertical, System.String iThemePrefix)
		{
			// Starts at 0x0, which is also the result when the model gives no items.
			CATSize preferedSize = new CATSize(0, 0);
			
			Enumeration items = iMenuModel.getItems(null, iDialog);
			if (items == null)
				return preferedSize;
			
			Vector buildItems = new Vector();
			while (items.hasMoreElements())
				buildItems.addElement(items.nextElement());
			
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			// The space size is read once; its length along the orientation is added only between
			// items.
			CATSize spaceSize = _tbd.getSpaceSize(iDialog, iThemePrefix, iVertical);
			
			CATSize separatorSize = null;
			for (int i = 0; i < buildItems.size(); i++)
			{
				System.String item = (System.String) buildItems.elementAt(i);
				CATSize imageSize = null;
				if (String.equals("$$$separator$$$", item))
				{
					// The separator size is fetched on first use and reused for later separators.
					if (separatorSize == null)
						separatorSize = _tbd.getSeparatorSize(iDialog, iThemePrefix, iVertical);
					imageSize = separatorSize;
				}
				else
				{
					System.String itemIcon = null;
					if (iPolicy != 1)
					{
						itemIcon = iMenuModel.getItemIcon(item, iDialog);
						if (itemIcon == null || theme.getImage(itemIcon) == null)
							itemIcon = DEFAULT_TOOLBAR_ICON;
					}
					System.String itemLabel = iMenuModel.getItemLabel(item, iDialog);
					if (itemLabel == null)
						itemLabel = item;
					System.String imgCaption = null;
					if (iPolicy != 0)
						imgCaption = itemLabel;
					char imgCaptionLocation = (iPolicy != 3)?'R':'B';
					// Makes the same icon, caption and mode choices as renderToolbar, so the sizes
					// summed here are the ones the renderer later stretches and draws.
					imageSize = _tbd.getImageSize(iDialog, iThemePrefix, iVertical, "Normal", itemIcon, imgCaption, imgCaptionLocation, i, buildItems.size());
				}
				
				// In a vertical toolbar the heights add up and the width is the widest item;
				// horizontal mirrors this. For example, items 40x22, a 6x6 separator and 50x24
				// with a space of 2 give 40+2+6+2+50 = 100 wide and 24 high.
				if (iVertical)
				{
					preferedSize.h += imageSize.h;
					preferedSize.w = System.Math.Max(preferedSize.w, imageSize.w);
					
					if (i < buildItems.size() - 1)
						preferedSize.h += spaceSize.h;
				}
				else
				{
					preferedSize.w += imageSize.w;
					preferedSize.h = System.Math.Max(preferedSize.h, imageSize.h);
					
					if (i < buildItems.size() - 1)
						preferedSize.w += spaceSize.w;
				}
			}
			
			return preferedSize;
		}
		
		/// <exception cref=""> IOException
		/// </exception>
		[JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void  renderBrowserToolbar(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			// The cast assumes a CATToolbar, and items, icons and labels are fetched with a null
			// dialog argument, unlike renderToolbar.
			CATToolbar toolbar = (CATToolbar) iDialog;
			System.String dialogName = iRenderer.getName(iDialog);
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			CATMenuModel model = toolbar.getModel();
			if (model == null)
				return ;
			
			CATSkin buttonSkin;
			CATSize buttonSize = new CATSize(0, 0);
			// Vertical toolbars (layout 0) use the ButtonV skin and horizontal ones the Button
			// skin. The skin's preferred size sets each button image and the background filler
			// sizes below.
			if (toolbar.getLayout() == 0)
			{
				buttonSkin = theme.getSkin("Toolbar.ButtonV");
				buttonSize = buttonSkin.getPreferredSize();
			}
			else
			{
				buttonSkin = theme.getSkin("Toolbar.Button");
				buttonSize = buttonSkin.getPreferredSize();
			}
			
			if (model == null)
				return ;
			
			iDocumentWriter.addHiddenInput(dialogName, "");
			
			iDocumentWriter.write("<TABLE HEIGHT=100% cellspacing=0 cellpadding=0>\n");
			// Horizontal toolbars put every button in one row; vertical ones open a row per item
			// inside the loop.
			if (toolbar.getLayout() != 0)
				iDocumentWriter.write("<TR>");
			// Counts the buttons written, so the filler cell after them can take the remaining
			// length.
			int count = 0;
			for (Enumeration e = model.getItems(null, null); e.hasMoreElements(); )
			{
				if (toolbar.getLayout() == 0)
					iDocumentWriter.write("<TR>");
				
				System.String o = (System.String) e.nextElement();
				System.String icon = model.getItemIcon(o, null);
				
				count++;
				// Browsers of type BT_NETSCAPE below version 6 get a plain click image of the icon
				// resource instead of a generated skin image.
				if (iRenderer.getBrowser().getType() == com.quavanex.catjsystem.CATBrowserProperties.BT_NETSCAPE && iRenderer.getBrowser().getVersion() < 6)
				{
					System.String script = "return submitHidden('" + dialogName + "','" + o + "','" + iDocumentWriter.getFormName() + "');";
					CATButton_html.renderClickImage(iRenderer, iDocumentWriter, iRenderer.getResourceURI(icon), null, "TOOL_" + normalize(o) + '@' + dialogName, script, false, model.getItemLabel(o, null), false);
				}
				else if (model.isChecked(o, null))
				{
					// Checked items are drawn with the Highlight skin behind the icon; unchecked
					// ones get the Button skin.
					iDocumentWriter.write("<TD class=Toolbar><img onClick=\"return submitHidden('" + dialogName + "','" + o + "','" + iDocumentWriter.getFormName() + "');\" src='");
					if (toolbar.getLayout() == 0)
						iDocumentWriter.write(_btig.getURI(iDialog, buttonSize.w, buttonSize.h, "Toolbar.HighlightV", icon));
					else
						iDocumentWriter.write(_btig.getURI(iDialog, buttonSize.w, buttonSize.h, "Toolbar.Highlight", icon));
					iDocumentWriter.writeln("'></td>");
				}
				else
				{
					iDocumentWriter.write("<TD class=Toolbar><img onClick=\"return submitHidden('" + dialogName + "','" + o + "','" + iDocumentWriter.getFormName() + "');\" src='");
					if (toolbar.getLayout() == 0)
						iDocumentWriter.write(_btig.getURI(iDialog, buttonSize.w, buttonSize.h, "Toolbar.ButtonV", icon));
					else
						iDocumentWriter.write(_btig.getURI(iDialog, buttonSize.w, buttonSize.h, "Toolbar.Button", icon));
					iDocumentWriter.writeln("'></TD>");
				}
				
				if (toolbar.getLayout() == 0)
					iDocumentWriter.writeln("</TR>");
			}
			
			if (toolbar.getLayout() != 0)
			{
				// The trailing cell fills the rest of the row. An image skin is stretched to 100%,
				// while any other skin is drawn at the exact remaining width: for example, 400 - 3
				// * 60 = 220 pixels for three 60-wide buttons in a 400-wide position.
				CATSkin backgroundSkin = theme.getSkin("Toolbar.Background2");
				if (backgroundSkin is CATSkinImage)
				{
					iDocumentWriter.write("<TD WIDTH=100% HEIGHT=100%><img src='");
					iDocumentWriter.write(iRenderer.getIconURI(((CATSkinImage) backgroundSkin).getImageName()));
					iDocumentWriter.writeln("' WIDTH=100% HEIGHT=100% BORDER=0></td>");
				}
				else
				{
					iDocumentWriter.write("<TD><img src='");
					iDocumentWriter.write(_btig.getURI(iDialog, iPosition.w - count * buttonSize.w, buttonSize.h, "Toolbar.Background2"));
					iDocumentWriter.writeln("'></td>");
					// That filler's size depends on iPosition, so the page is marked to reload on
					// resize.
					iDocumentWriter.setReloadOnResize();
				}
			}
			else
			{
				// Vertical toolbars close the last item row and add a final row that stretches
				// over the remaining height, for example 500 - 4 * 42 = 332 pixels for four
				// buttons.
				iDocumentWriter.write("</TR><TR HEIGHT=100%>");
				CATSkin backgroundSkin = theme.getSkin("Toolbar.BackgroundV");
				if (backgroundSkin is CATSkinImage)
				{
					iDocumentWriter.write("<TD HEIGHT=100%><img src='");
					iDocumentWriter.write(iRenderer.getIconURI(((CATSkinImage) backgroundSkin).getImageName()));
					iDocumentWriter.writeln("' HEIGHT=100% WIDTH=100% BORDER=0></TD>");
				}
				else
				{
					iDocumentWriter.write("<TD><img src='");
					iDocumentWriter.write(_btig.getURI(iDialog, buttonSize.w, iPosition.h - count * buttonSize.h, "Toolbar.BackgroundV"));
					iDocumentWriter.writeln("'></td>");
					iDocumentWriter.setReloadOnResize();
				}
			}
			
			iDocumentWriter.write("</TR></TABLE>\n");
			
			// If browser, modify the TreeZone size
			if (((CATDialog) toolbar).getParent() is CATBrowser)
			{
				CATBrowser browser = (CATBrowser) ((CATDialog) toolbar).getParent();
				if (!browser.getToolbarExpanded())
					iDocumentWriter.addBodyEventHandler("onLoad", "collapseTreeZone();");
			}
		}
		
		/// <summary>
		/// Replaces each backslash, double or single quote, slash, newline, tab and angle bracket
		/// with an underscore, keeping the length and all other characters. For example, "a/b&lt;c"
		/// becomes "a_b_c", and null stays null; the result is used in the element ids.
		/// </summary>
		private static System.String normalize(System.String iString)
		{
			if (iString == null)
				return null;
			
			System.Text.StringBuilder normalized = new System.Text.StringBuilder(String.length(iString));
			for (int i = 0; i < String.length(iString); i++)
			{
				switch (String.charAt(iString, i))
				{
					
					case '\\': 
					case '"': 
					case '\'': 
					case '/': 
					case '\n': 
					case '\t': 
					case '>': 
					case '<': 
						normalized.Append('_');
						break;
					
					default: 
						normalized.Append(String.charAt(iString, i));
						break;
					
				}
			}
			
			return normalized.ToString();
		}
		
		public CATToolbar_html()
		{
			// Each renderer instance makes its own BrowserToolbarImageGen, and that generator's
			// constructor registers it with CATDrawServlet.
			_btig = new BrowserToolbarImageGen();
		}
		
		/// <summary>
		/// Shared scroll renderer that opens and closes the scroll area when renderToolbar is asked
		/// to scroll.
		/// </summary>
		private static CATScrollRenderer _sr = CATScrollRenderer.get();
		
		private BrowserToolbarImageGen _btig;
		
        /// <summary>
        /// One drawer is shared by every instance. Its constructor registers it with CATDrawServlet
        /// when the static fields are initialized, and it passes itself as the generator in each
        /// URI it builds.
        /// </summary>
        private static ToolbarDrawer _tbd = new ToolbarDrawer();
        /// <summary>
        /// The default icon path, in the theme of the session whose request is running.
        /// </summary>
        private static System.String DEFAULT_TOOLBAR_ICON { get { return "Theme_" + CATTheme.getThemeName(CATSession.getCurrentSession()) + "/DefaultToolbar.gif"; } }
		
		/// <summary>
		/// Builds the click script for plain toolbar items from the hidden input name and form name
		/// fixed at construction.
		/// </summary>
		[JavaFlags(42)]
		[JavaInterfaces("1;com/quavanex/catjdialog/catjdghtml/CATHTMLUtilities+ScriptRenderer;")]
		private class ToolbarScriptRenderer:CATHTMLUtilities.ScriptRenderer
		{
			
			/// <summary> Retrieves associated JavaScript code.
			/// 
			/// </summary>
			/// <param name="iMenuItem">The menu item name
			/// </param>
			public virtual System.String getScript(System.String iMenuItem)
			{
				// For item Save, HTML name tb1 and form f, the result is: return
				// submitHidden('tb1','Save','f');
				return "return submitHidden('" + _htmlName + "','" + iMenuItem + "','" + _formName + "');";
			}
			
			/// <summary> Constructor
			/// 
			/// </summary>
			/// <param name="iHtmlName">The HTML name
			/// </param>
			/// <param name="iFormName">The form name
			/// </param>
			public ToolbarScriptRenderer(System.String iHtmlName, System.String iFormName)
			{
				_htmlName = iHtmlName;
				_formName = iFormName;
			}
			
			private System.String _htmlName;
			private System.String _formName;
			
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[JavaFlags(4227077)]
			public virtual System.Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
			[JavaFlags(4227073)]
			public override System.String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
		}
		
		/// <summary>
		/// Image generator for the themed toolbar. The URI helpers pack sizes, offsets, modes and
		/// labels into string arrays, and CATDrawServlet receives those arrays with this generator.
		/// drawImage and getImageSize read them back, and the array length selects what to draw or
		/// measure.
		/// </summary>
		[JavaInterfaces("1;com/quavanex/catjdialog/catjdghtml/CATIImageGenerator;")]
		[JavaFlags(44)]
        public class ToolbarDrawer : CATIImageGenerator
		{
			//------------------------------------------------------------
			// Whole toolbar
			// param#0 : Prefix
			// param#1 : 'Orientation'
			//
			// Built button
			// param#0 : Prefix
			// param#1 : 'Orientation'
			// param#2 : Offset X
			// param#3 : Offset Y
			// param#4 : Full width
			// param#5 : Full height
			// param#6 : Mode ('Normal', 'Highlight', 'Disabled')
			// param#7 : Icon
			// param#8 : Label
			// param#9 : Text position ('R', 'B')
			//
			// Space
			// param#0 : Prefix
			// param#1 : 'Orientation'
			//
			// Spacer
			// param#0 : Prefix
			// param#1 : 'Orientation'
			// param#2 : Offset X
			// param#3 : Offset Y
			// param#4 : Full width
			// param#5 : Full height
			//------------------------------------------------------------
			public virtual void  drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, System.String[] iArgs)
			{
				// The first six arguments are always read as prefix, orientation, offset X and Y,
				// and full width and height. The number of arguments left over selects the case
				// below.
				int index = 0;
				
				// Prefix
				System.String prefix = iArgs[index++];
				
				// Orientation
				bool vertical = (iArgs[index++][0] == 'V');
				
				// Args
				int offsetX = java.lang.Integer.parseInt(iArgs[index++]);
				int offsetY = java.lang.Integer.parseInt(iArgs[index++]);
				int fullWidth = java.lang.Integer.parseInt(iArgs[index++]);
				int fullHeight = java.lang.Integer.parseInt(iArgs[index++]);
				
				//
				// Whole toolbar
				//
				if (index >= iArgs.Length)
				{
					// Default tool bar background
					CATSkin bgSkin = iTheme.getSkin(prefix + ".ToolbarBg");
					// Six arguments, as built by getSpaceURI, paint only the background. A
					// CATSkinDefault for the prefix's ToolbarBg falls back to the Button.Normal
					// skin.
					if (bgSkin is CATSkinDefault)
						bgSkin = iTheme.getSkin("Button.Normal");
					// Painting the full-size background shifted by the negative offset leaves only
					// this image's own slice. For example, an image at x=40 in a 200-wide toolbar
					// shows columns 40 onward.
					bgSkin.paint(iGC, - offsetX, - offsetY, fullWidth, fullHeight);
				}
				
				//
				// Space / Spacer
				//
				else if (iArgs.Length == 7)
				{
					// Default tool bar background
					CATSkin bgSkin = iTheme.getSkin(prefix + ".ToolbarBg");
					if (bgSkin is CATSkinDefault)
						bgSkin = iTheme.getSkin("Button.Normal");
					bgSkin.paint(iGC, - offsetX, - offsetY, fullWidth, fullHeight);
					
					// Seven arguments, as built by getSeparatorURI, paint the background slice
					// first and then the separator skin centred. Without a separator skin, a black
					// rectangle inset by 2 pixels is drawn instead, for example 2x26 at (2,2) in a
					// 6x30 image.
					CATSkin separatorSkin = iTheme.getSkin(prefix + (vertical?".ToolbarSepV":".ToolbarSepH"));
					if (separatorSkin is CATSkinDefault)
						iGC.fillRect(CATColorFactory.getColor(0, 0, 0), 2, 2, iSize.w - 4, iSize.h - 4);
					else
					{
						CATSize pref = separatorSkin.getPreferredSize();
						separatorSkin.paint(iGC, (iSize.w - pref.w) / 2, (iSize.h - pref.h) / 2, pref.w, pref.h);
					}
				}
				
				//
				// Button
				//
				else
				{
					// Mode
					System.String mode = iArgs[index++];
					
					// Icon
					System.String icon = iArgs[index++];
					
					// Label
					System.String label = iArgs[index++];
					
					// Text position
					char textPos = iArgs[index++][0];
					
					// SubMenu
					bool isMenu = false;
					// Eleven arguments carry the submenu flag written by String.valueOf in
					// getImageURI; ten leave it false.
					if (iArgs.Length == 11)
					{
						isMenu = String.equals("true", iArgs[index++]);
					}
					
					// Full size
					CATRect fullRect = new CATRect(0, 0, iSize.w, iSize.h);
					
					// Toolbar backgound
					CATSkin sbgSkin = iTheme.getSkin(prefix + ".ToolbarBg");
					// A CATSkinDefault result is treated as having no skin, for the strip
					// background and the button background alike.
					CATSkin bgSkin = iTheme.getSkin(prefix + "." + mode + ".ToolbarBut");
					if (sbgSkin is CATSkinDefault)
						sbgSkin = null;
					if (bgSkin is CATSkinDefault)
						bgSkin = null;
					CATIFont font = iTheme.getFont(prefix + "." + mode + ".Font");
					CATIColor textColor = iTheme.getColor(prefix + "." + mode + ".Text");
					
					//
					// If the tool bar uses the theme forbidden toolbar keys, then use
					// by default the theme button ones.
					//
					if (sbgSkin == null && bgSkin == null)
						if (String.equals(prefix, "Toolbar"))
						{
							// With neither skin present, the "Toolbar" prefix uses the mode's
							// Button skin as strip background, and other prefixes use the
							// Table.Toolbar skins as button background. getImageSize makes the
							// same choice, so both must change together.
							sbgSkin = iTheme.getSkin("Button." + mode);
							font = iTheme.getFont("Button." + mode + ".Font");
							textColor = iTheme.getColor("Button." + mode + ".Text");
						}
						else
						{
							bgSkin = iTheme.getSkin("Table.Toolbar." + mode + ".Background");
							font = iTheme.getFont("Table.Toolbar." + mode + ".Font");
							textColor = iTheme.getColor("Table.Toolbar." + mode + ".Text");
						}
					
					//
					// Toolbar background
					//
					if (sbgSkin != null)
					{
						// The strip background is painted as a slice of the full toolbar. Its
						// margins then shrink the content area only on the sides that touch the
						// toolbar's outer edges.
						sbgSkin.paint(iGC, - offsetX, - offsetY, fullWidth, fullHeight);
						
						CATRect m = sbgSkin.getMargins();
						// For example, a left margin of 3 on the first image (offsetX 0) moves the
						// content to x=3 and narrows it by 3, while middle images keep their full
						// width.
						if (offsetX == 0)
						{
							fullRect.x += m.x;
							fullRect.w -= m.x;
						}
						if (offsetX + iSize.w == fullWidth)
							fullRect.w -= m.w;
						if (offsetY == 0)
						{
							fullRect.y += m.y;
							fullRect.h -= m.y;
						}
						if (offsetY + iSize.h == fullHeight)
							fullRect.h -= m.h;
					}
					
					//
					// Background
					//
					if (bgSkin != null)
					{
						// The button skin fills the remaining area, and its margins are then
						// removed on all four sides before the icon and text are placed.
						bgSkin.paint(iGC, fullRect.x, fullRect.y, fullRect.w, fullRect.h);
						CATRect margin = bgSkin.getMargins();
						fullRect.x += margin.x;
						fullRect.y += margin.y;
						fullRect.w -= (margin.w + margin.x);
						fullRect.h -= (margin.h + margin.y);
					}
					
					//
					// Manage image or label or both
					//
					CATIImage icoImg = null;
					if (icon != null && String.length(icon) > 0)
					{
						icoImg = iTheme.getImage(icon);
						
						// Applies the theme's Overlay filter to the icon, or a new CATMaskFilter
						// when the theme has none.
						CATIImageFilter filter = iTheme.getFilter("Overlay");
						if (filter == null)
							filter = new CATMaskFilter();
						
						icoImg = CATImageFactory.getFilteredImage(icoImg, filter);
					}
					
					CATSize textSize = null;
					if (label != null && String.length(label) > 0 && font != null)
						textSize = font.getStringDimension(label);
					
					// Whether there is only an icon, only text, or both decides the centring; with
					// both, textPos gives the side the text goes on.
					if (icoImg == null)
					{
						int textX = fullRect.x + (fullRect.w - textSize.w) / 2;
						int textY = fullRect.y + (fullRect.h - textSize.h) / 2;
						iGC.drawString(font, textColor, label, textX, textY);
					}
					else if (textSize == null)
					{
						int imageX = fullRect.x + (fullRect.w - icoImg.getWidth()) / 2;
						int imageY = fullRect.y + (fullRect.h - icoImg.getHeight()) / 2;
						iGC.drawImage(icoImg, imageX, imageY, icoImg.getWidth(), icoImg.getHeight());
					}
					else
					{
						switch (textPos)
						{
							
							case 'R':
								// The free width is split into three equal gaps: left, between and
								// right. For example, width 60, text 30 and icon 16 give a gap of
								// 4, with the icon at x+4 and the text at x+24.
								int offsetXR = (fullRect.w - textSize.w - icoImg.getWidth()) / 3;
								int imageYR = fullRect.y + (fullRect.h - icoImg.getHeight()) / 2;
								iGC.drawImage(icoImg, fullRect.x + offsetXR, imageYR, icoImg.getWidth(), icoImg.getHeight());
								int textYR = fullRect.y + (fullRect.h - textSize.h) / 2;
								iGC.drawString(font, textColor, label, fullRect.x + offsetXR + icoImg.getWidth() + offsetXR, textYR);
								break;
							
							case 'L':
								int offsetXL = (fullRect.w - textSize.w - icoImg.getWidth()) / 3;
								int textYL = fullRect.y + (fullRect.h - textSize.h) / 2;
								iGC.drawString(font, textColor, label, fullRect.x + offsetXL, textYL);
								int imageYL = fullRect.y + (fullRect.h - icoImg.getHeight()) / 2;
								iGC.drawImage(icoImg, fullRect.x + offsetXL + textSize.w + offsetXL, imageYL, icoImg.getWidth(), icoImg.getHeight());
								break;
							
							case 'B':
								// Uses the same three-gap split vertically, with the icon above
								// the text; 'T' below swaps that order.
								int offsetYB = (fullRect.h - textSize.h - icoImg.getHeight()) / 3;
								int imageXB = fullRect.x + (fullRect.w - icoImg.getWidth()) / 2;
								iGC.drawImage(icoImg, imageXB, fullRect.y + offsetYB, icoImg.getWidth(), icoImg.getHeight());
								int textXB = fullRect.x + (fullRect.w - textSize.w) / 2;
								iGC.drawString(font, textColor, label, textXB, fullRect.y + offsetYB + icoImg.getHeight() + offsetYB);
								break;
							
							case 'T':
								int offsetYT = (fullRect.h - textSize.h - icoImg.getHeight()) / 3;
								int textXT = fullRect.x + (fullRect.w - textSize.w) / 2;
								iGC.drawString(font, textColor, label, textXT, fullRect.y + offsetYT);
								int imageXT = fullRect.x + (fullRect.w - icoImg.getWidth()) / 2;
								iGC.drawImage(icoImg, imageXT, fullRect.y + offsetYT + textSize.h + offsetYT, icoImg.getWidth(), icoImg.getHeight());
								break;
							}
					}
					
					if (isMenu)
					{
						// Submenu buttons get an arrow in the bottom-right corner. It is the
						// mode's arrow skin placed inside its margins, or else the theme's
						// SortedAsc.gif drawn 3 pixels from the corner.
						CATSkin subMenu = iTheme.getSkin(prefix + "." + mode + (vertical?".ToolbarArrowV":".ToolbarArrowH"));
						if (!(subMenu is CATSkinDefault))
						{
							CATRect margin = subMenu.getMargins();
							CATSize d = subMenu.getPreferredSize();
							subMenu.paint(iGC, fullRect.x + fullRect.w - margin.w - d.w, fullRect.y + fullRect.h - margin.h - d.h, d.w, d.h);
						}
						else
						{
							CATIImage icoImgX = iTheme.getImage("Theme_" + CATTheme.getThemeName(CATSession.getCurrentSession()) + "/SortedAsc.gif");
							if (icoImgX != null)
							{
								int offX = 3, offY = 3;
								iGC.drawImage(icoImgX, fullRect.x + fullRect.w - offX - icoImgX.getWidth(), fullRect.y + fullRect.h - offY - icoImgX.getHeight());
							}
						}
					}
				}
			}
			
			/// <summary>
			/// The array length selects the measurement: 2 for a space, 3 for a separator, and
			/// otherwise a button with mode, icon, label, text position, index and item count.
			/// </summary>
			public virtual CATSize getImageSize(CATTheme iTheme, System.String[] iArgs)
			{
				int index = 0;
				
				// Prefix
				System.String prefix = iArgs[index++];
				
				// Orientation
				bool vertical = (iArgs[index++][0] == 'V');
				
				//
				// Space
				//
				if (iArgs.Length == 2)
				{
					// The theme integer named prefix.Space gives the gap along the orientation
					// only; the cross size is 0 and the caller stretches it.
					int dim = iTheme.getInteger(prefix + ".Space");
					
					if (vertical)
						return new CATSize(0, dim);
					else
						return new CATSize(dim, 0);
				}
				
				//
				// Spacer
				//
				else if (iArgs.Length == 3)
				{
					CATSkin bgSkin = iTheme.getSkin(prefix + (vertical?".ToolbarSepV":".ToolbarSepH"));
					// Without a separator skin the separator measures 6x6, the area drawImage then
					// fills with its inset black rectangle.
					if (bgSkin is CATSkinDefault)
						return new CATSize(6, 6);
					return bgSkin.getPreferredSize();
				}
				
				//
				// Button
				//
				else
				{
					// Mode
					System.String mode = iArgs[index++];
					
					// Icon
					System.String icon = iArgs[index++];
					
					// Label
					System.String label = iArgs[index++];
					
					// Text position
					char textPos = iArgs[index++][0];
					
					// Position
					int position = java.lang.Integer.parseInt(iArgs[index++]);
					int total = java.lang.Integer.parseInt(iArgs[index++]);
					
					// Full size
					CATSize size = new CATSize(0, 0);
					
					//
					// Get skins
					//
					CATSkin sbgSkin = iTheme.getSkin(prefix + ".ToolbarBg");
					CATSkin bgSkin = iTheme.getSkin(prefix + "." + mode + ".ToolbarBut");
					if (sbgSkin is CATSkinDefault)
						sbgSkin = null;
					if (bgSkin is CATSkinDefault)
						bgSkin = null;
					CATIFont font = iTheme.getFont(prefix + "." + mode + ".Font");
					
					// isBrowserK marks the case where the Button skin stands in for the strip
					// background. That size is the content plus the skin's margins, with no
					// preferred-size minimum.
					bool isBrowserK = false;
					if (sbgSkin == null && bgSkin == null)
					{
						if (String.equals(prefix, "Toolbar"))
						{
							isBrowserK = true;
							sbgSkin = iTheme.getSkin("Button." + mode);
							font = iTheme.getFont("Button." + mode + ".Font");
						}
						else
						{
							bgSkin = iTheme.getSkin("Table.Toolbar." + mode + ".Background");
							font = iTheme.getFont("Table.Toolbar." + mode + ".Font");
						}
					}
					
					//
					// Initial button size
					//
					if (icon != null && String.length(icon) > 0)
					{
						// The icon's size is the base; a name the theme cannot load leaves it at
						// 0x0.
						CATIImage icoImg = iTheme.getImage(icon);
						if (icoImg != null)
						{
							size.w = icoImg.getWidth();
							size.h = icoImg.getHeight();
						}
					}
					
					if (label != null && String.length(label) > 0 && font != null)
					{
						CATSize textSize = font.getStringDimension(label);
						// Text beside the icon adds width and takes the taller height, while text
						// above or below adds height and takes the wider width. For example, icon
						// 16x16 with text 40x12 gives 56x16 at 'R' and 40x28 at 'B'.
						if (textPos == 'R' || textPos == 'L')
						{
							size.w += textSize.w;
							size.h = System.Math.Max(size.h, textSize.h);
						}
						else
						{
							size.h += textSize.h;
							size.w = System.Math.Max(size.w, textSize.w);
						}
					}
					
					//
					// Browser like toolbar uses only margin width and height
					//
					if (isBrowserK)
					{
						CATRect m = sbgSkin.getMargins();
						size.w += (m.x + m.w);
						size.h += (m.y + m.h);
						return size;
					}
					
					//
					// Add margins to size
					//
					else
					{
						// If background tool, margins are added to image or label or both
						if (bgSkin != null)
						{
							// The button skin's margins wrap the content, and its preferred size
							// then acts as a minimum.
							CATRect m = bgSkin.getMargins();
							size.w += (m.w + m.x);
							size.h += (m.h + m.y);
							
							CATSize pref = bgSkin.getPreferredSize();
							size.w = System.Math.Max(size.w, pref.w);
							size.h = System.Math.Max(size.h, pref.h);
						}
						
						if (sbgSkin != null)
						{
							// Across the toolbar, both margins apply to every item. Along it, only
							// the first item (position 0) gets the start margin and only the last
							// (total - 1) gets the end margin, matching the edge tests in
							// drawImage.
							CATRect m = sbgSkin.getMargins();
							
							// Add start and end margins. Each button is 'framed' differently.
							if (vertical)
							{
								size.w += (m.w + m.x);
								if (position == 0)
									size.h += m.y;
								if (position == total - 1)
									size.h += m.h;
							}
							else
							{
								size.h += (m.h + m.y);
								if (position == 0)
									size.w += m.x;
								if (position == total - 1)
									size.w += m.w;
							}
						}
						
						return size;
					}
				}
			}
			
			public virtual System.String getName()
			{
				return "TB";
			}
			
			/// <summary> Retrieves the button size.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			/// <param name="iMode">'Normal', 'Highlight' or 'Disabled'
			/// </param>
			/// <param name="iIcon">Resource URI if icon else 'null'
			/// </param>
			/// <param name="iLabel">Caption
			/// </param>
			/// <param name="iTextPos">As defined by the CATImageMap class
			/// </param>
			/// <param name="iPosition">Position in the menu
			/// </param>
			/// <param name="iTotal">Total size
			/// </param>
			[JavaFlags(17)]
			public CATSize getImageSize(CATDialog iDialog, System.String iPrefix, bool iVertical, System.String iMode, System.String iIcon, System.String iLabel, char iTextPos, int iPosition, int iTotal)
			{
				CATTheme theme = CATHTMLTheme.getTheme(iDialog);
				// Eight arguments select the button branch of getImageSize, with the position and
				// total passed as decimal strings.
				System.String[] args = new System.String[8];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				args[2] = iMode;
				args[3] = iIcon;
				args[4] = iLabel;
				args[5] = String.valueOf(iTextPos);
				args[6] = String.valueOf(iPosition);
				args[7] = String.valueOf(iTotal);
				return getImageSize(theme, args);
			}
			
			/// <summary> Retrieves the button URI.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iSize">The button size
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			/// <param name="iMode">'Normal', 'Highlight' or 'Disabled'
			/// </param>
			/// <param name="iIcon">Resource URI if icon else 'null'
			/// </param>
			/// <param name="iLabel">Caption
			/// </param>
			/// <param name="iSubMenu">'true' if the button is a submenu
			/// </param>
			/// <param name="iOffX">Offset X
			/// </param>
			/// <param name="iOffY">Offset Y
			/// </param>
			/// <param name="iFullSize">Full size
			/// </param>
			/// <param name="iTextPos">As defined by the CATImageMap class
			/// </param>
			[JavaFlags(17)]
			public string getImageURI(CATDialog iDialog, CATSize iSize, System.String iPrefix, bool iVertical, System.String iMode, System.String iIcon, System.String iLabel, bool iSubMenu, int iOffX, int iOffY, CATSize iFullSize, char iTextPos)
			{
				// Eleven arguments select drawImage's button branch with the submenu flag. The
				// order must match the index reads there.
				System.String[] args = new System.String[11];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				args[2] = String.valueOf(iOffX);
				args[3] = String.valueOf(iOffY);
				args[4] = String.valueOf(iFullSize.w);
				args[5] = String.valueOf(iFullSize.h);
				args[6] = iMode;
				args[7] = iIcon;
				args[8] = iLabel;
				args[9] = String.valueOf(iTextPos);
				args[10] = String.valueOf(iSubMenu);
				// CATDrawServlet builds the URI from this generator, the size and the arguments.
				return CATDrawServlet.getImageURI(iDialog, this, iSize, args);
			}
			
			/// <summary> Retrieves the space size.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			[JavaFlags(17)]
			public CATSize getSpaceSize(CATDialog iDialog, System.String iPrefix, bool iVertical)
			{
				CATTheme theme = CATHTMLTheme.getTheme(iDialog);
				// Two arguments select the space branch of getImageSize.
				System.String[] args = new System.String[2];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				return getImageSize(theme, args);
			}
			
			/// <summary> Retrieves the space URI.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iSize">The space size
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			/// <param name="iOffX">Offset X
			/// </param>
			/// <param name="iOffY">Offset Y
			/// </param>
			/// <param name="iFullSize">Full size
			/// </param>
			[JavaFlags(17)]
			public string getSpaceURI(CATDialog iDialog, CATSize iSize, System.String iPrefix, bool iVertical, int iOffX, int iOffY, CATSize iFullSize)
			{
				// Six arguments reach drawImage's first branch, so a space image holds only the
				// toolbar background slice.
				System.String[] args = new System.String[6];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				args[2] = String.valueOf(iOffX);
				args[3] = String.valueOf(iOffY);
				args[4] = String.valueOf(iFullSize.w);
				args[5] = String.valueOf(iFullSize.h);
				return CATDrawServlet.getImageURI(iDialog, this, iSize, args);
			}
			
			/// <summary> Retrieves the separator size.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			[JavaFlags(17)]
			public CATSize getSeparatorSize(CATDialog iDialog, System.String iPrefix, bool iVertical)
			{
				CATTheme theme = CATHTMLTheme.getTheme(iDialog);
				System.String[] args = new System.String[3];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				// The third argument only makes the array length 3, which selects the separator
				// branch; its value is not read.
				args[2] = "Sep";
				return getImageSize(theme, args);
			}
			
			/// <summary> Retrieves the separator URI.
			/// 
			/// </summary>
			/// <param name="iDialog">The dialog
			/// </param>
			/// <param name="iSize">The spacer size
			/// </param>
			/// <param name="iPrefix">The image prefix
			/// </param>
			/// <param name="iVertical">'true' if vertical
			/// </param>
			/// <param name="iOffX">Offset X
			/// </param>
			/// <param name="iOffY">Offset Y
			/// </param>
			/// <param name="iFullSize">Full size
			/// </param>
			[JavaFlags(17)]
			public string getSeparatorURI(CATDialog iDialog, CATSize iSize, System.String iPrefix, bool iVertical, int iOffX, int iOffY, CATSize iFullSize)
			{
				System.String[] args = new System.String[7];
				args[0] = iPrefix;
				args[1] = iVertical?"V":"H";
				args[2] = String.valueOf(iOffX);
				args[3] = String.valueOf(iOffY);
				args[4] = String.valueOf(iFullSize.w);
				args[5] = String.valueOf(iFullSize.h);
				// "Sep" makes seven arguments, which selects the separator branch of drawImage,
				// where the value is not read either.
				args[6] = "Sep";
				return CATDrawServlet.getImageURI(iDialog, this, iSize, args);
			}
			
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[JavaFlags(4227077)]
			public virtual System.Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
			[JavaFlags(4227073)]
			public override System.String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
			public ToolbarDrawer()
			{
				// Registration happens on construction, before any URI naming this generator is
				// built.
				CATDrawServlet.register(this);
			}
		}
		
		/// <summary>
		/// Generator for browser-style toolbar images. The first argument names a skin painted over
		/// the whole image, and an optional second names an icon drawn centred on it after a
		/// CATMaskFilter.
		/// </summary>
		[JavaInterfaces("1;com/quavanex/catjdialog/catjdghtml/CATIImageGenerator;")]
		[JavaFlags(44)]
        public class BrowserToolbarImageGen : CATIImageGenerator
		{
			[JavaFlags(17)]
			public string getURI(CATDialog iDialog, int w, int h, System.String iName)
			{
				// One-name form, used here for the background fillers.
				return CATDrawServlet.getImageURI(iDialog, this, new CATSize(w, h), new System.String[]{iName});
			}
			
			[JavaFlags(17)]
			public string getURI(CATDialog iDialog, int w, int h, System.String iName1, System.String iName2)
			{
				// Two-name form, skin then icon, used here for the buttons.
				return CATDrawServlet.getImageURI(iDialog, this, new CATSize(w, h), new System.String[]{iName1, iName2});
			}
			
			public virtual void  drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, System.String[] iArgs)
			{
				CATSkin skin = iTheme.getSkin(iArgs[0]);
				skin.paint(iGC, 0, 0, iSize.w, iSize.h);
				if (iArgs.Length > 1)
				{
					CATIImage img = iTheme.getImage(iArgs[1]);
					if (img != null)
					{
						CATIImageFilter filter = new CATMaskFilter(128, 128, 128);
						img = CATImageFactory.getFilteredImage(img, filter);
						// Centres by halving each side separately; for example, a 20x20 icon on a
						// 60x42 image is drawn at (20, 11).
						iGC.drawImage(img, iSize.w / 2 - img.getWidth() / 2, iSize.h / 2 - img.getHeight() / 2, img.getWidth(), img.getHeight());
					}
				}
			}
			
			public virtual CATSize getImageSize(CATTheme iTheme, System.String[] iArgs)
			{
				// Whatever the arguments, this generator reports 60x42, the same size computeSize
				// gives browser toolbars.
				return new CATSize(60, 42);
			}
			
			public virtual System.String getName()
			{
				return "BTB";
			}
			
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[JavaFlags(4227077)]
			public virtual System.Object MemberwiseClone()
			{
				ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
			[JavaFlags(4227073)]
			public override System.String ToString()
			{
				return ObjectImpl.jloToString(this);
			}
			public BrowserToolbarImageGen()
			{
				CATDrawServlet.register(this);
			}
		}
	}
}
