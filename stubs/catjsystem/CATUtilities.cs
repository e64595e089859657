// Stand-in for the servlet host (com.quavanex.catjsystem): string helpers (hex, JS strings, file search) and the runtime error.
using System.Text;

namespace com.quavanex.catjsystem
{
    public class CATUtilities
    {
        // The UTF-8 bytes of the string, two upper-case hex digits each.
        public static string encodeToHexString(string iString)
        {
            if (iString == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(iString)) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        // The reverse of encodeToHexString (either case); throws on a string that is not hex.
        public static string decodeFromHexString(string iString)
        {
            if (iString == null) return null;
            return Encoding.UTF8.GetString(System.Convert.FromHexString(iString));
        }

        // The string to put between quotes (' or ") in JavaScript; '<' is escaped too, so a
        // "</script>" in the text does not end the script element.
        public static string encodeToJsString(string iString)
        {
            if (iString == null) return null;
            StringBuilder sb = new StringBuilder(iString.Length);
            foreach (char c in iString)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '<': sb.Append("\\x3C"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        // The file iRelativePath under the first folder of iRootPath (folders separated by the
        // system's path separator) that has it; iRelativePath as it is when iRootPath is null;
        // null when there is no such file.
        public static java.io.File searchFile(string iRootPath, string iRelativePath)
        {
            if (iRootPath == null)
                return System.IO.File.Exists(iRelativePath) ? new java.io.File(iRelativePath) : null;
            foreach (string root in iRootPath.Split(System.IO.Path.PathSeparator))
            {
                string path = System.IO.Path.Combine(root, iRelativePath);
                if (System.IO.File.Exists(path)) return new java.io.File(path);
            }
            return null;
        }
    }

    public class CATString
    {
        public static int length(string iString) { return iString == null ? 0 : iString.Length; }
        public static char charAt(string iString, int iIndex) { return iString[iIndex]; }
    }

    public class CATRuntimeError : java.lang.Throwable
    {
        private readonly string _component;
        private readonly string _messageClass;
        private readonly string _details;

        public CATRuntimeError(string iComponent, string iMessageClass, string iMessageDetails)
            : base(iMessageDetails)
        {
            _component = iComponent;
            _messageClass = iMessageClass;
            _details = iMessageDetails;
        }
        public virtual string getMessageDetails() { return _details; }
        public virtual string getComponent() { return _component; }
        public virtual string getMessageClass() { return _messageClass; }
    }
}
