// Stand-in for the servlet host (com.quavanex.catjsystem.catjsymonitor and CATTrace): traces to stderr when setting CATTrace is "on" or lists the monitor's name.
using System;

namespace com.quavanex.catjsystem.catjsymonitor
{
    public interface CATIMonitor
    {
        void traceText(string iText);
        void traceException(string iText, java.lang.Throwable iThrowable);
        bool isTracing(int iLevel);
    }

    // A monitor by name. Setting CATTrace: "on" traces every monitor; else a list of names
    // separated by commas traces those. The setting is read at each trace, so monitors made by
    // static initialisers follow the host's settings.
    public class CATMonitor : CATIMonitor
    {
        private static catjsyenv.CATEnvironment _env;
        private readonly string _name;

        public CATMonitor(string iName) { _name = iName; }

        internal static void setEnvironment(catjsyenv.CATEnvironment iEnv) { _env = iEnv; }

        public virtual bool isTracing(int iLevel)
        {
            string v = _env != null ? _env.getValue("CATTrace", null) : null;
            if (v == null) return false;
            if (v.Trim() == "on") return true;
            foreach (string n in v.Split(','))
                if (n.Trim() == _name) return true;
            return false;
        }

        public virtual void traceText(string iText)
        {
            if (isTracing(0)) Console.Error.WriteLine("[" + _name + "] " + iText);
        }

        public virtual void traceException(string iText, java.lang.Throwable iThrowable)
        {
            if (!isTracing(0)) return;
            Console.Error.WriteLine("[" + _name + "] " + iText);
            iThrowable.printStackTrace();
        }
    }

    public class CATMonitorManager
    {
        // The monitor of a class is named by the class's short name.
        public static CATIMonitor getMonitor(java.lang.Class iClass) { return getMonitor(iClass.getType()); }
        public static CATIMonitor getMonitor(Type iType) { return new CATMonitor(iType.Name); }
    }

    public class TheMonitorManager
    {
        public static CATIMonitor getMonitor(string iName) { return new CATMonitor(iName); }
    }
}

namespace com.quavanex.catjsystem
{
    public class CATTrace
    {
        private readonly catjsymonitor.CATMonitor _monitor;
        public CATTrace(string iName) { _monitor = new catjsymonitor.CATMonitor(iName); }
        public virtual void println(string iMessage) { _monitor.traceText(iMessage); }
    }
}
