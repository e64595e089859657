using  System;
using  com.ms.vjsharp.lang;

namespace com.quavanex.catjdialog.catjdghtml {
    /// <summary>
    /// Abstract base class to write an HTML document
    /// </summary>
    /// <version>V50 Mar, 17 2003</version>
    ///    - [30/09/2005] writeInBody
    ///    - [28/01/2005] AddHiddenInput
    /// <version>R211 jun, 30 2005</version>
    ///    - [20/10/2005] AddHiddenInput modif
    /// <version>R12 apr, 14 2004</version>
    ///    - [27/11/2003] getFormName and include jscript file in html
    /// <version>V5 Mar, 17 2003</version>
    ///    -[28/02/2003] renderCATObjectIconImage replaced by (renderCATObjectsIconImages (CATResources))
    ///    -[17/02/2003] renderHiddenAndReloadUrlHTML
    ///    -[14/02/2003] render button with CATImages
    ///    -[04/02/2003] nobr html tag available
    /// <version>V50 may, 16 2002</version>
    ///    -[16/12/2002] methods for resize management
    ///    -[17/08/2001] methods to render CATObject icon in html
    /// </summary>
    public abstract class CATHTMLDocumentWriter {
        /// <summary>
        /// For resize handler management
        /// </summary>
        public const int HORIZONTAL_RESIZE = 1;
        /// <summary>
        /// This is a bit flag with value 2, so OR-ing it with HORIZONTAL_RESIZE gives 3 for both
        /// directions.
        /// </summary>
        public const int VERTICAL_RESIZE = 2;

        /// <summary>
        /// Get name of the form used in this document.
        /// </summary>
        public abstract System.String getFormName();

        /// <summary>
        /// Add a new indent step.
        /// </summary>
        public abstract void addIndent();

        /// <summary>
        /// Get back a new indent step.
        /// </summary>
        public abstract void removeIndent();

        /// <summary>
        /// Get current indentation.
        /// </summary>
        public abstract int getIndent();

        /// <summary>
        /// Insert a "line break"
        /// </summary>
        public abstract void newline();

        /// <summary>
        /// Write a  string
        /// </summary>
        /// <param name="str">
        /// a  string
        /// </param>
        public abstract void writeInHeader(System.String str);

        /// <summary>
        /// Write a  string
        /// </summary>
        /// <param name="str">
        /// a  string
        /// </param>
        public abstract void writeInBody(System.String str);

        /// <summary>
        /// Insert script for JavaScript. JavaScript code will be inserted in Header.
        /// </summary>
        /// <param name="scriptName">
        /// Name used to identifies this javascript code
        /// </param>
        /// <param name="scriptBody">
        /// JavaScript code
        /// </param>
        public abstract void writeScript(System.String scriptName, System.String scriptBody);

        /// <summary>
        /// Check if a script of a given name has already been written to the document.<br>
        /// Useful to avoid duplicate scripts in an HTML doc.
        /// </summary>
        /// <param name="scriptName">
        /// Name used to identifies this javascript code
        /// </param>
        /// <returns>
        /// boolean if script has been written to the document.
        /// </returns>
        public abstract bool isScriptWritten(System.String scriptName);

        /// <summary>
        /// Check if a script of a given name has already been written to the document.<br>
        /// Useful to avoid duplicate scripts in an HTML doc.
        /// </summary>
        /// <param name="scriptName">
        /// Name used to identifies this javascript code
        /// </param>
        /// <returns>
        /// boolean if script has been written to the document.
        /// </returns>
        public abstract bool includeScript(System.String scriptName);

        /// <summary>
        /// Handle bug correction resize (pb with form and frame) by reloading page in HORIZONTAL and VERTICAL sense.
        /// </summary>
        public abstract void setReloadOnResize();

        /// <summary>
        /// Handle bug correction resize (pb with form and frame). Possible directions to reload page : HORIZTONTAL_RESIZE
        /// </summary>
        /// <param name="iDirections">
        /// HORIZONTAL_RESIZE (1) or VERTICAL_RESIZE (2) OR HORIZONTAL_RESIZE|VERTICAL_RESIZE (3)
        /// </param>
        public abstract void setReloadOnResize(int iDirections);

        /// <summary>
        /// Add a form element with "hidden" type
        /// </summary>
        /// <param name="name">
        /// element name
        /// </param>
        /// <param name="value">
        /// element value
        /// </param>
        public abstract void addHiddenInput(System.String name, System.String value);

        /// <summary>
        /// Add a javascript handler on a BODY event
        /// </summary>
        /// <param name="event">
        /// event
        /// </param>
        /// <param name="handlerCode">
        /// handler code
        /// </param>
        /// <param name="iExecuteFirst">
        /// execute first
        /// </param>
        public abstract void addBodyEventHandler(System.String @event, System.String handlerCode, bool iExecuteFirst);

        /// <summary>
        /// Write a  string
        /// </summary>
        /// <param name="str">
        /// string
        /// </param>
        public virtual void write(System.String str) {
            // Plain writes always go to the body. Header content must use writeInHeader or
            // writeScript.
            writeInBody(str);
        }

        /// <summary>
        /// Write a  String then a "line break"
        /// </summary>
        public virtual void writeln(System.String str) {
            // The line break is added after the text, so writeln("a") followed by write("b") puts
            // b on a new line.
            writeInBody(str);
            newline();
        }

        /// <summary>
        /// Add a javascript handler on a BODY event
        /// </summary>
        /// <param name="event">
        /// event
        /// </param>
        /// <param name="handlerCode">
        /// handler code
        /// </param>
        public virtual void addBodyEventHandler(System.String @event, System.String handlerCode) {
            // The default is false, so the handler is not requested to run first.
            addBodyEventHandler(@event, handlerCode, false);
        }

        /// <summary>
        /// Write a  string, encoded to not display web reserved character.
        /// </summary>
        /// <param name="iString">
        /// string
        /// </param>
        public virtual void writeAsHTML(System.String iString) {
            // The string is encoded with non-breaking spaces, so consecutive blanks stay visible.
            writeInBody(encodeAsHTML(iString));
        }

        /// <summary>
        /// Encode the given string in order to display it correctly on HTML pages.
        /// </summary>
        public static System.String encodeAsHTML(System.String iString) {
            // Defaults to true, so spaces become non-breaking. Pass false when text must be able
            // to wrap.
            return encodeAsHTML(iString, true);
        }

        /// <summary>
        /// Encodes the given string in order to display it correctly on a web page.
        /// </summary>
        /// <param name="iString">
        /// String to be encoded.
        /// </param>
        /// <param name="iNonBrakingSpace">
        /// Displays or not blank space.
        /// </param>
        public static System.String encodeAsHTML(System.String iString, bool iNonBrakingSpace) {
            // Subclasses cannot change the encoding; it always delegates to CATHTMLUtilities.
            return CATHTMLUtilities.encodeAsHTML(iString, iNonBrakingSpace);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public CATHTMLDocumentWriter() {
        }

        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual System.Object MemberwiseClone() {
            // Applies the vjslib clone check before the shallow copy, so the Java cloning rules
            // are kept.
            ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override System.String ToString() {
            return ObjectImpl.jloToString(this);
        }
    }
} //end of namespace com.quavanex.catjdialog.catjdghtml
