// Stand-in for the servlet host (com.quavanex.catjsystem): HTTP on 127.0.0.1, servlets by name, sessions by cookie, the dispatch tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    public class CATHttpResponse
    {
        public int status = 200;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] body = new byte[0];
        public string text() { return Encoding.UTF8.GetString(body); }
    }

    public class CATServletHost
    {
        public const string COOKIE = "CATSESSION";

        private readonly CATEnvironment _env;
        private readonly Dictionary<string, CATServlet> _servlets = new Dictionary<string, CATServlet>();
        private readonly Dictionary<string, CATSession> _sessions = new Dictionary<string, CATSession>();
        private HttpListener _listener;

        public CATServletHost(CATEnvironment iEnv)
        {
            _env = iEnv;
            // CATInstallPath: the folder holding resources/ (the build output).
            if (_env.getValue("CATInstallPath", null) == null)
                _env.setValue("CATInstallPath", AppContext.BaseDirectory);
            catjsymonitor.CATMonitor.setEnvironment(_env);
        }

        public void register(string iName, CATServlet iServlet)
        {
            iServlet.init(_env);
            lock (_servlets) { _servlets[iName] = iServlet; }
        }

        // The open session with that ID, or null.
        public CATSession getSession(string iID)
        {
            lock (_sessions)
            {
                CATSession s;
                return iID != null && _sessions.TryGetValue(iID, out s) && s.isActive() ? s : null;
            }
        }

        // iUri: path?query. /<servlet name><path info>?query calls that servlet.
        public CATHttpResponse dispatch(string iMethod, string iUri, IDictionary<string, string> iHeaders, byte[] iBody)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (iHeaders != null)
                foreach (KeyValuePair<string, string> h in iHeaders) headers[h.Key] = h.Value;

            int q = iUri.IndexOf('?');
            string path = q >= 0 ? iUri.Substring(0, q) : iUri;
            string query = q >= 0 ? iUri.Substring(q + 1) : null;
            string decoded = Uri.UnescapeDataString(path);
            int slash = decoded.IndexOf('/', 1);
            string name = decoded.Length > 1 ? (slash > 0 ? decoded.Substring(1, slash - 1) : decoded.Substring(1)) : "";
            string pathInfo = slash > 0 ? decoded.Substring(slash) : null;

            CATServlet servlet;
            lock (_servlets) { _servlets.TryGetValue(name, out servlet); }
            CATHttpResponse response = new CATHttpResponse();
            if (servlet == null)
            {
                response.status = 404;
                return response;
            }

            string header;
            CATSession session = getSession(cookie(headers.TryGetValue("Cookie", out header) ? header : null));
            if (session == null)
            {
                session = new CATSession(Guid.NewGuid().ToString("N"), _env);
                lock (_sessions)
                {
                    foreach (string id in new List<string>(_sessions.Keys))
                        if (!_sessions[id].isActive()) _sessions.Remove(id);
                    _sessions[session.getID()] = session;
                }
                response.headers["Set-Cookie"] = COOKIE + "=" + session.getID() + "; Path=/; HttpOnly";
            }

            CATServletRequestImpl request = new CATServletRequestImpl(iMethod, path, query, headers, iBody, response);
            CATSession previous = session.beginRequest();
            try
            {
                long modified = iMethod == "GET" && headers.TryGetValue("If-Modified-Since", out header) ? servlet.getLastModified(pathInfo, session, request) : 0;
                DateTimeOffset since;
                if (modified > 0 && DateTimeOffset.TryParse(header, out since) && modified / 1000 <= since.ToUnixTimeSeconds())
                    response.status = 304;
                else
                    servlet.request(pathInfo, session, request);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error in servlet '" + name + "': " + e);
                request.reset();
                response.status = 500;
                request.write(Encoding.UTF8.GetBytes(e.Message));
            }
            finally
            {
                session.finishRequest(previous);
            }
            return request.finish();
        }

        private static string cookie(string iHeader)
        {
            if (iHeader == null) return null;
            foreach (string c in iHeader.Split(';'))
            {
                string t = c.Trim();
                if (t.StartsWith(COOKIE + "=")) return t.Substring(COOKIE.Length + 1);
            }
            return null;
        }

        // Serves the dispatch over HTTP on 127.0.0.1:iPort; returns at once.
        public void listen(int iPort)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            _listener.Start();
            _listener.BeginGetContext(onContext, null);
        }

        private void onContext(IAsyncResult iResult)
        {
            HttpListenerContext ctx;
            try { ctx = _listener.EndGetContext(iResult); }
            catch (Exception) { return; }
            _listener.BeginGetContext(onContext, null);
            try
            {
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string k in ctx.Request.Headers.AllKeys) headers[k] = ctx.Request.Headers[k];
                MemoryStream body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                CATHttpResponse r = dispatch(ctx.Request.HttpMethod, ctx.Request.RawUrl, headers, body.ToArray());
                ctx.Response.StatusCode = r.status;
                foreach (KeyValuePair<string, string> h in r.headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) ctx.Response.ContentType = h.Value;
                    else if (h.Key.Equals("Location", StringComparison.OrdinalIgnoreCase)) ctx.Response.RedirectLocation = h.Value;
                    else ctx.Response.Headers[h.Key] = h.Value;
                }
                if (r.status != 304)
                {
                    ctx.Response.ContentLength64 = r.body.Length;
                    if (ctx.Request.HttpMethod != "HEAD") ctx.Response.OutputStream.Write(r.body, 0, r.body.Length);
                }
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("HTTP error: " + e.Message);
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }
    }

    // One request as a servlet sees it; what the servlet sets goes into the CATHttpResponse.
    internal class CATServletRequestImpl : CATServletRequest
    {
        private readonly string _method;
        private readonly string _uri;
        private readonly Dictionary<string, string> _headers;
        private readonly CATHttpResponse _response;
        private readonly java.util.Hashtable _parameters = new java.util.Hashtable();
        private readonly MemoryStream _body = new MemoryStream();
        private ResponseOutput _output;
        private CATBrowserProperties _browser;
        // The files of a multipart body: field name, file name (one char per byte), content.
        internal readonly List<Tuple<string, string, byte[]>> _files = new List<Tuple<string, string, byte[]>>();

        internal CATServletRequestImpl(string iMethod, string iUri, string iQuery, Dictionary<string, string> iHeaders, byte[] iBody, CATHttpResponse iResponse)
        {
            _method = iMethod;
            _uri = iUri;
            _headers = iHeaders;
            _response = iResponse;
            if (iQuery != null) parseUrlEncoded(Encoding.ASCII.GetBytes(iQuery));
            string type;
            if (iBody != null && iBody.Length > 0 && _headers.TryGetValue("Content-Type", out type))
            {
                if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    parseUrlEncoded(iBody);
                else if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                    parseMultipart(iBody, type);
            }
        }

        private static readonly Encoding LATIN1 = Encoding.Latin1;

        private void add(string iName, string iValue)
        {
            // The first value of a name wins, as getParameter in a servlet.
            if (_parameters.get(iName) == null)
            {
                _parameters.put(iName, iValue);
            }
        }

        private void parseUrlEncoded(byte[] iData)
        {
            foreach (string pair in LATIN1.GetString(iData).Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                add(unescape(eq >= 0 ? pair.Substring(0, eq) : pair), eq >= 0 ? unescape(pair.Substring(eq + 1)) : "");
            }
        }

        // %XX and '+' decoded into bytes, each byte one char.
        private static string unescape(string iText)
        {
            StringBuilder sb = new StringBuilder(iText.Length);
            for (int i = 0; i < iText.Length; i++)
            {
                char c = iText[i];
                if (c == '+') sb.Append(' ');
                else if (c == '%' && i + 2 < iText.Length && Uri.IsHexDigit(iText[i + 1]) && Uri.IsHexDigit(iText[i + 2]))
                {
                    sb.Append((char)Convert.ToInt32(iText.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        private void parseMultipart(byte[] iBody, string iType)
        {
            int b = iType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0) return;
            string boundary = iType.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            string all = LATIN1.GetString(iBody);
            string delimiter = "--" + boundary;
            int pos = all.IndexOf(delimiter);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 2 > all.Length || all.Substring(start, 2) == "--") break;
                start += 2; // CRLF
                int next = all.IndexOf("\r\n" + delimiter, start);
                if (next < 0) break;
                int headEnd = all.IndexOf("\r\n\r\n", start);
                if (headEnd < 0 || headEnd > next) break;
                string head = all.Substring(start, headEnd - start);
                string content = all.Substring(headEnd + 4, next - headEnd - 4);
                string name = attribute(head, "name"), fileName = attribute(head, "filename");
                if (name != null)
                {
                    if (fileName != null)
                    {
                        _files.Add(Tuple.Create(name, fileName, LATIN1.GetBytes(content)));
                        add(name, fileName);
                    }
                    else add(name, content);
                }
                pos = next + 2;
            }
        }

        private static string attribute(string iHead, string iName)
        {
            foreach (string part in iHead.Split(new char[] { ';', '\n' }))
            {
                string t = part.Trim();
                if (t.StartsWith(iName + "=\"") && t.EndsWith("\""))
                    return t.Substring(iName.Length + 2, t.Length - iName.Length - 3);
            }
            return null;
        }

        public CATBrowserProperties getBrowserProperties()
        {
            if (_browser == null)
            {
                string ua;
                _browser = CATBrowserProperties.get(_headers.TryGetValue("User-Agent", out ua) ? ua : null);
            }
            return _browser;
        }
        public string getMethod() { return _method; }
        public java.io.OutputStream getOutput() { return _output ?? (_output = new ResponseOutput(this)); }
        public string getParameter(string iName) { return (string)_parameters.get(iName); }
        public java.util.Hashtable getParameters() { return _parameters; }
        public string getRequestURI() { return _uri; }
        public void sendError(int iStatus)
        {
            reset();
            _response.status = iStatus;
        }
        public void sendFullRedirect(string iURL)
        {
            reset();
            _response.status = 302;
            _response.headers["Location"] = iURL;
        }
        public void setCache(bool iCache)
        {
            if (iCache)
            {
                _response.headers["Cache-Control"] = "private";
                _response.headers.Remove("Pragma");
            }
            else
            {
                _response.headers["Cache-Control"] = "no-cache, no-store";
                _response.headers["Pragma"] = "no-cache";
            }
        }
        // The host sends the length of the body the servlet wrote.
        public void setContentLength(int iLength) { }
        public void setContentType(string iType) { _response.headers["Content-Type"] = iType; }
        public void setDateHeader(string iName, long iDate)
        {
            _response.headers[iName] = DateTimeOffset.FromUnixTimeMilliseconds(iDate).ToString("r");
        }

        internal void write(byte[] iData) { write(iData, 0, iData.Length); }
        internal void write(byte[] iData, int iOffset, int iLength) { lock (_body) { _body.Write(iData, iOffset, iLength); } }
        internal void write(int iByte) { lock (_body) { _body.WriteByte((byte)iByte); } }
        internal void reset() { lock (_body) { _body.SetLength(0); } }

        internal CATHttpResponse finish()
        {
            lock (_body) { _response.body = _body.ToArray(); }
            return _response;
        }

        // The response body as the servlets write it.
        private class ResponseOutput : java.io.OutputStream
        {
            private readonly CATServletRequestImpl _request;
            internal ResponseOutput(CATServletRequestImpl iRequest) { _request = iRequest; }
            public override void write(int b) { _request.write(b); }
            public override void write(byte[] b, int off, int len) { _request.write(b, off, len); }
        }
    }
}
