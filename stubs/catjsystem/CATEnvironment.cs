// Stand-in for the servlet host (com.quavanex.catjsystem.catjsyenv and CATSetting): the settings, a plain name=value file.
using System.Collections.Generic;

namespace com.quavanex.catjsystem.catjsyenv
{
    public class CATEnvironment
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly CATEnvironment _parent;

        public CATEnvironment() { }
        // A layer over iParent: values set here hide the parent's, the others are read through.
        public CATEnvironment(CATEnvironment iParent) { _parent = iParent; }

        // Reads the file's name=value lines (see readLines).
        // CATMsgCatalogPath, the folder of the message catalogs, defaults to the file's folder.
        public static CATEnvironment load(string iPath)
        {
            CATEnvironment env = new CATEnvironment();
            foreach (KeyValuePair<string, string> v in readLines(iPath)) env.setValue(v.Key, v.Value);
            if (env.getValue("CATMsgCatalogPath", null) == null)
                env.setValue("CATMsgCatalogPath", System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(iPath)));
            return env;
        }

        // The name=value lines of a UTF-8 file, trimmed; blank lines, lines starting with # and
        // lines without a name are skipped.
        internal static IEnumerable<KeyValuePair<string, string>> readLines(string iPath)
        {
            foreach (string line in System.IO.File.ReadAllLines(iPath))
            {
                string t = line.Trim();
                int eq = t.IndexOf('=');
                if (t.Length == 0 || t.StartsWith("#") || eq <= 0) continue;
                yield return new KeyValuePair<string, string>(t.Substring(0, eq).Trim(), t.Substring(eq + 1).Trim());
            }
        }

        public virtual string getValue(string iName, string iDefault)
        {
            string v;
            lock (_values)
            {
                if (_values.TryGetValue(iName, out v)) return v;
            }
            return _parent != null ? _parent.getValue(iName, iDefault) : iDefault;
        }

        public virtual void setValue(string iName, string iValue)
        {
            lock (_values) { _values[iName] = iValue; }
        }
    }
}

namespace com.quavanex.catjsystem
{
    using com.quavanex.catjsystem.catjsyenv;

    // The preferences of a user: a layer over the settings, so a preference set here hides the
    // setting of that name and leaves the settings as they are.
    public class CATSetting
    {
        private readonly CATEnvironment _prefs;
        // iSaved: always false in the callers (the preferences are not saved).
        public CATSetting(CATEnvironment iEnv, bool iSaved) { _prefs = new CATEnvironment(iEnv); }
        public virtual string getValue(string iName, string iDefault) { return _prefs.getValue(iName, iDefault); }
        public virtual void setValue(string iName, string iValue) { _prefs.setValue(iName, iValue); }
    }
}
