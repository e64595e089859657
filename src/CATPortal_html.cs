using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    /// <summary>
    /// Frame style managers of the portal-like containers (work area, browser): each decides how
    /// the root of a frame's document is written.
    /// </summary>
    public class CATPortal_html
    {
        /// <summary>
        /// The frame's body gets the given CSS class (e.g. "StdFrame", "Browser"); the root fills
        /// the frame.
        /// </summary>
        public class BodyClassStyleManager : CATIFrameStyleManager
        {
            private string _bodyClass;
            protected int _position = CATPosition.FILL;

            public BodyClassStyleManager(string iBodyClass)
            {
                _bodyClass = iBodyClass;
            }

            public virtual void renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, string iPathInfo, java.util.Hashtable iParams)
            {
                iWriter.setBodyClass(_bodyClass);
                CATJdgFrameImpl.renderFrameRoot(iRoot, iRenderer, iWriter, iParams, _position);
            }
        }

        /// <summary>
        /// Like BodyClassStyleManager, but the root keeps its own size instead of filling the frame
        /// (the browser's toolbar column).
        /// </summary>
        public class CollapseStyleManager : BodyClassStyleManager
        {
            public CollapseStyleManager(string iBodyClass) : base(iBodyClass)
            {
                _position = CATPosition.NOFILL;
            }
        }

        /// <summary>
        /// The frame's body is transparent, so the page behind shows through; widgets that draw
        /// borders in the background colour ask getBgColor.
        /// </summary>
        public class TransparentStyleManager : CATIFrameStyleManager
        {
            public virtual CATIColor getBgColor(CATTheme iTheme)
            {
                return iTheme.getColor("Background");
            }

            public virtual void renderFrameRoot(CATDialog iRoot, CATHTMLRenderer iRenderer, CATDocWriterImpl iWriter, string iPathInfo, java.util.Hashtable iParams)
            {
                iWriter.addBodyArgument("style", "background-color:transparent");
                CATJdgFrameImpl.renderFrameRoot(iRoot, iRenderer, iWriter, iParams, CATPosition.FILL);
            }
        }
    }
}
