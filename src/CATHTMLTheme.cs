using System;

using java.lang;
using java.util;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;

namespace com.quavanex.catjdialog.catjdghtml
{
    /**
     * This class is responsible for handling basic images and images collection at a low level.
     * For handling CATJDialog themes, see the class CATTheme.
     * @see com.quavanex.catjdialog.theme.CATAppImageFactory
     * @see com.quavanex.catjdialog.theme.CATTheme
     * @see com.quavanex.catjdialog.theme.CATIPicto
     */
    public partial class CATHTMLTheme : CATIImageCollection
    {
        /** The list of currently loaded themes. */
        private Hashtable _themes;

        /** The list of currently loaded images. */
        private Hashtable _images;

        /// <summary>
        /// Set by the first getDynamicTheme call and never reset, not even by reloadTheme.
        /// </summary>
        private String resourcePath;

        private static CATHTMLTheme defaultTheme = new CATHTMLTheme();

        /// <summary>
        /// Locks the same object getDynamicTheme locks on the shared instance, so a reload never
        /// interleaves with a theme lookup; getImage takes no lock.
        /// </summary>
        public static void reloadTheme()
        {
            lock (defaultTheme)
            {
                defaultTheme._themes.clear();
                defaultTheme._themes = new Hashtable();
                defaultTheme._images.clear();
                defaultTheme._images= new Hashtable();
            }
        }

        public static CATTheme getTheme(CATDialog iDialog)
        {
            return defaultTheme.getDynamicTheme(iDialog.getSession(), CATTheme.getThemeName(iDialog));
        }    

        public static CATTheme getTheme(CATSession iSession, String iName)
        {
            return defaultTheme.getDynamicTheme(iSession, iName);
        }    

        /**
         * Gets an image from its name.
         * @return An image that contains all the icons of the application.
         */
        public virtual CATIImage getImage(String iName)
        {
            // First try to check in the already loaded image.

            CATIImage anImage = (CATIImage)_images.get(iName);
            if (anImage != null)
                return anImage;

            // Parse image name to search for crop parameters

            int aPos = iName.LastIndexOf('#');
            // "name#x,y,w,h" is a crop of "name", e.g. "icons.gif#0,16,16,16" is 16×16 at (0,16).
            // The last '#' splits, so the source name may contain '#'.
            if (aPos >= 0)
            {
                // Extract basic image name.

                CATIImage aSourceImage = getImage(iName.Substring(0, aPos));
                if (aSourceImage == null)
                    return null;

                // Parse image name to search for crop parameters

                StringTokenizer aTokenizer = new StringTokenizer(iName.Substring(aPos+1), ",") ;
                // A wrong field count gives null and nothing is cached; a non-numeric field throws
                // from Integer.valueOf.
                if (aTokenizer.countTokens() != 4)
                    return null;
                int aVal_x      = Integer.valueOf(aTokenizer.nextToken()).intValue();
                int aVal_y      = Integer.valueOf(aTokenizer.nextToken()).intValue();
                int aVal_width  = Integer.valueOf(aTokenizer.nextToken()).intValue();
                int aVal_height = Integer.valueOf(aTokenizer.nextToken()).intValue();

                CATIImage aCroppedImage = CATImageFactory.getCropImage(aSourceImage, aVal_x, aVal_y, aVal_width, aVal_height);

                // Both the crop, under its full name, and its source, by the recursive call, end
                // up cached.
                _images.put(iName, aCroppedImage);

                return aCroppedImage;
            }
            else
            {
                // Try to build an instance of CATIImage allocated from a concrete image source

                java.io.File aSource = CATUtilities.searchFile(resourcePath, iName);
                if (aSource != null && aSource.exists() && aSource.canRead())
                {
                    anImage = CATImageFactory.getFileImage(aSource);
                    _images.put(iName, anImage);
                    return anImage;
                }

                // Misses are not cached, so a missing file is searched again on every call.
                return null;
            }
        }

        /**
         * Return the size of an image, if possible.
         * @param iName the image name
         * @return 0-size if not found, >0-size otherwise.
         */
        public static CATSize getImageSize(String iName)
        {
            // A missing name or image gives 0×0, never null.
            CATSize aSize = new CATSize(0, 0);
            if (iName == null)
                return aSize;
            // Looks only under "resources/graphic/", through the shared instance.
            CATIImage anImage = defaultTheme.getImage("resources/graphic/" + iName);
            if (anImage != null)
            {
                aSize.w = anImage.getWidth();
                aSize.h = anImage.getHeight();
            }
            return aSize;
        }

        public CATHTMLTheme()
        {
            _themes = new Hashtable();
            _images = new Hashtable();
            resourcePath = null;
        }

        /**
         * Gets a theme from its name: read once from resources/theme/<name>.theme under the
         * install path, then kept in the list of loaded themes.
         */
        public virtual CATTheme getDynamicTheme(CATSession iSession, String iThemeName)
        {
            lock (this)
            {
                // The install path comes from the first session that asks; later sessions' values
                // are not read.
                if (resourcePath == null)
                    resourcePath = iSession.getEnv().getValue("CATInstallPath", null);
                CATTheme aTheme = (CATTheme)_themes.get(iThemeName);
                if (aTheme == null)
                {
                    // Built once per name and kept until reloadTheme; the theme gets this
                    // collection to load its images.
                    aTheme = new CATTheme(iThemeName, CATUtilities.searchFile(resourcePath, "resources/theme/" + iThemeName + ".theme"), this);
                    _themes.put(iThemeName, aTheme);
                }
                return aTheme;
            }
        }
    }
}
