// Stand-in for the widget model (com.quavanex.catjdialog): dialog tree, callbacks, notifications, sizes and CATPrivate.
using System;
using System.Collections.Generic;
using System.Reflection;
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- geometry
    public class CATSize
    {
        public int w;
        public int h;
        public CATSize(int w, int h) { this.w = w; this.h = h; }
    }

    public class CATRect
    {
        public int x;
        public int y;
        public int w;
        public int h;
        public CATRect(int x, int y, int w, int h) { this.x = x; this.y = y; this.w = w; this.h = h; }
    }

    // ---------------------------------------------------------------- notifications / callbacks
    // Notifications match when they are the same object, or of the same class with the same name.
    public class CATNotification
    {
        private string _name;
        public CATNotification(string iName) { _name = iName; }
        public override bool Equals(object iOther)
        {
            if (ReferenceEquals(this, iOther)) return true;
            return iOther != null && iOther.GetType() == GetType() && _name == ((CATNotification)iOther)._name;
        }
        public override int GetHashCode() { return GetType().GetHashCode() ^ (_name == null ? 0 : _name.GetHashCode()); }
    }

    // A notification that carries the item or value it is about (toolbar item, menu command, ...).
    public class CATItemNotification : CATNotification
    {
        private string _item;
        public CATItemNotification(string iName, string iItem) : base(iName) { _item = iItem; }
        public virtual string getItem() { return _item; }
    }

    // Collects what the renderers' translateMessage calls produce; flush() dispatches it in order.
    public class CATNotificationList
    {
        private List<KeyValuePair<CATCallbackSource, CATNotification>> _list = new List<KeyValuePair<CATCallbackSource, CATNotification>>();

        public virtual void add(CATCallbackSource iSource, CATNotification iNotification)
        {
            _list.Add(new KeyValuePair<CATCallbackSource, CATNotification>(iSource, iNotification));
        }

        public virtual void flush()
        {
            // Callbacks may add more notifications; they are dispatched in the same flush.
            for (int i = 0; i < _list.Count; i++)
                _list[i].Key.sendNotification(_list[i].Value);
            _list.Clear();
        }
    }

    // Callbacks by method name: target.method(CATDialog iSource, CATNotification iNotification, object iData).
    public class CATCallbackSource
    {
        private class Callback
        {
            public CATNotification _notification;
            public object _target;
            public string _method;
            public object _data;
        }

        private List<Callback> _callbacks;

        // The same notification, target and method registered again replaces the data: renderers
        // register on every render and the latest data (frame, form) is the one that counts.
        public virtual void addCallback(CATNotification iNotification, object iListener, string iMethodName, object iData)
        {
            lock (this)
            {
                if (_callbacks == null)
                    _callbacks = new List<Callback>();
                foreach (Callback c in _callbacks)
                    if (c._target == iListener && c._method == iMethodName && c._notification.Equals(iNotification))
                    {
                        c._data = iData;
                        return;
                    }
                Callback n = new Callback();
                n._notification = iNotification; n._target = iListener; n._method = iMethodName; n._data = iData;
                _callbacks.Add(n);
            }
        }

        public virtual void removeCallback(CATNotification iNotification, object iListener, string iMethodName, object iData)
        {
            lock (this)
            {
                if (_callbacks != null)
                    _callbacks.RemoveAll(c => c._target == iListener && c._method == iMethodName && c._notification.Equals(iNotification) && Equals(c._data, iData));
            }
        }

        public virtual bool hasCallback(CATNotification iNotification)
        {
            lock (this)
            {
                return _callbacks != null && _callbacks.Exists(c => c._notification.Equals(iNotification));
            }
        }

        // Calls, in registration order, every callback registered for this notification.
        public virtual void sendNotification(CATNotification iNotification)
        {
            Callback[] matching;
            lock (this)
            {
                if (_callbacks == null)
                    return;
                matching = _callbacks.FindAll(c => c._notification.Equals(iNotification)).ToArray();
            }
            foreach (Callback c in matching)
                invoke(c._target, c._method, this as CATDialog, iNotification, c._data);
        }

        internal static void invoke(object iTarget, string iMethod, CATDialog iSource, CATNotification iNotification, object iData)
        {
            MethodInfo m = iTarget.GetType().GetMethod(iMethod, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[] { typeof(CATDialog), typeof(CATNotification), typeof(object) }, null);
            if (m == null)
                throw new MissingMethodException(iTarget.GetType().FullName, iMethod);
            try
            {
                m.Invoke(iTarget, new object[] { iSource, iNotification, iData });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class CATMenuNotification : CATNotification
    {
        private object _context;
        private string _command;
        public CATMenuNotification() : base(null) { }
        public virtual void set(object iContext, string iCommand) { _context = iContext; _command = iCommand; }
        public virtual object getContext() { return _context; }
        public virtual string getCommand() { return _command; }
    }

    // Sent by a tree to refresh one node: the key path names it.
    public class CATNodeRefreshNotification : CATNotification
    {
        private string[] _keyPath;
        public CATNodeRefreshNotification(string iName) : base(iName) { }
        public CATNodeRefreshNotification(string iName, string[] iKeyPath) : base(iName) { _keyPath = iKeyPath; }
        public virtual string[] getKeyPath() { return _keyPath; }
    }

    // ---------------------------------------------------------------- renderer-side interfaces
    public interface CATILayoutWidgetRenderer { }

    // Gives the size a child takes in a layout (the renderers implement it).
    public interface CATIDialogSizer
    {
        CATSize getSize(object iDialog);
    }

    // ---------------------------------------------------------------- the dialog base class
    public class CATDialog : CATCallbackSource
    {
        private static readonly CATNotification _destroy = new CATNotification("Destroy");
        private static readonly Dictionary<string, object> _extensions = new Dictionary<string, object>();

        private CATDialog _parent;
        internal string _name;
        private List<CATDialog> _children = new List<CATDialog>();
        private bool _enable = true;
        private bool _asyncRefreshable;
        private string _title;
        private string _tooltip;
        internal CATSessionManager _sessionManager; // set on the roots the session manager creates

        public CATDialog(CATDialog iParent, string iName)
        {
            _name = iName;
            _parent = iParent;
            if (iParent != null)
                iParent.addChild(this);
        }

        // Adds a child at the end; subclasses hook here (e.g. CATContainer sends its new-child notification).
        protected virtual void addChild(CATDialog iChild)
        {
            lock (_children) _children.Add(iChild);
        }

        protected virtual void removeChild(CATDialog iChild)
        {
            lock (_children) _children.Remove(iChild);
        }

        // Destroys the children, sends the destroy notification and leaves the parent.
        public virtual void destroy()
        {
            foreach (CATDialog c in childArray())
                c.destroy();
            sendNotification(getDestroyNotification());
            if (_parent != null)
                _parent.removeChild(this);
            _parent = null;
        }

        internal CATDialog[] childArray()
        {
            lock (_children) return _children.ToArray();
        }

        public virtual CATSession getSession()
        {
            CATDialog d = this;
            while (d._parent != null)
                d = d._parent;
            return d._sessionManager != null ? d._sessionManager.getSession() : null;
        }

        public virtual string getName() { return _name; }

        public virtual string getPath()
        {
            return (_parent != null ? _parent.getPath() : "") + "/" + _name;
        }

        public virtual CATDialog getParent() { return _parent; }

        public virtual CATDialog getChild(string iName)
        {
            foreach (CATDialog c in childArray())
                if (c._name == iName)
                    return c;
            return null;
        }

        public virtual Enumeration getChildren() { return new ArrayEnumeration(childArray()); }

        // The renderer named <ClassName>_<iName> in namespace com.quavanex.catjdialog.catjdg<iName>,
        // for this class or the nearest base class that has one; one instance per renderer class.
        public virtual object getExtension(string iName)
        {
            for (Type t = GetType(); t != null && t != typeof(CATCallbackSource); t = t.BaseType)
            {
                string name = "com.quavanex.catjdialog.catjdg" + iName + "." + t.Name + "_" + iName;
                lock (_extensions)
                {
                    object ext;
                    if (_extensions.TryGetValue(name, out ext))
                        return ext;
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type r = a.GetType(name);
                        if (r != null)
                        {
                            try { ext = Activator.CreateInstance(r); }
                            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                            _extensions[name] = ext;
                            return ext;
                        }
                    }
                }
            }
            return null;
        }

        // Nothing in the application hides a dialog.
        public virtual bool getVisibility() { return true; }

        // Shown in the page: its ancestors show it, each showing this child.
        public virtual bool isDisplayed()
        {
            if (_parent == null) return true;
            return _parent.isChildDisplayed(this) && _parent.isDisplayed();
        }

        // Whether this container shows the given child (a tab page shows only the selected one).
        protected virtual bool isChildDisplayed(CATDialog iChild) { return true; }

        public virtual bool getAsyncRefreshable() { return _asyncRefreshable; }
        public virtual void setAsyncRefreshable(bool iFlag) { _asyncRefreshable = iFlag; }

        public virtual bool getEnable() { return _enable; }

        public virtual void setEnable(bool iEnable)
        {
            if (_enable == iEnable) return;
            _enable = iEnable;
            sendNotification(CATPrivate._refreshContent);
        }

        public virtual string getTitle() { return _title; }

        public virtual void setTitle(string iTitle)
        {
            if (_title == iTitle) return;
            _title = iTitle;
            sendNotification(CATPrivate._refreshTitle);
        }

        public virtual string getTooltip() { return _tooltip; }
        public virtual void setTooltip(string iTooltip) { _tooltip = iTooltip; }

        // The text of iKey in the message catalog named after this dialog's class, else iDefault.
        public virtual string getNLS(string iKey, string iDefault)
        {
            CATSession s = getSession();
            CATMsgCatalog c = s != null ? s.getMessageCatalog() : null;
            string v = c != null ? c.get(GetType().Name, iKey) : null;
            return v != null ? v : iDefault;
        }

        public virtual CATNotification getDestroyNotification() { return _destroy; }

        public override string ToString() { return GetType().Name + "(" + getPath() + ")"; }
    }

    // java.util.Enumeration over a snapshot array.
    internal class ArrayEnumeration : Enumeration
    {
        private object[] _items;
        private int _pos;
        public ArrayEnumeration(object[] iItems) { _items = iItems; }
        public bool hasMoreElements() { return _pos < _items.Length; }
        public object nextElement()
        {
            if (_pos >= _items.Length) throw new InvalidOperationException("No more elements");
            return _items[_pos++];
        }
    }

    public interface CATITitleDialog
    {
        string getTitle();
    }

    public interface CATIDefaultButton
    {
        CATButton getDefaultButton();
    }

    public interface CATIMenuProvider
    {
        CATMenuModel getMenu(object iContext);
        CATMenuNotification getMenuNotification();
    }

    public interface CATIMenuFirer
    {
        void _internalFireCommand(object iContext, string iCommand);
    }

    // ---------------------------------------------------------------- what only the model knows
    // The refresh notifications (sent by a widget when the state behind them changes) and the
    // event-processing hooks. The back end's own com.quavanex.catjdialog.catjdghtml.CATPrivate
    // derives from this class, so one name reaches both.
    public class CATPrivate
    {
        public static readonly CATNotification _refreshTitle = new CATNotification("refreshTitle");
        public static readonly CATNotification _refreshUrl = new CATNotification("refreshUrl");
        public static readonly CATNotification _refreshContent = new CATNotification("refreshContent");
        public static readonly CATNotification _refreshModel = new CATNotification("refreshModel");
        public static readonly CATNotification _refreshSelection = new CATNotification("refreshSelection");
        public static readonly CATNotification _refreshVisibility = new CATNotification("refreshVisibility");
        public static readonly CATNotification _refreshTree = new CATNotification("refreshTree");
        public static readonly CATNotification _refreshText = new CATNotification("refreshText");
        public static readonly CATNotification _asynchronousRefresh = new CATNotification("asynchronousRefresh");
        public static readonly CATNotification _endOfEventProcessing = new CATNotification("endOfEventProcessing");

        private const string END_LISTENERS = "CATJDialog.EndOfEventProcessing";

        // Nothing in the model waits for the start of event processing: the notifications are
        // dispatched by the list's flush that follows.
        public static void fireBeforeEventProcessing(CATSession iSession, CATNotificationList iNotifications) { }

        // Calls once, in registration order, each listener registered for the end of the current
        // event processing of that session (listener.method(null, _endOfEventProcessing, data)).
        public static void fireEndOfEventProcessing(CATSession iSession)
        {
            for (;;)
            {
                List<object[]> listeners;
                lock (iSession)
                {
                    listeners = (List<object[]>)iSession.getProperty(END_LISTENERS);
                    if (listeners == null || listeners.Count == 0)
                        return;
                    iSession.removeProperty(END_LISTENERS);
                }
                // A listener may register another one: the loop runs it too.
                foreach (object[] l in listeners)
                    CATCallbackSource.invoke(l[0], (string)l[1], null, _endOfEventProcessing, l[2]);
            }
        }

        public static void registerToEndOfEventProcessing(CATSession iSession, object iListener, string iMethodName, object iData)
        {
            lock (iSession)
            {
                List<object[]> listeners = (List<object[]>)iSession.getProperty(END_LISTENERS);
                if (listeners == null)
                {
                    listeners = new List<object[]>();
                    iSession.setProperty(END_LISTENERS, listeners);
                }
                listeners.Add(new object[] { iListener, iMethodName, iData });
            }
        }
    }
}
