// Stand-in for the widget model (com.quavanex.catjdialog): the table and its application model.
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- table
    public class CATTable : CATDialog
    {
        public virtual CATKeyTableModel getKeyModel() { return null; }
        public virtual CATMenuModel getToolbar() { return null; }
        public virtual bool hasMenu() { return false; }
        public virtual int getSelectionMode() { return 0; }
        public virtual bool getMultipleSelection() { return false; }
        public virtual CATCellSelection getSelection() { return null; }
        public virtual string[] getSelectedKeys() { return null; }
        public virtual CATColumnSort getLastSort() { return null; }
        public virtual string getFilter(int iColumn) { return null; }
        public virtual int getFirstLine() { return 0; }
        public virtual void setFirstLine(int iLine) { }
        public virtual int getLineGroup() { return 0; }
        public virtual int getHeight() { return 0; }
        public virtual int getMinWidth() { return 0; }
        public virtual CATNotification getCellActionNotification() { return null; }
        public virtual CATNotification getCellSelectNotification() { return null; }
        public virtual CATNotification getRowSelectNotification() { return null; }
        public virtual CATSetting _internalGetPrefsRepo() { return null; }
        public virtual void _internalSetPrefsRepo(CATSetting iRepo) { }
        public virtual string _internalGetShiftID() { return null; }
    }

    public class CATKeyTableModel : CATCallbackSource
    {
        public virtual void activate(CATSession iSession) { }
        public virtual int getColumnCount() { return 0; }
        public virtual string getColumnTitle(int iColumn) { return null; }
        public virtual int getColumnWidth(int iColumn) { return 0; }
        public virtual bool isColumnSortable(int iColumn) { return false; }
        public virtual bool isColumnFilterable(int iColumn) { return false; }
        public virtual string getAdvancedFilterEditor(int iColumn) { return null; }
        public virtual int getColumnAlignment(int iColumn) { return 0; }
        public virtual string getTablePrefsRepository(CATTable iTable) { return null; }
        public virtual void giveDisplayedColumns(CATTable iTable, int[] iColumns) { }
        public virtual int getKeyCount() { return 0; }
        public virtual void getKeys(int iOffset, string[] oKeys) { }
        public virtual string getCell(string iKey, int iColumn) { return null; }
        public virtual int getLevel(string iKey, int iColumn) { return 0; }
        public virtual int getType(string iKey, int iColumn) { return 0; }
        public virtual bool getState(string iKey, int iColumn) { return false; }
        public virtual int get3State(string iKey, int iColumn) { return 0; }
        public virtual string getImage(string iKey, int iColumn) { return null; }
        public virtual string getTooltip(string iKey, int iColumn) { return null; }
        public virtual string getLink(string iKey, int iColumn) { return null; }
        public virtual int getLinkTarget(string iKey, int iColumn) { return 0; }
        public virtual string getLinkTargetFrame(string iKey, int iColumn) { return null; }
        public virtual bool getEnable(string iKey, int iColumn) { return false; }
        public virtual int getCellTruncatePolicy(CATTable iTable) { return 0; }
    }

    public class CATKeyTableModelTypeExCollab : CATKeyTableModel
    {
        public virtual bool isALiveName(string iKey, int iColumn) { return false; }
    }

    public class CATCellSelection
    {
        public int _column;
        public string _key;
    }

    public class CATColumnSort
    {
        public int _col;
        public bool _ascending;
    }

    public class CATJDialogPrefs
    {
        public static int getToolbarDisplayPolicy(CATSetting iPrefs) { return 0; }
        public static int getTableToolbarDisplayPolicy(CATSetting iPrefs) { return 0; }
        public static int getCellTruncatePolicy(CATSetting iPrefs) { return 0; }
        public static int getMinimumHeight(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel) { return 0; }
        public static int[] getDisplayedColsOrder(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel) { return null; }
        public static int[] getAllColsOrder(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel) { return null; }
        public static int getColWidth(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn) { return 0; }
        public static bool isDisplayedCol(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel, int iColumn) { return false; }
        public static bool isCustomizable(CATTable iTable, CATKeyTableModel iModel) { return false; }
        public static bool isExportable(CATTable iTable, CATKeyTableModel iModel) { return false; }
        public static void resetTablePrefs(CATSetting iPrefs, CATTable iTable, CATKeyTableModel iModel) { }
        public static void save(CATSetting iPrefs) { }
    }
}
