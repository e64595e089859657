/*
 * Renders an upload form as its own multipart form posting to the uploadhtml servlet, with the
 * form name, the frame path and the uploader ID encoded in the URL. Any UploadError left in the
 * session is shown once and then removed, and a hidden bad-extension message is placed for the
 * client script to reveal. The button is an image pair whose click calls submitUpload with the
 * accepted extensions and a sync flag taken from the session type. A message other than
 * NotActivated activates the upload form.
 */
using com.quavanex.catjsystem;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.util;
using System;

namespace com.quavanex.catjdialog.catjdghtml
{
    /// <summary>
    /// Display an UploadForm for HTML display mode
    /// @since V5R20</span> 
    /// </summary>
    public class CATUploadForm_html : CATButton_html
    {
        [JavaThrownExceptions("1;java/io/IOException;")]
        public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
        {

            // Base URI for upload posts; the path parts appended below identify the form, frame
            // and uploader.
            String sHttpDir = CATServletManager.getURI(iDialog.getSession(), "uploadhtml");
            CATUploadForm uploadForm = (CATUploadForm)iDialog;
            // Closes the enclosing page form first, since HTML forms cannot nest; the upload form
            // below is opened separately.
            iDocumentWriter.writeln("</form>");
            //
            // Upload URL : //server/general/uploadhtml/ID/$VFormID/JdgFrame/$JdgFrame/uploader/$CATUploadFormID
            String uploadURL = sHttpDir + "/ID/" + iDocumentWriter.getFormName(); //$NON-NLS-1$
            CATHTMLFrame htmlFrame = iRenderer.getFrame();
            uploadURL += "/" + "JdgFrame" + "/" + htmlFrame.getPath(); //$NON-NLS-1$ //$NON-NLS-2$
            // Slashes in the uploader ID become underscores so the ID stays a single URL segment;
            // "a/b" becomes "a_b".
            uploadURL += "/uploader/" + StringImpl.replace(uploadForm.getID(), '/', '_'); //$NON-NLS-1$
            //
            // upload request will return a CATUploaderDialog (non-modal)
            //
            iDocumentWriter.writeln("<form name=UPLOAD ACTION='" + uploadURL + "' method=POST enctype=MULTIPART/FORM-DATA>"); //$NON-NLS-1$ //$NON-NLS-2$
            iDocumentWriter.writeln("<input type=FILE name=file SIZE=35><BR><BR>"); //$NON-NLS-1$

            //-----------------------------
            // add Error if File does'n Exist
            //-----------------------------
            if (uploadForm.getSession() != null && uploadForm.getSession().getProperty("UploadError") != null)
            {

                // The error title is followed by the stored error text. The property is removed
                // right after, so the message shows only on this render.
                iDocumentWriter.writeln("<div id=\"UploadError\"><H2>" + ((CATDialog)uploadForm).getNLS("FileNotExist.Title", "File Not Exist or Empty") + (String)uploadForm.getSession().getProperty("UploadError") + "</H2></div>"); //$NON-NLS-1$ //$NON-NLS-2$
                uploadForm.getSession().removeProperty("UploadError");

            }

            //-----------------------------
            // bad extension. 
            // 
            //-----------------------------
            iDocumentWriter.writeln("<div id=\"ExtensionError\" style=\"visibility:hidden\"> <H2>" + ((CATDialog)uploadForm).getNLS("BadExt.Title", "Bad Extension") + "</H2></div>"); //$NON-NLS-1$ //$NON-NLS-2$


            // Sync is true only when the session manager's type equals 2, and is passed to
            // submitUpload as the literal true or false.
            bool sync = iRenderer.getSessionManager().getSessionType() == 2;
            // Without accepted extensions submitUpload receives null as its first argument.
            String action_open = "return submitUpload(null, " + (sync ? "true" : "false") + ");";  //$NON-NLS-1$

            if (uploadForm.getAcceptedExtensions() != null)
            {
                // Builds a JavaScript array literal: for pdf and txt the action becomes "return
                // submitUpload(['pdf','txt'],false);" in a non-sync session.
                java.lang.StringBuffer request_acceptedExtensions = new java.lang.StringBuffer("["); //$NON-NLS-1$
                String[] accExts = uploadForm.getAcceptedExtensions();
                for (int i = 0; i < accExts.Length; i++)
                {

                    if (i > 0)

                        request_acceptedExtensions.append(","); //$NON-NLS-1$

                    request_acceptedExtensions.append("'"); //$NON-NLS-1$
                    request_acceptedExtensions.append(accExts[i]);
                    request_acceptedExtensions.append("'"); //$NON-NLS-1$

                }
                request_acceptedExtensions.append("]"); //$NON-NLS-1$
                action_open = "return submitUpload(" + request_acceptedExtensions.ToString() + "," + (sync ? "true" : "false") + ");";  //$NON-NLS-1$//$NON-NLS-2$//$NON-NLS-3$
            }

            String alt = ((CATDialog)uploadForm).getNLS("Button1.Title", ""); //$NON-NLS-1$ //$NON-NLS-2$

            CATSize size = new CATSize(iPosition.w, iPosition.h);

            // With a loose position constraint the given rectangle is ignored and the renderer
            // computes the size.
            if (CATPosition.isLooseConstr(iPosition))
                size = computeSize(uploadForm);

            // Normal and Highlight images of the button title are requested at the same size and
            // passed to renderClickImage with the submit action.
            String activeIMG = _ig.getImageURI(uploadForm, size, "Normal", uploadForm.getTitle());
            String passiveIMG = _ig.getImageURI(uploadForm, size, "Highlight", uploadForm.getTitle());
            renderClickImage(iRenderer, iDocumentWriter, activeIMG, passiveIMG, null, action_open, true, alt, false);

        }
        // Helpers
        public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, String iMessage, String iMessageEx)
        {
            // "NotActivated" is ignored; any other message, null included, activates the upload
            // form.
            if (iMessage != null && iMessage.Equals("NotActivated"))
                return;
            ((CATUploadForm)iDialog)._internalActivate(iNotifications);
        }
    }
}
