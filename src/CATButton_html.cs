/*
 * Renders a button as a clickable image and turns the posted form value back into an activation.
 * render writes a hidden input holding NotActivated, plus an image whose click script submits
 * Activate under the same name. translateMessage ignores NotActivated and activates the button on
 * any other value. Images and their size come from the Button image generator created in the
 * constructor, in Normal, Highlight or Disabled variants. The static renderClickImage writes the
 * image tag itself.
 */
using System;

using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml
{
  public class CATButton_html : CATHTMLWidgetRenderer
  {

    // ======================================================
    // Render methods
    // ======================================================
    public override void render(CATHTMLRenderer      iRenderer,
                                CATHTMLDocumentWriter iWriter,
                                CATDialog            iDialog,
                                CATRect              iPosition)
    {
        CATButton widget = (CATButton)iDialog;

        CATSize size = new CATSize(iPosition.w,iPosition.h);
        // Under a loose constraint the given rectangle is ignored and the Normal image size is
        // used; for example, an 80x22 title image renders at 80x22.
        if (CATPosition.isLooseConstr(iPosition)) size = computeSize(widget);

        string name = iRenderer.getName(iDialog);
        string tooltip= widget.getTooltip();
        // The title serves as the tooltip when no tooltip is set.
        if(tooltip==null) tooltip = widget.getTitle();
        
        if (widget.getEnable())
        {
            // A default value is posted with every submit, so a button that was not clicked still
            // sends a value, which translateMessage skips.
            iWriter.addHiddenInput(name,"NotActivated");
            string imageURI = _ig.getImageURI(widget,size,"Normal",widget.getTitle());
            string highlightURI = _ig.getImageURI(widget,size,"Highlight",widget.getTitle());
            // The click replaces the hidden field's value with Activate and submits the writer's
            // form. The handler returns submitHidden's result, and a false result cancels the
            // image input's own submit.
            string onClick = "return submitHidden('"+name+"','Activate','"+iWriter.getFormName()+"');";
            renderClickImage(iRenderer,iWriter,imageURI,highlightURI,"BUTTON@"+name,onClick,true,tooltip,false);
        }
        else
        {
            string imageURI = _ig.getImageURI(widget,size,"Disabled",widget.getTitle());
            // A disabled button writes no hidden input and uses a non-focusable img with no click
            // script or highlight, so it posts no value.
            renderClickImage(iRenderer,iWriter,imageURI,null,"BUTTON@"+name,null,false,tooltip,false);
        }
    }

 
    // ====================================================== 
    /* CATImpWidgetRenderer translateMessage : a value is received
    */
    public override void translateMessage(CATNotificationList iNotifications,
                                          CATDialog           iDialog,
                                          string          iMessage,
                                          string          iMessageEx)
    {
     // Any value other than NotActivated, including a null message, activates the button.
     if ((iMessage!=null) && (iMessage.Equals("NotActivated"))) return;
        
        CATButton button = (CATButton)iDialog;
        button._internalActivate(iNotifications);
    }

    // ====================================================== 
    public override CATSize computeSize(CATDialog iDialog)
    {
        CATButton widget = (CATButton)iDialog;
        // The size is measured from the Normal image for the button's title.
        return _ig.getImageSize(widget,"Normal",widget.getTitle());
    }
 

    // ====================================================== 
    public static void renderClickImage(CATHTMLRenderer      iRenderer,
                                        CATHTMLDocumentWriter iWriter,
                                        String            imageURI,
                                        String            highlightURI,
                                        String            name,
                                        String            onClickCode,
                                        bool              focusable,
                                        String            tooltip,
                                        bool              alignMiddle)
    {
        // A focusable button becomes an input of type image, a form control that submits when
        // clicked; otherwise a plain img is written.
        if(focusable)
            iWriter.write("<input type=image");
        else
            iWriter.write("<img");    
        
        iWriter.write(" class=JdgDynImg border=0 hspace=0 vspace=0");

        if(name!=null)
        {
            iWriter.write(" name='");
            iWriter.write(name);
            iWriter.write("'");
        }

        if(alignMiddle)
            iWriter.write(" align=absmiddle");

        iWriter.write(" src='");
        iWriter.write(imageURI);
        iWriter.write("'");

        if(onClickCode!=null)
        {
            // A hand cursor is set only when click code is present.
            iWriter.write(" style='cursor:hand;'");
            iWriter.write(" onClick=\"");
            iWriter.write(onClickCode);
            iWriter.write("\"");
        }

        if(highlightURI!=null)
        {
            // Hovering swaps src to the highlight image and leaving restores imageURI; both URIs
            // are placed inside single quotes.
            iWriter.write(" onMouseOver=\"this.src='" + highlightURI + "';\"");
            iWriter.write(" onMouseOut=\"this.src='" + imageURI + "';\"");
        }

        if(tooltip!=null)
        {
            iWriter.write(" title='");
            // Only the tooltip is HTML-encoded before going into the single-quoted title; the name
            // and image URIs are written as given.
            iWriter.write(CATHTMLUtilities.encodeAsHTML(tooltip,false));
            iWriter.write("'");
        }

        iWriter.write(">");

    }
      

    // ====================================================== 
    // Constructeur
    // ====================================================== 
    public CATButton_html()
    {
        // Each renderer takes the generator registered as Button, which both render and
        // computeSize use.
        _ig = CATSimpleImageGenerator.get("Button");
    }

    // ====================================================== 
    // Mise en place du button de facon transparente
    // ====================================================== 
    public CATSimpleImageGenerator _ig;

  } // CATButton_html

} // namespace com::quavanex::catjdialog::catjdghtml
