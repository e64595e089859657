/*
 * The constructor adds each widget through the base class's add, which returns the widget for
 * further setup, and registers handlers by method name. Each handler reads widget state or its own
 * counters and writes one line to _result. WidgetImageServlet answers the generated image's
 * requests, taking the colour passed to setImage from its path. It checks against its own list of
 * the same three colours, so a new colour must be added in both places.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog;

// Command "Widgets": each simple widget once (the file input is in the command
// "Upload"); every callback writes what happened into the label "Result" at the top (a heading).
public class WidgetsCommand : ResultCommand
{
    /// <summary>
    /// _colour indexes this array.
    /// </summary>
    private static readonly string[] COLOURS = { "red", "green", "blue" };
    private CATTextField _number, _notes, _password;
    private CATRadioButton _remember;
    private CATGeneratedImage _image;
    /// <summary>
    /// _clicks counts link clicks. _colour starts at 0, matching COLOURS[0], which is given to the
    /// image first.
    /// </summary>
    private int _clicks, _colour;

    public static CATDialog create(CATDocumentManager iDocMgr, string iDocument) { return new WidgetsCommand(iDocMgr)._frame; }

    private WidgetsCommand(CATDocumentManager iDocMgr) : base(iDocMgr, "Widgets", "Simple widgets")
    {
        _result.setLevel(3);

        CATLabel label = add("Label", new CATLabel(_content, "Label"));
        label.setTitle("A label with <markup> & an image");
        label.setImage("GreenLed.gif");
        label.setTooltip("The label's tooltip");
        CATLongText text = add("Long text", new CATLongText(_content, "LongText"));
        text.setTitle("A long text wraps in its cell: the quick brown fox jumps over the lazy dog, again and again, until the line is full.");

        CATLink link = add("Link", new CATLink(_content, "Link"));
        link.setTitle("Click this link");
        link.addCallback(link.getNavigateNotification(), this, "onNavigate", null);
        add("Link without callback", new CATLink(_content, "PlainLink")).setTitle("Shown as a label");
        CATWebLink web = add("Web link", new CATWebLink(_content, "WebLink"));
        web.setTitle("This application in a new window");
        web.setURL("/html");
        web.setTarget("_blank");
        CATLiveLabel live = add("Live label", new CATLiveLabel(_content, "LiveLabel"));
        live.setTitle("Ada Lovelace");
        live.setKey("ada");

        _number = add("Number (digits)", new CATTextField(_content, "Number"));
        // The pattern accepts only digits, and also the empty text: "123" matches, "12a" does not.
        _number.setExpectedFormat("^[0-9]*$");
        _number.setMaxLength(8);
        _number.setWidth(8);
        _notes = add("Notes", new CATTextField(_content, "Notes"));
        _notes.setHeight(3);
        _password = add("Password", new CATTextField(_content, "Password"));
        _password.setPassword(true);
        CATButton copy = add("Button", new CATButton(_content, "Copy"));
        copy.setTitle("Copy");
        copy.addCallback(copy.getActivateNotification(), this, "onCopy", null);
        _frame.setDefaultButton(copy);
        CATButton off = add("Disabled button", new CATButton(_content, "Off"));
        off.setTitle("Disabled");
        off.setEnable(false);
        // The handler is registered even though the button is disabled, sharing onCopy with
        // "Copy".
        off.addCallback(off.getActivateNotification(), this, "onCopy", null);

        CATDateEditor date = add("Date", new CATDateEditor(_content, "Date"));
        date.addCallback(date.getDateChangedNotification(), this, "onDate", null);

        string[] sizes = { "Small", "Medium", "Large" };
        foreach (string s in sizes)
        {
            // Only the first radio carries the row label; the other two get an empty one. Medium
            // starts set.
            CATRadioButton r = add(s == "Small" ? "Size (group)" : "", new CATRadioButton(_content, s));
            r.setTitle(s);
            r.setGroup("Size");
            r.setState(s == "Medium");
            r.addCallback(r.getStateChangedNotification(), this, "onSize", null);
        }
        // This radio is not in the Size group, so its state stands alone; onCopy reads it.
        _remember = add("Radio alone", new CATRadioButton(_content, "Remember"));
        _remember.setTitle("Remember me (sent with the next post)");

        _image = add("Generated image", new CATGeneratedImage(_content, "Image"));
        _image.setTitle("A generated image");
        // The size 96 by 32 matches the box the servlet draws.
        _image.setSize(96, 32);
        _image.setImage("widgetimage", COLOURS[0]);
        CATButton next = add("", new CATButton(_content, "NextColour"));
        next.setTitle("Next colour");
        next.addCallback(next.getActivateNotification(), this, "onNextColour", null);

        add("", new CATFocus(_content, "Focus"));
    }

    public void onNavigate(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Pre-increment, so the first click shows "1 time(s)".
        _result.setTitle("Link clicked " + (++_clicks) + " time(s)");
    }

    public void onCopy(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Only the lengths of the notes and the password are shown, never their text.
        _result.setTitle("Number " + _number.getText() + ", notes of " + _notes.getText().Length + " characters, password of "
            + _password.getText().Length + ", remember me " + (_remember.getState() ? "on" : "off"));
    }

    public void onDate(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATDate d = ((CATDateEditor)iSource).getDate();
        // The month counts from zero and the year from 1900, so getMonth 0 shows as 1 and 1900 is
        // added to getYear.
        _result.setTitle(d == null ? "No date" : "Date " + d.getDate() + " " + (d.getMonth() + 1) + " " + (1900 + d.getYear()));
    }

    public void onSize(CATDialog iSource, CATNotification iNotification, object iData)
    {
        CATRadioButton r = (CATRadioButton)iSource;
        // Only a radio that is now set writes, so a radio whose state became false does not
        // overwrite the result.
        if (r.getState()) _result.setTitle("Size " + r.getTitle());
    }

    public void onNextColour(CATDialog iSource, CATNotification iNotification, object iData)
    {
        // Wraps round: from 2 (blue), (2+1) % 3 = 0 gives red.
        _colour = (_colour + 1) % COLOURS.Length;
        _image.setImage("widgetimage", COLOURS[_colour]);
        _result.setTitle("Image " + COLOURS[_colour]);
    }
}

// The generated image's servlet: /widgetimage/<colour> is a box of that colour (SVG).
public class WidgetImageServlet : CATServlet
{
    public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
    {
        // The path "/green" gives "green".
        string colour = iPath.TrimStart('/');
        // Any other text, including an empty or longer path, gets 404 and nothing is written.
        if (Array.IndexOf(new string[] { "red", "green", "blue" }, colour) < 0)
        {
            iRequest.sendError(404);
            return;
        }
        // The colour that reaches here is one of three ASCII words, so ASCII encoding holds every
        // character. x=48 centres the text in the 96-wide box.
        byte[] svg = System.Text.Encoding.ASCII.GetBytes("<svg xmlns='http://www.w3.org/2000/svg' width='96' height='32'><rect width='96' height='32' fill='"
            + colour + "'/><text x='48' y='21' fill='white' font-family='sans-serif' font-size='14' text-anchor='middle'>" + colour + "</text></svg>");
        iRequest.setContentType("image/svg+xml");
        // The length is the byte count of the encoded SVG.
        iRequest.setContentLength(svg.Length);
        iRequest.getOutput().write(svg, 0, svg.Length);
    }
}
