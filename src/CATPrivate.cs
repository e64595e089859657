using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    public class CATPrivate : com.quavanex.catjdialog.CATPrivate
    {
        public static bool getCachedBooleanEnv(string iName, bool iDefault) { return false; }
        public static int getCachedIntEnv(string iName, int iDefault) { return 0; }
        public static int countChildren(CATDialog iDialog) { return 0; }
        public static string getRootName(CATDialog iDialog) { return null; }
        public static bool isChildOf(CATDialog iDialog, CATDialog iAncestor) { return false; }
        public static CATDocumentManager getTopDocMgr(CATDialog iDialog) { return null; }
        public static CATMsgCatalog getMessageCatalog(CATDialog iDialog) { return null; }
        public static java.io.Reader getResource(CATSession iSession, string iPath) { return null; }
        public static string getShortClassName(java.lang.Class iClass) { return null; }
        public static string getGeneratedID(CATSession iSession) { return null; }
    }
}
