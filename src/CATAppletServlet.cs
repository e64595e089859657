using com.quavanex.catjsystem;
using com.quavanex.catjdialog.catjdghtml.impl;


namespace com.quavanex.catjdialog.catjdghtml
{
  public class CATAppletServlet : CATServlet
  {

  
    // ======================================================
    // Constructors 
    // ======================================================
    public CATAppletServlet()
    {
    }
  

    // ======================================================
    // Render methods applet 
    // ======================================================

    public static void renderApplet(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
    {
		iDocumentWriter.write( "<Applet width=100% height=100% code=com.quavanex.catjdialog.catjdgawtclt.CATJDialogApplet2");

		// Reference: Bug:252 - 20 May 2001
		// jars specified in the applet tag's archive attribute are not cached if they are not 
		// an entry point, specifying them as an archive value solves this issue
		// Note that it is not possible to specify absolute URLs in the archive attribute, hence the rootUrl
		string[] archives = new string[] {"CATJdgAwtClt.jar", "CATJDialog.jar", "CATJSystem.jar"
			                             , "CATJdgAwtObj.jar", "CATJdgTheme.jar"};

		// Always true for the fixed list, but it keeps the loop below from reading archives[0] if
		// the list is ever emptied.
		if(archives.Length > 0)
		{
			// The archive attribute cannot take absolute URLs, so each jar gets the session's file
			// root as a prefix.
			string rootUri = CATServletManager.getURI(iDialog.getSession(),"file")+"/docs/java/";
			// The first entry is written without a comma and the rest with one, so the list has no
			// leading or trailing separator.
			iDocumentWriter.write(" archive='"+rootUri+archives[0]);
			for(int i=1;i<archives.Length;++i)
				iDocumentWriter.write(","+rootUri+archives[i]);
			iDocumentWriter.write("'");
		}
		iDocumentWriter.writeln(">");


		// The root address is passed separately from the archive root because it is built from the
		// "" key rather than "file".
		string rootUrl = CATServletManager.getURI(iDialog.getSession(),"");
        iDocumentWriter.writeln("<Param Name='RootUrl' Value='"+rootUrl+"'>");
	
		CATDocumentManager commandProvider = CATDocumentManager.getDocumentManager(iDialog);
        // The command, path and session values are written unescaped, so a quote in any of them
        // would end the Value attribute early.
        iDocumentWriter.writeln("<Param Name='CommandID' Value='"+commandProvider.getName()+"'>");

		// BUG:309 - 23 July 2001
		// Path parameter to access the root command from the root
		iDocumentWriter.writeln("<Param Name='RootPath' Value='"+iDialog.getPath()+"'>");
		
		// Send of session cookie to applet
		iDocumentWriter.writeln("<Param Name='SessionCookie' Value='"+iDialog.getSession().getProperty("HTTP.Session")+"'>");

		// All Param tags must come before this closing tag for the applet to see them.
		iDocumentWriter.writeln("</Applet>");
    }


  } // CATAppletServlet

} // namespace com::quavanex::catjdialog::catjdghtml
