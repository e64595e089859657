/*
 * Builds a parts table over an in-memory model. build wires one instance's handlers to the table's
 * notifications, and the handlers either update the two labels or change the model, which calls
 * fireContentChanged so the table picks up the change. The model keeps the key order and the
 * in-stock set. The table asks it for keys a page at a time, for cells by key and column, and for
 * sorting.
 */
using System.Collections.Generic;
using com.quavanex.catjdialog;

// Command "Table": a table of parts with more rows than a page; columns text, image, check and
// link; a table toolbar and a context menu. The labels above it show the selection and the last action.
public class TableCommand
{
    private CATLabel _label, _action;
    private CATTable _table;
    /// <summary>
    /// One model per command instance, created along with it.
    /// </summary>
    private PartsModel _model = new PartsModel();

    public static CATDialog create(CATDocumentManager iDocMgr, string iDocument)
    {
        return new TableCommand().build(iDocMgr);
    }

    private CATDialog build(CATDocumentManager iDocMgr)
    {
        CATDialogFrame root = new CATDialogFrame(iDocMgr, "Table");
        root.setTitle("Parts");
        CATFrame frame = new CATFrame(root, "Content");
        _label = new CATLabel(frame, "Status");
        _label.setTitle("Nothing selected");
        _action = new CATLabel(frame, "Action");
        _action.setTitle("No action");
        _table = new CATTable(frame, "Parts");
        frame.setConstraints(_label, new GC(0, 0, 1, 1, 1, 1));
        frame.setConstraints(_action, new GC(0, 1, 1, 1, 1, 1));
        frame.setConstraints(_table, new GC(0, 2, 1, 1, 0, 3));
        _table.setKeyModel(_model);
        _table.setSelectionMode(1);
        _table.setMultipleSelection(true);
        _table.setHeight(8);
        _table.setExportable(true);
        CATMenuModel toolbar = new CATMenuModel();
        toolbar.addItem(null, "Add", "Add a part", null);
        toolbar.addItem(null, "Mode", "Rows or cells", null);
        _table.setToolbar(toolbar);
        CATMenuModel menu = new CATMenuModel();
        menu.addItem(null, "Order", "Order", null);
        menu.addItem(null, "Discard", "Discard", null);
        _table.setMenu(menu);
        _table.addCallback(_table.getRowSelectNotification(), this, "onSelect", null);
        _table.addCallback(_table.getCellSelectNotification(), this, "onSelectCell", null);
        _table.addCallback(_table.getCellActionNotification(), this, "onCellAction", null);
        _table.addCallback(_table.getLinkNotification(), this, "onLink", null);
        _table.addCallback(_table.getToolbarNotification(), this, "onToolbar", null);
        _table.addCallback(_table.getMenuNotification(), this, "onMenu", null);
        return root;
    }

    public void onSelect(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Joins all selected keys, e.g. "Selected: P02, P05".
        _label.setTitle("Selected: " + string.Join(", ", _table.getSelectedKeys()));
    }

    public void onSelectCell(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATCellSelection cell = _table.getSelection();
        _label.setTitle(cell == null ? "Nothing selected" : "Selected cell: " + cell._key + " column " + cell._column);
    }

    // A double click on the "In stock" column toggles it.
    public void onCellAction(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATCellSelection cell = _table.getActivatedCell();
        // Column 2 is "In stock"; toggle flips the key's membership in the set and fires a content
        // change.
        if (cell._column == 2) _model.toggle(cell._key);
        _action.setTitle("Cell action: " + cell._key + " column " + cell._column);
    }

    public void onLink(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _action.setTitle("Details of " + _table.getActivatedLink()._key);
    }

    public void onToolbar(CATDialog iSource, CATNotification iNotification, object iData)
    {
        if (_table.getToolbarCommand() == "Add") _model.add();
        // "Mode" switches between row and cell selection
        if (_table.getToolbarCommand() == "Mode") _table.setSelectionMode(3 - _table.getSelectionMode());
        _action.setTitle("Toolbar: " + _table.getToolbarCommand());
    }

    public void onMenu(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATMenuNotification menu = (CATMenuNotification)iNotification;
        // The context of the menu notification is cast to a cell selection to read the key the
        // menu was opened on.
        _action.setTitle("Menu: " + menu.getCommand() + " on " + ((CATCellSelection)menu.getContext())._key);
    }

    // Parts P01..P25: name (sortable, 10 characters wide), image, in stock (check), details (action link).
    private class PartsModel : CATKeyTableModel
    {
        private List<string> _keys = new List<string>();
        private HashSet<string> _inStock = new HashSet<string>();

        public PartsModel()
        {
            // add numbers each new part from the current count, so the constructor yields P01 to
            // P25.
            for (int i = 0; i < 25; i++) add();
        }

        public void add()
        {
            // Two-digit padding: the 7th part is "P07", and from the 100th on keys have three
            // digits, "P100".
            string key = "P" + (_keys.Count + 1).ToString("00");
            _keys.Add(key);
            // Every third part starts out of stock: P03, P06 up to P24 are left out of the set.
            if (_keys.Count % 3 != 0) _inStock.Add(key);
            fireContentChanged();
        }

        public void toggle(string iKey)
        {
            // Remove returns false when the key is absent, and the key is then added, so each call
            // flips the state.
            if (!_inStock.Remove(iKey)) _inStock.Add(iKey);
            fireContentChanged();
        }

        public override int getColumnCount() { return 4; }
        public override string getColumnTitle(int iColumn) { return new string[] { "Name", "Kind", "In stock", "Details" }[iColumn]; }
        public override int getColumnWidth(int iColumn) { return iColumn == 0 ? -10 : 0; }
        public override bool isColumnSortable(int iColumn) { return iColumn == 0 || iColumn == 2; }
        public override string getTablePrefsRepository(CATTable iTable) { return "Parts"; }
        public override int getKeyCount() { return _keys.Count; }
        public override void getKeys(int iOffset, string[] oKeys)
        {
            // Slots past the last key get null: offset 20 with 8 slots over 25 keys fills the last
            // five keys and then three nulls.
            for (int i = 0; i < oKeys.Length; i++) oKeys[i] = iOffset + i < _keys.Count ? _keys[iOffset + i] : null;
        }
        public override void sort(CATTable iTable, int iColumn, bool iAscending)
        {
            // Reorders the key list itself by ordinal comparison of the cell text, reversed for
            // descending; in column 2, ascending puts "no" before "yes".
            _keys.Sort((a, b) => (iAscending ? 1 : -1) * string.CompareOrdinal(getCell(a, iColumn), getCell(b, iColumn)));
        }
        public override string getCell(string iKey, int iColumn)
        {
            switch (iColumn)
            {
                case 0: return "Part " + iKey + " spare part";
                // The number after "P" decides the kind: even gives Globe and odd gives Led, so
                // P02 is Globe and P03 is Led.
                case 1: return int.Parse(iKey.Substring(1)) % 2 == 0 ? "Globe" : "Led";
                case 2: return _inStock.Contains(iKey) ? "yes" : "no";
                default: return "details";
            }
        }
        public override int getType(string iKey, int iColumn) { return new int[] { 0, 1, 2, 64 }[iColumn]; }
        // globes as thumbnails, loaded after the page
        public override string getImage(string iKey, int iColumn) { return getCell(iKey, 1) == "Globe" ? "thumbnail:/file/resources/graphic/Globe.gif" : "GreenLed.gif"; }
        /// <summary>
        /// Only the kind column has a tooltip, e.g. "Globe part"; the other columns return null.
        /// </summary>
        public override string getTooltip(string iKey, int iColumn) { return iColumn == 1 ? getCell(iKey, 1) + " part" : null; }
        /// <summary>
        /// The check state comes from the stock set whatever column is asked.
        /// </summary>
        public override bool getState(string iKey, int iColumn) { return _inStock.Contains(iKey); }
    }
}
