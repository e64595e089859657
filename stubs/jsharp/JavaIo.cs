// Stand-in for the J# runtime (vjslib): java.io, the members the code calls, with Java's behaviour.
namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException(string message) : base(message) { }
    }
    public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }

    public abstract class Writer
    {
        public abstract void write(char[] cbuf, int off, int len);
        public virtual void write(string str) { write(str.ToCharArray(), 0, str.Length); }
        public virtual void flush() { }
        public virtual void close() { }
    }
    public class StringWriter : Writer
    {
        private readonly global::System.Text.StringBuilder _sb = new global::System.Text.StringBuilder();
        public override void write(char[] cbuf, int off, int len) { _sb.Append(cbuf, off, len); }
        public override string ToString() { return _sb.ToString(); }
    }
    // Only named as a parameter type (CATHTMLServlet.convertURL, which nothing calls).
    public class CharArrayWriter { }
    public class OutputStreamWriter : Writer
    {
        private readonly OutputStream _out;
        private readonly global::System.Text.Encoder _encoder;
        public OutputStreamWriter(OutputStream @out, string charsetName)
        {
            _out = @out;
            string n = charsetName.ToUpperInvariant().Replace("-", "").Replace("_", "");
            global::System.Text.Encoding enc = n == "UTF8" ? new global::System.Text.UTF8Encoding(false)
                : n == "ISO88591" || n == "LATIN1" ? global::System.Text.Encoding.Latin1
                : global::System.Text.Encoding.GetEncoding(charsetName);
            _encoder = enc.GetEncoder();
        }
        /// <summary>
        /// Each write encodes its text and passes the bytes to the stream at once, whereas Java's
        /// OutputStreamWriter collects them in a buffer until it is flushed or full.
        /// </summary>
        public override void write(char[] cbuf, int off, int len)
        {
            byte[] b = new byte[_encoder.GetByteCount(cbuf, off, len, false)];
            int n = _encoder.GetBytes(cbuf, off, len, b, 0, false);
            _out.write(b, 0, n);
        }
        public override void flush() { _out.flush(); }
        public override void close() { flush(); _out.close(); }
    }
    public class PrintWriter : Writer
    {
        private readonly Writer _out;
        public PrintWriter(Writer @out) { _out = @out; }
        public PrintWriter(OutputStream @out) { _out = new OutputStreamWriter(@out, "UTF-8"); }
        /// <summary>
        /// Errors from the wrapped writer propagate here, whereas Java's PrintWriter never throws
        /// on I/O errors and records them for checkError instead.
        /// </summary>
        public override void write(char[] cbuf, int off, int len) { _out.write(cbuf, off, len); }
        public virtual void print(string s) { write(s ?? "null"); }
        public virtual void println(string s) { write((s ?? "null") + global::System.Environment.NewLine); }
        public override void flush() { _out.flush(); }
        public override void close() { _out.close(); }
    }

    public abstract class Reader
    {
        public abstract int read(char[] cbuf, int off, int len);
        public virtual int read(char[] cbuf) { return read(cbuf, 0, cbuf.Length); }
        public abstract void close();
    }
    // Reads a file as UTF-8 text.
    public class FileReader : Reader
    {
        private readonly global::System.IO.StreamReader _in;
        public FileReader(File file)
        {
            // A directory passes this check, and StreamReader then fails with a .NET exception,
            // whereas Java's FileReader throws FileNotFoundException for a directory.
            if (!file.exists()) throw new FileNotFoundException(file.getPath() + " (No such file or directory)");
            _in = new global::System.IO.StreamReader(file.getPath(), new global::System.Text.UTF8Encoding(false));
        }
        // Java returns -1 at the end of the stream.
        public override int read(char[] cbuf, int off, int len) { int n = _in.Read(cbuf, off, len); return n == 0 && len > 0 ? -1 : n; }
        public override void close() { _in.Dispose(); }
    }

    public abstract class OutputStream
    {
        public abstract void write(int b);
        public virtual void write(byte[] b, int off, int len) { for (int i = 0; i < len; i++) write(b[off + i]); }
        public virtual void flush() { }
        public virtual void close() { }
    }
    // OutputStream over a .NET stream (used for the console's stdout/stderr).
    internal class StreamOutputStream : OutputStream
    {
        private readonly global::System.IO.Stream _s;
        internal StreamOutputStream(global::System.IO.Stream s) { _s = s; }
        public override void write(int b) { _s.WriteByte((byte)b); }
        public override void write(byte[] b, int off, int len) { _s.Write(b, off, len); }
        public override void flush() { _s.Flush(); }
    }
    public class ByteArrayOutputStream : OutputStream
    {
        private readonly global::System.IO.MemoryStream _buf = new global::System.IO.MemoryStream();
        public override void write(int b) { _buf.WriteByte((byte)b); }
        public override void write(byte[] b, int off, int len) { _buf.Write(b, off, len); }
        public virtual int size() { return (int)_buf.Length; }
        public virtual void writeTo(OutputStream @out) { @out.write(_buf.GetBuffer(), 0, (int)_buf.Length); }
    }
    // Text goes to the stream at once, encoded as UTF-8.
    public class PrintStream : OutputStream
    {
        private readonly OutputStream _out;
        public PrintStream(OutputStream @out) { _out = @out; }
        public override void write(int b) { _out.write(b); }
        public override void write(byte[] b, int off, int len) { _out.write(b, off, len); }
        /// <summary>
        /// Errors from the stream propagate here, whereas Java's PrintStream never throws on I/O
        /// errors and sets a flag that checkError reports.
        /// </summary>
        public virtual void print(string s)
        {
            byte[] b = global::System.Text.Encoding.UTF8.GetBytes(s ?? "null");
            _out.write(b, 0, b.Length);
        }
        public virtual void println(string s) { print((s ?? "null") + global::System.Environment.NewLine); }
        public override void flush() { _out.flush(); }
    }

    public class File
    {
        public static string separator = global::System.IO.Path.DirectorySeparatorChar.ToString();
        private readonly string _path;
        public File(string pathname) { _path = pathname; }
        public virtual string getPath() { return _path; }
        public virtual bool exists() { return global::System.IO.File.Exists(_path) || global::System.IO.Directory.Exists(_path); }
        public virtual bool canRead()
        {
            // Any directory counts as readable here, whereas Java checks the read permission on
            // it.
            if (global::System.IO.Directory.Exists(_path)) return true;
            try { global::System.IO.File.OpenRead(_path).Dispose(); return true; }
            catch (global::System.Exception) { return false; }
        }
    }
}
