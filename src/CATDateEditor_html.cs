/*
 * Renders a date editor as an HTML text input followed by a calendar icon, and stores posted text
 * back into the editor. render writes a shared block of calendar script globals from the session's
 * Calendar message catalog, then the input tag, an onLoad call that fills the field, and the icon.
 * translateMessage stores the posted field text, and computeSize derives the widget size from the
 * length of the edit format.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using StringBuffer = java.lang.StringBuffer;

namespace com.quavanex.catjdialog.catjdghtml
{
	public class CATDateEditor_html : CATHTMLWidgetRenderer
	{
		public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATRect iPosition)
		{
			string inputName=iRenderer.getName(iDialog);
			CATDateEditor editor=(CATDateEditor)iDialog;
			
			
			string editFormat=editor.getEditFormat();
			CATDate date=editor.getDate();
			
			
			editor.addCallback(CATPrivate._refreshContent,iRenderer, "onInternalChange",null);
			
			// The init block is written before the script includes and the input tag; the helper
			// returns at once if a CalendarInit block already exists.
			writeCalendarInitScript(iDocumentWriter, iDialog, iRenderer);
			
			iDocumentWriter.includeScript("PopupWindow.js");
			iDocumentWriter.includeScript("Calendar.js");
			
			iDocumentWriter.write("<input");
			iDocumentWriter.write(" class='textfield'");
			iDocumentWriter.write(" name=" + inputName);
			// The field is as many characters wide as the edit format, e.g. 10 for dd/MM/yyyy.
			iDocumentWriter.write(" size=" + editFormat.Length);
			if(editor.getEnable()==false)
				iDocumentWriter.write(" disabled");
			string message=iDialog.getSession().getMessageCatalog().get("Calendar", "EnterDateMessage");
			// Only the first % in the catalog message is replaced by the edit format, so 'Use %'
			// with dd/MM/yyyy becomes 'Use dd/MM/yyyy'; with no % the message is used unchanged.
			int index=message.IndexOf('%');
			if(index>=0)
				message=message.Substring(
							0, index)
							+ editFormat 
							+ message.Substring(index+1);
			iDocumentWriter.write(" title=\"");
			iDocumentWriter.writeAsHTML(message);
			iDocumentWriter.write("\"");

			iDocumentWriter.write(" onKeyUp=\"postCheckDateFormat(event, this)\"");
			iDocumentWriter.write(" onChange=\"postChangeDateField(this)\"");
			
			// Builds fillDateField(form, name, value[, day, month, year]), where value is the
			// JS-escaped input text or null; the three date numbers are added only when the editor
			// holds a date, with the year written as 1900 plus getYear.
			StringBuffer sb=new StringBuffer("fillDateField('");
			sb.append(iDocumentWriter.getFormName());
			sb.append("', '");
			sb.append(inputName);
			sb.append("', ");
			if (editor._internalGetInputValue() == null)
	   			sb.append("null");
			else
			{
				sb.append("'");
				sb.append(CATHTMLUtilities.encodeAsJsStringInHTML(editor._internalGetInputValue()));
				sb.append("'");
			}
			
			if(date!=null)
			{
				sb.append(", ");
				sb.append(date.getDate());
				sb.append(", ");
				sb.append(date.getMonth());
				sb.append(", ");
				sb.append(1900+date.getYear());
			}
			sb.append(");");
			
			// The call is attached to the page body rather than to this tag, so the tag stays open
			// for the onKeyDown attribute below.
			iDocumentWriter.addBodyEventHandler("onLoad", sb.ToString()); 
			
			CATButton defaultButton=CATTextField_html.getDefaultButton(editor);
			if(defaultButton!=null)
			{
				iDocumentWriter.write(" onKeyDown=\"activateButtonOnReturn(event, " +
							"'" + iRenderer.getName(defaultButton) + "', " +
							"'" + iDocumentWriter.getFormName() + "'" + 
							");\"");
			}
			
			iDocumentWriter.writeln(">");
			
			// The icon is named CALENDAR@ plus the input name; when enabled it runs editDate on
			// this field, and when disabled it shows the grey icon with no script.
			if(editor.getEnable()==true)
			{
				string okURI = iRenderer.getIconURI("CalendarOK.gif");
				string script = "editDate(event,'" + iDocumentWriter.getFormName() + "','" + inputName + "')";
				CATButton_html.renderClickImage(iRenderer, iDocumentWriter, okURI, null, "CALENDAR@" + inputName, script, false, null, true);
			}
			else
			{
				string grayURI = iRenderer.getIconURI("CalendarD.gif");
				CATButton_html.renderClickImage(iRenderer, iDocumentWriter, grayURI, null, "CALENDAR@" + inputName, null, false, null, true);
			}
		}
		
		public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, string iMessage, string iMessageEx)
		{
			// The posted text is handed to the editor unparsed, along with the notification list;
			// iMessageEx is not used.
			CATDateEditor editor=(CATDateEditor)iDialog;
			editor._internalSetInputValue(iNotifications, iMessage);
		}
		
		public override CATSize computeSize(CATDialog iDialog)
		{
		    CATDateEditor editor=(CATDateEditor)iDialog;
			string editFormat=editor.getEditFormat();
			
			int editLength=editFormat.Length;
			
			CATTheme theme=CATHTMLTheme.getTheme(iDialog);
			CATIFont font=theme.getFont("Font");
			
			StringBuffer sb=new StringBuffer(editLength);
			for(int i=0;i<editLength;i++)
				sb.append('X');
				
			// The width of one X per format character is capped at 10 per character, then padded:
			// a length of 10 measured at 120 gives 100 + 6 + 18 = 124. The height gets 6 added.
			CATSize size=font.getStringDimension(sb.ToString());

	        size.w=Math.Min(size.w, 10*editLength);
	        size.w=size.w+6;
	        size.w=size.w+18; // size of buttons

	        size.h=size.h+6;

			return size;
		}
		
		private void writeCalendarInitScript(CATHTMLDocumentWriter iDocumentWriter, CATDialog iDialog, CATHTMLRenderer iRenderer)
		{
			// This guard writes the block once per document, so later date editors reuse its
			// globals, including CalDateFormat from the first editor rendered.
			if(iDocumentWriter.isScriptWritten("CalendarInit"))
				return;
		
			CATSession session=iDialog.getSession();
		
			CATDateEditor editor=(CATDateEditor)iDialog;
			
			string editFormat=editor.getEditFormat();
		
			StringBuffer sb=new StringBuffer();
			
			sb.append("<script type=\"text/javascript\">\n");
			
			string okURI=iRenderer.getIconURI("CalendarOK.gif");
			string koURI=iRenderer.getIconURI("CalendarKO.gif");

			sb.append("var dateOKIconURI = \"" + okURI + "\";\n");
			sb.append("var dateKOIconURI = \"" + koURI + "\";\n");

			CATMsgCatalog mc=session.getMessageCatalog();
			java.util.Properties calCatalog=mc.getCatalog("Calendar");
			
			sb.append("var DayNames = [");
			// Short day names ShortDay.0 to ShortDay.6 and month names Month.0 to Month.11 are
			// written as JS arrays in key order.
			for(int i=0;i<7;i++)
			{
				if(i>0)
					sb.append(", ");
				sb.append("\"");
				
				string s=calCatalog.getProperty("ShortDay."+i);
				sb.append(CATUtilities.encodeToJsString(s));
				sb.append("\"");
			}
			sb.append("];\n");
			
			sb.append("var SundayIndex = ").append(calCatalog.get("SundayIndex")).append(";\n");
				
			sb.append("var MonthNames = [");
			for(int i=0;i<12;i++)
			{
				if(i>0)
					sb.append(", ");
				sb.append("\"");
				sb.append(CATUtilities.encodeToJsString(calCatalog.getProperty("Month."+i)));
				sb.append("\"");
			}
			sb.append("];\n");
			
			// The four labels keep this order: previous year, previous month, next month, next
			// year.
			sb.append("var CalendarCommands = [");
			sb.append("\"" + CATHTMLUtilities.encodeAsJsStringInHTML(calCatalog.getProperty("PrevYear")) + "\"");
			sb.append(", ");
			sb.append("\"" + CATHTMLUtilities.encodeAsJsStringInHTML(calCatalog.getProperty("PrevMonth")) + "\"");
			sb.append(", ");
			sb.append("\"" + CATHTMLUtilities.encodeAsJsStringInHTML(calCatalog.getProperty("NextMonth")) + "\"");
			sb.append(", ");
			sb.append("\"" + CATHTMLUtilities.encodeAsJsStringInHTML(calCatalog.getProperty("NextYear")) + "\"");
			sb.append("];\n");
			
			sb.append("var CalDateFormat = \"" + CATUtilities.encodeToJsString(editFormat) + "\";\n");
			
			sb.append("</script>\n");
			
			iDocumentWriter.writeScript("CalendarInit",sb.ToString());
		}
	}
}
