using System;
using System.Collections.Generic;
using System.Text;
using com.quavanex.catjsystem;

// A browser session on the one host of the test run: keeps its CATSESSION cookie.
public class Client
{
    private static readonly Lazy<CATServletHost> _host = new Lazy<CATServletHost>(Program.CreateHost);
    public static CATServletHost Host { get { return _host.Value; } }

    // The host this client talks to: the shared one, unless the test gives its own.
    private readonly CATServletHost _on;
    public string Cookie;
    public string UserAgent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/130.0.0.0 Safari/537.36";

    public Client(CATServletHost iHost = null) { _on = iHost ?? Host; }

    // The session of this client on the host (null before its first request or once closed).
    public CATSession Session { get { return Cookie == null ? null : _on.getSession(Cookie.Substring(Cookie.IndexOf('=') + 1)); } }

    public CATHttpResponse Get(string iUri) { return Send("GET", iUri, null, null); }

    // A urlencoded form: name, value, name, value, ... (values sent as UTF-8, as a browser does).
    public CATHttpResponse Post(string iUri, params string[] iNameValues)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i + 1 < iNameValues.Length; i += 2)
            sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(iNameValues[i])).Append('=').Append(Uri.EscapeDataString(iNameValues[i + 1]));
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        return Send("POST", iUri, headers, Encoding.ASCII.GetBytes(sb.ToString()));
    }

    public CATHttpResponse Send(string iMethod, string iUri, IDictionary<string, string> iHeaders, byte[] iBody)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (iHeaders != null)
            foreach (KeyValuePair<string, string> h in iHeaders) headers[h.Key] = h.Value;
        if (Cookie != null && !headers.ContainsKey("Cookie")) headers["Cookie"] = Cookie;
        if (!headers.ContainsKey("User-Agent")) headers["User-Agent"] = UserAgent;
        CATHttpResponse r = _on.dispatch(iMethod, iUri, headers, iBody);
        string set;
        if (r.headers.TryGetValue("Set-Cookie", out set)) Cookie = set.Split(';')[0];
        return r;
    }
}
