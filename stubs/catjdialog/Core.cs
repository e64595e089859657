// =====================================================================================
// Placeholders for com.quavanex.catjdialog (the widget model).
// Only the members the code base uses are declared. Bodies are dummies.
// =====================================================================================
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- geometry
    public class CATSize
    {
        public int w;
        public int h;
        public CATSize(int w, int h) { }
    }

    public class CATRect
    {
        public int x;
        public int y;
        public int w;
        public int h;
        public CATRect(int x, int y, int w, int h) { }
    }

    // Grid constraints of a CATFrame child.
    public class GC
    {
        public int _x;
        public int _y;
        public int _w;
        public int _h;
        public int _align;
        public int _justify;
        public GC(int x, int y, int w, int h, int align, int justify) { }
    }

    public class CATGrid
    {
        public virtual int getFirstColumn() { return 0; }
        public virtual int getLastColumn() { return 0; }
        public virtual int getFirstRow() { return 0; }
        public virtual int getLastRow() { return 0; }
        public virtual int getColumnWidth(int iColumn) { return 0; }
        public virtual int getRowHeight(int iRow) { return 0; }
        public virtual object getComponent(int x, int y) { return null; }
        public virtual CATRect getPosition(int x, int y) { return null; }
    }

    public class CATGridLayout
    {
        public static CATGrid buildGrid(CATSize iSize, CATDialog[] iComponents, GC[] iConstraints, Hashtable iColumnW, Hashtable iRowW, CATIDialogSizer iSizer, int iHSpacing, int iVSpacing, CATSize oPreferredSize) { return null; }
        public static CATSize getMinimumSize(CATDialog[] iComponents, GC[] iConstraints, Hashtable iColumnW, Hashtable iRowW, CATIDialogSizer iSizer, int iHSpacing, int iVSpacing) { return null; }
    }

    // ---------------------------------------------------------------- notifications / callbacks
    public class CATNotification
    {
        public CATNotification(string iName) { }
    }

    public class CATNotificationList
    {
        // (the code calls "new CATNotificationList()": the implicit default constructor suffices)
        public virtual void add(CATCallbackSource iSource, CATNotification iNotification) { }
        public virtual void flush() { }
    }

    public class CATCallbackSource
    {
        public virtual void addCallback(CATNotification iNotification, object iListener, string iMethodName, object iData) { }
        public virtual void removeCallback(CATNotification iNotification, object iListener, string iMethodName, object iData) { }
        public virtual bool hasCallback(CATNotification iNotification) { return false; }
    }

    public class CATMenuNotification : CATNotification
    {
        public CATMenuNotification() : base(null) { } // placeholder artefact (C# needs a base-constructor call); never called by the code
        public virtual void set(object iContext, string iCommand) { }
    }

    public class CATNodeRefreshNotification : CATNotification
    {
        public CATNodeRefreshNotification(string iName) : base(iName) { }
        public virtual string[] getKeyPath() { return null; }
    }

    // ---------------------------------------------------------------- renderer-side interfaces
    public interface CATILayoutWidgetRenderer { }
    public interface CATIDialogSizer { }

    // ---------------------------------------------------------------- the dialog base class
    public class CATDialog : CATCallbackSource
    {
        public virtual CATSession getSession() { return null; }
        public virtual string getName() { return null; }
        public virtual string getPath() { return null; }
        public virtual CATDialog getParent() { return null; }
        public virtual CATDialog getChild(string iName) { return null; }
        public virtual Enumeration getChildren() { return null; }
        public virtual object getExtension(string iName) { return null; }
        public virtual bool getVisibility() { return false; }
        public virtual bool isDisplayed() { return false; }
        public virtual bool getAsyncRefreshable() { return false; }
        public virtual string getNLS(string iKey, string iDefault) { return null; }
        public virtual CATNotification getDestroyNotification() { return null; }
        public virtual void sendNotification(CATNotification iNotification) { }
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
        public static readonly CATNotification _refreshScrollbar = new CATNotification("refreshScrollbar");
        public static readonly CATNotification _refreshTree = new CATNotification("refreshTree");
        public static readonly CATNotification _refreshText = new CATNotification("refreshText");
        public static readonly CATNotification _asynchronousRefresh = new CATNotification("asynchronousRefresh");
        public static void fireBeforeEventProcessing(CATSession iSession, CATNotificationList iNotifications) { }
        public static void fireEndOfEventProcessing(CATSession iSession) { }
        public static void registerToEndOfEventProcessing(CATSession iSession, object iListener, string iMethodName, object iData) { }
    }

    // ---------------------------------------------------------------- session / documents
    public class CATSessionManager
    {
        protected CATSession _session;
        protected string _clipboard;
        public CATSessionManager(CATBrowserProperties iBrowser, CATSession iSession, int iMode) { }
        public static CATSessionManager getSessionManager(CATSession iSession) { return null; }
        public static void setSessionManager(CATSession iSession, CATSessionManager iManager) { }
        public virtual CATSession getSession() { return null; }
        public virtual CATBrowserProperties getBrowser() { return null; }
        public virtual int getSessionType() { return 0; }
        public virtual CATDialog getDialog(string iPath) { return null; }
        public virtual CATDocumentManager getCommandWindow(string iID) { return null; }
        public virtual bool isCloseRequested() { return false; }
        public virtual string getRestartCommand() { return null; }
        public virtual string getRestartDocument() { return null; }
        public virtual CATDocumentManager newCommandWindow(string iID, bool iAutoKill) { return null; }
        public virtual string newURLWindow(string iID, string iURL, CATSize iDefaultSize) { return null; }
        public virtual void setBookmark(string iURL, string iName) { }
        public virtual void setClipboard(string iText) { }
    }

    public class CATDocumentManager : CATDialog
    {
        public static CATDocumentManager getDocumentManager(CATDialog iDialog) { return null; }
        public static string getDocument(CATDialog iDialog) { return null; }
        public virtual CATDialog getCommand() { return null; }
        public virtual CATDialog getActiveCommand() { return null; }
        public virtual CATNotification getActiveCommandChangedNotification() { return null; }
        public virtual bool isTerminated() { return false; }
        public virtual void stack(string iCommand, string iArgument) { }
        public virtual void _internalSetPageID(string iPageID) { }
        public virtual void _internalDoActivate(bool iFlag, string iCommand, string iDocument) { }
    }

    public class CATCommandContainer : CATDialog
    {
        public virtual CATDialog getActiveCommand() { return null; }
    }

    public class CATWorkArea : CATDialog
    {
        public virtual CATCommandContainer getPersistentArea() { return null; }
        public virtual CATCommandContainer getTransientArea() { return null; }
    }
}
