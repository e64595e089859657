// Stand-in for the J# runtime (vjslib): java.lang, the members the code calls, with Java's behaviour.
// NB: inside namespace java.lang, "System" means java.lang.System, hence global::System.
namespace java.lang
{
    public class Throwable : global::System.Exception
    {
        private string _message;
        private string[] _frames;
        internal global::System.Exception _wrapped;

        public Throwable(string message) : base(message)
        {
            // Java fills the stack trace when the throwable is built.
            _message = message;
            _frames = frames(new global::System.Diagnostics.StackTrace(1, true), true);
        }
        // Wraps a .NET exception (see ThrowableWrapper.wrapThrowable).
        internal Throwable(global::System.Exception e) : base(e.Message, e.InnerException)
        {
            _message = e.Message;
            _wrapped = e;
            _frames = frames(new global::System.Diagnostics.StackTrace(e, true), false);
        }

        private static string[] frames(global::System.Diagnostics.StackTrace iTrace, bool iSkipCtors)
        {
            var list = new global::System.Collections.Generic.List<string>();
            foreach (var f in iTrace.GetFrames())
            {
                var m = f.GetMethod();
                if (m == null || m.DeclaringType == null) continue;
                if (iSkipCtors && list.Count == 0 && m is global::System.Reflection.ConstructorInfo && typeof(Throwable).IsAssignableFrom(m.DeclaringType)) continue;
                iSkipCtors = false;
                string file = f.GetFileName();
                list.Add(m.DeclaringType.FullName + "." + m.Name + "(" + (file != null ? global::System.IO.Path.GetFileName(file) + ":" + f.GetFileLineNumber() : "Unknown Source") + ")");
            }
            return list.ToArray();
        }

        public virtual string getMessage() { return _message; }

        public virtual void printStackTrace()
        {
            java.io.PrintWriter s = new java.io.PrintWriter(System.err);
            printStackTrace(s);
            s.flush();
        }

        public virtual void printStackTrace(java.io.PrintWriter s)
        {
            string prefix = "";
            for (global::System.Exception e = this; e != null; e = e.InnerException)
            {
                Throwable t = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
                s.println(prefix + t.ToString());
                // Each cause prints all of its frames, whereas Java shortens the frames a cause
                // shares with the enclosing trace to "... n more".
                foreach (string f in t._frames) s.println("\tat " + f);
                prefix = "Caused by: ";
            }
        }

        // Java's toString: class name, then ": message" when there is one.
        public override string ToString()
        {
            string msg = getMessage();
            string name = com.ms.vjsharp.lang.ObjectImpl.getClass(this).getName();
            return msg != null ? name + ": " + msg : name;
        }
    }
    public class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
    }
    public class ClassNotFoundException : Exception { public ClassNotFoundException(string s) : base(s) { } }
    public class IllegalAccessException : Exception { public IllegalAccessException(string s) : base(s) { } }
    public class InstantiationException : Exception { public InstantiationException(string s) : base(s) { } }
    public class NumberFormatException : Exception { public NumberFormatException(string s) : base(s) { } }

    public interface Runnable { void run(); }

    public sealed class Integer
    {
        private readonly int _value;
        public Integer(int value) { _value = value; }
        public int intValue() { return _value; }
        public static int parseInt(string s)
        {
            int v;
            // .NET's int parsing takes only ASCII digits, whereas Java's parseInt also accepts
            // other Unicode decimal digits.
            if (s == null || !int.TryParse(s, global::System.Globalization.NumberStyles.AllowLeadingSign, global::System.Globalization.CultureInfo.InvariantCulture, out v))
                throw new NumberFormatException(s == null ? "null" : "For input string: \"" + s + "\"");
            return v;
        }
        public static Integer valueOf(string s) { return new Integer(parseInt(s)); }
        public override bool Equals(object obj) { return obj is Integer && ((Integer)obj)._value == _value; }
        public override int GetHashCode() { return _value; }
        public override string ToString() { return _value.ToString(global::System.Globalization.CultureInfo.InvariantCulture); }
    }
    /// <summary>
    /// Without an Equals override, two Boolean objects of the same value are unequal here, unlike
    /// Java's Boolean.equals.
    /// </summary>
    public sealed class Boolean
    {
        private readonly bool _value;
        public Boolean(bool value) { _value = value; }
    }
    public sealed class Character
    {
        private readonly char _value;
        public Character(char value) { _value = value; }
        public override bool Equals(object obj) { return obj is Character && ((Character)obj)._value == _value; }
        public override int GetHashCode() { return _value; }
    }
    public sealed class StringBuffer
    {
        private readonly global::System.Text.StringBuilder _sb;
        public StringBuffer() { _sb = new global::System.Text.StringBuilder(); }
        public StringBuffer(string str) { _sb = new global::System.Text.StringBuilder(str); }
        public StringBuffer(int capacity) { _sb = new global::System.Text.StringBuilder(capacity); }
        public StringBuffer append(string str) { _sb.Append(str ?? "null"); return this; }
        public StringBuffer append(object obj) { _sb.Append(obj == null ? "null" : obj.ToString()); return this; }
        public StringBuffer append(char c) { _sb.Append(c); return this; }
        public StringBuffer append(int i) { _sb.Append(i.ToString(global::System.Globalization.CultureInfo.InvariantCulture)); return this; }
        public StringBuffer append(bool b) { _sb.Append(b ? "true" : "false"); return this; }
        public StringBuffer append(char[] str, int offset, int len) { _sb.Append(str, offset, len); return this; }
        public void setLength(int newLength) { _sb.Length = newLength; }
        public override string ToString() { return _sb.ToString(); }
    }
    public sealed class System
    {
        public static java.io.PrintStream @out = new java.io.PrintStream(new java.io.StreamOutputStream(global::System.Console.OpenStandardOutput()));
        public static java.io.PrintStream err = new java.io.PrintStream(new java.io.StreamOutputStream(global::System.Console.OpenStandardError()));
        public static long currentTimeMillis() { return global::System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
        {
            global::System.Array.Copy((global::System.Array)src, srcPos, (global::System.Array)dest, destPos, length);
        }
    }
    public class Thread : Runnable
    {
        [global::System.ThreadStatic] private static Thread _current;
        private readonly Runnable _target;
        private readonly string _name;
        public Thread(Runnable target, string name) { _target = target; _name = name; }
        public virtual void run() { if (_target != null) _target.run(); }
        // Runs run() on a new background thread.
        public virtual void start()
        {
            // Calling start twice launches a second thread here, whereas Java throws
            // IllegalThreadStateException.
            var t = new global::System.Threading.Thread(() => { _current = this; run(); });
            t.Name = _name;
            // A background thread does not keep the process alive, whereas a Java thread inherits
            // daemon status from its creator, so one made from the main thread keeps the JVM
            // running.
            t.IsBackground = true;
            t.Start();
        }
        public static Thread currentThread()
        {
            if (_current == null)
            {
                var t = global::System.Threading.Thread.CurrentThread;
                _current = new Thread(null, t.Name ?? "Thread-" + t.ManagedThreadId);
            }
            return _current;
        }
        /// <summary>
        /// Priority 5 and group main are fixed here, whereas Java prints the thread's actual
        /// priority and group name.
        /// </summary>
        public override string ToString() { return "Thread[" + _name + ",5,main]"; }
    }
    public sealed class Class
    {
        private readonly global::System.Type _type;
        public Class(global::System.Type iType) { _type = iType; }
        public global::System.Type getType() { return _type; }
        // Finds the type by its full name among the loaded assemblies.
        public static Class forName(string className)
        {
            string name = className.Replace('$', '+');
            // Only assemblies already loaded are searched, so a class in an assembly not yet
            // loaded gives ClassNotFoundException, whereas Java's forName loads it through the
            // class loader.
            foreach (var a in global::System.AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name, false);
                if (t != null) return new Class(t);
            }
            throw new ClassNotFoundException(className);
        }
        public object newInstance()
        {
            if (_type.IsAbstract || _type.IsInterface) throw new InstantiationException(getName());
            var c = _type.GetConstructor(global::System.Type.EmptyTypes);
            // GetConstructor finds only public constructors, so a non-public no-argument
            // constructor gives InstantiationException here, whereas Java uses it when the caller
            // may access it and otherwise throws IllegalAccessException.
            if (c == null) throw new InstantiationException(getName());
            try { return c.Invoke(null); }
            catch (global::System.Reflection.TargetInvocationException e) { global::System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        public string getName() { return _type.FullName.Replace('+', '$'); }
    }
}
