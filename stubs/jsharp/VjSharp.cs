// Stand-in for the J# runtime (vjscor/vjslib): com.ms.vjsharp.cor, .lang and .util, the members the code calls.
namespace com.ms.vjsharp.cor
{
    // NB: named without the "Attribute" suffix: CATToolbar_html.cs:21-23 aliases
    // com.ms.vjsharp.cor.JavaFlags / JavaInterfaces / JavaThrownExceptions as type names.
    // Marks only: nothing reads them.
    public sealed class JavaFlags : System.Attribute { public JavaFlags(int flags) { } }
    public sealed class JavaInterface : System.Attribute { }
    public sealed class JavaInterfaces : System.Attribute { public JavaInterfaces(string interfaces) { } }
    public sealed class JavaThrownExceptions : System.Attribute { public JavaThrownExceptions(string exceptions) { } }
}
namespace com.ms.vjsharp.lang
{
    public sealed class ObjectImpl
    {
        private static readonly System.Reflection.MethodInfo _memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // java.lang.Object.clone: a shallow copy. Calls System.Object's own MemberwiseClone, not the
        // "new virtual MemberwiseClone" of the J# classes (which call this method).
        public static object clone(object obj) { return _memberwiseClone.Invoke(obj, null); }
        public static java.lang.Class getClass(object obj)
        {
            java.lang.Throwable t = obj as java.lang.Throwable;
            return new java.lang.Class(t != null && t._wrapped != null ? t._wrapped.GetType() : obj.GetType());
        }
        // java.lang.Object.toString: class name @ hex hash code.
        public static string jloToString(object obj) { return getClass(obj).getName() + "@" + obj.GetHashCode().ToString("x"); }
    }
    // java.lang.String's methods over System.String.
    public sealed class StringImpl
    {
        public static char charAt(string s, int index) { return s[index]; }
        public static bool equals(string s, object anObject) { return s.Equals(anObject); }
        public static int indexOf(string s, char ch) { return s.IndexOf(ch); }
        public static int indexOf(string s, char ch, int fromIndex)
        {
            if (fromIndex < 0) fromIndex = 0;
            return fromIndex >= s.Length ? -1 : s.IndexOf(ch, fromIndex);
        }
        public static int indexOf(string s, string str) { return s.IndexOf(str, System.StringComparison.Ordinal); }
        public static int length(string s) { return s.Length; }
        public static string replace(string s, char oldChar, char newChar) { return s.Replace(oldChar, newChar); }
        public static bool startsWith(string s, string prefix) { return s.StartsWith(prefix, System.StringComparison.Ordinal); }
        public static string substring(string s, int beginIndex) { return s.Substring(beginIndex); }
        public static string substring(string s, int beginIndex, int endIndex) { return s.Substring(beginIndex, endIndex - beginIndex); }
        // Java trims every character up to ' ' at both ends.
        public static string trim(string s)
        {
            int b = 0, e = s.Length;
            while (b < e && s[b] <= ' ') b++;
            while (e > b && s[e - 1] <= ' ') e--;
            return s.Substring(b, e - b);
        }
        public static string valueOf(int i) { return i.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static string valueOf(char c) { return c.ToString(); }
        public static string valueOf(bool b) { return b ? "true" : "false"; }
    }
    public sealed class ThrowableWrapper
    {
        // A Throwable stays itself; any other exception is wrapped with its message and stack trace.
        public static java.lang.Throwable wrapThrowable(System.Exception e)
        {
            if (e == null || e is java.lang.Throwable) return (java.lang.Throwable)e;
            return new java.lang.Throwable(e);
        }
    }
    public sealed class __vj2csConversion
    {
        public static java.lang.Class GetTypeOf(System.Type t) { return new java.lang.Class(t); }
    }
}
namespace com.ms.vjsharp.util
{
    public sealed class Utilities
    {
        // Java's (int) cast: NaN gives 0, out-of-range values saturate, the rest truncate toward zero.
        public static int doubleToInt(double d)
        {
            if (double.IsNaN(d)) return 0;
            if (d >= int.MaxValue) return int.MaxValue;
            if (d <= int.MinValue) return int.MinValue;
            return (int)d;
        }
    }
}
