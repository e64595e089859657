// Stand-in for the widget model (com.quavanex.catjdialog): the widgets the renderers read and notify.
using System;
using System.Collections.Generic;
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- buttons
    public class CATButton : CATDialog
    {
        private static readonly CATNotification _activate = new CATNotification("Activate");
        public CATButton(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual CATNotification getActivateNotification() { return _activate; }
        public virtual void _internalActivate(CATNotificationList iNotifications) { iNotifications.add(this, getActivateNotification()); }
    }

    public class CATLogoutButton : CATButton
    {
        public CATLogoutButton(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    // A button that posts a file to the upload servlet; its path is the uploader ID.
    public class CATUploadForm : CATButton
    {
        private string[] _extensions;
        public CATUploadForm(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getID() { return getPath(); }
        public virtual string[] getAcceptedExtensions() { return _extensions; }
        public virtual void setAcceptedExtensions(string[] iExtensions) { _extensions = iExtensions; }
    }

    // ---------------------------------------------------------------- labels and links
    public class CATLabel : CATDialog
    {
        private string _image;
        private int _level;
        public CATLabel(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual bool hasTitle() { return getTitle() != null; }
        public virtual string getImage() { return _image; }
        public virtual bool hasImage() { return _image != null; }
        public virtual void setImage(string iImage)
        {
            if (_image == iImage) return;
            _image = iImage;
            sendNotification(CATPrivate._refreshTitle);
        }
        // 0 plain text, n a heading of level n
        public virtual int getLevel() { return _level; }
        public virtual void setLevel(int iLevel) { _level = iLevel; }
    }

    public class CATLink : CATLabel
    {
        private static readonly CATNotification _navigate = new CATNotification("Navigate");
        public CATLink(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual CATNotification getNavigateNotification() { return _navigate; }
        public virtual void _internalNavigate(CATNotificationList iNotifications) { iNotifications.add(this, getNavigateNotification()); }
    }

    public class CATLongText : CATLabel
    {
        public CATLongText(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    // A label showing a person's name; the key names the person for the collaboration server.
    public class CATLiveLabel : CATLabel
    {
        private string _key;
        public CATLiveLabel(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getKey() { return _key; }
        public virtual void setKey(string iKey) { _key = iKey; }
    }

    public class CATWebLink : CATLabel
    {
        private string _url;
        private string _target;
        public CATWebLink(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getURL() { return _url; }
        public virtual void setURL(string iURL)
        {
            if (_url == iURL) return;
            _url = iURL;
            sendNotification(CATPrivate._refreshUrl);
        }
        public virtual string getTarget() { return _target; }
        public virtual void setTarget(string iTarget) { _target = iTarget; }
    }

    // ---------------------------------------------------------------- input widgets
    // Radio buttons with the same group object (Equals) in one command exclude each other.
    public class CATRadioButton : CATDialog
    {
        private static readonly CATNotification _stateChanged = new CATNotification("StateChanged");
        private bool _state;
        private object _group;
        public CATRadioButton(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual bool getState() { return _state; }
        public virtual object getGroup() { return _group; }
        public virtual void setGroup(object iGroup) { _group = iGroup; }
        public virtual CATNotification getStateChangedNotification() { return _stateChanged; }

        public virtual void setState(bool iState)
        {
            if (_state == iState) return;
            _state = iState;
            if (iState)
                foreach (CATRadioButton r in groupMembers())
                    r.setState(false);
            sendNotification(CATPrivate._refreshContent);
        }

        public virtual void _internalSetState(CATNotificationList iNotifications, bool iState)
        {
            if (_state == iState) return;
            _state = iState;
            iNotifications.add(this, getStateChangedNotification());
            if (iState)
                foreach (CATRadioButton r in groupMembers())
                    r._internalSetState(iNotifications, false);
        }

        private List<CATRadioButton> groupMembers()
        {
            List<CATRadioButton> result = new List<CATRadioButton>();
            if (_group == null) return result;
            CATDialog top = this;
            while (top.getParent() != null && !(top.getParent() is CATDocumentManager))
                top = top.getParent();
            collect(top, result);
            return result;
        }

        private void collect(CATDialog iDialog, List<CATRadioButton> oResult)
        {
            CATRadioButton r = iDialog as CATRadioButton;
            if (r != null && r != this && _group.Equals(r._group))
                oResult.Add(r);
            foreach (CATDialog c in iDialog.childArray())
                collect(c, oResult);
        }
    }

    public class CATTextField : CATDialog
    {
        private string _text = "";
        private string _expectedFormat;
        private int _width = 20;
        private int _height = 1;
        private int _maxLength = 1024;
        private bool _password;
        public CATTextField(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getText() { return _text; }
        // A regular expression the browser checks the text against (red/green LED).
        public virtual string getExpectedFormat() { return _expectedFormat; }
        public virtual void setExpectedFormat(string iRegExp) { _expectedFormat = iRegExp; }
        // Width in characters; a height above 1 gives a multi-line field of that many rows.
        public virtual int getWidth() { return _width; }
        public virtual void setWidth(int iColumns) { _width = iColumns; }
        public virtual int getHeight() { return _height; }
        public virtual void setHeight(int iRows) { _height = iRows; }
        public virtual int getMaxLength() { return _maxLength; }
        public virtual void setMaxLength(int iLength) { _maxLength = iLength; }
        public virtual bool getPassword() { return _password; }
        public virtual void setPassword(bool iPassword) { _password = iPassword; }

        // The application reads the text when it needs it: no notification.
        public virtual void _internalSetText(CATNotificationList iNotifications, string iText)
        {
            if (iText != null) _text = iText;
        }
    }

    // A day as java.util.Date gives it: day of month 1-31, month 0-11, year counted from 1900.
    public class CATDate
    {
        private int _year, _month, _day;
        public CATDate(int iYear, int iMonth, int iDay) { _year = iYear; _month = iMonth; _day = iDay; }
        public virtual int getDate() { return _day; }
        public virtual int getMonth() { return _month; }
        public virtual int getYear() { return _year - 1900; }
        public override bool Equals(object iOther)
        {
            CATDate d = iOther as CATDate;
            return d != null && d._year == _year && d._month == _month && d._day == _day;
        }
        public override int GetHashCode() { return (_year * 12 + _month) * 31 + _day; }
    }

    // Edits a date as text in the edit format dd/MM/yyyy.
    public class CATDateEditor : CATDialog
    {
        private static readonly CATNotification _dateChanged = new CATNotification("DateChanged");
        private const string FORMAT = "dd/MM/yyyy";
        private CATDate _date;
        private string _input;
        public CATDateEditor(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual CATDate getDate() { return _date; }
        public virtual string getEditFormat() { return FORMAT; }
        public virtual CATNotification getDateChangedNotification() { return _dateChanged; }

        // What the field shows: the text last typed.
        public virtual string _internalGetInputValue() { return _input; }

        // Keeps the typed text; the date is the one it reads as, or null when it does not read.
        public virtual void _internalSetInputValue(CATNotificationList iNotifications, string iValue)
        {
            if (iValue == _input) return;
            CATDate old = _date;
            _input = iValue;
            _date = parse(iValue);
            if (!Equals(old, _date))
                iNotifications.add(this, getDateChangedNotification());
        }

        // Day, month and year in the order of the format, between any separators.
        private static CATDate parse(string iValue)
        {
            if (iValue == null) return null;
            string[] values = iValue.Split(new char[] { '/', '.', '-', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length != 3) return null;
            int d, m, y;
            if (!int.TryParse(values[0], out d) || !int.TryParse(values[1], out m) || !int.TryParse(values[2], out y)) return null;
            if (y < 100) y += 2000;
            if (y > 9999 || m < 1 || m > 12 || d < 1 || d > DateTime.DaysInMonth(y, m)) return null;
            return new CATDate(y, m - 1, d);
        }
    }

    public class CATFileUploader : CATDialog
    {
        private static readonly CATNotification _fileChanged = new CATNotification("FileNameChanged");
        private string _fileName = "";
        public CATFileUploader(CATDialog iParent, string iName) : base(iParent, iName) { }
        // Width in characters.
        public virtual int getWidth() { return 35; }
        public virtual string getFileName() { return _fileName; }
        public virtual CATNotification getFileNameChangedNotification() { return _fileChanged; }
        public virtual void _internalSetFileName(CATNotificationList iNotifications, string iFileName)
        {
            if (iFileName == _fileName) return;
            _fileName = iFileName;
            iNotifications.add(this, getFileNameChangedNotification());
        }
    }

    // An image a servlet makes: <servlet URI>/<image ID>.
    public class CATGeneratedImage : CATDialog
    {
        private string _servlet;
        private string _imageID;
        private int _width;
        private int _height;
        public CATGeneratedImage(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getServlet() { return _servlet; }
        public virtual string getImageID() { return _imageID; }
        public virtual void setImage(string iServlet, string iImageID)
        {
            _servlet = iServlet;
            _imageID = iImageID;
            sendNotification(CATPrivate._refreshContent);
        }
        public virtual int getWidth() { return _width; }
        public virtual int getHeight() { return _height; }
        public virtual void setSize(int iWidth, int iHeight) { _width = iWidth; _height = iHeight; }
    }

    // Gives the browser window the focus when rendered.
    public class CATFocus : CATDialog
    {
        public CATFocus(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    // ---------------------------------------------------------------- containers
    // A container whose renderer shows its children again when one comes or goes.
    public class CATContainer : CATDialog
    {
        private static readonly CATNotification _newChild = new CATNotification("NewChild");
        private static readonly CATNotification _removeChild = new CATNotification("RemoveChild");
        public CATContainer(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual CATNotification getNewChildNotification() { return _newChild; }
        public virtual CATNotification getRemoveChildNotification() { return _removeChild; }

        protected override void addChild(CATDialog iChild)
        {
            base.addChild(iChild);
            sendNotification(getNewChildNotification());
        }

        protected override void removeChild(CATDialog iChild)
        {
            base.removeChild(iChild);
            sendNotification(getRemoveChildNotification());
        }
    }

    // Lays its children out on a grid: each child needs setConstraints.
    public class CATFrame : CATContainer
    {
        private Dictionary<string, GC> _constraints = new Dictionary<string, GC>();
        private Hashtable _columnW = new Hashtable();
        private Hashtable _rowW = new Hashtable();
        private bool _packed;
        public CATFrame(CATDialog iParent, string iName) : base(iParent, iName) { }

        public virtual GC getConstraints(string iChildName)
        {
            GC c;
            lock (_constraints) return _constraints.TryGetValue(iChildName, out c) ? c : null;
        }

        public virtual void setConstraints(CATDialog iChild, GC iConstraints)
        {
            lock (_constraints) _constraints[iChild.getName()] = iConstraints;
            sendNotification(CATPrivate._refreshContent);
        }

        // Extra height goes to the weighted rows, in proportion (no column has a weight).
        public virtual void setRowWeight(int iRow, int iWeight) { _rowW.put(new java.lang.Integer(iRow), new java.lang.Integer(iWeight)); }
        public virtual Hashtable getColumnW() { return _columnW; }
        public virtual Hashtable getRowW() { return _rowW; }
        public virtual bool getPacked() { return _packed; }
        public virtual void setPacked(bool iPacked) { _packed = iPacked; }

        protected override void removeChild(CATDialog iChild)
        {
            lock (_constraints) _constraints.Remove(iChild.getName());
            base.removeChild(iChild);
        }
    }

    // A window's frame: title, optional toolbar (a menu model), content (the first child not
    // named "ButtonArea") and default button.
    public class CATDialogFrame : CATDialog, CATITitleDialog, CATIDefaultButton
    {
        private static readonly CATNotification _toolbar = new CATItemNotification("Toolbar", null);
        private CATMenuModel _toolbarModel;
        private CATButton _defaultButton;
        public CATDialogFrame(CATDialog iParent, string iName) : base(iParent, iName) { }
        // A frame's title is never null (its renderer writes it in head and banner): empty when unset.
        public override string getTitle() { string title = base.getTitle(); return title != null ? title : ""; }

        public virtual CATDialog getContent()
        {
            foreach (CATDialog c in childArray())
                if (c.getName() != "ButtonArea")
                    return c;
            return null;
        }
        public virtual CATMenuModel getToolbar() { return _toolbarModel; }
        public virtual void setToolbar(CATMenuModel iModel) { _toolbarModel = iModel; }
        public virtual CATButton getDefaultButton() { return _defaultButton; }
        public virtual void setDefaultButton(CATButton iButton) { _defaultButton = iButton; }

        // Its callbacks get a CATItemNotification whose getItem() is the toolbar item.
        public virtual CATNotification getToolbarNotification() { return _toolbar; }

        public virtual void _internalActivateToolbar(CATNotificationList iNotifications, string iItem)
        {
            iNotifications.add(this, new CATItemNotification("Toolbar", iItem));
        }
    }

    // A dialog frame with a button row: its child named "ButtonArea".
    public class CATDialogBox : CATDialogFrame
    {
        private bool _packed;
        public CATDialogBox(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual bool getPacked() { return _packed; }
        public virtual void setPacked(bool iPacked) { _packed = iPacked; }
    }

    // An application dialog shown through its first child.
    public class CATUserDialog : CATDialog
    {
        public CATUserDialog(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    // Frames: children "Toolbar" and "SystemToolbar", a tree, an optional property dialog, and a
    // content frame showing the URL, else the command dialog.
    public class CATBrowser : CATDialog
    {
        private string _url;
        private CATDialog _command;
        private CATDialog _tree;
        private CATDialog _property;
        public CATBrowser(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getURL() { return _url; }
        public virtual void setURL(string iURL)
        {
            _url = iURL;
            sendNotification(CATPrivate._refreshUrl);
        }
        public virtual CATDialog getCommand() { return _command; }
        public virtual void setCommand(CATDialog iCommand)
        {
            _command = iCommand;
            _url = null;
            sendNotification(CATPrivate._refreshUrl);
        }
        public virtual CATDialog getTree() { return _tree; }
        public virtual void setTree(CATDialog iTree) { _tree = iTree; }
        public virtual CATDialog getProperty() { return _property; }
        public virtual void setProperty(CATDialog iProperty) { _property = iProperty; }
        // The toolbar is a column left of everything (layout 0, not a row above the tree), expanded,
        // with the system toolbar below it kept small.
        public virtual int getToolbarLayout() { return 0; }
        public virtual bool getSystemToolbarVisible() { return false; }
        public virtual bool getToolbarExpanded() { return true; }
    }

    // One tab per visible child (its title, else its name); shows the selected child.
    public class CATTabPage : CATDialog
    {
        private static readonly CATNotification _selectionChanged = new CATNotification("SelectionChanged");
        private string _selection;
        public CATTabPage(CATDialog iParent, string iName) : base(iParent, iName) { }

        public virtual string getSelection()
        {
            if (_selection != null || !getTabs().MoveNext()) return _selection;
            System.Collections.IEnumerator e = getTabs();
            e.MoveNext();
            return (string)e.Current;
        }

        public virtual System.Collections.IEnumerator getTabs()
        {
            List<string> names = new List<string>();
            foreach (CATDialog c in childArray())
                if (c.getVisibility())
                    names.Add(c.getName());
            return names.GetEnumerator();
        }

        public virtual string getTabTitle(string iTabName)
        {
            CATDialog c = getChild(iTabName);
            return c != null && c.getTitle() != null ? c.getTitle() : iTabName;
        }

        // The tabs are always shown.
        public virtual bool getTabVisibility() { return true; }
        public virtual CATNotification getSelectionChangedNotification() { return _selectionChanged; }

        public virtual void _internalSetSelection(CATNotificationList iNotifications, string iTabName)
        {
            if (iTabName == getSelection() || getChild(iTabName) == null) return;
            _selection = iTabName;
            iNotifications.add(this, getSelectionChangedNotification());
        }

        protected override bool isChildDisplayed(CATDialog iChild) { return iChild.getName() == getSelection(); }
    }

    // Pages are the children; the wizard's own "PrivateButtonArea" (Back, Next, Finish) moves
    // between them. Finish sends getFinishNotification().
    public class CATWizard : CATDialog
    {
        private static readonly CATNotification _finish = new CATNotification("Finish");
        private string _image;
        private string _position;
        private CATFrame _buttons;

        public CATWizard(CATDialog iParent, string iName) : base(iParent, iName)
        {
            _buttons = new CATFrame(this, "PrivateButtonArea");
            string[] names = { "Back", "Next", "Finish" };
            for (int i = 0; i < names.Length; i++)
            {
                CATButton b = new CATButton(_buttons, names[i]);
                b.setTitle(i == 0 ? "< Back" : i == 1 ? "Next >" : "Finish");
                _buttons.setConstraints(b, new GC(i, 0, 1, 1, 0, 0));
                b.addCallback(b.getActivateNotification(), this, "on" + names[i], null);
            }
        }

        public virtual string getImage() { return _image; }
        public virtual void setImage(string iImage) { _image = iImage; }

        // The name of the page shown (the first page by default).
        public virtual string getPosition()
        {
            if (_position != null) return _position;
            List<string> p = pages();
            return p.Count > 0 ? p[0] : null;
        }

        public virtual void setPosition(string iPage)
        {
            _position = iPage;
            List<string> p = pages();
            int i = p.IndexOf(getPosition());
            _buttons.getChild("Back").setEnable(i > 0);
            _buttons.getChild("Next").setEnable(i < p.Count - 1);
            sendNotification(CATPrivate._refreshSelection);
        }

        public virtual CATNotification getFinishNotification() { return _finish; }

        public virtual void onBack(CATDialog iDialog, CATNotification iNotification, object iData) { move(-1); }
        public virtual void onNext(CATDialog iDialog, CATNotification iNotification, object iData) { move(1); }
        public virtual void onFinish(CATDialog iDialog, CATNotification iNotification, object iData) { sendNotification(getFinishNotification()); }

        private void move(int iStep)
        {
            List<string> p = pages();
            int i = p.IndexOf(getPosition()) + iStep;
            if (i < 0 || i >= p.Count) return;
            setPosition(p[i]);
        }

        private List<string> pages()
        {
            List<string> p = new List<string>();
            foreach (CATDialog c in childArray())
                if (c != _buttons)
                    p.Add(c.getName());
            return p;
        }

        protected override bool isChildDisplayed(CATDialog iChild) { return iChild == _buttons || iChild.getName() == getPosition(); }
    }

    // A bordered panel with a title image; its content is its first child.
    public class CATWebPartFrame : CATContainer
    {
        private string _style;
        private bool _border = true;
        public CATWebPartFrame(CATDialog iParent, string iName) : base(iParent, iName) { }
        public virtual string getStyle() { return _style; }
        public virtual void setStyle(string iStyle) { _style = iStyle; }
        public virtual bool getBorder() { return _border; }
        public virtual void setBorder(bool iBorder) { _border = iBorder; }
        public virtual CATDialog getContent()
        {
            CATDialog[] c = childArray();
            return c.Length > 0 ? c[0] : null;
        }
    }

    // A viewer shown in an iframe from an outside viewer server.
    public class CATViewer : CATDialog
    {
        public CATViewer(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    public class CAT2DViewer : CATViewer
    {
        public CAT2DViewer(CATDialog iParent, string iName) : base(iParent, iName) { }
    }

    public class CAT3DViewer : CATViewer
    {
        public CAT3DViewer(CATDialog iParent, string iName) : base(iParent, iName) { }
    }
}
