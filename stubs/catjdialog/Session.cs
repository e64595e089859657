// Stand-in for the widget model (com.quavanex.catjdialog): session manager, document managers and command containers.
using System;
using System.Collections.Generic;
using com.quavanex.catjsystem;

namespace com.quavanex.catjdialog
{
    // One per browser session, kept in session property "CATJDialog.CATSessionManager"; holds the
    // command windows (document managers) by name.
    public class CATSessionManager
    {
        private const string PROPERTY = "CATJDialog.CATSessionManager";

        protected CATSession _session;
        protected string _clipboard;
        private CATBrowserProperties _browser;
        private int _mode;
        private List<CATDocumentManager> _windows = new List<CATDocumentManager>();
        private int _lastID;
        private bool _closeRequested;
        private string _restartCommand;
        private string _restartDocument;

        public CATSessionManager(CATBrowserProperties iBrowser, CATSession iSession, int iMode)
        {
            _browser = iBrowser;
            _session = iSession;
            _mode = iMode;
        }

        public static CATSessionManager getSessionManager(CATSession iSession)
        {
            return iSession == null ? null : (CATSessionManager)iSession.getProperty(PROPERTY);
        }

        public static void setSessionManager(CATSession iSession, CATSessionManager iManager)
        {
            iSession.setProperty(PROPERTY, iManager);
        }

        public virtual CATSession getSession() { return _session; }
        public virtual CATBrowserProperties getBrowser() { return _browser; }
        public virtual int getSessionType() { return _mode; }

        // "/<window>/<child>/..." as getPath() gives it.
        public virtual CATDialog getDialog(string iPath)
        {
            if (iPath == null) return null;
            string[] names = iPath.Split('/');
            if (names.Length < 2) return null;
            CATDialog d = getCommandWindow(names[1]);
            for (int i = 2; d != null && i < names.Length; i++)
                d = d.getChild(names[i]);
            return d;
        }

        // A null ID gives the default window: the first one opened.
        public virtual CATDocumentManager getCommandWindow(string iID)
        {
            lock (_windows)
                return iID == null ? (_windows.Count > 0 ? _windows[0] : null) : _windows.Find(w => w.getName() == iID);
        }

        // Opens a command window: a new document manager named iID (a generated name when null),
        // replacing any window of that name. With iAutoKill it is destroyed when its last command ends.
        public virtual CATDocumentManager newCommandWindow(string iID, bool iAutoKill)
        {
            string id = iID != null ? iID : generateID("Win");
            CATDocumentManager old = getCommandWindow(id);
            if (old != null)
                old.destroy();
            CATDocumentManager dm = new CATDocumentManager(null, id);
            dm._sessionManager = this;
            dm._autoKill = iAutoKill;
            lock (_windows) _windows.Add(dm);
            return dm;
        }

        internal void windowDestroyed(CATDocumentManager iWindow)
        {
            lock (_windows) _windows.Remove(iWindow);
        }

        // Opens a browser window showing iURL; returns its name (iID, or a generated one).
        public virtual string newURLWindow(string iID, string iURL, CATSize iDefaultSize)
        {
            return iID != null ? iID : generateID("URL");
        }

        private string generateID(string iPrefix)
        {
            lock (_windows) return iPrefix + (++_lastID);
        }

        // The application asks to end the session; the next page sends the browser to logout.
        public virtual void requestClose()
        {
            _closeRequested = true;
        }

        // As requestClose, then the browser comes back on a new session with this command.
        public virtual void requestRestart(string iCommand, string iDocument)
        {
            _closeRequested = true;
            _restartCommand = iCommand;
            _restartDocument = iDocument;
        }

        public virtual bool isCloseRequested() { return _closeRequested; }
        public virtual string getRestartCommand() { return _restartCommand; }
        public virtual string getRestartDocument() { return _restartDocument; }

        public virtual void setBookmark(string iURL, string iName) { }

        public virtual void setClipboard(string iText) { _clipboard = iText; }

        // The text the browser last sent as its clipboard (JdgClipboard), or the one last set.
        public virtual string getClipboard() { return _clipboard; }
    }

    // A command window: holds a stack of commands, the top one active. Commands are built by the
    // factories registered by name (the start registers the application's commands).
    public class CATDocumentManager : CATDialog
    {
        private static readonly Dictionary<string, Func<CATDocumentManager, string, CATDialog>> _factories = new Dictionary<string, Func<CATDocumentManager, string, CATDialog>>();
        private static readonly CATNotification _activeCommandChanged = new CATNotification("ActiveCommandChanged");

        private List<CATDialog> _stack = new List<CATDialog>();
        private Dictionary<CATDialog, string> _documents = new Dictionary<CATDialog, string>();
        internal bool _autoKill;
        private bool _terminated;
        private bool _switching;

        public CATDocumentManager(CATDialog iParent, string iName) : base(iParent, iName) { }

        public static void registerCommand(string iName, Func<CATDocumentManager, string, CATDialog> iFactory)
        {
            lock (_factories) _factories[iName] = iFactory;
        }

        // The nearest document manager at or above iDialog.
        public static CATDocumentManager getDocumentManager(CATDialog iDialog)
        {
            for (CATDialog d = iDialog; d != null; d = d.getParent())
                if (d is CATDocumentManager)
                    return (CATDocumentManager)d;
            return null;
        }

        // The document the command holding iDialog was started with.
        public static string getDocument(CATDialog iDialog)
        {
            for (CATDialog d = iDialog; d != null; d = d.getParent())
            {
                CATDocumentManager dm = d.getParent() as CATDocumentManager;
                if (dm != null && dm._documents.ContainsKey(d))
                    return dm._documents[d];
            }
            return null;
        }

        public virtual CATDialog getCommand()
        {
            lock (_stack) return _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        }

        public virtual CATDialog getActiveCommand() { return getCommand(); }

        public virtual CATNotification getActiveCommandChangedNotification() { return _activeCommandChanged; }

        public virtual bool isTerminated() { return _terminated; }

        // The WPS page ID: nothing reads it back.
        public virtual void _internalSetPageID(string iPageID) { }

        // Makes iCommand on iDocument the only command of this window, unless it already is the
        // active one. An unknown command leaves the window with no command.
        public virtual void _internalDoActivate(bool iFlag, string iCommand, string iDocument)
        {
            CATDialog cur = getCommand();
            if (cur != null && cur.getName() == iCommand && getDocument(cur) == iDocument)
                return;
            _switching = true;
            try
            {
                foreach (CATDialog c in stackArray())
                    c.destroy();
            }
            finally { _switching = false; }
            start(iCommand, iDocument);
        }

        // Starts iCommand over the active one (e.g. "CATJadOptions" with the command as argument);
        // when it ends the previous command is active again.
        public virtual void stack(string iCommand, string iArgument)
        {
            start(iCommand, iArgument);
        }

        private void start(string iCommand, string iDocument)
        {
            Func<CATDocumentManager, string, CATDialog> f;
            lock (_factories) _factories.TryGetValue(iCommand, out f);
            if (f == null)
            {
                java.lang.System.err.println("CATDocumentManager: no command registered under '" + iCommand + "'");
                sendNotification(getActiveCommandChangedNotification());
                return;
            }
            CATDialog cmd = f(this, iDocument);
            cmd._name = iCommand; // the command's name is the one of the URL
            lock (_stack)
            {
                _documents[cmd] = iDocument;
                _stack.Add(cmd);
            }
            _terminated = false;
            sendNotification(getActiveCommandChangedNotification());
        }

        private CATDialog[] stackArray()
        {
            lock (_stack) return _stack.ToArray();
        }

        // A command ends when its dialog is destroyed; the one below becomes active.
        protected override void removeChild(CATDialog iChild)
        {
            base.removeChild(iChild);
            bool wasCommand;
            lock (_stack)
            {
                wasCommand = _stack.Remove(iChild);
                _documents.Remove(iChild);
            }
            if (!wasCommand || _switching) return;
            sendNotification(getActiveCommandChangedNotification());
            if (getCommand() == null)
            {
                _terminated = true;
                if (_autoKill)
                    destroy();
            }
        }

        // Only the active command is shown; the ones stacked below it wait.
        protected override bool isChildDisplayed(CATDialog iChild) { return iChild == getCommand(); }

        // Ends the command holding iDialog.
        public static void endCommand(CATDialog iDialog)
        {
            for (CATDialog d = iDialog; d != null; d = d.getParent())
                if (d.getParent() is CATDocumentManager)
                {
                    d.destroy();
                    return;
                }
        }

        public override void destroy()
        {
            _terminated = true;
            base.destroy();
            if (_sessionManager != null)
                _sessionManager.windowDestroyed(this);
        }
    }

    // A command container of a work area: a document manager shown in its own frame.
    public class CATCommandContainer : CATDocumentManager
    {
        public CATCommandContainer(CATDialog iParent, string iName) : base(iParent, iName) { }

        public override void sendNotification(CATNotification iNotification)
        {
            base.sendNotification(iNotification);
            // The work area watches an empty transient area through its selection.
            if (iNotification.Equals(getActiveCommandChangedNotification()))
                base.sendNotification(CATPrivate._refreshSelection);
        }
    }

    // Two command containers: "Persistent" (top) and "Transient" (bottom, shown when it has a command).
    public class CATWorkArea : CATDialog
    {
        private CATCommandContainer _persistent;
        private CATCommandContainer _transient;

        public CATWorkArea(CATDialog iParent, string iName) : base(iParent, iName)
        {
            _persistent = new CATCommandContainer(this, "Persistent");
            _transient = new CATCommandContainer(this, "Transient");
        }

        public virtual CATCommandContainer getPersistentArea() { return _persistent; }
        public virtual CATCommandContainer getTransientArea() { return _transient; }
    }
}
