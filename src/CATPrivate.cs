using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjdialog.catjdghtml.impl;

namespace com.quavanex.catjdialog.catjdghtml
{
    /// <summary>
    /// Privileged helpers of the HTML layer. The refresh notifications and the event-processing
    /// hooks come from the model's CATPrivate; the helpers here need only public calls.
    /// </summary>
    public class CATPrivate : com.quavanex.catjdialog.CATPrivate
    {
        private static java.util.Hashtable _envCache = new java.util.Hashtable();
        private static long _lastID = java.lang.System.currentTimeMillis();

        /// <summary>
        /// The setting read from the current session's environment the first time a name is asked
        /// for, then kept for the process. Without a current session the default is returned and
        /// nothing is kept.
        /// </summary>
        public static bool getCachedBooleanEnv(string iName, bool iDefault)
        {
            string value = getCachedEnv(iName);
            if (value == null)
                return iDefault;
            return value.Trim().ToLowerInvariant().Equals("true");
        }

        public static int getCachedIntEnv(string iName, int iDefault)
        {
            string value = getCachedEnv(iName);
            if (value == null)
                return iDefault;
            return java.lang.Integer.parseInt(value.Trim());
        }

        private static string getCachedEnv(string iName)
        {
            lock (_envCache)
            {
                if (_envCache.get(iName) != null)
                    return (string) _envCache.get(iName);
                CATSession session = CATSession.getCurrentSession();
                if (session == null)
                    return null;
                string value = session.getEnv().getValue(iName, null);
                if (value != null)
                    _envCache.put(iName, value);
                return value;
            }
        }

        public static int countChildren(CATDialog iDialog)
        {
            int count = 0;
            java.util.Enumeration e = iDialog.getChildren();
            while (e.hasMoreElements())
            {
                e.nextElement();
                count++;
            }
            return count;
        }

        /// <summary>
        /// Name of the command that holds iDialog: the ancestor (or iDialog itself) whose parent
        /// is a document manager.
        /// </summary>
        public static string getRootName(CATDialog iDialog)
        {
            CATDialog d = iDialog;
            while (d.getParent() != null && !(d.getParent() is CATDocumentManager))
                d = d.getParent();
            return d.getName();
        }

        /// <summary>
        /// True when iAncestor is iDialog or one of its ancestors; false for a null ancestor.
        /// </summary>
        public static bool isChildOf(CATDialog iDialog, CATDialog iAncestor)
        {
            for (CATDialog d = iDialog; d != null; d = d.getParent())
                if (d == iAncestor)
                    return true;
            return false;
        }

        /// <summary>
        /// The outermost document manager among iDialog and its ancestors, or null.
        /// </summary>
        public static CATDocumentManager getTopDocMgr(CATDialog iDialog)
        {
            CATDocumentManager top = null;
            for (CATDialog d = iDialog; d != null; d = d.getParent())
                if (d is CATDocumentManager)
                    top = (CATDocumentManager) d;
            return top;
        }

        public static CATMsgCatalog getMessageCatalog(CATDialog iDialog)
        {
            return iDialog.getSession().getMessageCatalog();
        }

        /// <summary>
        /// Opens a resource file (path relative to CATInstallPath, e.g.
        /// resources/HTML/CATJDialogLogOut.html), read as UTF-8.
        /// </summary>
        public static java.io.Reader getResource(CATSession iSession, string iPath)
        {
            return new java.io.FileReader(CATUtilities.searchFile(iSession.getEnv().getValue("CATInstallPath", null), iPath));
        }

        public static string getShortClassName(java.lang.Class iClass)
        {
            string name = iClass.getName();
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// A new identifier on each call, used to make frame URLs unique.
        /// </summary>
        public static string getGeneratedID(CATSession iSession)
        {
            return System.Threading.Interlocked.Increment(ref _lastID).ToString();
        }
    }
}
