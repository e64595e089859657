/*
 * Handles a request by splitting an optional theme and remaining path out of the request path. It
 * then starts a separate thread that runs a CATSessionCloseTimer for the session with the value
 * 60000 milliseconds, and answers with status 304.
 */
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjsystem;
using java.io;
using System;
using System.Threading;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATKillServlet : CATServlet
	{
		private static CATIMonitor _trace = CATMonitorManager.getMonitor(typeof(CATKillServlet));
		private static java.lang.Throwable THEME_INIT_ERROR;
		public CATKillServlet()
		{
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public override void  request(System.String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			_trace.traceText("request(" + iPath + ") - params: " + iRequest.getParameters());
			System.String theme = null;
			System.String pth = null;
			int idx;
			// Example: "/Blue/index.html" finds the second slash at index 5, giving theme "Blue"
			// and path "index.html". "/Blue" or a null path leaves both null, and "//x" gives an
			// empty theme.
			if (iPath != null && iPath.StartsWith("/"))
			{
				idx = iPath.IndexOf('/', 1);
				if (idx > 0)
				{
					theme = iPath.Substring(1, idx - 1);
					pth = iPath.Substring(idx + 1);
				}
			}
			// The timer runs on its own thread, so this method goes on to send the reply without
			// waiting for the timer.
			CATSessionCloseTimer runnable = new CATSessionCloseTimer(iSession, 60000L, theme, pth);
			java.lang.Thread thread = new java.lang.Thread(runnable, "SessionCloseTimer");
			thread.start();
			iRequest.sendError(304);
			_trace.traceText("end of request");
		}
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public override System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
