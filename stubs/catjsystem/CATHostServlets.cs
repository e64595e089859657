// Stand-in for the servlet host (com.quavanex.catjsystem): its own servlets: file (files under CATInstallPath), logout, upload.
using System;
using System.Collections.Generic;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    // /file/<path>: the file <path> under CATInstallPath.
    public class CATFileServlet : CATServlet
    {
        private static readonly Dictionary<string, string> _types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html; charset=utf-8" }, { ".htm", "text/html; charset=utf-8" }, { ".js", "text/javascript; charset=utf-8" },
            { ".css", "text/css; charset=utf-8" }, { ".txt", "text/plain; charset=utf-8" }, { ".gif", "image/gif" }, { ".png", "image/png" },
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".ico", "image/x-icon" }, { ".svg", "image/svg+xml" },
        };

        private static java.io.File find(string iPath, CATSession iSession)
        {
            if (iPath == null || Array.IndexOf(iPath.Split('/', '\\'), "..") >= 0) return null;
            return CATUtilities.searchFile(iSession.getEnv().getValue("CATInstallPath", null), iPath.TrimStart('/'));
        }

        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            java.io.File f = find(iPath, iSession);
            if (f == null)
            {
                iRequest.sendError(404);
                return;
            }
            string type;
            iRequest.setContentType(_types.TryGetValue(System.IO.Path.GetExtension(f.getPath()), out type) ? type : "application/octet-stream");
            iRequest.setDateHeader("Last-Modified", getLastModified(iPath, iSession, iRequest));
            byte[] data = System.IO.File.ReadAllBytes(f.getPath());
            iRequest.getOutput().write(data, 0, data.Length);
        }

        public override long getLastModified(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            java.io.File f = find(iPath, iSession);
            return f == null ? 0 : new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(f.getPath())).ToUnixTimeMilliseconds();
        }
    }

    public class CATFileServletNoCache : CATFileServlet
    {
        private static readonly long _startup = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        // The file servlet's URI of iPath, with a query that changes at each start of the host.
        public static string getURI(CATSession iSession, string iPath)
        {
            return CATServletManager.getURI(iSession, "file") + "/" + iPath + "?nocache=" + _startup;
        }
    }

    // /logout[?Restart=<URL>]: closes the session, then redirects to the restart URL, or shows
    // the logout page (setting CATLogOutPage, under CATInstallPath).
    public class CATLogoutServlet : CATServlet
    {
        public static string getUrlToLogoutServlet(CATSession iSession, bool iFlag, string iArg3, string iRestartURL)
        {
            string url = CATServletManager.getURI(iSession, "logout");
            return iRestartURL != null ? url + "?Restart=" + Uri.EscapeDataString(iRestartURL) : url;
        }

        // iTimedOut: 1 when the session timed out (every caller); the URL is the same.
        public static string getUrlToLogoutServlet(CATSession iSession, bool iFlag, string iArg3, string iRestartURL, int iTimedOut)
        {
            return getUrlToLogoutServlet(iSession, iFlag, iArg3, iRestartURL);
        }

        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            string restart = iRequest.getParameter("Restart");
            string page = iSession.getEnv().getValue("CATLogOutPage", "resources/HTML/CATJDialogLogOut.html");
            java.io.File f = CATUtilities.searchFile(iSession.getEnv().getValue("CATInstallPath", null), page);
            iSession.close();
            iRequest.setCache(false);
            if (restart != null)
                iRequest.sendFullRedirect(restart);
            else if (f == null)
                iRequest.sendError(404);
            else
            {
                iRequest.setContentType("text/html; charset=utf-8");
                byte[] data = System.IO.File.ReadAllBytes(f.getPath());
                iRequest.getOutput().write(data, 0, data.Length);
            }
        }
    }

    // Receives uploaded files. The uploader is registered for the session under an ID
    // (registerUploader); the path names it: .../uploader/<ID>, with '/' in the ID as '_'.
    public interface CATIUploader
    {
        // A file of the multipart body: the file name as the browser sent it (one char per byte)
        // and its content.
        void upload(string iFileName, byte[] iContent);
    }

    // A multipart POST to .../uploader/<ID>: hands each file to that uploader, then calls
    // requestRender (with a null uploader when none is registered under that ID). A file field
    // without a file, or an empty file, is not handed on: session property UploadError then
    // holds " " + its name.
    public class CATUploadServlet : CATServlet
    {
        public static void registerUploader(CATSession iSession, string iID, CATIUploader iUploader)
        {
            iSession.setProperty("CATUploader." + iID.Replace('/', '_'), iUploader);
        }

        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            string id = getParameter(iPath, "uploader");
            CATIUploader uploader = id != null ? (CATIUploader)iSession.getProperty("CATUploader." + id) : null;
            if (uploader != null)
            {
                foreach (Tuple<string, string, byte[]> f in ((CATServletRequestImpl)iRequest)._files)
                {
                    if (f.Item2.Length == 0 || f.Item3.Length == 0)
                        iSession.setProperty("UploadError", " " + f.Item2);
                    else
                        uploader.upload(f.Item2, f.Item3);
                }
            }
            requestRender(uploader, iPath, iSession, iRequest);
        }

        // Answers an empty page; CATHTMLUploadServlet answers the page to show.
        public virtual void requestRender(CATIUploader iUploader, string iPathInfo, CATSession iSession, CATServletRequest iRequest) { }

        // The value after segment iName in a path of name/value segments (/ID/x/JdgFrame/y/...).
        public virtual string getParameter(string iPathInfo, string iName)
        {
            if (iPathInfo == null) return null;
            string[] s = iPathInfo.TrimStart('/').Split('/');
            for (int i = 0; i + 1 < s.Length; i += 2)
                if (s[i] == iName) return s[i + 1];
            return null;
        }
    }
}
