using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    public class CATOverlayImageGenerator
    {
        public static CATOverlayImageGenerator get(string iThemeGroup) { return null; }
        public virtual CATSize getImageSize(CATDialog iDialog, string iMode, string iStyle, string iTitle) { return null; }
        public virtual string getImageURI(CATDialog iDialog, CATSize iSize, string iMode, string iStyle, string iTitle) { return null; }
    }
}
