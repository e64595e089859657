/*
 * build connects three models to their widgets: the toolbar's item model, a FolderModel and a
 * PartModel. It registers onTool, onSelect and onMenu by method name. Each handler reads only the
 * widget or model state it needs and writes one line through _label. FolderModel answers the
 * folder tree per key path from a dictionary of child names. PartModel hands the parts tree Part
 * objects whose children are fixed when the object is made.
 */
using System.Collections.Generic;
using com.quavanex.catjdialog;

// Command "Tree": a toolbar (plain items, a checked item, a disabled item, a submenu), a folder
// tree in key-path mode with a context menu and a selection callback, and a parts tree in key
// mode with multiple selection (its selection reaches the model with the page; "Show" shows it).
// What the user does shows in the label at the top.
public class TreeCommand
{
    private CATLabel _label;
    private CATToolbar _toolbar;
    /// <summary>
    /// The keys given to addItem ("Bold", "Show") are what onTool compares, not the titles. A null
    /// parent puts an item on the toolbar, and "More" puts it in that submenu.
    /// </summary>
    private CATMenuModelDisabledEx _tools = new CATMenuModelDisabledEx();
    private CATTree _folders;
    private CATTree _parts;
    private FolderModel _folderModel = new FolderModel();
    /// <summary>
    /// Counts the folders made through the menu, to number their names. Reset does not clear it, so
    /// after "Folder 2" and a reset the next one is "Folder 3".
    /// </summary>
    private int _created;

    public static CATDialog create(CATDocumentManager iDocMgr, string iDocument)
    {
        // Each call makes a new TreeCommand, so every dialog gets its own models, counter and
        // widgets.
        return new TreeCommand().build(iDocMgr);
    }

    private CATDialog build(CATDocumentManager iDocMgr)
    {
        CATDialogFrame root = new CATDialogFrame(iDocMgr, "Tree");
        root.setTitle("Folders and parts");
        CATFrame frame = new CATFrame(root, "Content");
        _toolbar = new CATToolbar(frame, "Tools");
        _tools.addItem(null, "New", "New", null);
        _tools.addItem(null, "Show", "Show parts", null);
        _tools.addItem(null, CATMenuModel.SEPARATOR, null, null);
        _tools.addItem(null, "Bold", "Bold", null);
        // Bold starts checked, so the first click handled in onTool turns it off.
        _tools.setChecked("Bold", true);
        _tools.addItem(null, "Print", "Print", null);
        _tools.setDisabled("Print", true);
        _tools.addItem(null, "More", "More", null);
        _tools.addItem("More", "Export", "Export", null);
        _tools.addItem("More", "Import", "Import", null);
        _toolbar.setModel(_tools);
        // The handler is found by name through reflection, with the signature (CATDialog,
        // CATNotification, object). Renaming onTool without changing this string throws
        // MissingMethodException when the notification is sent.
        _toolbar.addCallback(_toolbar.getActivateNotification(), this, "onTool", null);
        _label = new CATLabel(frame, "Status");
        _label.setTitle("Nothing selected");

        _folders = new CATTree(frame, "Folders");
        _folders.setKeyPathMode(true);
        _folders.setModel(_folderModel);
        // The path {"Home"} matches the root key that FolderModel.getRootKey returns.
        _folders.setExpanded(new string[] { "Home" }, true);
        CATMenuModelDisabledEx menu = new CATMenuModelDisabledEx();
        menu.addItem(null, "NewFolder", "New folder", null);
        menu.addItem(null, "SelectParent", "Select parent", null);
        menu.addItem(null, CATMenuModel.SEPARATOR, null, null);
        menu.addItem(null, "Reset", "Reset", null);
        menu.addItem(null, "Delete", "Delete", null);
        menu.setDisabled("Delete", true);
        _folders.setMenu(menu);
        _folders.addCallback(_folders.getSelectionNotification(), this, "onSelect", null);
        _folders.addCallback(_folders.getMenuNotification(), this, "onMenu", null);

        _parts = new CATTree(frame, "Parts");
        _parts.setModel(new PartModel());
        _parts.setMultipleSelection(true);
        _parts.setDisplayRoot(false);

        frame.setConstraints(_toolbar, new GC(0, 0, 2, 1, 5, 0));
        frame.setConstraints(_label, new GC(0, 1, 2, 1, 5, 0));
        frame.setConstraints(_folders, new GC(0, 2, 1, 1, 5, 3));
        frame.setConstraints(_parts, new GC(1, 2, 1, 1, 5, 3));
        frame.setRowWeight(2, 1);
        return root;
    }

    public void onTool(CATDialog iSource, CATNotification iNotification, object iData)
    {
        string item = ((CATItemNotification)iNotification).getItem();
        if (item == "Bold")
        {
            // Toggles the state and then reads it back, so the label shows the new value.
            _tools.setChecked("Bold", !_tools.isChecked("Bold", null));
            _label.setTitle("Toolbar: Bold " + (_tools.isChecked("Bold", null) ? "on" : "off"));
        }
        else if (item == "Show")
            _label.setTitle("Parts: " + string.Join(", ", _parts.getSelectedKeys()));
        else
            _label.setTitle("Toolbar: " + item);
    }

    public void onSelect(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // A null key path becomes an empty array and gives "Selected: ". A path
        // {"Home","Pictures"} shows "Selected: Home/Pictures".
        _label.setTitle("Selected: " + string.Join("/", _folders.getSelectedKeyPath() ?? new string[0]));
    }

    // "New folder" and "Select parent" change only the tree, which the page updates in place;
    // "Reset" changes its whole content.
    public void onMenu(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATMenuNotification menu = (CATMenuNotification)iNotification;
        // The context is the key path of the node the menu was opened on. For "Select parent",
        // path[0..^1] drops the last key: {"Home","Documents","Archive"} gives
        // {"Home","Documents"}. On the root alone (length 1) nothing happens.
        string[] path = (string[])menu.getContext();
        if (menu.getCommand() == "NewFolder")
        {
            // The new name has no dot, so getNodeInfo shows it as a folder.
            _folderModel.add(path, "Folder " + (++_created));
            _folders.refreshNode(path);
        }
        else if (menu.getCommand() == "SelectParent" && path.Length > 1)
            _folders.setSelectedKeyPath(path[0..^1]);
        else if (menu.getCommand() == "Reset")
        {
            _folderModel = new FolderModel();
            // The field and the tree's model are replaced together, so later "New folder" commands
            // add to the model on screen.
            _folders.setModel(_folderModel);
        }
    }

    // Folders named by their path; the same name may appear under two parents.
    private class FolderModel : CATKeyPathTreeModel
    {
        /// <summary>
        /// Child names keyed by the parent's path joined with "/", so {"Home","Pictures"} becomes
        /// "Home/Pictures". A node with no entry has no children.
        /// </summary>
        private Dictionary<string, List<string>> _children = new Dictionary<string, List<string>>();

        public FolderModel()
        {
            add(new[] { "Home" }, "Documents");
            add(new[] { "Home" }, "Pictures");
            add(new[] { "Home" }, "Notes.txt");
            add(new[] { "Home", "Documents" }, "Archive");
            add(new[] { "Home", "Documents" }, "Letter.txt");
            // This second "Archive" has the key "Home/Pictures/Archive", separate from the one
            // under Documents, and only this one gets a child.
            add(new[] { "Home", "Pictures" }, "Archive");
            add(new[] { "Home", "Pictures", "Archive" }, "Beach.png");
        }

        public void add(string[] iParent, string iName)
        {
            string key = string.Join("/", iParent);
            // The list is made on the first child. Adding the same name twice lists it twice.
            if (!_children.ContainsKey(key)) _children[key] = new List<string>();
            _children[key].Add(iName);
        }

        public override string getRootKey(CATTree iTree) { return "Home"; }

        public override CATTreeNodeInfo getNodeInfo(CATTree iTree, string[] iKeyPath, bool iExpanded)
        {
            List<string> children;
            _children.TryGetValue(string.Join("/", iKeyPath), out children);
            string name = iKeyPath[iKeyPath.Length - 1];
            // A node counts as a folder if it has children or if its name has no dot.
            // "Home/Documents/Archive" has no children but still shows as "Folder"; "Notes.txt"
            // shows as "Document".
            bool folder = children != null || !name.Contains(".");
            // Passes whether the path has a child entry, and the child names, which are null for a
            // node without an entry.
            return new CATTreeNodeInfo(name, folder ? "Folder" : "Document", children != null, children == null ? null : children.ToArray());
        }
    }

    // Parts as objects; each key is unique.
    private class Part
    {
        public string Name;
        public Part[] Children;
        /// <summary>
        /// When no children are given, params makes an empty array, so getChildren returns an empty
        /// array for leaves rather than null.
        /// </summary>
        public Part(string iName, params Part[] iChildren) { Name = iName; Children = iChildren; }
        public override string ToString() { return Name; }
    }

    private class PartModel : CATTreeModelWrapper
    {
        private Part _root = new Part("Parts",
            new Part("Engine", new Part("Piston"), new Part("Valve")),
            new Part("Wheel", new Part("Rim"), new Part("Tyre")),
            new Part("Seat"));

        public override object getRoot() { return _root; }
        public override object[] getChildren(object iNode) { return ((Part)iNode).Children; }
        public override string getLabel(object iNode) { return ((Part)iNode).Name; }
    }
}
