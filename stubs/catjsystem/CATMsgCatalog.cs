// Stand-in for the servlet host (com.quavanex.catjsystem): message catalogs, one plain key=value file <catalog>.properties in folder CATMsgCatalogPath.
using System.Collections.Generic;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    public interface CATMessageCatalog
    {
        string get(string iCatalog, string iKey);
    }

    public class CATMsgCatalog : CATMessageCatalog
    {
        private readonly CATEnvironment _env;
        private readonly Dictionary<string, java.util.Properties> _catalogs = new Dictionary<string, java.util.Properties>();

        public CATMsgCatalog(CATEnvironment iEnv) { _env = iEnv; }

        // null when the catalog or the key does not exist.
        public virtual string get(string iCatalog, string iKey)
        {
            java.util.Properties p = getCatalog(iCatalog);
            return p != null ? p.getProperty(iKey) : null;
        }

        // The catalog's keys and values (UTF-8 file; blank lines and # lines skipped); null when
        // there is no such file.
        public virtual java.util.Properties getCatalog(string iCatalog)
        {
            lock (_catalogs)
            {
                java.util.Properties p;
                if (_catalogs.TryGetValue(iCatalog, out p)) return p;
                string file = System.IO.Path.Combine(_env.getValue("CATMsgCatalogPath", "."), iCatalog + ".properties");
                if (System.IO.File.Exists(file))
                {
                    p = new java.util.Properties();
                    foreach (string line in System.IO.File.ReadAllLines(file))
                    {
                        string t = line.Trim();
                        int eq = t.IndexOf('=');
                        if (t.Length == 0 || t.StartsWith("#") || eq <= 0) continue;
                        p.setProperty(t.Substring(0, eq).Trim(), t.Substring(eq + 1).Trim());
                    }
                }
                _catalogs[iCatalog] = p;
                return p;
            }
        }

        internal void flush()
        {
            lock (_catalogs) { _catalogs.Clear(); }
        }
    }
}
