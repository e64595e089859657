// Stand-in for the widget model (com.quavanex.catjdialog): menus, tree and the command description server.
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    public class CATToolbar : CATDialog
    {
        public virtual int getLayout() { return 0; }
        public virtual CATMenuModel getModel() { return null; }
        public virtual void _internalActivate(CATNotificationList iNotifications, string iItem) { }
    }

    // ---------------------------------------------------------------- menus
    public class CATMenuModel
    {
        public virtual Enumeration getItems(string iItemID, object iContext) { return null; }
        public virtual string getItemIcon(string iItem, object iContext) { return null; }
        public virtual string getItemLabel(string iItem, object iContext) { return null; }
        public virtual bool isSubMenu(string iItem, object iContext) { return false; }
        public virtual bool isChecked(string iItem, object iContext) { return false; }
    }

    public class CATMenuModelDisabledEx : CATMenuModel
    {
        public virtual bool isDisabled(string iItem, object iContext) { return false; }
    }

    // ---------------------------------------------------------------- tree
    public class CATTree : CATDialog
    {
        public virtual bool isKeyPathMode() { return false; }
        public virtual CATKeyPathTreeModel getKeyPathModel() { return null; }
        public virtual bool isKeyPathExpanded(string[] iKeyPath) { return false; }
        public virtual bool getMultipleSelection() { return false; }
        public virtual bool getScrollable() { return false; }
        public virtual bool getDisplayRoot() { return false; }
        public virtual bool hasMenu() { return false; }
        public virtual int getMinWidth() { return 0; }
        public virtual int getMinRows() { return 0; }
        public virtual CATRecord getRecordSupport() { return null; }
        public virtual CATNotification getSelectionNotification() { return null; }
        public virtual string getSelectedKey() { return null; }
        public virtual string[] getSelectedKeys() { return null; }
        public virtual string[] getSelectedKeyPath() { return null; }
        public virtual string[][] getSelectedKeyPaths() { return null; }
        public virtual void _internalCollapse(CATNotificationList iNotifications, string iKey) { }
        public virtual void _internalCollapseKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { }
        public virtual void _internalExpand(CATNotificationList iNotifications, string iKey) { }
        public virtual void _internalExpandKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { }
        public virtual void _internalSetSelectedKey(CATNotificationList iNotifications, string iKey) { }
        public virtual void _internalSetSelectedKeys(CATNotificationList iNotifications, string[] iKeys) { }
        public virtual void _internalSetSelectedKeyPath(CATNotificationList iNotifications, string[] iKeyPath) { }
        public virtual void _internalSetSelectedKeyPaths(CATNotificationList iNotifications, string[][] iKeyPaths) { }
    }

    public class CATKeyPathTreeModel
    {
        public virtual string getRootKey(CATTree iTree) { return null; }
        public virtual CATTreeNodeInfo getNodeInfo(CATTree iTree, string[] iKeyPath, bool iExpanded) { return null; }
    }

    public class CATTreeModelWrapper : CATKeyPathTreeModel
    {
        public virtual object key2Node(string iKey) { return null; }
    }

    public class CATTreeNodeInfo
    {
        public virtual bool isExpandable() { return false; }
        public virtual string getLabel() { return null; }
        public virtual string getIcon() { return null; }
        public virtual string[] getChildrenKeys() { return null; }
    }

    public class CATRecord { }

    public class CATCommandDescriptionServer : CATServer
    {
        public virtual string getHelpURL(CATSession iSession, CATMsgCatalog iCatalog) { return null; }
        public virtual string getOption(CATSession iSession, CATMsgCatalog iCatalog) { return null; }
        public virtual string getHelpLabel(CATSession iSession) { return null; }
        public virtual string getOptionLabel(CATSession iSession) { return null; }
    }
}
