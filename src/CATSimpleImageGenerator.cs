/*
 * Keeps one image generator per theme group in a static table, each registered with CATDrawServlet
 * when created. Each generator draws or measures theme-skinned text images from a two-element
 * argument array of mode and title. Theme keys are built from the group and mode, with .Font and
 * .Text suffixes for the font and colour, and measured widths are raised to at least 27.
 */
using System;
namespace com.quavanex.catjdialog.catjdghtml
{
	
	using CATDialog = com.quavanex.catjdialog.CATDialog;
	using CATSize = com.quavanex.catjdialog.CATSize;
	using CATTheme = com.quavanex.catjdialog.theme.CATTheme;
	using CATIGraphicContext = com.quavanex.catjdialog.theme.CATIGraphicContext;
	using CATSession = com.quavanex.catjsystem.CATSession;
	
	public class CATSimpleImageGenerator : CATIImageGenerator
	{
		private System.String _group;
		private static System.Collections.Hashtable _generators = new System.Collections.Hashtable();
		
		public static CATSimpleImageGenerator get(System.String iThemeGroup)
		{
			// The lock makes lookup and insertion one step, so concurrent callers for the same
			// group get one instance and register it once; a null group throws from the Hashtable
			// indexer.
			lock (_generators)
			{
				CATSimpleImageGenerator generator = (CATSimpleImageGenerator) _generators[iThemeGroup];
				if (generator == null)
				{
					generator = new CATSimpleImageGenerator(iThemeGroup);
					_generators[iThemeGroup] = generator;
				}
				
				return generator;
			}
		}
		
		private CATSimpleImageGenerator(System.String iThemeGroup)
		{
			_group = iThemeGroup;
			CATDrawServlet.register(this);
		}
		
		public CATSize getImageSize(CATDialog iDialog, System.String iMode, System.String iTitle)
		{
			CATTheme theme = CATHTMLTheme.getTheme(iDialog);
			
			return getImageSize(theme, new System.String[]{iMode, iTitle});
		}
		
		public CATSize getImageSize(CATSession iSession, System.String iMode, System.String iTitle)
		{
			CATTheme theme = CATHTMLTheme.getTheme(iSession, CATTheme.getThemeName(iSession));
			
			return getImageSize(theme, new System.String[]{iMode, iTitle});
		}
		
		public System.String getImageURI(CATDialog iDialog, CATSize iSize, System.String iMode, System.String iTitle)
		{
			return CATDrawServlet.getImageURI(iDialog, this, iSize, new System.String[]{iMode, iTitle});
		}
		
		public System.String getImageURI(CATSession iSession, CATSize iSize, System.String iMode, System.String iTitle)
		{
			return CATDrawServlet.getImageURI(iSession, this, iSize, new System.String[]{iMode, iTitle});
		}
			

			public virtual void  drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, System.String[] iArgs)
			{
				// iArgs[0] is the mode and iArgs[1] the title text, matching the arrays built by
				// the getImageSize and getImageURI overloads above.
				CATDrawServlet.drawText(iGC, iTheme.getSkin(_group + "." + iArgs[0]), iTheme.getFont(_group + "." + iArgs[0] + ".Font"), iTheme.getColor(_group + "." + iArgs[0] + ".Text"), iArgs[1], iSize);
			}
			
			
			public virtual CATSize getImageSize(CATTheme iTheme, System.String[] iArgs)
			{
				CATSize size = CATDrawServlet.getTextSize(iTheme.getSkin(_group + "." + iArgs[0]), iTheme.getFont(_group + "." + iArgs[0] + ".Font"), iArgs[1]);
				if (size != null)
				{
					// Raises narrow results to 27 on the returned object itself: a measured width
					// of 20 becomes 27 and 40 stays 40, while a null size is returned as null.
					if (size.w < 27)
						size.w = 27;
				}
				return size;
			}
			
			public virtual System.String getName()
			{
				return "SI" + _group;
			}
	}
}
