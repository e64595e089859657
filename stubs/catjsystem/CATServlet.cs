// Stand-in for the servlet host (com.quavanex.catjsystem): servlets, the request seen by a servlet, browser properties, servlet URIs.
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    public class CATServlet
    {
        public virtual void request(string iPath, CATSession iSession, CATServletRequest iRequest) { iRequest.sendError(405); }
        public virtual void init(CATEnvironment iEnv) { }
        // 0: unknown, so the host always runs request().
        public virtual long getLastModified(string iPath, CATSession iSession, CATServletRequest iRequest) { return 0; }
        // J# convention: Java clone() is exposed as a new virtual slot "MemberwiseClone"; the
        // subclasses in this code base override it (CATKillServlet, CATMenuServlet, ...).
        public new virtual object MemberwiseClone() { return base.MemberwiseClone(); }
    }

    public interface CATServletRequest
    {
        CATBrowserProperties getBrowserProperties();
        string getMethod();
        java.io.OutputStream getOutput();
        string getParameter(string iName);
        java.util.Hashtable getParameters();
        string getRequestURI();
        void sendError(int iStatus);
        void sendFullRedirect(string iURL);
        void setCache(bool iCache);
        void setContentLength(int iLength);
        void setContentType(string iType);
        void setDateHeader(string iName, long iDate);
    }

    public class CATServletManager
    {
        public static string getURI(CATSession iSession, string iServletName) { return "/" + iServletName; }
    }

    public class CATBrowserProperties
    {
        // Types: 1 Internet Explorer, 2 Netscape Navigator (before the Gecko engine),
        // 5 the Mozilla family (Gecko, WebKit, Blink: every current browser).
        public const int BT_IENXX = 1;
        public const int BT_NETSCAPE = 2;
        public const int BT_MOZILLA = 5;

        private int _type;
        private float _version;
        private bool _windows;

        public static CATBrowserProperties get(string iUserAgent)
        {
            string ua = iUserAgent ?? "";
            CATBrowserProperties p = new CATBrowserProperties();
            p._windows = ua.Contains("Windows") || ua.Contains("Win32") || ua.Contains("Win64");
            if (ua.Contains("MSIE "))
            {
                p._type = BT_IENXX;
                p._version = number(ua, "MSIE ");
            }
            else if (ua.Contains("Trident/"))
            {
                p._type = BT_IENXX;
                p._version = number(ua, "rv:");
            }
            else if (ua.StartsWith("Mozilla/4") && !ua.Contains("compatible") || ua.Contains("Netscape/"))
            {
                p._type = BT_NETSCAPE;
                p._version = ua.Contains("Netscape/") ? number(ua, "Netscape/") : number(ua, "Mozilla/");
            }
            else
            {
                p._type = BT_MOZILLA;
                foreach (string k in new string[] { "Firefox/", "Edg/", "Chrome/", "Version/", "Mozilla/" })
                    if (ua.Contains(k)) { p._version = number(ua, k); break; }
            }
            return p;
        }

        // The number (digits and one dot) that follows iKey in iText; 0 when there is none.
        private static float number(string iText, string iKey)
        {
            int i = iText.IndexOf(iKey);
            if (i < 0) return 0;
            i += iKey.Length;
            int j = i;
            bool dot = false;
            while (j < iText.Length && (char.IsDigit(iText[j]) || (iText[j] == '.' && !dot)))
            {
                if (iText[j] == '.') dot = true;
                j++;
            }
            float v;
            return float.TryParse(iText.Substring(i, j - i).TrimEnd('.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public virtual int getType() { return _type; }
        public virtual float getVersion() { return _version; }
        public virtual bool isWindows() { return _windows; }
    }
}
