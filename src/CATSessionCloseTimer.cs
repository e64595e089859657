using System;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;

namespace com.quavanex.catjdialog.catjdghtml
{
	/// <summary>
	/// Closes a session some time after its page was unloaded (CATKillServlet), unless the
	/// browser came back meanwhile. The timer puts itself in session property
	/// "KillThread.KillFlag" when it is made; every request of the html servlet removes that
	/// property. When the delay is over, the session is closed only if the property still holds
	/// this timer: a later kill request has put its own timer there, which closes the session
	/// in its turn.
	/// </summary>
	public class CATSessionCloseTimer : java.lang.Runnable
	{
		public const System.String KILL_FLAG = "KillThread.KillFlag";
		private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATSessionCloseTimer));

		private CATSession _session;
		private long _delay;
		private System.String _theme;
		private System.String _path;

		public CATSessionCloseTimer(CATSession iSession, long iDelayMillis, System.String iTheme, System.String iPath)
		{
			_session = iSession;
			_delay = iDelayMillis;
			_theme = iTheme;
			_path = iPath;
			// Set now, in the kill request: an html request that follows it, even before this
			// timer runs, clears it.
			_session.setProperty(KILL_FLAG, this);
		}

		public virtual void run()
		{
			_trace.traceText("wait " + _delay + " ms before closing session " + _session.getID() + " (theme: " + _theme + ", page: " + _path + ")");
			System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(_delay));
			if (_session.getProperty(KILL_FLAG) == this)
			{
				_trace.traceText("close session " + _session.getID());
				_session.removeProperty(KILL_FLAG);
				_session.close();
			}
			else
				_trace.traceText("session " + _session.getID() + " kept: the page came back");
		}
	}
}
