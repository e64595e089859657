// Stand-in for the servlet host (com.quavanex.catjsystem): the browser session (cookie CATSESSION), its properties and its request lock.
using System.Collections.Generic;
using System.Threading;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    public class CATSession
    {
        [System.ThreadStatic] private static CATSession _current;

        private readonly string _id;
        private readonly CATEnvironment _env;
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _volatile = new Dictionary<string, object>();
        // Held by the thread running one of this session's requests, so they run one at a time.
        internal readonly object _lock = new object();
        private volatile bool _active = true;
        private readonly CATMsgCatalog _catalog;

        // iEnv: the host's settings; this session's own values (setValue) stay in its layer.
        public CATSession(string iID, CATEnvironment iEnv)
        {
            _id = iID;
            _env = new CATEnvironment(iEnv);
            _catalog = new CATMsgCatalog(_env);
        }

        public static CATSession getCurrentSession() { return _current; }

        // Drops the message catalogs read so far: the next get reads the files again.
        public static void flushNLS() { CATMsgCatalog.flush(); }

        public virtual CATEnvironment getEnv() { return _env; }
        public virtual string getID() { return _id; }

        public virtual CATMsgCatalog getMessageCatalog() { return _catalog; }

        public virtual object getProperty(string iName)
        {
            lock (_properties) { object v; return _properties.TryGetValue(iName, out v) ? v : null; }
        }
        public virtual void setProperty(string iName, object iValue)
        {
            lock (_properties) { if (iValue == null) _properties.Remove(iName); else _properties[iName] = iValue; }
        }
        public virtual void removeProperty(string iName)
        {
            lock (_properties) { _properties.Remove(iName); }
        }

        // Volatile properties live until the end of the running request.
        public virtual object getVolatileProperty(string iName)
        {
            lock (_volatile) { object v; return _volatile.TryGetValue(iName, out v) ? v : null; }
        }
        public virtual void setVolatileProperty(string iName, object iValue)
        {
            lock (_volatile) { if (iValue == null) _volatile.Remove(iName); else _volatile[iName] = iValue; }
        }

        public virtual bool isActive() { return _active; }

        // Closes the session once no request of it runs: its properties go, and the next request
        // with its cookie gets a new session.
        public virtual void close()
        {
            lock (_lock)
            {
                _active = false;
                lock (_properties) { _properties.Clear(); }
                lock (_volatile) { _volatile.Clear(); }
            }
        }

        // Ends the running request: its volatile properties go.
        public virtual void endRequest()
        {
            lock (_volatile) { _volatile.Clear(); }
        }

        // The request is done with the session's state: lets the session's next request run
        // while this one finishes sending its answer.
        public virtual void sync()
        {
            if (Monitor.IsEntered(_lock)) Monitor.Exit(_lock);
        }

        public virtual void Assert(string iComponent, string iClass, string iMessage)
        {
            throw new CATRuntimeError(iComponent, iClass, iMessage);
        }

        // The host runs each request of the session between these two calls, on the request thread.
        internal CATSession beginRequest()
        {
            Monitor.Enter(_lock);
            CATSession previous = _current;
            _current = this;
            endRequest();
            return previous;
        }
        internal void finishRequest(CATSession iPrevious)
        {
            _current = iPrevious;
            if (Monitor.IsEntered(_lock))
            {
                endRequest();
                Monitor.Exit(_lock);
            }
        }
    }
}
