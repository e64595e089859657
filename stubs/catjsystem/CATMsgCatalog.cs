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
        // The files read so far, by path, for every session.
        private static readonly Dictionary<string, java.util.Properties> _files = new Dictionary<string, java.util.Properties>();

        public CATMsgCatalog(CATEnvironment iEnv) { _env = iEnv; }

        // null when the catalog or the key does not exist.
        public virtual string get(string iCatalog, string iKey)
        {
            java.util.Properties p = getCatalog(iCatalog);
            return p != null ? p.getProperty(iKey) : null;
        }

        // The catalog's keys and values (the file's name=value lines); null when there is no such file.
        public virtual java.util.Properties getCatalog(string iCatalog)
        {
            string file = System.IO.Path.Combine(_env.getValue("CATMsgCatalogPath", "."), iCatalog + ".properties");
            lock (_files)
            {
                java.util.Properties p;
                if (_files.TryGetValue(file, out p)) return p;
                if (System.IO.File.Exists(file))
                {
                    p = new java.util.Properties();
                    foreach (KeyValuePair<string, string> v in CATEnvironment.readLines(file)) p.setProperty(v.Key, v.Value);
                }
                _files[file] = p;
                return p;
            }
        }

        internal static void flush()
        {
            lock (_files) { _files.Clear(); }
        }
    }
}
