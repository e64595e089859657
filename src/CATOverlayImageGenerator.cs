/*
 * get hands out one generator per theme group from a static table under a lock, so each group
 * registers with CATDrawServlet once. The dialog-side getImageSize and getImageURI pack mode,
 * style and title into an array. The theme-side drawImage and getImageSize read that array back at
 * indexes 0, 1 and 2, so all four must keep the same order. Sizing and drawing use the same skin
 * margins and GAP.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
	/// <summary>
	/// Draws a title over the skin of a theme group: skin "<group>.<mode>", font
	/// "<group>.<mode>.Font", colour "<group>.<mode>", with the image named by the style (if the
	/// theme has it) before the title. One generator per group, registered with the draw
	/// servlet as "OV<group>".
	/// </summary>
	public class CATOverlayImageGenerator : CATIImageGenerator
	{
		/// <summary>
		/// Pixels between the image and the title.
		/// </summary>
		private const int GAP = 4;

		private String _group;

		private static System.Collections.Hashtable _generators = new System.Collections.Hashtable();

		public static CATOverlayImageGenerator get(String iThemeGroup)
		{
			lock (_generators)
			{
				CATOverlayImageGenerator generator = (CATOverlayImageGenerator) _generators[iThemeGroup];
				if (generator == null)
				{
					generator = new CATOverlayImageGenerator(iThemeGroup);
					_generators[iThemeGroup] = generator;
				}
				return generator;
			}
		}

		private CATOverlayImageGenerator(String iThemeGroup)
		{
			_group = iThemeGroup;
			CATDrawServlet.register(this);
		}

		public virtual CATSize getImageSize(CATDialog iDialog, String iMode, String iStyle, String iTitle)
		{
			return getImageSize(CATHTMLTheme.getTheme(iDialog), new String[] {iMode, iStyle, iTitle});
		}

		public virtual String getImageURI(CATDialog iDialog, CATSize iSize, String iMode, String iStyle, String iTitle)
		{
			return CATDrawServlet.getImageURI(iDialog, this, iSize, new String[] {iMode, iStyle, iTitle});
		}

		public virtual void drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, String[] iArgs)
		{
			CATSkin skin = iTheme.getSkin(_group + "." + iArgs[0]);
			skin.paint(iGC, 0, 0, iSize.w, iSize.h);
			CATRect m = skin.getMargins();
			int x = m.x;
			CATIImage image = iArgs[1] != null ? iTheme.getImage(iArgs[1]) : null;
			if (image != null)
			{
				// Centred using the margins: a height of 24, m.y 4, m.h 2 and a 16-pixel image
				// give (24+4-2-16)/2 = 5.
				iGC.drawImage(image, x, (iSize.h + m.y - m.h - image.getHeight()) / 2);
				x += image.getWidth() + GAP;
			}
			if (iArgs[2] != null)
			{
				CATIFont font = iTheme.getFont(_group + "." + iArgs[0] + ".Font");
				CATSize ts = font.getStringDimension(iArgs[2]);
				iGC.drawString(font, iTheme.getColor(_group + "." + iArgs[0]), iArgs[2], x, (iSize.h + m.y - m.h - ts.h) / 2);
			}
		}

		public virtual CATSize getImageSize(CATTheme iTheme, String[] iArgs)
		{
			CATSkin skin = iTheme.getSkin(_group + "." + iArgs[0]);
			// A null title is measured as an empty string, so the size still includes the skin.
			CATSize size = CATDrawServlet.getTextSize(skin, iTheme.getFont(_group + "." + iArgs[0] + ".Font"), iArgs[2] != null ? iArgs[2] : "");
			CATIImage image = iArgs[1] != null ? iTheme.getImage(iArgs[1]) : null;
			if (image != null)
			{
				CATRect m = skin.getMargins();
				// A 16-pixel-wide image adds 20 with GAP 4. The height grows to the image plus m.y
				// and m.h when the text was shorter.
				size.w += image.getWidth() + GAP;
				size.h = Math.Max(size.h, m.y + image.getHeight() + m.h);
			}
			return size;
		}

		public virtual String getName()
		{
			return "OV" + _group;
		}
	}
}
