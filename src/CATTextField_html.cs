/*
 * Renders a text field dialog object as HTML, either as a single-line input or as a multi-line
 * textarea, and turns the text the browser posts back into a text update on that field. render
 * asks computeSize for a minimum width, writes a shared icon script once per document through
 * writeFormatInitScript, and then picks markup by browser, enabled state and field height. When
 * the field has an expected format, its text is passed to an onLoad script call rather than
 * written into the markup, and a status icon is placed next to the field. The static encoders
 * escape text for HTML attributes and for JavaScript string literals.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using System.Text;

namespace com.quavanex.catjdialog.catjdghtml
{
public class CATTextField_html : CATHTMLWidgetRenderer 
{
  /// <summary>
  /// Width in pixels reserved for the format status icon. render subtracts it from the field width,
  /// and computeSize adds it to the size, only when an expected format is set.
  /// </summary>
  private int   statusIconWidth ;
//-----------------------------------------------------------------------

  public CATTextField_html()
  {
      statusIconWidth   = 15 ;
  }

//-----------------------------------------------------------------------
  public override void render(CATHTMLRenderer     iRenderer,
                              CATHTMLDocumentWriter iDocumentWriter,
                              CATDialog     iDialog,
                              CATRect       iPosition)
  {

	  
	// True only for Netscape browsers older than version 6. For those, style and title attributes
	// are left out, and a disabled field is drawn as gray text in a bordered table instead of a
	// disabled input.
	bool unsupportedCSS = iRenderer.getBrowser().getType() == CATBrowserProperties.BT_NETSCAPE && iRenderer.getBrowser().getVersion() < 6f;

    CATTextField  lTF      = (CATTextField)iDialog ;

    // Registers the field with the frame under the text refresh flag before any markup is written.
    iRenderer.getFrame().refreshOn(lTF, CATPrivate._refreshText );

    string lName    = iRenderer.getName(iDialog) ;
    string lExpFrmt = null ;

    if ( lTF.getExpectedFormat() != null )
      lExpFrmt = CATUtilities.encodeToJsString( lTF.getExpectedFormat() ) ;

    int lFieldWidth = iPosition.w ;

    // A loose, horizontally justified position gives no fixed width, so a minimum width taken from
    // computeSize is written to keep the field from collapsing.
    if ( CATPosition.isLooseConstr( iPosition ) &&
         CATPosition.isHJust      ( iPosition ) )
        CATHTMLUtilities.renderMinWidth( iDocumentWriter, this.computeSize( lTF ).w ) ;

//  --- all this code to provide service of format checking of values
    if ( lExpFrmt != null )
    {
      // Leaves room for the status icon, which sits beside the field. For example, a 200 pixel
      // slot gives a 185 pixel field.
      lFieldWidth -= statusIconWidth ;

      writeFormatInitScript( iDocumentWriter
                                  , iDialog.getSession()
                                  , iRenderer ) ;

      // The text is escaped for a double-quoted JavaScript literal, because it is placed inside
      // the fillFormattedField call and not in a value attribute.
      string    lStrToWrite = privateEncodeToJsString( lTF.getText() ) ;

      string jsStringToWrite =   "fillFormattedField(\"" + iDocumentWriter.getFormName() + "\", \"" + lName
                               + "\", \""+ lStrToWrite + "\", \"" + lExpFrmt + "\");";

      // Runs the fill call when the page loads. This is why the input branch leaves out value= and
      // the textarea branch leaves out its body whenever a format is set.
      iDocumentWriter.addBodyEventHandler( "onLoad" , jsStringToWrite ) ;

      if ( CATPosition.isLooseConstr( iPosition ) )
      {
        // Opens a one-row table whose first cell holds the field and whose second cell, opened
        // after the field, holds the icon. The closing tags are written at the end of render under
        // the same loose-constraint test.
        iDocumentWriter.write( "<table BORDER=0 CELLPADDING=0 CELLSPACING=0><tr><td" ) ;
        if ( CATPosition.isHJust( iPosition ) )
          iDocumentWriter.write( " width='100%'" ) ;

        iDocumentWriter.write( ">" ) ;
      }
    }

    if (unsupportedCSS && !lTF.getEnable()) // disabled
    {
      iDocumentWriter.write("<table border width=\" ");
      iDocumentWriter.write( Convert.ToString( lFieldWidth ) ) ;
      iDocumentWriter.write("\"> <tr> <td> <font color=\"gray\">" );

      iDocumentWriter.write(encodeText(lTF.getText()));

      iDocumentWriter.write("</font> </td>");
      iDocumentWriter.write(" </tr> </table>");
    }
    else
      if ( lTF.getHeight() == 1 )
      {
        iDocumentWriter.write("<input") ;

        iDocumentWriter.write(" class='textfield'") ;
        iDocumentWriter.write(" name=" ) ;
        iDocumentWriter.write( lName ) ;
        iDocumentWriter.write(" maxlength=" ) ;
        iDocumentWriter.write( Convert.ToString( lTF.getMaxLength() ) ) ;
        iDocumentWriter.write(" size=" ) ;
        iDocumentWriter.write( Convert.ToString( lTF.getWidth() ) ) ;

        if ( !unsupportedCSS && lTF.getTooltip() != null )
          {
            iDocumentWriter.write(" title=\"" ) ;
            iDocumentWriter.write( CATHTMLUtilities.encodeAsHTML( lTF.getTooltip(), false ) ) ;
            iDocumentWriter.write("\"" ) ;
          }

        // The width rule is the same in both branches: 100% for loose and justified positions,
        // otherwise the computed pixel width, which is already reduced when a format is set.
        if ( !unsupportedCSS )
          if ( CATPosition.isLooseConstr( iPosition ) )
            if ( CATPosition.isHJust ( iPosition ) )
              iDocumentWriter.write( " style='width: 100%;'") ;
            else
            {
              iDocumentWriter.write(" style='width:" ) ;
              iDocumentWriter.write( Convert.ToString( lFieldWidth ) ) ;
              iDocumentWriter.write(";'" ) ;
            }
          else
          {
              iDocumentWriter.write(" style='width:" ) ;
              iDocumentWriter.write( Convert.ToString( lFieldWidth ) ) ;
              iDocumentWriter.write(";'" ) ;
          }

        if ( lTF.getPassword() )
          iDocumentWriter.write(" type=password") ;

        // If an ancestor has a default button, pressing Return in this single-line input is routed
        // to that button by name within this form.
        CATButton lButton = getDefaultButton(lTF);
        if (lButton != null)
          iDocumentWriter.write(" onKeyDown=\"return activateButtonOnReturn(event, '" + iRenderer.getName(lButton) + "', '" + iDocumentWriter.getFormName()+"');\"");

        if ( !lTF.getEnable() )
          iDocumentWriter.write(" disabled") ;

        // A field with a format gets its value from the onLoad call, and each key release runs the
        // format check against the same encoded pattern.
        if ( lExpFrmt == null )
          iDocumentWriter.write(" value=\"" +
                                encodeText( lTF.getText() ) + "\"" ) ;
        else
          iDocumentWriter.write(" onKeyUp=\"postCheckFormat(event, this, '" + lExpFrmt + "');\"" );

        iDocumentWriter.writeln(">") ;
      }
      else
      {
        // The textarea is sized in character columns and rows from the field's width and height.
        // Its style width follows the same rules as the single-line input.
        iDocumentWriter.write("<textarea") ;
        iDocumentWriter.write(" class='textfield'");
        iDocumentWriter.write( " name=" + lName ) ;
        iDocumentWriter.write( " cols=" + lTF.getWidth() ) ;
        iDocumentWriter.write( " rows=" + lTF.getHeight() ) ;

        if ( !unsupportedCSS && lTF.getTooltip() != null )
        {
          iDocumentWriter.write(" title=\"" ) ;
          iDocumentWriter.write( CATHTMLUtilities.encodeAsHTML( lTF.getTooltip(), false ) ) ;
          iDocumentWriter.write("\"" ) ;
        }

        if ( !unsupportedCSS )
          if ( CATPosition.isLooseConstr( iPosition ) )
            if ( CATPosition.isHJust( iPosition ) )
              iDocumentWriter.write( " style='width: 100%;'") ;
            else
            {
              iDocumentWriter.write(" style='width:" ) ;
              iDocumentWriter.write( Convert.ToString( lFieldWidth ) ) ;
              iDocumentWriter.write(";'" ) ;
            }
          else
          {
              iDocumentWriter.write(" style='width:" ) ;
              iDocumentWriter.write( Convert.ToString( lFieldWidth ) ) ;
              iDocumentWriter.write(";'" ) ;
          }
          
        if ( !lTF.getEnable() )
          iDocumentWriter.write(" disabled") ;

        if ( lExpFrmt != null )
          iDocumentWriter.write( " onKeyUp=\"postCheckFormat(event, this, '" + lExpFrmt + "');\""  ) ;

        iDocumentWriter.write(">") ;
        if ( lExpFrmt == null )
          iDocumentWriter.write( encodeText( lTF.getText() ) ) ;
          
        iDocumentWriter.writeln("</textarea>");
      }
    
    // Closes the format wrapper opened earlier. The icon starts green, and its name, REGEXP@ plus
    // the field name, ties it to this field.
    if ( lExpFrmt != null )
    {
      if ( CATPosition.isLooseConstr( iPosition ) )
        iDocumentWriter.write( "</td><td>" ) ;

      string  lIconURI = iRenderer.getIconURI( "GreenLed.gif" ) ;

      iDocumentWriter.write("<IMG") ;
      iDocumentWriter.write(" align=middle") ;
      iDocumentWriter.write(" src=" + lIconURI ) ;
      iDocumentWriter.write(" name='REGEXP@" + lName + "'" );
      iDocumentWriter.write(">") ;

      if ( CATPosition.isLooseConstr( iPosition ) )
        iDocumentWriter.write( "</td></table>" ) ;
    }
    return ;
  }

//-----------------------------------------------------------------------
  public static string encodeText( string iString )
  {
    // Escapes the four characters that would break HTML text or a double-quoted attribute value;
    // every other character is copied unchanged. For example, a<"b becomes a&lt;&quot;b. Single
    // quotes are not escaped.
    int       i = 0 ;
    char      lC ;
    int        l = CATString.length( iString ) ;
    StringBuilder lStrBuff = new StringBuilder( l ) ;
    while ( i < l )
    {
      switch ( lC = CATString.charAt( iString, i ) )
      {
        case '&' :      lStrBuff = lStrBuff.Append( "&amp;" ) ;        break ;
        case '<' :      lStrBuff = lStrBuff.Append( "&lt;" ) ;         break ;
        case '>' :      lStrBuff = lStrBuff.Append( "&gt;" ) ;         break ;
        case '"' :      lStrBuff = lStrBuff.Append( "&quot;" ) ;       break ;
        default :       lStrBuff = lStrBuff.Append( CATString.charAt( iString, i ) ) ; break ;
      }
      i++ ;
    }
    return lStrBuff.ToString() ;
  }
  
//-----------------------------------------------------------------------

  public static CATButton getDefaultButton(CATDialog iDialog)
  {
    // Walks up from the parent, not from the dialog itself. The first ancestor that implements
    // CATIDefaultButton and has a non-null button wins. Ancestors whose button is null are
    // skipped, and null is returned at the root.
    CATDialog dParent = iDialog.getParent();
    while(dParent!=null)
    {
      if(dParent is CATIDefaultButton)
        if(((CATIDefaultButton)dParent).getDefaultButton()!=null)
          return ((CATIDefaultButton)dParent).getDefaultButton();
      dParent = dParent.getParent();
    }
    return null;
  }
//-----------------------------------------------------------------------
  public override void 
  translateMessage(CATNotificationList iNotifications,
                   CATDialog           iDialog,
                   string          iMessage,
                   string          iMessageEx)
  {
    ((CATTextField)iDialog)._internalSetText( iNotifications, iMessage ) ;
  }

//-----------------------------------------------------------------------
  public override CATSize computeSize( CATDialog iDialog )
  {
    // Builds a string of getWidth() 'X' characters in the theme font and uses its measured size.
    // The width is capped at 10 pixels per character, and padding is added for the input frame.
    CATTextField      lTextField     = (CATTextField) iDialog;

    int               lWidth         = lTextField.getWidth();
    int               lHeight        = lTextField.getHeight();

    CATTheme lTheme         = CATHTMLTheme.getTheme(iDialog);
    CATIFont lFont          = lTheme.getFont( "Font" ) ;
    StringBuilder lLabelBuffer   = new StringBuilder( lWidth ) ;
    for ( int i = 0 ; i < lWidth ; i++ )
      lLabelBuffer = lLabelBuffer.Append( 'X' ) ;
    CATSize lSize           = lFont.getStringDimension( lLabelBuffer.ToString() ) ;

    // Example: width 20, measured 160x14. The cap of 200 keeps 160. Height 1 gives 166x20, and a
    // format adds 15 for 181. Height 3 instead gives 183x48, that is 160+23 by 14*3+6.
    lSize.w = Math.Min( lSize.w, 10*lWidth ) ;
    if ( lHeight == 1 )
    {
      lSize.w += 6 ;
      lSize.h += 6 ;
    }
    else
    {
      lSize.w += 23 ;
      lSize.h = lSize.h * lHeight + 6 ;
    }

    if ( lTextField.getExpectedFormat() != null )
      lSize.w += statusIconWidth ;

    return lSize ;
  }

//-----------------------------------------------------------------------
  private void writeFormatInitScript( CATHTMLDocumentWriter iDocumentWriter,
                                      CATSession            iSession,
                                      CATHTMLRenderer       iRenderer )
  {
    // The "FormatInit" key keeps the icon variables from being written twice when several
    // formatted fields share one document.
    if ( iDocumentWriter.isScriptWritten("FormatInit") )
      return ;

    StringBuilder lFFirstScr  = new StringBuilder() ;

    lFFirstScr.Append( "<script type=\"text/javascript\">\n" ) ;
    
    string      lIconURI_1 = iRenderer.getIconURI( "GreenLed.gif" ) ;
    string      lIconURI_2 = iRenderer.getIconURI( "RedLed.gif" ) ;

    // Page-wide variables holding the URIs of the OK and KO status icons, one for each state.
    lFFirstScr.Append( "var formatOKIconURI = \"" + lIconURI_1 + "\";\n" ) ;
    lFFirstScr.Append( "var formatKOIconURI = \"" + lIconURI_2 + "\";\n" ) ;

    lFFirstScr.Append( "</script>\n" ) ;

    iDocumentWriter.writeScript( "FormatInit", lFFirstScr.ToString() ) ;
  }
  
//-----------------------------------------------------------------------

  private static string privateEncodeToJsString(string iString)
  {
    char       lC ;

   // A null input gives null, and a null is then added to the fillFormattedField call string.
   if ( iString == null )
      return null ;

   int               i = 0 ;
   int               l = CATString.length( iString ) ;
   StringBuilder     lStrBuff = new StringBuilder( l );

   // Escapes each character once, so a backslash that is already present becomes two and no
   // sequence is escaped twice. For example, a"b\c becomes a\"b\\c.
   while ( i < l )
   {
      switch ( lC = CATString.charAt( iString, i ) )
      {
        case '\n' :      lStrBuff = lStrBuff.Append( "\\n" ) ;           break ;
        case '\r' :      lStrBuff = lStrBuff.Append( "\\r" ) ;           break ;
        case '\t' :      lStrBuff = lStrBuff.Append( "\\t" ) ;           break ;
        case '\\' :      lStrBuff = lStrBuff.Append( "\\\\" ) ;          break ;
        // add " for javascript
        case '"' :      lStrBuff = lStrBuff.Append( "\\\"" ) ;          break ;

        // add quote for javascript
        case '\'' :      lStrBuff = lStrBuff.Append( "\\\'" ) ;          break ;
        default :       lStrBuff = lStrBuff.Append( CATString.charAt( iString, i ) ) ; break ;
      }
      i++ ;
    }

    return lStrBuff.ToString();
  }
//-----------------------------------------------------------------------

}

}
