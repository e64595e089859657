// Stand-in for the servlet host (com.quavanex.catjsystem): servers named by the settings, and the message queue.
using System;
using System.Collections.Generic;
using System.Threading;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem
{
    // A server <name> exists when setting CATServer.<name>.Class names its class (a CATServer
    // with a public constructor without arguments); its own settings are CATServer.<name>.<key>.
    public class CATServerManager
    {
        private static readonly Dictionary<string, CATServer> _servers = new Dictionary<string, CATServer>();

        public static CATServer getServer(CATEnvironment iEnv, string iServerName)
        {
            string className = iEnv.getValue("CATServer." + iServerName + ".Class", null);
            if (className == null) return null;
            lock (_servers)
            {
                CATServer s;
                if (_servers.TryGetValue(iServerName + "|" + className, out s)) return s;
                s = (CATServer)java.lang.Class.forName(className).newInstance();
                s._name = iServerName;
                s._env = iEnv;
                _servers[iServerName + "|" + className] = s;
                return s;
            }
        }
    }

    public class CATServer
    {
        public const int CATSERVER_UP = 1;
        internal string _name;
        internal CATEnvironment _env;

        // Setting CATServer.<name>.<key>.
        public virtual string getSetting(string iKey, string iDefault) { return _env.getValue("CATServer." + _name + "." + iKey, iDefault); }
        // A server of this host is up once configured.
        public virtual int getServerStatus() { return CATSERVER_UP; }
    }

    // Settings: Method (1 long poll through the hcb servlet, 2 periodic reload; default 1),
    // Interval (milliseconds; default 30000).
    public class CATAsyncCallbackServer : CATServer
    {
        public virtual long getInterval() { return long.Parse(getSetting("Interval", "30000")); }
        public virtual int getMethod() { return int.Parse(getSetting("Method", "1")); }
    }

    public class CATMessageQueue
    {
        private readonly Queue<object> _messages = new Queue<object>();
        // The number of the newest request waiting on this queue.
        private int _newest;

        private CATMessageQueue() { }
        // iName: nothing reads it back (the callers keep the queue in a session property).
        public static CATMessageQueue newQueue(string iName) { return new CATMessageQueue(); }

        // The oldest message, waiting up to iTimeout ms for one; null on timeout, or as soon as a
        // newer request waits on this queue (the older one is of a page the browser has left).
        // The session of the waiting request is free for its other requests meanwhile.
        public virtual object waitMessage(long iTimeout)
        {
            CATSession session = CATSession.getCurrentSession();
            bool held = session != null && Monitor.IsEntered(session._lock);
            if (held) Monitor.Exit(session._lock);
            try
            {
                lock (_messages)
                {
                    int me = ++_newest;
                    Monitor.PulseAll(_messages);
                    DateTime end = DateTime.UtcNow.AddMilliseconds(iTimeout);
                    while (_messages.Count == 0 && me == _newest)
                    {
                        TimeSpan left = end - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero || !Monitor.Wait(_messages, left)) break;
                    }
                    return _messages.Count > 0 && me == _newest ? _messages.Dequeue() : null;
                }
            }
            finally
            {
                if (held) Monitor.Enter(session._lock);
            }
        }

        public virtual void sendMessage(object iMessage)
        {
            lock (_messages)
            {
                _messages.Enqueue(iMessage);
                Monitor.PulseAll(_messages);
            }
        }
    }
}
