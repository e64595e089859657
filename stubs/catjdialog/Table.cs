// Stand-in for the widget model (com.quavanex.catjdialog): the table widget, its application model base class and its preferences.
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- table
    // The table widget: state set by the application through setters, changed by the renderer's
    // _internal calls, which add the notification the application listens to.
    public class CATTable : CATDialog, CATIMenuProvider
    {
        private CATKeyTableModel _model;
        private CATMenuModel _toolbar, _menu;
        private CATMenuNotification _menuNotification = new CATMenuNotification();
        private int _selectionMode, _firstLine, _height = 10;
        private bool _multiple, _exportable;
        private string[] _selectedKeys = new string[0];
        private CATCellSelection _selection, _activatedCell, _activatedLink;
        private string _shiftID = "", _toolbarItem;
        private CATColumnSort _lastSort;
        private Hashtable _filters = new Hashtable();
        private CATSetting _prefsRepo;
        private readonly CATNotification _rowSelect = new CATNotification("TableRowSelect"), _cellSelect = new CATNotification("TableCellSelect"),
            _cellAction = new CATNotification("TableCellAction"), _link = new CATNotification("TableLink"),
            _toolbarCommand = new CATNotification("TableToolbarCommand");

        public CATTable(CATDialog iParent, string iName) : base(iParent, iName) { }

        // what the application sets is shown on the next rendering (also asynchronously)
        private void refresh() { sendNotification(CATPrivate._refreshModel); }

        public virtual CATKeyTableModel getKeyModel() { return _model; }
        public virtual void setKeyModel(CATKeyTableModel iModel) { _model = iModel; _firstLine = 0; refresh(); }
        public virtual CATMenuModel getToolbar() { return _toolbar; }
        public virtual void setToolbar(CATMenuModel iToolbar) { _toolbar = iToolbar; refresh(); }
        public virtual void setMenu(CATMenuModel iMenu) { _menu = iMenu; refresh(); }
        public virtual bool hasMenu() { return _menu != null; }
        public virtual CATMenuModel getMenu(object iContext) { return _menu; }
        public virtual CATMenuNotification getMenuNotification() { return _menuNotification; }
        // 0 no selection, 1 rows, 2 one cell
        public virtual int getSelectionMode() { return _selectionMode; }
        public virtual void setSelectionMode(int iMode) { _selectionMode = iMode; refresh(); }
        public virtual bool getMultipleSelection() { return _multiple; }
        public virtual void setMultipleSelection(bool iMultiple) { _multiple = iMultiple; refresh(); }
        public virtual bool getExportable() { return _exportable; }
        public virtual void setExportable(bool iExportable) { _exportable = iExportable; refresh(); }
        public virtual string[] getSelectedKeys() { return _selectedKeys; }
        public virtual CATCellSelection getSelection() { return _selection; }
        public virtual CATCellSelection getActivatedCell() { return _activatedCell; }
        public virtual CATCellSelection getActivatedLink() { return _activatedLink; }
        public virtual string getToolbarCommand() { return _toolbarItem; }
        public virtual CATColumnSort getLastSort() { return _lastSort; }
        public virtual string getFilter(int iColumn) { return (string) _filters.get(new java.lang.Integer(iColumn)); }
        public virtual int getFirstLine() { return _firstLine; }
        public virtual void setFirstLine(int iLine) { _firstLine = System.Math.Max(0, iLine); }
        // rows are counted one by one (no group of rows shown as one)
        public virtual int getLineGroup() { return 1; }
        // number of visible rows
        public virtual int getHeight() { return _height; }
        public virtual void setHeight(int iRows) { _height = iRows; refresh(); }
        // the table is as wide as its columns need (no minimum of its own)
        public virtual int getMinWidth() { return 0; }
        public virtual CATNotification getCellActionNotification() { return _cellAction; }
        public virtual CATNotification getCellSelectNotification() { return _cellSelect; }
        public virtual CATNotification getRowSelectNotification() { return _rowSelect; }
        public virtual CATNotification getLinkNotification() { return _link; }
        public virtual CATNotification getToolbarNotification() { return _toolbarCommand; }
        // the preference repository being edited while the table is customised, null otherwise
        public virtual CATSetting _internalGetPrefsRepo() { return _prefsRepo; }
        public virtual void _internalSetPrefsRepo(CATSetting iRepo) { _prefsRepo = iRepo; }
        public virtual string _internalGetShiftID() { return _shiftID; }
        public virtual void _internalSetShiftID(string iID) { _shiftID = iID; }

        public virtual void _internalSetSelectedKeys(CATNotificationList iNotifications, string[] iKeys)
        {
            if (System.Linq.Enumerable.SequenceEqual(iKeys, _selectedKeys)) return;
            _selectedKeys = iKeys;
            iNotifications.add(this, _rowSelect);
        }
        public virtual void _internalSetSelection(CATNotificationList iNotifications, CATCellSelection iCell)
        {
            if (iCell == null ? _selection == null : iCell.Equals(_selection)) return;
            _selection = iCell;
            iNotifications.add(this, _cellSelect);
        }
        public virtual void _internalActivateCell(CATNotificationList iNotifications, CATCellSelection iCell)
        {
            _activatedCell = iCell;
            iNotifications.add(this, _cellAction);
        }
        public virtual void _internalActivateLink(CATNotificationList iNotifications, CATCellSelection iCell)
        {
            _activatedLink = iCell;
            iNotifications.add(this, _link);
        }
        public virtual void _internalActivateToolbar(CATNotificationList iNotifications, string iItem)
        {
            _toolbarItem = iItem;
            iNotifications.add(this, _toolbarCommand);
        }
        // the model sorts; the header shows the arrow of the last sort
        public virtual void _internalSort(CATNotificationList iNotifications, int iColumn, bool iAscending)
        {
            _lastSort = new CATColumnSort(iColumn, iAscending);
            _firstLine = 0;
            if (_model != null) _model.sort(this, iColumn, iAscending);
        }
        public virtual void _internalSetFilter(CATNotificationList iNotifications, int iColumn, string iFilter)
        {
            if (iFilter == null) _filters.remove(new java.lang.Integer(iColumn));
            else _filters.put(new java.lang.Integer(iColumn), iFilter);
            _firstLine = 0;
        }
    }

    // The application's table model: rows by key, cells by key and column. Cell types are bits:
    // 1 image, 2 check, 4 link, 8 radio, 16 editable, 64 action link (Link/ action).
    public class CATKeyTableModel : CATCallbackSource
    {
        public virtual void activate(CATSession iSession) { }
        public virtual int getColumnCount() { return 0; }
        public virtual string getColumnTitle(int iColumn) { return null; }
        // in characters: > 0 minimum, < 0 fixed, 0 free
        public virtual int getColumnWidth(int iColumn) { return 0; }
        public virtual bool isColumnSortable(int iColumn) { return false; }
        public virtual bool isColumnFilterable(int iColumn) { return false; }
        public virtual string getAdvancedFilterEditor(int iColumn) { return null; }
        // 0 left, 1 centre, 2 right
        public virtual int getColumnAlignment(int iColumn) { return 0; }
        // the name the table's preferences are kept under; null: the table cannot be customised
        public virtual string getTablePrefsRepository(CATTable iTable) { return null; }
        public virtual void giveDisplayedColumns(CATTable iTable, int[] iColumns) { }
        // -1 when unknown
        public virtual int getKeyCount() { return 0; }
        public virtual void getKeys(int iOffset, string[] oKeys) { }
        public virtual void sort(CATTable iTable, int iColumn, bool iAscending) { }
        public virtual string getCell(string iKey, int iColumn) { return null; }
        public virtual int getLevel(string iKey, int iColumn) { return 0; }
        public virtual int getType(string iKey, int iColumn) { return 0; }
        public virtual bool getState(string iKey, int iColumn) { return false; }
        public virtual int get3State(string iKey, int iColumn) { return getState(iKey, iColumn) ? 1 : 0; }
        public virtual string getImage(string iKey, int iColumn) { return null; }
        public virtual string getTooltip(string iKey, int iColumn) { return null; }
        public virtual string getLink(string iKey, int iColumn) { return null; }
        // 0 same frame, 1 _top, 2 _parent, 3 _blank, 4 getLinkTargetFrame
        public virtual int getLinkTarget(string iKey, int iColumn) { return 0; }
        public virtual string getLinkTargetFrame(string iKey, int iColumn) { return null; }
        public virtual bool getEnable(string iKey, int iColumn) { return true; }
        // 0 truncate with tooltip, 1 truncate with the row as tooltip, 2 wrap, 3 none, 5 the user's preference
        public virtual int getCellTruncatePolicy(CATTable iTable) { return 5; }
        // tells the renderers that the content changed
        public virtual void fireContentChanged() { sendNotification(CATPrivate._refreshContent); }
    }

    public class CATKeyTableModelTypeExCollab : CATKeyTableModel
    {
        public virtual bool isALiveName(string iKey, int iColumn) { return false; }
    }

    public class CATCellSelection
    {
        public int _column;
        public string _key;
        public CATCellSelection(int iColumn, string iKey) { _column = iColumn; _key = iKey; }
        public override bool Equals(object iObject) { return iObject is CATCellSelection c && c._column == _column && object.Equals(c._key, _key); }
        public override int GetHashCode() { return _column; }
    }

    public class CATColumnSort
    {
        public int _col;
        public bool _ascending;
        public CATColumnSort(int iColumn, bool iAscending) { _col = iColumn; _ascending = iAscending; }
    }

    // The user's preferences, read through a CATSetting (a layer over the session's settings).
    // What is set in one is kept there until save writes it into the session's settings.
    // The table's are kept under "JdgTable.<repository>.": NbRows, Order, View.<col>,
    // Width.<col>, Constr.<col> (fixed|min). An empty value stands for the default.
    public class CATJDialogPrefs
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<CATSetting, System.Collections.Generic.List<string>> _changed = new System.Runtime.CompilerServices.ConditionalWeakTable<CATSetting, System.Collections.Generic.List<string>>();
        public static int getToolbarDisplayPolicy(CATSetting iPrefs) { return getInt(iPrefs, "CATDialogToolbarDisplayPolicy", 0); }
        public static int getTableToolbarDisplayPolicy(CATSetting iPrefs) { return getInt(iPrefs, "CATDialogTableToolbarDisplayPolicy", 0); }
        public static int getCellTruncatePolicy(CATSetting iPrefs) { return getInt(iPrefs, "CATDialogTableTruncatePolicy", 0); }
        public static int getMinimumHeight(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel) { return getInt(iPrefs, name(iTable, iModel, "NbRows"), iTable.getHeight()); }
        public static void setMinimumHeight(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iRows) { setValue(iPrefs, name(iTable, iModel, "NbRows"), iRows > 0 ? System.Convert.ToString(iRows) : ""); }
        public static int[] getAllColsOrder(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel)
        {
            int count = iModel.getColumnCount();
            System.Collections.Generic.List<int> order = new System.Collections.Generic.List<int>();
            foreach (string col in iPrefs.getValue(name(iTable, iModel, "Order"), "").Split(',', System.StringSplitOptions.RemoveEmptyEntries))
                if (int.TryParse(col, out int c) && c >= 0 && c < count && !order.Contains(c)) order.Add(c);
            for (int c = 0; c < count; c++) if (!order.Contains(c)) order.Add(c);
            return order.ToArray();
        }
        public static void setAllColsOrder(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int[] iOrder) { setValue(iPrefs, name(iTable, iModel, "Order"), string.Join(",", iOrder)); }
        public static int[] getDisplayedColsOrder(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel)
        {
            return System.Array.FindAll(getAllColsOrder(iPrefs, iTable, iModel), c => isDisplayedCol(iPrefs, iTable, iModel, c));
        }
        public static bool isDisplayedCol(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn) { return !iPrefs.getValue(name(iTable, iModel, "View." + iColumn), "").Equals("off"); }
        public static void setDisplayedCol(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn, bool iDisplayed) { setValue(iPrefs, name(iTable, iModel, "View." + iColumn), iDisplayed ? "" : "off"); }
        // in characters: > 0 minimum, < 0 fixed, 0 free
        public static int getColWidth(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn)
        {
            int width = iModel.getColumnWidth(iColumn);
            width = System.Math.Abs(getInt(iPrefs, name(iTable, iModel, "Width." + iColumn), width));
            string constr = iPrefs.getValue(name(iTable, iModel, "Constr." + iColumn), "");
            bool isFixed = constr.Length > 0 ? constr.Equals("fixed") : iModel.getColumnWidth(iColumn) < 0;
            return isFixed ? -width : width;
        }
        public static void setColWidth(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn, int iChars) { setValue(iPrefs, name(iTable, iModel, "Width." + iColumn), System.Convert.ToString(iChars)); }
        public static void setColConstr(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn, bool iFixed) { setValue(iPrefs, name(iTable, iModel, "Constr." + iColumn), iFixed ? "fixed" : "min"); }
        public static bool isCustomizable(CATTable iTable, CATKeyTableModel iModel) { return iModel.getTablePrefsRepository(iTable) != null; }
        public static bool isExportable(CATTable iTable, CATKeyTableModel iModel) { return iTable.getExportable(); }
        public static void resetTablePrefs(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel)
        {
            setValue(iPrefs, name(iTable, iModel, "NbRows"), "");
            setValue(iPrefs, name(iTable, iModel, "Order"), "");
            for (int c = 0; c < iModel.getColumnCount(); c++)
                foreach (string pref in new string[] { "View.", "Width.", "Constr." }) setValue(iPrefs, name(iTable, iModel, pref + c), "");
        }
        public static void save(CATSetting iPrefs)
        {
            if (!_changed.TryGetValue(iPrefs, out System.Collections.Generic.List<string> changed)) return;
            foreach (string pref in changed) CATSession.getCurrentSession().getEnv().setValue(pref, iPrefs.getValue(pref, ""));
            changed.Clear();
        }

        private static string name(CATTable iTable, CATKeyTableModel iModel, string iPref)
        {
            string repository = iModel.getTablePrefsRepository(iTable);
            return "JdgTable." + (repository != null ? repository : iTable.getPath()) + "." + iPref;
        }
        private static void setValue(CATSetting iPrefs, string iName, string iValue)
        {
            iPrefs.setValue(iName, iValue);
            System.Collections.Generic.List<string> changed = _changed.GetOrCreateValue(iPrefs);
            if (!changed.Contains(iName)) changed.Add(iName);
        }
        private static int getInt(CATSetting iPrefs, string iName, int iDefault)
        {
            string value = iPrefs.getValue(iName, "");
            return value.Length > 0 ? int.Parse(value) : iDefault;
        }
    }
}
