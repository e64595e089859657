/*
 * Declares a viewer renderer for the 3D case: a subclass of CATViewer_html with only an empty
 * constructor, adding no behaviour of its own.
 */
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml
{
  public class CAT3DViewer_html : CATViewer_html
  {

    // ======================================================
    // Constructors 
    // ======================================================
    public CAT3DViewer_html()
    {
    }

  } // CAT3DViewer_html

} // namespace com::quavanex::catjdialog::catjdghtml
