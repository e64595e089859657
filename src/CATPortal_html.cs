using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    public class CATPortal_html
    {
        public class BodyClassStyleManager : CATIFrameStyleManager
        {
            public BodyClassStyleManager(string iBodyClass) { }
            public virtual void renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, string iPathInfo, java.util.Hashtable iParams) { }
        }
        public class CollapseStyleManager : CATIFrameStyleManager
        {
            public CollapseStyleManager(string iBodyClass) { }
            public virtual void renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, string iPathInfo, java.util.Hashtable iParams) { }
        }
        public class TransparentStyleManager : CATIFrameStyleManager
        {
            public virtual CATIColor getBgColor(CATTheme iTheme) { return null; }
            public virtual void renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, string iPathInfo, java.util.Hashtable iParams) { }
        }
    }
}
