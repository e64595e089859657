/*
 * Renders a browser widget as HTML framesets that place a toolbar, a system toolbar, a tree and an
 * optional property panel beside a shared frame named Content. render looks up the content frame
 * on the renderer's frame, or creates it, then binds it to the widget with a URL-change callback.
 * Later URL changes reach that frame through onURLChanged and updateBrowserFrame, the same path
 * render uses to fill it the first time. renderDocumentRoot makes the document root a frameset,
 * which the frameset markup written by render needs. Netscape before version 6 gets a two-frame
 * layout whose left frame loads an applet page.
 */
using System;

using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml
{
  public class CATBrowser_html : CATHTMLWidgetRenderer
  {
  
    // ======================================================
    // Callbacks
    // ======================================================
     public virtual void onURLChanged(CATDialog iDialog, CATNotification iNotification,
                                                                Object iData)
     {
         System.Console.Out.WriteLine("CATBrowser_html.onURLChanged()");
         // The notification data is the content frame passed to addCallback in render, so this
         // cast depends on that registration.
         CATBrowser widget = (CATBrowser)iDialog;
         CATIJdgFrame contentFrame = (CATIJdgFrame)iData;
         this.updateBrowserFrame(widget,contentFrame);
     }

    // =============================================
    //      METHODS 
    // =============================================
    // Reference: Bug A00095208  - 25 Dec 2001
    // Function refactored in order to avoid duplicated code
    private void updateBrowserFrame(CATBrowser browser, CATIJdgFrame contentFrame) {
         // A URL takes precedence over the command: when both exist the frame shows the URL, and
         // when neither exists the frame is left as it was.
         string URL = browser.getURL();
         if(URL!=null)
         {
             System.Console.Out.WriteLine(" --> set URL: " + URL);
             contentFrame.setURL(URL);
         }
         else
         {
             CATDialog root = browser.getCommand();
             if(root!=null)
             {
                 System.Console.Out.WriteLine(" --> set Root: " + root);
                 contentFrame.setRoot(root);
             }
      }
    }

  
    // ======================================================
    // Render methods
    // ======================================================
    public override void renderDocumentRoot(CATHTMLRenderer    iRenderer,
                                            CATHTMLRootDef     iRootDef,
                                            CATDialog          iRootDialog,
                                            CATRect            iPosition)
    {
      //Must use a FrameSet
      iRootDef.setType(CATHTMLRootDef.FRAMESET);
    }

    // Collapse frame implementation by HTML renderer for Browser
    // Reference: Bug A00095208  - 20 Dec 2001
    public override void render(CATHTMLRenderer iRenderer,CATHTMLDocumentWriter iDocumentWriter,
                                CATDialog iDialog,CATRect iPosition)
    {
        CATBrowser widget = (CATBrowser)iDialog;
        CATTheme theme = CATHTMLTheme.getTheme(widget);
        
        //if (html4) content frame must have a known name
        CATIJdgFrame contentFrame = (CATIJdgFrame)iRenderer.getFrame().getChild("Content");
        // The callback is registered on every render (registering again replaces it), so a new
        // browser shown in a Content frame that outlived the previous one is heard too.
        if(contentFrame == null)
        {
            // The frame is created only when the renderer's frame has no child named Content, so
            // repeated renders reuse one content frame under a fixed name.
            contentFrame = CATJdgFrameImpl.newFrame(iRenderer.getFrame(),"Content");
        }
        widget.addCallback(CATPrivate._refreshUrl,this,"onURLChanged",contentFrame);
        // Fills the frame with the current URL or command now, because the callback only fires on
        // later changes.
        this.updateBrowserFrame(widget,contentFrame);
        // we do not want to renderer colapse option for html3
        if (iRenderer.getBrowser().getType() != CATBrowserProperties.BT_NETSCAPE || iRenderer.getBrowser().getVersion() >= 6)
        if (widget.getToolbarLayout()== 0)
        {
            //Root Toolbar
            iDocumentWriter.writeln("<FRAMESET NAME='ToolbarFS' cols='55,*' border=false frameborder=0 framespacing=0>");
            // This branch runs when the browser is not Netscape, or is Netscape 6 or later, and
            // the toolbar layout is 0. The toolbar takes a 55-pixel column to the left of the
            // whole browser frameset and uses the collapse style manager.
            CATJdgFrameImpl toolbarFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getChild("Toolbar"), "scrolling=no frameborder=0", "Toolbar");
            toolbarFrame.setStyleManager(new CATPortal_html.CollapseStyleManager("Browser"));
                 
            // The left 30% column holds the system toolbar and the tree; the content frame,
            // rendered after this inner frameset closes, fills the remaining width.
            iDocumentWriter.writeln("<FRAMESET NAME='BrowserFS' cols='30%,*' framespacing=6>");
            // The row height is 45 when the system toolbar is hidden and 100 when it is visible;
            // for example, a visible toolbar gives rows='100,*', and the tree gets the rest of the
            // height.
            iDocumentWriter.writeln("<FRAMESET rows='"+(!widget.getSystemToolbarVisible()?45:100)+",*' framespacing=0>");
            CATJdgFrameImpl systemToolbarFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getChild("SystemToolbar"), "scrolling=no frameborder=0", "SysTB");
            systemToolbarFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
            // Without a property widget the tree fills the remaining height; with one, the tree
            // and the property panel share a nested frameset split as *,15%.
            if (widget.getProperty() == null)
            {
                CATJdgFrameImpl treeFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getTree(), "frameborder=0", "Tree");
                treeFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
            }
            else
            {
                iDocumentWriter.writeln("\t<FRAMESET rows='*,15%' framespacing=6>");
                CATJdgFrameImpl treeFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getTree(), "scrolling=yes frameborder=0", "Tree");
                treeFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
                CATJdgFrameImpl propertyFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getProperty(), "scrolling=no frameborder=0", "Ppty");
                propertyFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
                iDocumentWriter.writeln("\t</FRAMESET>");
            }
            // Closes the rows frameset of system toolbar and tree, so the content frame becomes
            // the second column of BrowserFS.
            iDocumentWriter.writeln("</FRAMESET>");
          
            // the content frame
            CATJdgFrameImpl.renderFrame((CATHTMLFrame)contentFrame, iRenderer, iDocumentWriter, "frameborder=0");
            // closing frames
            iDocumentWriter.writeln("</FRAMESET>"); // coloapse frame
            // Closing tags follow the reverse of the opening order: BrowserFS first, then
            // ToolbarFS.
            iDocumentWriter.writeln("</FRAMESET>"); //toolbar framse
        }
        else
        {
            // first frame set
            iDocumentWriter.writeln("<FRAMESET NAME='BrowserFS' cols='30%,*' framespacing=6>");
            // For any other toolbar layout on the same browsers, the toolbar is a 55-pixel row
            // above the system toolbar and tree, inside the left 30% column rather than beside the
            // whole browser.
            iDocumentWriter.writeln("<FRAMESET NAME='ToolbarFS' rows='55,*' border=false frameborder=0 framespacing=0>");

            // toolbar
            CATJdgFrameImpl toolbarFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getChild("Toolbar"), "scrolling=no frameborder=0", "Toolbar");
            toolbarFrame.setStyleManager(new CATPortal_html.CollapseStyleManager("Browser"));
                    
            iDocumentWriter.writeln("<FRAMESET rows='"+(!widget.getSystemToolbarVisible()?45:100)+",*' framespacing=0>");
            CATJdgFrameImpl systemToolbarFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getChild("SystemToolbar"), "scrolling=no frameborder=0", "SysTB");
            systemToolbarFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
            if (widget.getProperty() == null)
            {
                // No frame attributes are passed here, unlike the tree frame in the other layout.
                CATJdgFrameImpl treeFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getTree(), null, "Tree");
                treeFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
            }
            else
            {
                iDocumentWriter.writeln("\t<FRAMESET rows='*,15%' framespacing=6>");
                CATJdgFrameImpl treeFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getTree(), "scrolling=yes frameborder=0", "Tree");
                treeFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("Browser"));
                CATJdgFrameImpl propertyFrame = CATJdgFrameImpl.renderFrameForWidget(iRenderer, iDocumentWriter, widget.getProperty(), "frameborder=0", "Ppty");
                // In this layout the property frame uses the StdFrame style instead of Browser.
                propertyFrame.setStyleManager(new CATPortal_html.BodyClassStyleManager("StdFrame"));
                iDocumentWriter.writeln("\t</FRAMESET>");
            }
            // Closes the system toolbar rows and then ToolbarFS, so the content frame becomes the
            // second column of BrowserFS.
            iDocumentWriter.writeln("</FRAMESET>");
            iDocumentWriter.writeln("</FRAMESET>");
                     
            // the content frame
            CATJdgFrameImpl.renderFrame((CATHTMLFrame)contentFrame, iRenderer, iDocumentWriter, "frameborder=0");
            iDocumentWriter.writeln("</FRAMESET>");
        }
        else
        {
            //classical 
            // Frameset + 1 frame
            iDocumentWriter.writeln("<FRAMESET cols='30%,*' framespacing=6>");

            // note:  Mustn't forget to update CAT2DWindow_html.popup if the width parameteris modified !

            CATDocumentManager browserDoc = CATDocumentManager.getDocumentManager(iDialog.getParent());
            // For Netscape before version 6, the left frame loads an applet page. For example,
            // with applet root A, command name C of the parent's document manager, document D and
            // root name R, the src is A/C/D?CommandID=R.
            string strURL = CATServletManager.getURI(widget.getSession(), "applet") + "/" +
                browserDoc.getCommand().getName() + "/" + CATDocumentManager.getDocument(iDialog)
                + "?CommandID=" + CATPrivate.getRootName(iDialog);

            // This frame gets no name and no style manager; only the content frame beside it is
            // tracked.
            iDocumentWriter.writeln("\t<FRAME scrolling=no marginwidth=0 marginheight=0 src='" + strURL + "'>");
            CATJdgFrameImpl.renderFrame((CATHTMLFrame)contentFrame, iRenderer, iDocumentWriter, "frameborder=0");
            iDocumentWriter.writeln("</FRAMESET>");
        }
    }
    
    // ======================================================
    /* CATImpWidgetRenderer : no message received
    */
    public override void translateMessage(CATNotificationList iNotifications,
                                          CATDialog           iDialog,
                                          string          iMessage,
                                          string          iMessageEx)
    {
    }


    // ======================================================
    public override CATSize computeSize(CATDialog iDialog)
    {
        // Reports a zero size whatever the widget holds.
        return new CATSize(0,0);
    }
  } // CATBrowser_html

} // namespace com::quavanex::catjdialog::catjdghtml
