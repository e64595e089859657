// Stand-in for the widget model (com.quavanex.catjdialog): toolbar, menu models, tree and its application models, the command description server.
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // A row (layout != 0) or column (layout 0) of the items of a menu model.
    public class CATToolbar : CATDialog
    {
        private int _layout = 1;
        private CATMenuModel _model;
        private static readonly CATNotification _activate = new CATItemNotification("Activate", null);

        public CATToolbar(CATDialog iParent, string iName) : base(iParent, iName) { }

        public virtual int getLayout() { return _layout; }
        public virtual void setLayout(int iLayout) { _layout = iLayout; sendNotification(CATPrivate._refreshContent); }
        public virtual CATMenuModel getModel() { return _model; }
        public virtual void setModel(CATMenuModel iModel) { _model = iModel; sendNotification(CATPrivate._refreshContent); }

        // The callbacks get a CATItemNotification whose getItem() is the clicked item.
        public virtual CATNotification getActivateNotification() { return _activate; }

        public virtual void _internalActivate(CATNotificationList iNotifications, string iItem)
        {
            iNotifications.add(this, new CATItemNotification("Activate", iItem));
        }
    }

    // ---------------------------------------------------------------- menus
    // The application's menu model: items (ids) under a parent item (null for the top level);
    // "$$$separator$$$" is a separator. Subclasses may answer from their own data instead.
    public class CATMenuModel
    {
        public const string SEPARATOR = "$$$separator$$$";
        private Hashtable _items = new Hashtable();
        private Hashtable _labels = new Hashtable();
        private Hashtable _icons = new Hashtable();
        private Hashtable _checked = new Hashtable();

        public virtual void addItem(string iParent, string iItem, string iLabel, string iIcon)
        {
            Vector items = (Vector)_items.get(iParent == null ? "" : iParent);
            if (items == null)
                _items.put(iParent == null ? "" : iParent, items = new Vector());
            items.addElement(iItem);
            if (iLabel != null) _labels.put(iItem, iLabel);
            if (iIcon != null) _icons.put(iItem, iIcon);
        }

        public virtual void setChecked(string iItem, bool iChecked)
        {
            if (iChecked) _checked.put(iItem, iItem); else _checked.remove(iItem);
        }

        public virtual Enumeration getItems(string iItemID, object iContext)
        {
            Vector items = (Vector)_items.get(iItemID == null ? "" : iItemID);
            return items == null ? null : items.elements();
        }
        public virtual string getItemIcon(string iItem, object iContext) { return (string)_icons.get(iItem); }
        public virtual string getItemLabel(string iItem, object iContext) { return (string)_labels.get(iItem); }
        public virtual bool isSubMenu(string iItem, object iContext) { return _items.get(iItem) != null; }
        public virtual bool isChecked(string iItem, object iContext) { return _checked.get(iItem) != null; }
    }

    // A menu model whose items may be disabled.
    public class CATMenuModelDisabledEx : CATMenuModel
    {
        private Hashtable _disabled = new Hashtable();

        public virtual void setDisabled(string iItem, bool iDisabled)
        {
            if (iDisabled) _disabled.put(iItem, iItem); else _disabled.remove(iItem);
        }
        public virtual bool isDisabled(string iItem, object iContext) { return _disabled.get(iItem) != null; }
    }

    // ---------------------------------------------------------------- tree
    // Nodes are named by key paths from the root key. In key mode (the default) keys are unique in
    // the tree and a node may also be named by its key alone (a one-element path).
    public class CATTree : CATDialog, CATIMenuProvider
    {
        private static readonly CATNotification _selectionNotification = new CATNotification("Selection");
        private CATKeyPathTreeModel _model;
        private bool _keyPathMode;
        private bool _multipleSelection;
        private bool _displayRoot = true;
        private CATMenuModel _menu;
        private CATMenuNotification _menuNotification = new CATMenuNotification();
        private CATRecord _record;
        private Hashtable _expanded = new Hashtable();
        private string[][] _selection = new string[0][];

        public CATTree(CATDialog iParent, string iName) : base(iParent, iName) { }

        public virtual CATKeyPathTreeModel getKeyPathModel() { return _model; }
        public virtual void setModel(CATKeyPathTreeModel iModel) { _model = iModel; refresh(); }
        public virtual bool isKeyPathMode() { return _keyPathMode; }
        public virtual void setKeyPathMode(bool iKeyPathMode) { _keyPathMode = iKeyPathMode; refresh(); }
        public virtual bool getMultipleSelection() { return _multipleSelection; }
        public virtual void setMultipleSelection(bool iMultiple) { _multipleSelection = iMultiple; refresh(); }
        public virtual bool getDisplayRoot() { return _displayRoot; }
        public virtual void setDisplayRoot(bool iDisplayRoot) { _displayRoot = iDisplayRoot; refresh(); }
        // A tree takes at least 20 characters by 10 rows in a layout; it is not put in a scrolled area.
        public virtual bool getScrollable() { return false; }
        public virtual int getMinWidth() { return 20; }
        public virtual int getMinRows() { return 10; }
        public virtual CATRecord getRecordSupport() { return _record; }

        // The content changed: the page shows the tree again from the model.
        private void refresh() { sendNotification(CATPrivate._refreshTree); }

        // The children of one node changed: only that node is sent again.
        public virtual void refreshNode(string[] iKeyPath) { sendNotification(new CATNodeRefreshNotification("", iKeyPath)); }

        // ------------------------------------------------ menu
        public virtual void setMenu(CATMenuModel iMenu) { _menu = iMenu; }
        public virtual bool hasMenu() { return _menu != null; }
        public virtual CATMenuModel getMenu(object iContext) { return _menu; }
        public virtual CATMenuNotification getMenuNotification() { return _menuNotification; }

        // ------------------------------------------------ expansion
        private string expansionKey(string[] iKeyPath)
        {
            return _keyPathMode ? string.Join("\n", iKeyPath) : iKeyPath[iKeyPath.Length - 1];
        }

        // A hidden root is always open, since nobody can open it.
        public virtual bool isKeyPathExpanded(string[] iKeyPath)
        {
            if (!_displayRoot && _model != null && iKeyPath.Length == 1 && iKeyPath[0].Equals(_model.getRootKey(this)))
                return true;
            return _expanded.get(expansionKey(iKeyPath)) != null;
        }

        public virtual void setExpanded(string[] iKeyPath, bool iExpanded)
        {
            if (iExpanded) _expanded.put(expansionKey(iKeyPath), "");
            else _expanded.remove(expansionKey(iKeyPath));
            refresh();
        }

        public virtual void _internalExpand(CATNotificationList iNotifications, string iKey) { _expanded.put(iKey, ""); }
        public virtual void _internalCollapse(CATNotificationList iNotifications, string iKey) { _expanded.remove(iKey); }
        public virtual void _internalExpandKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { _expanded.put(expansionKey(iKeyPath), ""); }
        public virtual void _internalCollapseKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { _expanded.remove(expansionKey(iKeyPath)); }

        // ------------------------------------------------ selection (held as key paths; one-element ones in key mode)
        public virtual CATNotification getSelectionNotification() { return _selectionNotification; }

        public virtual string[][] getSelectedKeyPaths() { return _selection; }
        public virtual string[] getSelectedKeyPath() { return _selection.Length > 0 ? _selection[0] : null; }
        public virtual string getSelectedKey() { return _selection.Length > 0 ? last(_selection[0]) : null; }
        public virtual string[] getSelectedKeys()
        {
            string[] keys = new string[_selection.Length];
            for (int i = 0; i < keys.Length; i++) keys[i] = last(_selection[i]);
            return keys;
        }

        private static string last(string[] iPath) { return iPath[iPath.Length - 1]; }
        private static string[][] paths(string[] iKeys)
        {
            string[][] p = new string[iKeys == null ? 0 : iKeys.Length][];
            for (int i = 0; i < p.Length; i++) p[i] = new string[] { iKeys[i] };
            return p;
        }
        private static string[][] one(string[] iPath) { return iPath == null ? new string[0][] : new string[][] { iPath }; }

        // The application sets the selection: the page is told.
        public virtual void setSelectedKeyPath(string[] iKeyPath) { select(null, one(iKeyPath)); }

        // The user selected: the selection callbacks run, when the selection did change.
        public virtual void _internalSetSelectedKey(CATNotificationList iNotifications, string iKey) { select(iNotifications, paths(iKey == null ? null : new string[] { iKey })); }
        public virtual void _internalSetSelectedKeys(CATNotificationList iNotifications, string[] iKeys) { select(iNotifications, paths(iKeys)); }
        public virtual void _internalSetSelectedKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { select(iNotifications, one(iKeyPath)); }
        public virtual void _internalSetSelectedKeyPaths(CATNotificationList iNotifications, string[][] iKeyPaths) { select(iNotifications, iKeyPaths == null ? new string[0][] : iKeyPaths); }

        private void select(CATNotificationList iNotifications, string[][] iSelection)
        {
            bool same = iSelection.Length == _selection.Length;
            for (int i = 0; same && i < iSelection.Length; i++)
                same = string.Join("\n", iSelection[i]) == string.Join("\n", _selection[i]);
            if (same)
                return;
            _selection = iSelection;
            if (iNotifications != null)
                iNotifications.add(this, getSelectionNotification());
            else
                sendNotification(CATPrivate._refreshSelection);
        }
    }

    // The application's tree model: the root key, and what a node shows.
    public abstract class CATKeyPathTreeModel
    {
        public abstract string getRootKey(CATTree iTree);
        public abstract CATTreeNodeInfo getNodeInfo(CATTree iTree, string[] iKeyPath, bool iExpanded);
    }

    // The application's tree model over node objects (key mode): keys come from getKey and lead
    // back to their nodes by a walk from the root.
    public abstract class CATTreeModelWrapper : CATKeyPathTreeModel
    {
        public abstract object getRoot();
        public abstract object[] getChildren(object iNode);
        public abstract string getLabel(object iNode);
        public virtual string getIcon(object iNode) { return null; }
        public virtual string getKey(object iNode) { return iNode.ToString(); }

        public virtual object key2Node(string iKey) { return find(getRoot(), iKey); }

        private object find(object iNode, string iKey)
        {
            if (getKey(iNode).Equals(iKey)) return iNode;
            object[] children = getChildren(iNode);
            for (int i = 0; children != null && i < children.Length; i++)
            {
                object found = find(children[i], iKey);
                if (found != null) return found;
            }
            return null;
        }

        public override string getRootKey(CATTree iTree) { return getKey(getRoot()); }

        public override CATTreeNodeInfo getNodeInfo(CATTree iTree, string[] iKeyPath, bool iExpanded)
        {
            object node = key2Node(iKeyPath[iKeyPath.Length - 1]);
            if (node == null) return null;
            object[] children = getChildren(node);
            string[] keys = new string[children == null ? 0 : children.Length];
            for (int i = 0; i < keys.Length; i++) keys[i] = getKey(children[i]);
            return new CATTreeNodeInfo(getLabel(node), getIcon(node), keys.Length > 0, keys);
        }
    }

    public class CATTreeNodeInfo
    {
        private string _label;
        private string _icon;
        private bool _expandable;
        private string[] _childrenKeys;

        public CATTreeNodeInfo(string iLabel, string iIcon, bool iExpandable, string[] iChildrenKeys)
        {
            _label = iLabel; _icon = iIcon; _expandable = iExpandable; _childrenKeys = iChildrenKeys;
        }
        public virtual bool isExpandable() { return _expandable; }
        public virtual string getLabel() { return _label; }
        public virtual string getIcon() { return _icon; }
        public virtual string[] getChildrenKeys() { return _childrenKeys; }
    }

    // Record support of a widget (macro recording); the tree servlet only reads it.
    public class CATRecord { }

    // The server "CATJdgCmdDesc" of the dialog frames' Help and Option links, from its settings
    // CATServer.<name>.HelpURL, .Option (the argument of the CATJadOptions command the option link stacks), .HelpLabel,
    // .OptionLabel; no URL or option, no link.
    public class CATCommandDescriptionServer : CATServer
    {
        public virtual string getHelpURL(CATSession iSession, CATMsgCatalog iCatalog) { return getSetting("HelpURL", null); }
        public virtual string getOption(CATSession iSession, CATMsgCatalog iCatalog) { return getSetting("Option", null); }
        public virtual string getHelpLabel(CATSession iSession) { return getSetting("HelpLabel", "Help"); }
        public virtual string getOptionLabel(CATSession iSession) { return getSetting("OptionLabel", "Options"); }
    }
}
