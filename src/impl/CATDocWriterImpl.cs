//Package dependencies
using com.quavanex.catjdialog.catjdghtml;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;

//Java standard dependencies
using java.io;
using java.lang;
using java.util;

namespace com.quavanex.catjdialog.catjdghtml.impl
{
/// <summary>
/// Collects an HTML page or fragment in three buffers (header, scripts, body), plus tables of
/// hidden inputs and body event handlers. renderHTMLDocument then writes them all to a Writer in a
/// fixed order, so callers add content first and render last.
/// </summary>
public class CATDocWriterImpl : CATHTMLDocumentWriter, CATHTMLRootDef
{
	// HTML DOC TYPES
    public const int  FULLPAGE_MODE = 0;
    /// <summary>
    /// ELEMENT_MODE drops the html, head and body wrappers, both as the constructor's mode and as
    /// the value of setType.
    /// </summary>
    public const int  ELEMENT_MODE	= 1;
	// form method
	public static int POST_METHOD=0;
	/// <summary>
	/// renderHTMLDocument emits "POST" only when the form method equals POST_METHOD; any other
	/// value, not just GET_METHOD, gives "GET".
	/// </summary>
	public static int GET_METHOD =1;

    /// <summary>
    /// Static, so every writer instance logs through the same trace.
    /// </summary>
    public  static CATTrace   _trace = new CATTrace("CATHTML.DocWriter");	


    /// <summary>
    /// Set once by the constructor; it decides whether the html and head tags are written, and it
    /// is one of the two conditions for the body tag.
    /// </summary>
    private   int		_mode  = FULLPAGE_MODE;

    private   CATBrowserProperties  	_browser        = null;
    private   CATSession				_session	    = null;
    /// <summary>
    /// Maps an event attribute name such as "onLoad" to a Vector of handler code strings, each
    /// trimmed and ending in ";". It is created on the first handler and dropped by newElement and
    /// deleteContent.
    /// </summary>
    private   Hashtable					_bodyEvent2Handlers = null;


    /// <summary>
    /// Names and values rendered as hidden form fields; null until the first addHiddenInput.
    /// </summary>
    private   Hashtable		_hiddenInputs     = null;
    /// <summary>
    /// Non-null only after newElement is called again with the same form name; it then holds the
    /// previous hidden input table, so addHiddenInput skips names already added for that form.
    /// </summary>
    private   Hashtable		_existingInputs   = null;

    private   StringBuffer  _bodyBuffer   = null;
    private   StringBuffer  _headerBuffer = null;
    private   StringBuffer  _scriptsBuffer = null;

    /// <summary>
    /// Names already written by writeScript or includeScript, shared by both so each name is
    /// emitted at most once per writer.
    /// </summary>
    private	  Vector	    _scriptsList = null;

    /// <summary>
    /// Installation root used as the base for script searches and as part of the script cache key;
    /// it stays null when the environment has no value.
    /// </summary>
    private   string	    _resourcePathConcat = null;

	/// <summary>
	/// Prefix for static resource URLs, "/file/" by default; only the Mozilla minimum-height image
	/// uses it.
	/// </summary>
	public    string		_resourceURI;

    /// <summary>
    /// Number of spaces writeIndent puts before the first body write after a newline.
    /// </summary>
    private   int		    _indent    = 0;
    /// <summary>
    /// Starts true, so the very first body write is indented.
    /// </summary>
    private   bool	        _newline   = true;

    /// <summary>
    /// Bit mask of resize directions; a nonzero value makes rendering add an onResize handler.
    /// </summary>
    private   int		    _resizeBehavior = 0;


    public CATDocWriterImpl (CATSession iSession, CATBrowserProperties iBrowser, int iMode)
    {
	    _session	    = iSession;
		// iSession must not be null, because getEnv is called on it before the env null check
		// below.
		_resourceURI    = _session.getEnv().getValue("CATDialogResourceURI", "/file/") ;
	    _browser        = iBrowser;
	    _mode           = iMode;
        
        // For portability, we prepend the path strings returned by the CATDialogInitFile class
        // with the value of the environment variable CATInstallPath
        // If the environment variable is not set, we simply use the paths strings directly.

        CATEnvironment env = _session.getEnv();

        if (env!=null)
        _resourcePathConcat	= env.getValue("CATInstallPath", null);

        _headerBuffer	= new StringBuffer();
        _bodyBuffer	    = new StringBuffer();
        _scriptsBuffer	= new StringBuffer();

        _resizeBehavior	= 0;
    }
			
						
    public override void setReloadOnResize() { setReloadOnResize(HORIZONTAL_RESIZE | VERTICAL_RESIZE); }
    /// <summary>
    /// OR-ed in, so repeated calls accumulate flags; only deleteContent resets the mask to zero.
    /// </summary>
    public override void setReloadOnResize(int iPolicy) { _resizeBehavior |= iPolicy; }


    public override void addIndent() { _indent ++; }
    /// <summary>
    /// There is no lower bound; at zero or below, writeIndent's loop writes nothing.
    /// </summary>
    public override void removeIndent() { _indent--; }
    public override int  getIndent() { return _indent; }
    public virtual void writeIndent()
    {
        for (int i=0; i<_indent; i++) _bodyBuffer.append(' ');
    }

    /// <summary>
    /// Consecutive calls write a single "\n", because the flag stays true until something is
    /// written to the body.
    /// </summary>
    public override void newline ()
    {
        if (_newline) return;
        writeInBody("\n");
        _newline = true;
    }

    public override void writeInHeader(string str)
    {
        _headerBuffer.append(str);
    }

    /// <summary>
    /// Indentation is applied lazily at the first write after a newline, so it uses the _indent
    /// value at that moment, not the one when newline was called.
    /// </summary>
    public override void writeInBody(string str)
    {
        if (_newline)
        {
            writeIndent();
            _newline = false;
        }
        _bodyBuffer.append(str);
    }

    /// <summary>
    /// The name is recorded even when scriptBody is null, so a caller can mark a script as written
    /// without adding text. A repeated name is ignored silently, even if it has a new body.
    /// </summary>
    public override void writeScript(string scriptName, string scriptBody)
    {
        if (_scriptsList == null)
        {
            _scriptsList = new Vector(1);
        }

        if (_scriptsList.contains(scriptName))
        {

            return;
        }
        _scriptsList.addElement(scriptName);

        if (scriptBody==null) return;

        _scriptsBuffer.append(scriptBody);
    }

    public override bool isScriptWritten(string scriptName)
    {
        return ((_scriptsList!=null) && (_scriptsList.contains(scriptName)));
    }

    /// <summary>
    /// Returns true at once for any recorded name, including names from writeScript. The name is
    /// recorded before the lookup, so later calls with it return true without searching again.
    /// </summary>
    public override bool includeScript(string scriptName)
    {
        _trace.println("CATHTMLDocumentWriter.includeScript(" + scriptName + ")");

        if (isScriptWritten(scriptName))
            {
            _trace.println("\t... already included");
            return true;
            }
            if (_scriptsList == null)
            {
                _scriptsList = new Vector(1);
            }
            _scriptsList.addElement(scriptName);

            string jsFile = findScript(scriptName);
            if (jsFile == null)
            {
                _trace.println("\t... not found");
                return false;
            }
            _trace.println("\t... found at: " + jsFile);
            // Backslashes become forward slashes because findScript joins with File.separator, and
            // a URI needs "/". The resulting tag goes to the scripts buffer, not the body.
            string writeString = "<script type=\"text/javascript\" src='" + CATFileServletNoCache.getURI(_session,jsFile.Replace('\\','/') ) + "'></script>\n";
            _scriptsBuffer.append(writeString);
            return true;
    }

    /// <summary>
    /// Returns a path relative to the install root, such as "resources/jscript/util.js" with the
    /// platform separator, or null when no file is found. Both outcomes go into the static cache,
    /// keyed by name plus "@" plus the install root.
    /// </summary>
    private string findScript(string scriptFileName)
    {
        string dialogPath = "resources" + File.separator + "jscript" + File.separator;

        int dotIndex = scriptFileName.LastIndexOf('.');
        string scriptNameWithoutDot = (dotIndex >= 0) ? scriptFileName.Substring(0, dotIndex) : scriptFileName;
        string extension = (dotIndex >= 0) ? scriptFileName.Substring(dotIndex) : "";

        // Splitting at the last dot and joining again gives back the input name, so "util.js"
        // becomes "util" + ".js" = "util.js".
        string fileName = scriptNameWithoutDot + extension;

        string cachedLocation = (string)scriptFilesCache.get(fileName + "@" + _resourcePathConcat);

        if (cachedLocation != null)
        {
            // Comparison with the shared sentinel value: a cached miss is told
            // apart from a found path without searching again.
            if (cachedLocation == FILENOTFOUND) return null;
            else return cachedLocation;
        }
        else
        {
            // Searched relative to _resourcePathConcat; the cache is only consulted and filled
            // around this call.
            File file = CATUtilities.searchFile(_resourcePathConcat, dialogPath + fileName);
            if (file != null)
            {
                scriptFilesCache.put(fileName + "@" + _resourcePathConcat, dialogPath + fileName);
                return dialogPath + fileName;
            }
            else
            {
                // A miss is cached as the sentinel because a Hashtable cannot hold null values,
                // and it stops later writers from searching again.
                scriptFilesCache.put(fileName + "@" + _resourcePathConcat, FILENOTFOUND);
                return null;
            }
        }
    }


    /// <summary>
    /// A null value is stored as "". When tracking is active, a name already present keeps its
    /// first value; a different new value only prints a warning to standard output.
    /// </summary>
    public override void addHiddenInput(string name, string value)
    {
        if (value == null) value = "";

        if (_existingInputs!=null)
        {
            string existValue = (string)_existingInputs.get(name);
            if (existValue!=null)
            {
                if (!existValue.Equals(value))
                    java.lang.System.@out.println("CATHTMLDocumentWriter Warning: trying to write hidden input '"+name+
                                       "' with value '"+value+"'. This input has already been added with value '"+existValue+"'.");
                return;
            }
        }

        _trace.println("CATHTMLDocumentWriter.addHiddenInput(" + name + ", " + value + ")");

        if (_hiddenInputs == null) _hiddenInputs = new Hashtable();

        _hiddenInputs.put(name, value);

        // Keeps the tracking table in step, so a second add of the same name within this element
        // is also caught.
        if (_existingInputs!=null) _existingInputs.put(name, value);
    }

    /// <summary>
    /// Trimming and adding ";" make "init()" and " init(); " count as the same handler.
    /// iExecuteFirst puts the handler at index 0, so it runs before those added earlier.
    /// </summary>
    public override void addBodyEventHandler(string @event, string handlerCode, bool iExecuteFirst)
    {
        _trace.println("CATHTMLDocumentWriter.addBodyEventHandler(" + @event + ", " + handlerCode + ")");

        handlerCode = handlerCode.Trim();
        if (!handlerCode.EndsWith(";")) handlerCode = handlerCode + ";";

        if (_bodyEvent2Handlers == null)
        {
            _bodyEvent2Handlers = new Hashtable();
        }

        Vector  handlers	= (Vector) _bodyEvent2Handlers.get(@event);
        if (handlers==null)	handlers =  new Vector(1);

        if (handlers.contains(handlerCode))
        {
            _trace.println("\t... handler already added");
            return;
        }

        if (iExecuteFirst)
            handlers.insertElementAt (handlerCode, 0);
        else
            handlers.addElement (handlerCode);

        // Needed when the Vector was just created, since a new Vector is not yet in the table.
        _bodyEvent2Handlers.put(@event, handlers);

        _trace.println("\t... handler has been added");
    }




    /// <summary>
    /// Stored as a flat list with the name at even indexes and the value at odd ones;
    /// renderHTMLDocument reads them in pairs. newElement and deleteContent leave the list
    /// untouched.
    /// </summary>
    public virtual void addBodyArgument(string arg, string val)
    {
        _trace.println("CATHTMLDocumentWriter.addBodyArgument(" + arg + ", " + val + ")");
        _bodyArguments.addElement(arg);
        _bodyArguments.addElement(val);
    }


    /// <summary>
    /// Starts a new element by clearing handlers, hidden inputs, the body buffer and the scripts
    /// buffer. _scriptsList, the header, the body arguments and the resize mask are kept, so
    /// scripts already included are not emitted again.
    /// </summary>
    public virtual void newElement(string iElementName, string iFormName)
    {
        if (_formName!=null && _formName.Equals(iFormName))
        {
            if (_existingInputs==null)
                _existingInputs=_hiddenInputs;
            // keep old _hiddenInputs as a form can evolve
        }
        else
            _existingInputs=null;

        _bodyEvent2Handlers = null;
        _hiddenInputs = null;
        _bodyBuffer    = new StringBuffer();
        _scriptsBuffer = new StringBuffer();

        setFormName(iFormName);
        _elementName = iElementName;

    }

    /// <summary>
    /// Unlike newElement, this also forgets which scripts were written and resets the resize mask,
    /// but it keeps hidden inputs and the header.
    /// </summary>
    public virtual void deleteContent()
    {
        _bodyEvent2Handlers = null;
        _bodyBuffer    = new StringBuffer();
        _scriptsBuffer = new StringBuffer();
        _scriptsList    = null;
        _resizeBehavior	= 0;
    }


    /// <summary>
    /// Follows the same lazy-indent rule as writeInBody, then appends len characters starting at
    /// start.
    /// </summary>
    public virtual void write (char[] buffer, int start, int len)
       {
       if (_newline)
          {
          writeIndent();
          _newline = false;
          }
       _bodyBuffer.append(buffer, start, len);
       }



    public virtual int getResizeBehavior() { return _resizeBehavior; }





    private static void writeBufferIntoWriter(Writer writer, StringBuffer buffer)
    {
         writer.write(buffer.ToString());
    }

    /// <summary>
    /// "&amp;" is replaced first so that the entities added by later replacements are not escaped
    /// twice. For example, a&lt;b becomes a&amp;lt;b, and null gives "".
    /// </summary>
    private static string encodeAttribute(string s)
    {
        if (s == null) return "";
        return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\"", "&quot;").Replace("'", "&#39;");
    }



    public virtual void renderHTMLDocument(Writer writer, string iFormAction)
    {
        renderHTMLDocument(writer, iFormAction, 0, 0);
    }

    
    /// <summary>
    /// The output order is html/head and header, the upload URI script, the scripts buffer, the
    /// event functions, the body tag, the wrapper table and the form, the hidden inputs, the body
    /// buffer, then the closing tags.
    /// </summary>
    public virtual void renderHTMLDocument(Writer writer, string iFormAction, int iMinWidth, int iMinHeight)
    {
        _trace.println("CATHTMLDocumentWriter.renderHTMLDocument()");
        // The body tag needs both _mode and _type to be full page; the form also needs a non-null
        // iFormAction.
        bool renderBodyTag =     (_mode==FULLPAGE_MODE)
                              && (getType()!=CATDocWriterImpl.ELEMENT_MODE);
        bool printForm =                (getType()!=CATDocWriterImpl.ELEMENT_MODE)
                                        && (iFormAction!=null);
		

        // The element name is the suffix of the generated handler functions, so event "onLoad"
        // with element "f1" gives function onLoadf1.
        if (_elementName==null) _elementName=_formName;
		
		// The handler is added during rendering; addBodyEventHandler drops duplicates, so
		// rendering twice keeps one onResize entry.
		if (_resizeBehavior!=0)
		    {
		    _trace.println("\t... reload on resize asked");
            if (_mode==FULLPAGE_MODE)
    		    addBodyEventHandler("onResize", "reloadOnResize('" + getFormName() + "'," + _resizeBehavior + ");");
		    }

        //write header (javascript)

        if (_mode==FULLPAGE_MODE)
        {
            writer.write("<html>\n");
            writer.write("<head>\n");
            writer.write("<META http-equiv=Content-Type content=\"text/html; charset=utf-8\">\n");
            writeBufferIntoWriter (writer, _headerBuffer);
            writer.write("\n");
        }

        if (_isUploadForm)
            writer.write("<script type=\"text/javascript\">\nJDG_UPLOAD_URI='"+CATServletManager.getURI(_session,"upload2" )+"';\n</script>\n");
        
        writeBufferIntoWriter (writer, _scriptsBuffer);
        writer.write("\n");


        // Emits one JavaScript function per event, with the handlers in Vector order.
        if (_bodyEvent2Handlers!=null && _bodyEvent2Handlers.size()>0)
        {
            writer.write("<script type=\"text/javascript\">");

            Enumeration e = _bodyEvent2Handlers.keys();

            while (e.hasMoreElements())
            {
                string @event = ((string)e.nextElement());
                Vector	handlers	= (Vector) _bodyEvent2Handlers.get(@event);

                _trace.println("\t... there are some BODY event listeners");

                string eventHandlerFName = @event + _elementName;

                writer.write("\nfunction "+eventHandlerFName+"() {\n");
                for (int i=0; i<handlers.size(); i++)
                {
                    writer.write((string)(handlers.elementAt(i)));
                    writer.write("\n");
                }
                writer.write("}\n");
                // <!-- issue 0416161 -->
                if(renderBodyTag==false)
                {
                    // Without a body tag, events are attached through Jdg_addEventHandler using
                    // the name minus "on" in lower case, so "onResize" becomes "resize". onLoad is
                    // attached this way only when _mode is element mode.
                    if(!@event.Equals("onLoad") || _mode == ELEMENT_MODE)
                    {
                        writer.write("Jdg_addEventHandler(window, '");
                        writer.write(@event.Substring(2).ToLower());
                        writer.write("', "+eventHandlerFName+");\n");
                    }
                }
            }
            writer.write("</script>\n");
        }

        // This part is necessary to have in the element the same result as in page if onLoad handler is defined.
        
        if(getType()==ELEMENT_MODE && _bodyEvent2Handlers!=null && (_bodyEvent2Handlers.get("onLoad")!=null))
        {
            writer.write("<script type=\"text/javascript\">\n");

            string eventHandlerFName = "onLoad" + _elementName;

                writer.write(eventHandlerFName+"();\n");
            writer.write("</script>\n");
        }


        if (_mode==FULLPAGE_MODE)
            writer.write("</head>\n");


        if (getType()!=CATDocWriterImpl.ELEMENT_MODE)
        {
            //Open HTML-coded HTML page

            if (renderBodyTag)
            {
                // !! NOTE: ==============================
                // If you change the tag description below, but sure to report the modification in the scroll
                //          when actualizing the natives' maximum size

                //<body onLoad="onLoad0()" onUnLoad="onUnload0()" >
                writer.write("<body");
                if (getBodyClass()!=null)
                    writer.write(" class=" + getBodyClass());
                else
                    writer.write(" class=JdgDefBody");
                // Reads the flat list in pairs, so "name" at index 0 and "value" at index 1 give
                // name='value'.
                for (int i= 0; i<_bodyArguments.size(); i+=2)
                {
                    string arg = (string) _bodyArguments.elementAt(i);
                    string val = (string) _bodyArguments.elementAt(i+1);
                    writer.write(" "+arg+"='"+val+"'");
                }

                // Each event becomes an attribute that calls its generated function, for example
                // onLoad='onLoadf1();'.
                if (_bodyEvent2Handlers!=null)
                {
                    Enumeration e = _bodyEvent2Handlers.keys();

                    while (e.hasMoreElements())
                    {
                        string @event = ((string)e.nextElement());

                        string handlerName = @event + _elementName;

                        writer.write(" "+@event+"='"+handlerName+"();'");
                    }
                }
                writer.write(">\n");
            }

            writer.write("<table");
            // Without a body tag, the wrapper table takes the default body class.
            if (!renderBodyTag) writer.write(" class=JdgDefBody");
            writer.write(" border=0 cellspacing=0 cellpadding=0 width='100%' height='100%'><tr>"
                					   +"<td align=left valign=top width='100%'>");
            // for forcing browser so compute good size for page
            // see  scroll 20846
            if (iMinWidth>0)
            {
                // An empty table of width iMinWidth forces at least that page width; zero or a
                // negative value skips it.
                writer.write("<TABLE border=0 cellpadding=0 cellspacing=0 height=0 width=");
                writer.write(iMinWidth.ToString());
                writer.write("></TABLE>");
            }
	    	// Only for Mozilla, a 1-pixel-wide blank image of height iMinHeight forces a minimum
	    	// height.
	    	if (_browser.getType() == CATBrowserProperties.BT_MOZILLA)
			{
				if (iMinHeight > 0)
				{
		    		writer.write("<img border=0 vspace=0 hspace=0 align=left src='");
					writer.write(_resourceURI);
					writer.write("resources/graphic/blank.gif");
		    		writer.write("'");
		    		writer.write(" width=1");
		    		writer.write(" height=");
		    		writer.write(iMinHeight.ToString());
		    		writer.write(">");
				}
			} 
            if (printForm)
            {
                string formMethod = "POST";
                if (getFormMethod()!=POST_METHOD)
                    formMethod = "GET";
				writer.write("<form name='");
				writer.write(getFormName());
				writer.write("' method=\"");
				writer.write(formMethod);
				// onSubmit returns false, so the browser never submits the form by itself.
				writer.write("\" onSubmit='return false;'");
				writer.write(" action='");
				writer.write(iFormAction);
				writer.write("'");

				if (_browser.getType() == CATBrowserProperties.BT_MOZILLA)
                	writer.write(" style='height:100%'");

                writer.write(">\n");
            }

            // We add here the hidden inputs

            if (_hiddenInputs!=null)
            {
                Enumeration e = _hiddenInputs.keys();

                while (e.hasMoreElements())
                {
                    string name  = (string)e.nextElement();
                    string value = (string)_hiddenInputs.get(name);
                    // Names and values are escaped, so a quote in a value cannot end the attribute
                    // early.
                    writer.write("<input Name='"+encodeAttribute(name)+"' Type=Hidden Value='"+encodeAttribute(value)+"'>\n");

                }
            }
        }

        // Body content goes after the hidden inputs, inside the form and the table cell.
        writeBufferIntoWriter (writer, _bodyBuffer);
        writer.write("\n");

        // The closing tags mirror the opening conditions, so every tag written above is closed in
        // reverse order.
        if (getType()!=ELEMENT_MODE)
        {
            // Close HTML-coded HTML page
            if (printForm) writer.write("</form>\n");
            writer.write("</td></tr></table>\n");
            if (renderBodyTag) writer.write("</body>\n");
        }

        if (_mode==FULLPAGE_MODE)
        {
            writer.write("</html>\n");
        }

    }


    private Vector  _bodyArguments	 = new Vector();
    /// <summary>
    /// Separate from _mode and changed only through setType; render checks it for element type.
    /// </summary>
    private int		_type			 = FULLPAGE_MODE;
    private string	_formName		 = null;
    private string	_elementName	 = null;
    private string	_bodyClass		 = null;
    private int		_method			 = POST_METHOD;
    private bool	_iframewritten	 = false;
    private bool    _isUploadForm = false;


    public virtual void setUploadForm(bool iUploadForm)
    {
        _isUploadForm = iUploadForm;
    }
    public virtual void setFormName(string iFormName)
    {
        _formName = iFormName;
    }


    public override string getFormName()
    {
        return _formName;
    }

    public virtual void setFormMethod(int iMethod)
    {
        _method = iMethod;
    }


    public virtual int getFormMethod()
    {
        return _method;
    }

    public virtual void setType(int type) { _type = type; }
    public virtual int getType() { return _type; }

    public virtual void setBodyClass(string bodyClass) { _bodyClass = bodyClass; }
    public virtual string getBodyClass() { return _bodyClass; }

    /// <summary>
    /// Static, so cached script lookups are shared by every writer instance for the life of the
    /// process.
    /// </summary>
    private static Hashtable scriptFilesCache = new Hashtable();

    /// <summary>
    /// Marks a cached miss; findScript turns it back into null.
    /// </summary>
    private static string FILENOTFOUND = "FILE-NOT-FOUND";
}
}
