// Stand-in for the J# runtime (vjslib): java.util, the members the code calls, with Java's behaviour.
namespace java.util
{
    using Generic = global::System.Collections.Generic;

    public class NoSuchElementException : java.lang.Exception { public NoSuchElementException(string s) : base(s) { } }

    public interface Enumeration
    {
        bool hasMoreElements();
        object nextElement();
    }

    public class Hashtable
    {
        /// <summary>
        /// The Dictionary lets put store a null value, whereas Java's Hashtable throws
        /// NullPointerException for a null value; a null key throws in both, here as
        /// ArgumentNullException.
        /// </summary>
        private readonly Generic.Dictionary<object, object> _map;
        public Hashtable() { _map = new Generic.Dictionary<object, object>(); }
        public Hashtable(int initialCapacity) { _map = new Generic.Dictionary<object, object>(initialCapacity); }
        // A missing key gives null.
        public virtual object get(object key) { object v; return _map.TryGetValue(key, out v) ? v : null; }
        // Returns the previous value, or null.
        public virtual object put(object key, object value) { object old = get(key); _map[key] = value; return old; }
        public virtual object remove(object key) { object old = get(key); _map.Remove(key); return old; }
        // Enumerates a copy of the keys, so the table may change meanwhile.
        public virtual Enumeration keys() { return new ListEnumeration(new Generic.List<object>(_map.Keys)); }
        public virtual int size() { return _map.Count; }
        public virtual void clear() { _map.Clear(); }
        public override string ToString()
        {
            var sb = new global::System.Text.StringBuilder("{");
            foreach (var e in _map)
                sb.Append(sb.Length > 1 ? ", " : "").Append(e.Key).Append('=').Append(e.Value);
            return sb.Append('}').ToString();
        }
    }
    public class Properties : Hashtable
    {
        // Only String values count as properties.
        public virtual string getProperty(string key) { return get(key) as string; }
        public virtual object setProperty(string key, string value) { return put(key, value); }
    }

    public class Vector
    {
        private readonly Generic.List<object> _list;
        public Vector() { _list = new Generic.List<object>(); }
        public Vector(int initialCapacity) { _list = new Generic.List<object>(initialCapacity); }
        public virtual void addElement(object obj) { _list.Add(obj); }
        public virtual bool contains(object elem) { return _list.Contains(elem); }
        public virtual void copyInto(object[] anArray) { _list.CopyTo(anArray); }
        public virtual object elementAt(int index) { return _list[index]; }
        // Reads the live vector by index, as Java's does.
        public virtual Enumeration elements() { return new ListEnumeration(_list); }
        public virtual void insertElementAt(object obj, int index) { _list.Insert(index, obj); }
        public virtual object lastElement()
        {
            if (_list.Count == 0) throw new NoSuchElementException(null);
            return _list[_list.Count - 1];
        }
        public virtual void removeAllElements() { _list.Clear(); }
        public virtual bool removeElement(object obj) { return _list.Remove(obj); }
        public virtual int size() { return _list.Count; }
    }

    internal class ListEnumeration : Enumeration
    {
        private readonly Generic.List<object> _list;
        private int _next;
        internal ListEnumeration(Generic.List<object> iList) { _list = iList; }
        public bool hasMoreElements() { return _next < _list.Count; }
        public object nextElement()
        {
            if (_next >= _list.Count) throw new NoSuchElementException("Enumeration");
            return _list[_next++];
        }
    }

    // Tokens are the longest runs of characters not in the delimiter set.
    public class StringTokenizer : Enumeration
    {
        private readonly Generic.List<string> _tokens = new Generic.List<string>();
        private int _next;
        public StringTokenizer(string str, string delim)
        {
            int start = -1;
            for (int i = 0; i <= str.Length; i++)
            {
                bool isDelim = i == str.Length || delim.IndexOf(str[i]) >= 0;
                if (!isDelim && start < 0) start = i;
                else if (isDelim && start >= 0) { _tokens.Add(str.Substring(start, i - start)); start = -1; }
            }
        }
        public virtual int countTokens() { return _tokens.Count - _next; }
        public virtual bool hasMoreElements() { return hasMoreTokens(); }
        public virtual bool hasMoreTokens() { return _next < _tokens.Count; }
        public virtual object nextElement() { return nextToken(); }
        public virtual string nextToken()
        {
            if (_next >= _tokens.Count) throw new NoSuchElementException(null);
            return _tokens[_next++];
        }
    }
}
