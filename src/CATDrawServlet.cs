/*
 * Serves images drawn on demand by registered image generators; getImageURI and request are the
 * two ends of one URI format. getImageURI writes the theme name, generator name, width, height and
 * each encoded argument, separated by slashes. It puts them after the path or in the Args
 * parameter, depending on ARGS_IN_PATH, and request tokenizes that string back in the same order.
 * Generators enter the static _generators table through register, keyed by getName. drawText and
 * getTextSize are helpers for generators that paint a skin with centred text.
 */
using System;
using System.Text;
using System.Collections;

using com.quavanex.catjdialog.theme;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjdialog.catjdghtml
{
/// <summary> This class defines a servlet able to answer a request on data.
/// Data may be any kind of picture or skin definition which must be drawn
/// in one of the existing ImageGenerator environment (see CATDoppleGanger
/// to have an example.
/// </summary>
public class CATDrawServlet : CATServlet
{
    /// <summary>
    /// Passed as the background colour of the buffered image when the output is PNG; JPEG output
    /// gets null instead.
    /// </summary>
    public static CATIColor _transparentColor = CATColorFactory.getColor(255, 0, 255);

	/// <summary>
	/// Set once in init, sent as Last-Modified and returned by getLastModified, so every image
	/// counts as unchanged since the servlet started.
	/// </summary>
	private long _startup;
    private static bool ARGS_IN_PATH;
    // The largest side, in pixels, of an image this servlet draws.
    private const int MAX_IMAGE_SIDE = 4096;

    public CATDrawServlet()
	{
	}

	public override void init(CATEnvironment iEnv)
	{
		_startup = java.lang.System.currentTimeMillis();
	}

	public override void request(String iPath, CATSession iSession, CATServletRequest iRequest)
	{
		iRequest.setDateHeader("Last-Modified", _startup);
		iRequest.setDateHeader("Date", java.lang.System.currentTimeMillis());
		iRequest.setDateHeader("Expires", java.lang.System.currentTimeMillis()
				    + 600000 * 10);  // expiration time is a hundred minutes

		if (! iRequest.getMethod().Equals("HEAD")) {
		    bool transparence = (iRequest.getBrowserProperties().getType() != CATBrowserProperties.BT_IENXX);
		    // Token order is fixed: theme, generator name, width, height, then the arguments. A
		    // missing token makes nextToken throw, and a non-numeric width or height makes
		    // Int32.Parse throw, both before the try block.
		    java.util.StringTokenizer tokenizer = new java.util.StringTokenizer(ARGS_IN_PATH ? iPath : iRequest.getParameter("Args"), "/");

		    CATTheme theTheme = CATHTMLTheme.getTheme(iSession, tokenizer.nextToken());
		    String name = tokenizer.nextToken();
			CATIImageGenerator g = (CATIImageGenerator) _generators[name];

			if (g == null) {
				iRequest.sendError(404);
				return;
			}

			CATSize size = new CATSize(0, 0);
			size.w = Int32.Parse(tokenizer.nextToken());
			size.h = Int32.Parse(tokenizer.nextToken());
			// A larger image is refused rather than allocated.
			if (size.w > MAX_IMAGE_SIDE || size.h > MAX_IMAGE_SIDE) {
				iRequest.sendError(400);
				return;
			}

            String[] args = new String[tokenizer.countTokens()];
			for (int i=0; i<args.Length; i++) {
				String p = tokenizer.nextToken();
				// The literal token null turns back into a null argument, matching what
				// getImageURI writes for null or empty arguments.
				if (p.Equals("null"))
					args[i] = null;
				else
					args[i] = CATHTMLWidgetRenderer.decode(p);
			}

			CATIImage img = CATImageFactory.getBufferedImage(size.w, size.h, transparence ? _transparentColor : null);
			CATIGraphicContext gc = img.getGraphicContext();

			g.drawImage(theTheme, gc, size, args);

			try {
				java.io.ByteArrayOutputStream ba = new java.io.ByteArrayOutputStream();
				if (transparence) {
					img.encodePNG(ba);
					iRequest.setContentType("image/png");
				} else {
					img.encodeJPEG(ba);
					iRequest.setContentType("image/jpeg");
				}
				iRequest.setContentLength(ba.size());

                ba.writeTo(iRequest.getOutput());
			} catch (java.io.IOException io) {
				throw io;
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				iRequest.sendError(500);
			}
		}
	}

	public override long getLastModified(String path, CATSession iSession, CATServletRequest iRequest)
	{
		return _startup;
	}

	public static void  drawText(CATIGraphicContext iGC, CATSkin iSkin, CATIFont iFont, CATIColor iColor, String iText, CATSize iSize)
	{
		iSkin.paint(iGC, 0, 0, iSize.w, iSize.h);

		CATSize ts = iFont.getStringDimension(iText);
		CATRect m = iSkin.getMargins();

		// Reads m.x and m.y as left and top margins, and m.w and m.h as right and bottom ones. For
		// a width of 100, margins of 10 and 6 and text 40 wide, x is (100+10-6-40)/2 = 32, which
		// centres the text in the 84 pixels between the margins.
		iGC.drawString(iFont, iColor, iText, (iSize.w + m.x - m.w - ts.w) / 2, (iSize.h + m.y - m.h - ts.h) / 2);
	}

	public static CATSize getTextSize(CATSkin iSkin, CATIFont iFont, String iText)
	{
		CATRect m = iSkin.getMargins();

		CATSize strSize = iFont.getStringDimension(iText);

		// The text size plus the margins, then raised on each axis to the skin's preferred size.
		CATSize size = new CATSize(
							m.x + m.w + strSize.w,
							m.y + m.h + strSize.h);

		CATSize sk = iSkin.getPreferredSize();
		size.w = 	Math.Max(size.w, sk.w);
		size.h = 	Math.Max(size.h, sk.h);

		return size;
	}

	public static String getImageURI(CATDialog iDialog, CATIImageGenerator iGenerator, CATSize iSize, String[] iArgs)
	{
		return getImageURI(
			iDialog.getSession(),
			iGenerator, iSize, iArgs);
	}

    public static String getImageURI(
		CATSession iSession, 
		CATIImageGenerator iGenerator, CATSize iSize, String[] iArgs)
	{
		StringBuilder buf = new StringBuilder();
		
        buf.Append(CATServletManager.getURI(iSession, "draw"));

		if (ARGS_IN_PATH) {
			buf.Append('/');
		} else {
			buf.Append("?Args=");
		}

		buf.Append(CATTheme.getThemeName(iSession));
		buf.Append('/');
		buf.Append(iGenerator.getName());
		buf.Append('/');
		buf.Append(iSize.w);
		buf.Append('/');
		buf.Append(iSize.h);

		for (int i=0; i<iArgs.Length; i++) {
			buf.Append('/');

			if (iArgs[i] != null && !iArgs[i].Equals("") && iArgs[i].Length > 0)
				buf.Append(CATHTMLWidgetRenderer.encode(iArgs[i]));
			else
				buf.Append("null");
		}

		return buf.ToString();
	}
	
    public static void  register(CATIImageGenerator iGenerator)
	{
		_generators[iGenerator.getName()] = iGenerator;
	}

	private static Hashtable _generators = new Hashtable();

    public static CATIImageGenerator get(String iName)
	{
		return (CATIImageGenerator) _generators[iName];
	}
}
}
