// Stand-in for the widget model (com.quavanex.catjdialog): the widgets the renderers read and notify.
using com.quavanex.catjsystem;
using java.util;

namespace com.quavanex.catjdialog
{
    // ---------------------------------------------------------------- widgets
    public class CATButton : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual string getTooltip() { return null; }
        public virtual bool getEnable() { return false; }
        public virtual void _internalActivate(CATNotificationList iNotifications) { }
    }

    public class CATUploadForm : CATButton
    {
        public virtual string getID() { return null; }
        public virtual string[] getAcceptedExtensions() { return null; }
    }

    public class CATLabel : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual bool hasTitle() { return false; }
        public virtual string getImage() { return null; }
        public virtual bool hasImage() { return false; }
        public virtual int getLevel() { return 0; }
        public virtual string getTooltip() { return null; }
    }

    public class CATLink : CATLabel
    {
        public virtual bool getEnable() { return false; }
        public virtual CATNotification getNavigateNotification() { return null; }
        public virtual void _internalNavigate(CATNotificationList iNotifications) { }
    }

    public class CATLongText : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual bool hasTitle() { return false; }
        public virtual string getImage() { return null; }
        public virtual bool hasImage() { return false; }
        public virtual int getLevel() { return 0; }
    }

    public class CATLiveLabel : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual bool hasTitle() { return false; }
        public virtual string getKey() { return null; }
    }

    public class CATWebLink : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual bool hasTitle() { return false; }
        public virtual string getImage() { return null; }
        public virtual bool hasImage() { return false; }
        public virtual int getLevel() { return 0; }
        public virtual string getTooltip() { return null; }
        public virtual string getTarget() { return null; }
        public virtual string getURL() { return null; }
    }

    public class CATRadioButton : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual bool getEnable() { return false; }
        public virtual bool getState() { return false; }
        public virtual object getGroup() { return null; }
        public virtual CATNotification getStateChangedNotification() { return null; }
        public virtual void _internalSetState(CATNotificationList iNotifications, bool iState) { }
    }

    public class CATTextField : CATDialog
    {
        public virtual string getText() { return null; }
        public virtual string getTooltip() { return null; }
        public virtual bool getEnable() { return false; }
        public virtual string getExpectedFormat() { return null; }
        public virtual int getWidth() { return 0; }
        public virtual int getHeight() { return 0; }
        public virtual int getMaxLength() { return 0; }
        public virtual bool getPassword() { return false; }
        public virtual void _internalSetText(CATNotificationList iNotifications, string iText) { }
    }

    public class CATDate
    {
        public virtual int getDate() { return 0; }
        public virtual int getMonth() { return 0; }
        public virtual int getYear() { return 0; }
    }

    public class CATDateEditor : CATDialog
    {
        public virtual CATDate getDate() { return null; }
        public virtual string getEditFormat() { return null; }
        public virtual bool getEnable() { return false; }
        public virtual string _internalGetInputValue() { return null; }
        public virtual void _internalSetInputValue(CATNotificationList iNotifications, string iValue) { }
    }

    public class CATFileUploader : CATDialog
    {
        public virtual int getWidth() { return 0; }
        public virtual string getTooltip() { return null; }
        public virtual bool getEnable() { return false; }
        public virtual void _internalSetFileName(CATNotificationList iNotifications, string iFileName) { }
    }

    public class CATGeneratedImage : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual int getWidth() { return 0; }
        public virtual int getHeight() { return 0; }
        public virtual string getServlet() { return null; }
        public virtual string getImageID() { return null; }
    }

    public class CATFrame : CATDialog
    {
        public virtual GC getConstraints(string iChildName) { return null; }
        public virtual Hashtable getColumnW() { return null; }
        public virtual Hashtable getRowW() { return null; }
        public virtual bool getPacked() { return false; }
        public virtual CATNotification getNewChildNotification() { return null; }
        public virtual CATNotification getRemoveChildNotification() { return null; }
    }

    public class CATDialogFrame : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual CATDialog getContent() { return null; }
        public virtual CATMenuModel getToolbar() { return null; }
        public virtual void _internalActivateToolbar(CATNotificationList iNotifications, string iItem) { }
    }

    public class CATDialogBox : CATDialogFrame
    {
        public virtual bool getPacked() { return false; }
    }

    public class CATBrowser : CATDialog
    {
        public virtual string getURL() { return null; }
        public virtual CATDialog getCommand() { return null; }
        public virtual int getToolbarLayout() { return 0; }
        public virtual bool getSystemToolbarVisible() { return false; }
        public virtual bool getToolbarExpanded() { return false; }
        public virtual CATDialog getTree() { return null; }
        public virtual CATDialog getProperty() { return null; }
    }

    public class CATTabPage : CATDialog
    {
        public virtual string getSelection() { return null; }
        public virtual System.Collections.IEnumerator getTabs() { return null; }
        public virtual string getTabTitle(string iTabName) { return null; }
        public virtual bool getTabVisibility() { return false; }
        public virtual void _internalSetSelection(CATNotificationList iNotifications, string iTabName) { }
    }

    public class CATWizard : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual string getImage() { return null; }
        public virtual string getPosition() { return null; }
    }

    public class CATWebPartFrame : CATDialog
    {
        public virtual string getTitle() { return null; }
        public virtual string getStyle() { return null; }
        public virtual bool getBorder() { return false; }
        public virtual CATDialog getContent() { return null; }
        public virtual CATNotification getNewChildNotification() { return null; }
        public virtual CATNotification getRemoveChildNotification() { return null; }
    }
}
