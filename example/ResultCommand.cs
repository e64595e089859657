using com.quavanex.catjdialog;
using GC = com.quavanex.catjdialog.GC;

// The dialog of the commands that list widgets (WidgetsCommand, SessionCommands): a dialog frame
// whose frame "Content" holds a widget a row, captioned in column 0; the first is the label
// "Result", where the callbacks write what happened (the next page shows it).
public class ResultCommand
{
    protected CATDialogFrame _frame;
    protected CATFrame _content;
    protected CATLabel _result;
    private int _row;

    // The root keeps the command's name, so the paths of its widgets are known.
    protected ResultCommand(CATDocumentManager iDocMgr, string iName, string iTitle)
    {
        _frame = new CATDialogFrame(iDocMgr, iName);
        _frame.setTitle(iTitle);
        _content = new CATFrame(_frame, "Content");
        _result = add("Result", new CATLabel(_content, "Result"));
        _result.setTitle("Nothing happened yet");
    }

    // Puts iWidget in column 1 of the next row with iCaption, if any, in column 0.
    protected T add<T>(string iCaption, T iWidget) where T : CATDialog
    {
        if (iCaption.Length > 0)
        {
            CATLabel caption = new CATLabel(_content, "Caption" + _row);
            caption.setTitle(iCaption);
            _content.setConstraints(caption, new GC(0, _row, 1, 1, 1, 0));
        }
        _content.setConstraints(iWidget, new GC(1, _row++, 1, 1, 1, 0));
        return iWidget;
    }
}
