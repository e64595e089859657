using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    public class CATSessionCloseTimer : java.lang.Runnable
    {
        public CATSessionCloseTimer(CATSession iSession, long iDelayMillis, string iTheme, string iPath) { }
    }
}
