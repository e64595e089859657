/*
 * Server-side HTML helpers for rendering dialogs: cached environment switches, debug table
 * colours, an applet resize script, collapsing of frames that have one visible child, text width
 * estimation and truncation, theme-skinned text cells, a per-session client data cache, and ID,
 * JavaScript and HTML encoders. The data cache methods share one volatile session property that
 * maps a dialog path to a string. readDataCaching rebuilds it from request parameters, the set,
 * get and invalidate methods edit it, and writeDataCaching sends it back as hidden inputs. The
 * width methods share a static per-font cache, and renderTextSkin builds image URIs that come back
 * to SkinDrawer.drawImage.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using java.util;

namespace com.quavanex.catjdialog.catjdghtml
{
public partial class CATHTMLUtilities
{
  //////////////////////
  // JdgDataCaching
  //////////////////////

  /**
   * Retourne la valeur env CATHtmlDataCaching.<br>
   * On sait que ce code est utilisé en mode serveur, c'est donc OK de memoriser la valeur.<br>
   */
  public static bool useDataCaching() {
      // Reads the setting through CATPrivate's cached lookup, with a default of false; every data
      // caching method below returns early when it is false.
      return CATPrivate.getCachedBooleanEnv("CATHtmlDataCaching",false);}
  /// <summary>
  /// Cached integer setting that defaults to 0 when the variable is unset.
  /// </summary>
  public static int getCacheValidity() {
      return CATPrivate.getCachedIntEnv("CATHtmlCacheValidity",0);}

  //////////////////////
  // JdgUseIconOnLink
  //////////////////////

  /**
   * Retourne la valeur env CATDialogHtmlUseIconOnLink.<br>
   * On sait que ce code est utilisé en mode serveur, c'est donc OK de memoriser la valeur.<br>
   */
  public static bool useIconOnLink() {
    // Defaults to true when the variable is unset.
    return CATPrivate.getCachedBooleanEnv("CATDialogHtmlUseIconOnLink",true);
  }

  /////////////////
  // Debug
  /////////////////

  public static string[] DARK_COLOR_DEBUG = {"#800000", "#008000", "#000080", "#808000", "#800080", "#008080"};
  /// <summary>
  /// Same length as DARK_COLOR_DEBUG; index i of each array gives the border and background pair
  /// for one nesting level.
  /// </summary>
  public static string[] LIGHT_COLOR_DEBUG = {"#ffe0e0", "#e0ffe0", "#e0e0ff", "#ffffe0", "#ffe0ff", "#e0ffff"};

  /**
   * Tests if HTML debug mode is on.<br>
   * @param iDialog any dialog
   * @return <b>true</b> if debug mode is on
   */
  public static bool isHtmlDebugMode(CATDialog iDialog) {
      // Compares with "on" as the receiver, so a missing property (null) simply yields false.
      return ("on".Equals(iDialog.getSession().getProperty("htmldebug")));}

  /**
   * Gets color for debug mode depending on indentation level.<br>
   * @param level indentation level
   * @return the color of the form &lt;#RRGGBB&gt;.
   */
  public static string getDarkColor(int level) {
      // Cycles through the six colours: level 7 gives 7 % 6 = 1, the second entry.
      return DARK_COLOR_DEBUG[level % DARK_COLOR_DEBUG.Length];}
  /// <summary>
  /// Same cycling for the light background colour, so a level's border and background come from the
  /// same index.
  /// </summary>
  public static string getLightColor(int level) {
      return LIGHT_COLOR_DEBUG[level % LIGHT_COLOR_DEBUG.Length];}

  /**
   * Writes table border tags for debug mode.<br>
   * @param iRenderer HTML renderer
   * @param iWriter HTML writer
   * @param iDialog any dialog of the tree
   */
  public static void writeDebugTableBorderTags(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog) {
      if (!isHtmlDebugMode(iDialog)) return;
      // Writes only attributes, starting with a space, so it must be called while a TABLE start
      // tag is still open; the writer's indent is the level, so nested tables get different
      // colours.
      iWriter.write(" border=1 bgcolor='"+getLightColor(iWriter.getIndent())+"' bordercolor='"+getDarkColor(iWriter.getIndent())+"'");
  }
////////////////////////
// AppletResizeScript
/////////////////////////
    public static void writeAppletResizeScript(CATHTMLDocumentWriter iDocumentWriter, CATSession iSession, CATHTMLRenderer iRenderer) {
        // sur les erreurs java les applets prennent toute la page
        // meme avec allowScriptAccess pour Windows...
        // pas de solution --> on force le resize avec des instructions JS
        if (iRenderer.getBrowser().getType() == CATBrowserProperties.BT_MOZILLA && !iRenderer.getBrowser().isWindows()) {
            // The guard is keyed on the script name, so the function and the two body handlers are
            // added only once per document, even when several applets call this.
            if (iDocumentWriter.isScriptWritten("UniqueResize")) {
                return;
                }
            iDocumentWriter.writeScript(
                "UniqueResize",
                // force resize
                // size + 1 puisque setSize ne fait rien si la taille est la meme
                "\nfunction resizeApplets()\n"
                  +"{\n"
                  +"for (i=0;i<document.applets.length;i++)\n"
                  +"	{\n"
                  +"   document.applets[i].width=document.applets[i].width+1;\n"
                  +"	document.applets[i].height=document.applets[i].height+1;"
                  +"   document.applets[i].width=document.applets[i].width-1;\n"
                  +"	document.applets[i].height=document.applets[i].height-1;"
                  +"	}\n"
                  +"}\n");
            // The resize runs both after the page loads and on every window resize.
            iDocumentWriter.addBodyEventHandler("onLoad", "resizeApplets()");
            iDocumentWriter.addBodyEventHandler("onResize", "resizeApplets()");
        }
    }

////////////////////////
// CATFrame
/////////////////////////
    public static DialogAndConstr simplifyChild(CATDialog iDialog, GC iGC) {
        // Returns null when there is nothing to render: a null dialog, a frame whose children
        // enumeration is null, or a frame with no visible child.
        if (iDialog == null)
            return null;
        // Exact type test: subclasses of CATFrame are not collapsed and are returned with the
        // caller's constraints.
        if (!(iDialog.GetType()==typeof(CATFrame)))
            return new DialogAndConstr(iDialog, iGC);
        CATFrame frame = (CATFrame)iDialog;
        Enumeration children = frame.getChildren();
        if (children == null)
            return null;
        // cherche le fils visible
        CATDialog visible=null;
        while (children.hasMoreElements())
            {
            CATDialog d=(CATDialog)children.nextElement();
            if (d==null)
                continue;
            if (!d.getVisibility())
                continue;
            // A second visible child means the frame cannot be collapsed, so the frame itself is
            // kept with iGC.
            if (visible != null)
                return new DialogAndConstr(iDialog, iGC);
            visible = d;
            }
        if (visible == null)
            return null;
        // Constraints the frame holds for the single visible child, looked up by that child's
        // name.
        GC d_gc=frame.getConstraints(visible.getName());
        // Keeps the frame's position and size; justify and align are rebuilt below from the
        // frame's flags and the child's flags.
        GC gc=new GC(iGC._x, iGC._y, iGC._w, iGC._h, 0,0);
        // If the frame fills horizontally, the child's horizontal fill and its align bit (1, else
        // 2) are used; otherwise the frame's own align bit 1 or 2 is kept. Example: a frame with
        // FILLH and a child with align 2 gives gc._align 2.
        if ((iGC._justify&CATPosition.FILLH)!=0)
            {
            gc._justify=d_gc._justify&CATPosition.FILLH;
            if ((d_gc._align&1)!=0)
                gc._align=1;
            else if ((d_gc._align&2)!=0)
                gc._align=2;
            }
        else if ((iGC._align&1)!=0)
            gc._align=1;
        else if ((iGC._align&2)!=0)
            gc._align=2;
        // Same rule for the vertical bits (FILLV, then align 4 or 8), merged with |= so the
        // horizontal result is kept. Continuing the example: a frame without FILLV and with align
        // 4 gives gc._align 2|4 = 6.
        if ((iGC._justify&CATPosition.FILLV)!=0)
            {
            gc._justify|=d_gc._justify&CATPosition.FILLV;
            if ((d_gc._align&4)!=0)
                gc._align|=4;
            else if ((d_gc._align&8)!=0)
                gc._align|=8;
            }
        else if ((iGC._align&4)!=0)
            gc._align|=4;
        else if ((iGC._align&8)!=0)
            gc._align|=8;
        // Recursion collapses a chain of single-child frames down to the first dialog that is not
        // a plain CATFrame, or to a frame with several visible children.
        return simplifyChild(visible,gc);
    }

    /// <summary>
    /// Pair returned by simplifyChild: the dialog to render and the constraints to lay it out with.
    /// </summary>
    public class DialogAndConstr {
        public CATDialog _dialog;
        public GC _gc;
        public DialogAndConstr(CATDialog iDialog, GC iGC) {
            _dialog=iDialog;
            _gc=iGC;
        }
    }

////////////////////////
// Text width
/////////////////////////
private static Hashtable _font2Sizer = new Hashtable();
/// <summary>
/// 62 characters (lower case, upper case and digits) that serve as a sample of typical text.
/// </summary>
private static string _averageString = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
/// <summary>
/// Scales the measured width of the sample to iNbChars; multiplying before dividing keeps integer
/// precision. Example: a sample width of 620 px and 10 chars give 620*10/62 = 100 px.
/// </summary>
public static int getAverageWidthInPixels(int iNbChars, CATIFont iFont) {
  // ATTENTION il s'agit d'un optimistic sizing pour une String de meme longueur mais remplie de _averageString :
  // getAverageWidthInPixels("M M M M M M ",font) <= getAverageWidthInPixels(6,font)
  return getWidthInPixels(_averageString,iFont)*iNbChars/_averageString.Length;
}

public static int getWidthInPixels(string iStr, CATIFont iFont) {
  // Sizers are kept across calls in a static table keyed by the font object, and one is created
  // the first time a font is used.
  FontSizer font_sizer=(FontSizer) _font2Sizer.get(iFont);
  if (font_sizer == null) {
    font_sizer=new FontSizer(iFont);
    _font2Sizer.put(iFont, font_sizer);
  }
  int width=0;
  int my_str_length=iStr.Length;
  char[] my_str=new char[my_str_length];
  iStr.CopyTo(0,my_str,0,my_str_length);
  // Sum of the per-character widths, each measured once per font; an empty string gives 0.
  for (int i=0;i<my_str.Length;i++)
      width+=font_sizer.getCharSize(my_str[i]);
  return width;
}

/** Truncates a string knowing the font and the expected length.<BR>
  * @return the truncated String or null if not truncated
  */
public static string truncate(string iStr, CATIFont iFont, int iMaxWidth, string iTruncSeq) {
  if (iStr == null) {
    return null;
  }
  // Same per-font sizer lookup as in getWidthInPixels.
  FontSizer font_sizer=(FontSizer) _font2Sizer.get(iFont);
  if (font_sizer == null) {
    font_sizer=new FontSizer(iFont);
    _font2Sizer.put(iFont, font_sizer);
  }
  int width=0;
  int my_str_length=iStr.Length;
  int truncate_seq_length=iTruncSeq.Length;
  // Extra room so that the truncation sequence fits after any kept prefix, even when the sequence
  // is longer than the characters it replaces.
  char[] my_str=new char[my_str_length+truncate_seq_length]; // we allow truncated string to be inferior than "..."
  iStr.CopyTo(0,my_str,0,my_str_length);
  // Adds widths until the first character that crosses iMaxWidth; if none does, the loop ends and
  // null is returned.
  for (int i=0;i<my_str_length;i++) {
    width+=font_sizer.getCharSize(my_str[i]);
    if (width > iMaxWidth) {
      // Adds the width of the sequence, then drops characters backwards from the one that
      // overflowed until text plus sequence fit. Example: 10 px characters, a 9 px sequence and a
      // maximum of 35: at i=3 the width is 40+9=49, and removing chars 3 and 2 leaves 29 with i=1.
      width+=font_sizer.getStringSize(iTruncSeq);
      for (;width > iMaxWidth && i>=0;i--) {
        width-=font_sizer.getCharSize(my_str[i]);
      }
      // The sequence goes right after the last kept character; when i reaches -1 nothing is kept
      // and only the sequence is returned, even if the sequence alone exceeds iMaxWidth.
      iTruncSeq.CopyTo(0,my_str,i+1,truncate_seq_length);
      // The length is the kept characters (i+1) plus the sequence length, so the example above
      // returns the first two characters plus the sequence.
      return new string(my_str,0,i+truncate_seq_length+1);
    }
  }
  return null;
}

/// <summary>
/// Width cache for one font; one instance per font lives in _font2Sizer.
/// </summary>
private class FontSizer  {
	private CATIFont _font;

	/** An Hashtable (character, widthInPixels)
	  */
	private Hashtable _char2Width;

	public FontSizer(CATIFont iFont) {
          _font=iFont;
	  _char2Width=new Hashtable();
	}

	/** Gets the size in pixels of a character
	  */
	public int getCharSize(char c) {
          // Characters are keyed as boxed Character values and strings as String values, so a
          // one-character string and the same char never share an entry in _char2Width.
          java.lang.Character char_key=new java.lang.Character(c);
          java.lang.Integer temp=(java.lang.Integer) _char2Width.get(char_key);
          if (temp != null) {
            return temp.intValue();
          }
          // On a cache miss, measures a one-character string and stores its width.
          CATSize my_size=_font.getStringDimension(new string(c,1));
          _char2Width.put(char_key,new java.lang.Integer(my_size.w));
          return my_size.w;
	}

	/** Gets the size in pixels of a string
	  */
	public int getStringSize(string iString) {
          java.lang.Integer temp=(java.lang.Integer) _char2Width.get(iString);
          if (temp != null) {
            return temp.intValue();
          }
          // Measures the whole string and caches it under the string itself; truncate uses this
          // for the truncation sequence.
          CATSize my_size=_font.getStringDimension(iString);
          _char2Width.put(iString,new java.lang.Integer(my_size.w));
          return my_size.w;
	}
}

//////////////////
// Tables
////////////////////
    public static void renderMinWidth(CATHTMLDocumentWriter iWriter, int iWidth) {
        // An empty borderless table of the given width, which holds the enclosing cell at least
        // that wide.
        iWriter.write("<TABLE border=0 cellpadding=0 cellspacing=0 height=0 width="+iWidth+"></TABLE>");
    }

    public interface ScriptRenderer {
        string getScript(string iMenuItem);
    }

/////////////////
// TextSkin
////////////////
    private static SkinDrawer _skinDrawer = new SkinDrawer();

    /// <summary>
    /// Looks up the "&lt;root&gt;.Background" skin; if its type is none of the four handled below,
    /// nothing is written.
    /// </summary>
    public static void renderTextSkin(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, string iText, string iSkinRootName) {
        CATTheme theme=CATHTMLTheme.getTheme(iDialog);
        CATSkin skin=theme.getSkin(iSkinRootName+".Background");
        // Image skin: one centred cell that uses the image as its background, with the table
        // height set to the skin's preferred height.
        if (skin is CATSkinImage) {
            string image_name=((CATSkinImage)skin).getImageName();
            if (image_name.IndexOf('.')<0)
                image_name=image_name+".jpg";
            iWriter.write("<TABLE cellpadding=0 cellspacing=0 border=0 width='100%' height='");
            iWriter.write(skin.getPreferredSize().h.ToString());
            iWriter.write("'><TR><TD align=center width='100%' class='");
            // The CSS class is the root name with dots turned into underscores, so "Title.Bar"
            // becomes "Title_Bar".
            iWriter.write(iSkinRootName.Replace('.','_'));
            iWriter.write("' background='");
            iWriter.write(iRenderer.getResourceURI(((CATSkinImage)skin).getImageName()));
            iWriter.write("'>");
            iWriter.writeAsHTML(iText);
            iWriter.writeln("</TD></TR></TABLE>");
            }
        else if (skin is CATSkinFlat) {
            // Flat skin: a solid background colour, vertical padding taken from the top (y) and
            // bottom (h) margins.
            CATSkinFlat skinFlat =(CATSkinFlat)skin;
            iWriter.write("<TABLE width='100%' cellpadding=0 cellspacing=0 border=0><TR><TD align=center width='100%' class='");
            iWriter.write(iSkinRootName.Replace('.','_'));
            iWriter.write("' bgcolor='");
            iWriter.write(skinFlat.getColor().getName());
            iWriter.write("'");
            // attention order is TRBL
            iWriter.write(" style='padding-top: "+((CATSkin)skinFlat).getMargins().y+"; padding-bottom: "+((CATSkin)skinFlat).getMargins().h+";");
            // The border style is written only for a positive border width.
            if (skinFlat.getBorderWidth() > 0) {
                iWriter.write("border-width: "+skinFlat.getBorderWidth()+"; border-color: "+skinFlat.getBorderColor().getName()+";");
            }
            iWriter.write("'");
            iWriter.write(">");
            iWriter.writeAsHTML(iText);
            iWriter.writeln("</TD></TR></TABLE>");
            }
        else if (skin is CATSkinBox) {
            // Box skin: optional left and right image cells around a stretched middle background.
            // Each image is produced through CATDrawServlet by _skinDrawer with the arguments
            // {root, "L"|"M"|"R"}, at the image's width and the skin's preferred height.
            CATSkinBox skinbox=(CATSkinBox)skin;
            CATSize size=skinbox.getPreferredSize();
            iWriter.write("<TABLE width='100%' cellpadding=0 cellspacing=0 border=0><TR>");
            int width1=skinbox.getLeftImage()!=null?skinbox.getLeftImage().getWidth():0;
            int width2=skinbox.getMiddleImage()!=null?skinbox.getMiddleImage().getWidth():0;
            int width3=skinbox.getRightImage()!=null?skinbox.getRightImage().getWidth():0;
            // A missing image counts as width 0 and its cell is left out; the middle cell is
            // always written.
            if (width1 > 0) {
                iWriter.write("<TD><IMG border=0 src='");
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(width1,size.h), new string[]{iSkinRootName,"L"}));
                iWriter.write("'></TD>");
                }
            iWriter.write("<TD width='100%' align=center class='");
            iWriter.write(iSkinRootName.Replace('.','_'));
            iWriter.write("' background='");
            iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(width2,size.h), new string[]{iSkinRootName,"M"}));
            iWriter.write("' style='background-position-x: 100%'>");
            iWriter.writeAsHTML(iText);
            iWriter.write("</TD>");
            if (width3 > 0) {
                iWriter.write("<TD><IMG border=0 src='");
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(width3,size.h), new string[]{iSkinRootName,"R"}));
                iWriter.write("'></TD>");
                }
            iWriter.writeln("</TR></TABLE>");
            }
        else if (skin is CATSkinBorder) {
            // Border skin: up to three rows of three cells, with corners as images sized to the
            // margins, edges as stretched backgrounds, and the text in the centre cell on the
            // skin's centre colour.
            CATSkinBorder skinborder=(CATSkinBorder)skin;
            CATRect margins=((CATSkin)skinborder).getMargins();
            // Edge images are requested 10 px long in their stretched direction and are then
            // repeated as cell backgrounds.
            int inner_width=10; // on n'en voit qu'un pixel (milieu) mais doit avoir de la largeur pour le scaling des images
            iWriter.write("<TABLE cellpadding=0 cellspacing=0 border=0>");
            // The top row is written only when the top margin (y) is positive; its corner cells
            // follow the left (x) and right (w) margins.
            if (margins.y > 0) {
                iWriter.write("<TR>");
                if (margins.x > 0) {
                    iWriter.write("<TD><IMG border=0 src='");
                    iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.x,margins.y), new string[]{iSkinRootName,"LT"}));
                    iWriter.write("'></TD>");
                    }
                iWriter.write("<TD background='");
                // Part codes that drawImage receives here: LT, T, TR, L, R, BL, B and BR.
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(inner_width,margins.y), new string[]{iSkinRootName,"T"}));
                iWriter.write("'></TD>");
                if (margins.w > 0) {
                    iWriter.write("<TD><IMG border=0 src='");
                    iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.w,margins.y), new string[]{iSkinRootName,"TR"}));
                    iWriter.write("'></TD>");
                    }
                iWriter.write("</TR>");
                }
            iWriter.write("<TR>");
            if (margins.x > 0) {
                iWriter.write("<TD background='");
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.x,inner_width), new string[]{iSkinRootName,"L"}));
                iWriter.write("'></TD>");
                }
            iWriter.write("<TD width='100%' align=center class='");
            iWriter.write(iSkinRootName.Replace('.','_'));
            iWriter.write("' bgcolor='");
            iWriter.write(skinborder.getCenterColor().getName());
            iWriter.write("' >");
            iWriter.writeAsHTML(iText);
            iWriter.write("</TD>");
            if (margins.w > 0) {
                iWriter.write("<TD background='");
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.w,inner_width), new string[]{iSkinRootName,"R"}));
                iWriter.write("'></TD>");
                }
            iWriter.write("</TR>");
            // The bottom row mirrors the top row and uses the bottom margin (h) for its height.
            if (margins.h > 0) {
                iWriter.write("<TR>");
                if (margins.x > 0) {
                    iWriter.write("<TD><IMG border=0 src='");
                    iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.x,margins.h), new string[]{iSkinRootName,"BL"}));
                    iWriter.write("'></TD>");
                    }
                iWriter.write("<TD background='");
                iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(inner_width,margins.h), new string[]{iSkinRootName,"B"}));
                iWriter.write("'></TD>");
                if (margins.w > 0) {
                    iWriter.write("<TD><IMG border=0 src='");
                    iWriter.write(CATDrawServlet.getImageURI(iDialog, _skinDrawer, new CATSize(margins.w,margins.h), new string[]{iSkinRootName,"BR"}));
                    iWriter.write("'></TD>");
                    }
                iWriter.write("</TR>");
                }
            iWriter.writeln("</TABLE>");
            }
    }

    /// <summary>
    /// Image generator for skin parts; the constructor registers the instance with CATDrawServlet,
    /// so URIs built with _skinDrawer can later be drawn by drawImage.
    /// </summary>
    public class SkinDrawer : CATIImageGenerator {
        public SkinDrawer() {CATDrawServlet.register(this);}
        /// <summary>
        /// iArgs is {skin root name, part code}, as written by renderTextSkin; skin types other
        /// than box and border draw nothing.
        /// </summary>
        public virtual void drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, string [] iArgs) {
            string name=iArgs[0];
            CATSkin skin=iTheme.getSkin(name+".Background");
        if (skin is CATSkinBox) {
            CATSkinBox skinbox=(CATSkinBox)skin;
            // For a box skin, L and M draw the left and middle images; any other code draws the
            // right image, each stretched to the requested size.
            if (iArgs[1].Equals("L"))
                iGC.drawImage(skinbox.getLeftImage(),0,0,iSize.w,iSize.h);
            else if (iArgs[1].Equals("M"))
                iGC.drawImage(skinbox.getMiddleImage(),0,0,iSize.w,iSize.h);
            else
                iGC.drawImage(skinbox.getRightImage(),0,0,iSize.w,iSize.h);
            }
        else if (skin is CATSkinBorder) {
            // For a border skin the whole skin is painted at an offset, so only the requested part
            // lands inside the iSize area.
            CATRect margins=skin.getMargins();
            CATSize size=skin.getPreferredSize();

            // Corners are painted at preferred size against the matching corner, e.g. TR is
            // shifted by iSize.w-size.w so its right edge meets the image edge; the edges T, B, L
            // and R start at a negative margin and add the preferred size to the length, so only
            // the edge band covers the image.
            if (iArgs[1].Equals("LT"))
                skin.paint(iGC,0,0,size.w,size.h);
            else if (iArgs[1].Equals("TR"))
                skin.paint(iGC,iSize.w-size.w,0,size.w,size.h);
            else if (iArgs[1].Equals("BL"))
                skin.paint(iGC,0,iSize.h-size.h,size.w,size.h);
            else if (iArgs[1].Equals("BR"))
                skin.paint(iGC,iSize.w-size.w,iSize.h-size.h,size.w,size.h);
            else if (iArgs[1].Equals("T"))
                skin.paint(iGC,-margins.x,iSize.h-margins.y,iSize.w+size.w,size.h);
            else if (iArgs[1].Equals("B"))
                skin.paint(iGC,-margins.x,iSize.h-size.h,iSize.w+size.w,size.h);
            else if (iArgs[1].Equals("L"))
                skin.paint(iGC,iSize.w-margins.x,-margins.y,size.w,iSize.h+size.h);
            else if (iArgs[1].Equals("R"))
                skin.paint(iGC,iSize.w-size.w,-margins.y,size.w,iSize.h+size.h);
            }
        }
        public virtual CATSize getImageSize(CATTheme iTheme, string [] iArgs) {
            // No fixed size is supplied; renderTextSkin passes the size in each image URI request.
            return null;
        }
        public virtual string getName()
        {
          return "HSR";
        }
    }

/////////////////
// Session
////////////////
    public static void readDataCaching(CATHTMLSessionManager iSessionMgr, Hashtable iParams) {
        // Returns at once when data caching is disabled, which leaves any existing session table
        // unchanged.
        if (!useDataCaching()) return;
        Hashtable data_caching=null;
        Enumeration keys=iParams.keys();
        while (keys.hasMoreElements()) {
            string key=(string)keys.nextElement();
            // Only parameters that carry the prefix hold client cache data; the rest of the name
            // after the prefix is the component name.
            if (!key.StartsWith(CATHTMLUtilities.DATACACHING_PREFIX, StringComparison.Ordinal)) {
                continue;
                }
            string value=(string)iParams.get(key);
            key=key.Substring(CATHTMLUtilities.DATACACHING_PREFIX.Length);
            // Parameters whose component no longer resolves are dropped.
            CATDialog dialog=iSessionMgr.getComponent(key);
            // on ne fait que la sauvegarde ensuite les nulls occasionneront un XP de moins
            if (dialog == null) {
                continue;
                }
            // The table is created on the first match only, so with no match the session property
            // below is left unset.
            if (data_caching==null) data_caching=new Hashtable();
            // Re-keyed by dialog path, the key that the other data caching methods use.
            data_caching.put(dialog.getPath(),value);
            }
        // si on place une prop meme vide, on l'envoie medium prohibant le cache et donc son usage
        if (data_caching!=null) iSessionMgr.getSession().setVolatileProperty("JdgDataCaching",data_caching);
    }

    /// <summary>
    /// Prefix shared by the hidden inputs written by writeDataCaching and the parameters read back
    /// by readDataCaching.
    /// </summary>
    private const string DATACACHING_PREFIX="Data&";
    public static void writeDataCaching(CATHTMLSessionManager iSessionMgr, CATHTMLDocumentWriter iWriter) {
        if (!useDataCaching()) return;
        // Reads the table built during the request by readDataCaching or setDataCaching.
        Hashtable data_caching=(Hashtable) iSessionMgr.getSession().getVolatileProperty("JdgDataCaching");
        if (data_caching == null) return;
        // m'assure que la valeur existait avant d'eventuellement la detruire
        if (data_caching!=null) {
            Enumeration data_cachings=data_caching.keys();
            while (data_cachings.hasMoreElements()) {
                string key=(string)data_cachings.nextElement();
                // Paths whose dialog can't be found are skipped; the others become hidden inputs
                // named with the prefix plus the dialog's HTML name, which readDataCaching
                // resolves on the next request.
                CATDialog dialog=iSessionMgr.getDialog(key);
                if (dialog != null)
                    iWriter.addHiddenInput(DATACACHING_PREFIX+CATHTMLSessionManager.getHTMLName(dialog),(string)data_caching.get(key));
                }
            }
    }

    public static void setDataCaching(CATDialog iDialog, string iDataCaching) {
        if (!useDataCaching()) return;
        Hashtable data_caching=(Hashtable) iDialog.getSession().getVolatileProperty("JdgDataCaching");
        // The table is created on first use with an initial capacity of 1 and stored in the
        // session for the later calls.
        if (data_caching == null) {
            data_caching=new Hashtable(1);
            iDialog.getSession().setVolatileProperty("JdgDataCaching",data_caching);
            }
        // An existing value for the same path is replaced.
        data_caching.put(iDialog.getPath(),iDataCaching);
    }

    public static string getDataCaching(CATDialog iDialog) {
        if (!useDataCaching()) return null;
        Hashtable data_caching=(Hashtable) iDialog.getSession().getVolatileProperty("JdgDataCaching");
        if (data_caching == null) return null;
        // Returns null when caching is off, when no table exists, or when the path has no entry.
        return (string)data_caching.get(iDialog.getPath());
    }

    public static void invalidateDataCaching(CATDialog iDialog) {
        if (!useDataCaching()) return;
        Hashtable data_caching=(Hashtable) iDialog.getSession().getVolatileProperty("JdgDataCaching");
        if (data_caching == null) return;
        // Removing the entry keeps writeDataCaching from sending the old value back to the client.
        data_caching.remove(iDialog.getPath());
    }

    public static string convertURL(string buffer) {
        // Proxy mode: "</servlet/rest>" becomes "<proxy URL/servlet/psID=session/rest>", the form of
        // CATHTMLSessionManager's proxied resource URI.
        CATSession session=CATSession.getCurrentSession();
        // Index just after the first '/' found from position 2. Example: "</a/b>" gives rest 4,
        // hence "<" + proxy URL + "/a/" + "psID=" + session + "/" + "b>". If no '/' is found
        // there, rest is 0 and Substring(1, -1) throws ArgumentOutOfRangeException.
        int rest=buffer.IndexOf('/',2)+1;
        return "<"+session.getProperty("CATJDialogProxy.URL")+buffer.Substring(1,rest-1)+"psID="+session.getProperty("HTTP.Session")+"/"+buffer.Substring(rest);
    }

////////////////
// Encoding
///////////////

    private static char _idSpecialChar;

    private static char[][] _idEncoderTab;

    /// <summary>
    /// Splits on any of the separator characters and decodes each token; the tokenizer skips empty
    /// tokens, so "a;;b" yields two entries and an empty list yields an empty array.
    /// </summary>
    private static string[] decodeList(string iList, string iSeparator) {
        StringTokenizer tk=new StringTokenizer(iList,iSeparator);
        string [] array=new string[tk.countTokens()];
        int i=0;
        while (tk.hasMoreTokens()) {
            array[i++]=decodeID(tk.nextToken());
            }
        return array;
    }

    /// <summary>
    /// Splits on the outer separator, then on the inner one; "x/y;z" with ";" and "/" gives
    /// {{x,y},{z}}, each ID decoded.
    /// </summary>
    private static string[][] decodeListOfList(string iList, string iFirstSeparator, string iSecondSeparator) {
        StringTokenizer tk=new StringTokenizer(iList,iFirstSeparator);
        string [][] array=new string[tk.countTokens()][];
        int i=0;
        while (tk.hasMoreTokens())
            array[i++]=decodeList(tk.nextToken(),iSecondSeparator);
        return array;
    }

    /// <summary>
    /// A null or empty array gives the empty string; otherwise each element goes through encodeID
    /// and the results are joined by iSep.
    /// </summary>
    private static string encodeList(string[] iArray, string iSep) {
        java.lang.StringBuffer encoded=new java.lang.StringBuffer();
        if (iArray != null && iArray.Length > 0) {
            for (int i=0;i<iArray.Length;i++) {
                if (i>0) encoded.append(iSep);
                encoded.append(encodeID(iArray[i]));
            }
        }
        return encoded.ToString();
    }

    /// <summary>
    /// An empty inner array becomes an empty segment, which decodeListOfList drops, so only
    /// non-empty inner arrays survive a round trip.
    /// </summary>
    private static string encodeListOfList(string[][] iArray, string iFirstSep, string iSecondSep) {
        java.lang.StringBuffer encoded=new java.lang.StringBuffer();
        if (iArray != null && iArray.Length > 0) {
            for (int i=0;i<iArray.Length;i++) {
                if (i>0) encoded.append(iFirstSep);
                encoded.append(encodeList(iArray[i],iSecondSep));
            }
        }
        return encoded.ToString();
    }


////////////////
// Decoding
/////////////////

    public static string decodeID(string iEncodedID) {
        if (iEncodedID == null) return null;
        // Paths use "/" between steps and lists use ";" between entries, the same separators as on
        // the encoding side.
        return CATUtilities.decodeFromHexString(iEncodedID);
    }

    public static string[] decodeIDPath(string iEncodedIDPath) {
        return decodeList(iEncodedIDPath,"/");
    }

    public static string[] decodeIDArray(string iEncodedIDList) {
        return decodeList(iEncodedIDList,";");
    }

    public static string[][] decodeIDPathArray(string iEncodedIDPathList) {
        return decodeListOfList(iEncodedIDPathList,";","/");
    }

////////////////
// Encoding
///////////////

    public static string encodeID(string iID) {
        if (iID == null) return null;
        // The output is joined with ";" and "/" below and split again on them by decodeList, so an
        // encoded ID that contained either character would not round-trip.
        return CATUtilities.encodeToHexString(iID);
    }

    public static string encodeIDArray(string[] iArray) {
        return encodeList(iArray,";");
    }

    public static string encodeIDPath(string[] iArray) {
        return encodeList(iArray,"/");
    }

    public static string encodeIDPathArray(string[][] iArray) {
        return encodeListOfList(iArray,";","/");
    }

    public static string encodeAsJsString(string iString) {
      return CATUtilities.encodeToJsString(iString);
    }

    public static string encodeAsJsStringInHTML(string iString) {
        // Null in gives null out; the result has to survive HTML entity decoding first and
        // JavaScript string parsing after that.
        if (iString == null) return null;
        java.lang.StringBuffer buf=new java.lang.StringBuffer(iString.Length);
        for (int i=0;i < iString.Length;i++) {
            switch (iString[i]) {
            case '\\': // le back slash doit etre echapper egalement sinon encodeAsHTML
                       // de la fenetre principale va le transformer en &bsp; qd iString
                       // servira directement pour un setTitle
                buf.append("\\\\");
                break;
            case '"':
                // A quote becomes a backslash plus an entity; after entity decoding it reads as an
                // escaped quote. Example: It's becomes It\&#039;s, which the script sees as It\'s.
                buf.append("\\&quot;");
                break;
            case '\'':
                buf.append("\\&#039;");
                break;
            // Newline and tab become JavaScript escape sequences, not entities.
            case '\n':
                buf.append("\\n");
                break;
            case '\t':
                buf.append("\\t");
                break;
            // &, < and > are only HTML-escaped, so the script sees the plain characters after
            // entity decoding.
            case '&':
              buf.append("&amp;");
              break;
            case '>':
              buf.append("&gt;");
              break;
            case '<':
              buf.append("&lt;");
              break;
            default:
                buf.append(iString[i]);
                break;
            }
        }
        return buf.ToString();
    }

    public static string encodeAsHTML(string iString, bool iNonBrakingSpace) {
        // iString must not be null, since its Length is read first.
        java.lang.StringBuffer buf=new java.lang.StringBuffer(iString.Length);
        for (int i=0;i < iString.Length;i++) {
            char current_char=iString[i];
            // Space is tested before the switch, so with iNonBrakingSpace every space becomes
            // &nbsp;, and without it spaces pass through unchanged.
            if (iNonBrakingSpace && current_char == ' ') {
               buf.append("&nbsp;");
               } 
            else {
                switch (current_char) {
                case '"':
                    buf.append("&quot;");
                    break;
                case '\'':
                    buf.append("&#039;");
                    break;
                case '&':
                    buf.append("&amp;");
                    break;
                case '>':
                    buf.append("&gt;");
                    break;
                case '<':
                    buf.append("&lt;");
                    break;
                // A newline becomes a line break tag and a tab becomes four non-breaking spaces,
                // so the text keeps its layout in HTML.
                case '\n':
                    buf.append("<br>");
                    break;
                case '\t':
                    buf.append("&nbsp;&nbsp;&nbsp;&nbsp;");
                    break;
                default:
                    buf.append(iString[i]);
                    break;
                }
            }
        }
        return buf.ToString();
    }

// Uniquement pour une valeur de champ texte
    public static string encodeAsHTMLValue(string iString) {
        // Only quotes are escaped, which is enough for a quoted attribute value; &, < and > are
        // left as they are, and null input throws.
        java.lang.StringBuffer buf=new java.lang.StringBuffer(iString.Length);
        for (int i=0;i < iString.Length;i++) {
            switch (iString[i]) {
            case '"':
                buf.append("&quot;");
                break;
            case '\'':
                buf.append("&#039;");
                break;
            default:
                buf.append(iString[i]);
                break;
            }
        }
        return buf.ToString();
    }
}
}
