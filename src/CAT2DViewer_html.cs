/*
 * Declares a viewer renderer for the 2D case: a subclass of CATViewer_html with only an empty
 * constructor, adding no behaviour of its own.
 */
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml
{
  public class CAT2DViewer_html : CATViewer_html
  {

    // ======================================================
    // Constructors 
    // ======================================================
    public CAT2DViewer_html()
    {
    }

  } // CAT2DViewer_html

} // namespace com::quavanex::catjdialog::catjdghtml
