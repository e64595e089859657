using com.quavanex.catjdialog;
using GC = com.quavanex.catjdialog.GC;

// Command "Home" (the default command): a dialog box with a label, a text field and a button;
// the button's callback copies the text into the label.
public class HomeCommand
{
    private CATDialogBox _box;
    private CATLabel _label;
    private CATTextField _field;

    public static CATDialog create(CATDocumentManager iDocMgr, string iDocument) { return new HomeCommand(iDocMgr)._box; }

    private HomeCommand(CATDocumentManager iDocMgr)
    {
        _box = new CATDialogBox(iDocMgr, "Home");
        _box.setTitle("Home");
        CATFrame content = new CATFrame(_box, "Content");
        _label = new CATLabel(content, "Label");
        _label.setTitle("Type a text and press Copy");
        content.setConstraints(_label, new GC(0, 0, 1, 1, 1, 0));
        _field = new CATTextField(content, "Text");
        content.setConstraints(_field, new GC(0, 1, 1, 1, 1, 1));
        CATFrame buttons = new CATFrame(_box, "ButtonArea");
        CATButton copy = new CATButton(buttons, "Copy");
        copy.setTitle("Copy");
        buttons.setConstraints(copy, new GC(0, 0, 1, 1, 0, 0));
        copy.addCallback(copy.getActivateNotification(), this, "onCopy", null);
        _box.setDefaultButton(copy);
    }

    public void onCopy(CATDialog iSource, CATNotification iNotification, object iData)
    {
        _label.setTitle(_field.getText());
    }
}
