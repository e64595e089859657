/*
 * Renders a table dialog as HTML and turns what the page posts back into table and preference
 * changes. render sizes the columns from preferences and fonts, picks the visible page of keys,
 * and writes the toolbar, the header and the typed cells. It also registers onContentChanged on
 * the model and the table, so content changes drop the cached state and ask for a refresh. When
 * data caching is on, a first render records everything it drew through
 * TableDataCachingSerializer, and the string is stored for the table; later renders, computeSize
 * and EndCustoListener read a TableDataCachingModel parsed back from it, so the serializer and the
 * parser must keep the same field order. translateMessage handles paging, sorting, filtering,
 * customisation fields and links; customising is the state of having a prefs repository on the
 * table, started by the Custo action and ended through EndCustoListener.
 */
using System;
using com.quavanex.catjsystem;
using com.quavanex.catjdialog.theme;
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjdialog.catjdghtml.impl;
using java.lang;
using java.util;

namespace com.quavanex.catjdialog.catjdghtml {
    public partial class CATTable_html : CATHTMLWidgetRenderer , CATIImageGenerator , CATIWidgetMenuSupport {
        /// <summary>
        /// Shared by all instances and incremented atomically in render, so each remote thumbnail
        /// gets a distinct THUMB@n id that its onLoad loader call can name. The value only grows;
        /// nothing here resets it.
        /// </summary>
        public static int ThumbnailCount;
        /// <summary>
        /// Pairs the renderer and the table handed to onContentChanged as callback data. Equality
        /// is by that pair, so two instances built for the same renderer and table compare equal.
        /// </summary>
        private class CallbackData {
            public  CATHTMLRenderer _renderer;
            public  CATTable _table;
            public CallbackData (CATHTMLRenderer iRenderer, CATTable iTable) {
                _renderer = iRenderer;
                _table = iTable;
            }

            public override bool Equals (object iObject) {
                if (iObject is CATTable_html.CallbackData) {
                    CATTable_html.CallbackData c = (CATTable_html.CallbackData) iObject;
                    return (c._renderer.Equals(_renderer) && c._table.Equals(_table));
                }
                else return false;
            }
        }
        
        
    
        /// <summary>
        /// Callback for the model's content refresh and the table's model refresh notifications
        /// registered in render. It drops the table's cached state, so the next render reads the
        /// live model again, and asks the renderer that drew the table to refresh it. iData must be
        /// the CallbackData given at registration, or the cast fails.
        /// </summary>
        public virtual void onContentChanged (CATDialog iDialog, CATNotification iNotification, object iData) {
            CATTable_html.CallbackData c = (CATTable_html.CallbackData) iData;
            CATHTMLUtilities.invalidateDataCaching(c._table);
            c._renderer.needRefresh(c._table);
        }

        /// <summary>
        /// Finishes a customisation session. translateMessage builds one for each
        /// Custo/&lt;button&gt; post. The constructor registers onEndCusto on a new TableCustoEnd
        /// notification of the table, with the button name as callback data, and adds that
        /// notification to the list being processed, so onEndCusto runs when that notification is
        /// sent.
        /// </summary>
        public class EndCustoListener {
            private CATTable_html _outer;
            public EndCustoListener(CATTable_html outer, string iButton, CATTable iTable, CATNotificationList iNotifications) {
                _outer = outer;
                CATNotification notification = new CATNotification("TableCustoEnd");
                ((CATCallbackSource) iTable).addCallback(notification, this, "onEndCusto", iButton);
                iNotifications.add((CATCallbackSource) iTable, notification);
            }
            public virtual void onEndCusto(CATDialog iDialog, CATNotification iNotification, object iData) {
                ((CATCallbackSource) iDialog).removeCallback(iNotification, this, "onEndCusto", iData);
                CATTable table = (CATTable) iDialog;
                // Preferences are keyed by the model, so the same model render used is looked up
                // here: the cached one while a state is stored, else the live one.
                CATKeyTableModel model = _outer.getDataCachingModel(table);
                if (model == null) model = table.getKeyModel();
                string button = (string) iData;
                // RESET restores default preferences and saves them, OK saves the edited
                // repository, and CANCEL discards it. All three end customising by clearing the
                // repository, which render then reads as not customising. APPLY returns with the
                // repository kept, so the fields already posted are shown and editing goes on.
                if (button.Equals(CATTable_html.CUSTO_RESET)) {
                    CATJDialogPrefs.resetTablePrefs(table._internalGetPrefsRepo(), table, model);
                    CATJDialogPrefs.save(table._internalGetPrefsRepo());
                    table._internalSetPrefsRepo((CATSetting) null);
                }
                else {
                    if (button.Equals(CATTable_html.CUSTO_APPLY)) return;
                    else if (button.Equals(CATTable_html.CUSTO_OK)) {
                        CATJDialogPrefs.save(table._internalGetPrefsRepo());
                        table._internalSetPrefsRepo((CATSetting) null);
                    }
                    else if (button.Equals(CATTable_html.CUSTO_CANCEL)) table._internalSetPrefsRepo((CATSetting) null);
                }
            }
        }
        
        
    
    
        /// <summary>
        /// Supplies the script run by each application toolbar item: a tableAction call posting
        /// ToolbarCommand/&lt;item&gt; for this table, which translateMessage hands to
        /// _internalActivateToolbar. render passes the form name as the id, so it becomes the third
        /// tableAction argument, as in the other actions.
        /// </summary>
        public class TableToolbarScriptRenderer : CATHTMLUtilities.ScriptRenderer {
            private string _htmlName;
            private string _id;
            public TableToolbarScriptRenderer(string iHtmlName, string iID) {
                _htmlName = iHtmlName;
                _id = iID;
            }

            public virtual string getScript(string iMenuItem) {
                return "tableAction('" + _htmlName + "','ToolbarCommand/" + iMenuItem + "','" + _id + "');";
            }
        }
        /// <summary>
        /// Trace monitor for this class; render logs which model it used, which columns were
        /// widened for their titles and which cells were truncated.
        /// </summary>
        private static CATIMonitor _trace;
        private static string CUSTO_RESET;
        private static string CUSTO_APPLY;
        private static string CUSTO_OK;
        private static string CUSTO_CANCEL;
        private static string[] _custoToolbar;
        private static string TABLE_CUSTO_CATALOG;
        /// <summary>
        /// Button names are both the Custo/&lt;name&gt; action argument and part of the message
        /// catalog keys for their titles and help. _custoToolbar fixes the order the customisation
        /// buttons are drawn in: OK, APPLY, CANCEL, RESET. Every catalog text this class writes
        /// comes from the JDialogTable catalog.
        /// </summary>
        static CATTable_html() {
            _trace = CATMonitorManager.getMonitor(typeof(CATTable_html));
            CUSTO_RESET = "RESET";
            CUSTO_APPLY = "APPLY";
            CUSTO_OK = "OK";
            CUSTO_CANCEL = "CANCEL";
            _custoToolbar = new string[] {CUSTO_OK, CUSTO_APPLY, CUSTO_CANCEL, CUSTO_RESET};
            TABLE_CUSTO_CATALOG = "JDialogTable";
        }

        /// <summary>
        /// Environment switch, false unless set. When on, render adds rows to fill spare height and
        /// the page reloads on vertical resize.
        /// </summary>
        public static bool autoAdjustHeight() {
            return CATPrivate.getCachedBooleanEnv("CATHtmlAutoAdjustTableHeight", false);
        }
        /// <summary>
        /// Environment switch, false unless set. When off, cells are marked UNSELECTABLE and tables
        /// without selection get a default cursor.
        /// </summary>
        public static bool selectableContent() {
            return CATPrivate.getCachedBooleanEnv("CATHtmlTableSelectableContent", false);
        }
        /// <summary>
        /// Registers with CATDrawServlet, so image URIs built with this renderer, such as the
        /// customisation buttons, are produced through drawImage and getImageSize.
        /// </summary>
        public CATTable_html() : base() {
            CATDrawServlet.register(this);
        }
        /// <summary>
        /// Writes the whole table in one pass. The order of steps matters while a serializer is
        /// present: it must receive its fields in the exact order TableDataCachingModel.unserialize
        /// reads them. That order is truncation policy, column counts, each column, key count,
        /// first line and keys, then each cell with its optional parts. A null model writes a
        /// single non-breaking space.
        /// </summary>
        public override void render(CATHTMLRenderer iRenderer, CATHTMLDocumentWriter iWriter, CATDialog iDialog, CATRect iPosition) {
            // Mozilla browsers get a mousedown-driven roll link and a plain title on the width
            // constraint select; other browsers get drag events and a script tooltip.
            bool isMozilla = iRenderer.getBrowser().getType() == CATBrowserProperties.BT_MOZILLA;
            CATTable table = (CATTable) iDialog;
            CATSession session = iDialog.getSession();
            CATKeyTableModel model = null;
            CATTable_html.TableDataCachingSerializer serializer = null;
            CATTable_html.TableDataCaching caching = null;
            // With data caching, a state stored by an earlier render is parsed into a
            // TableDataCachingModel. Without a stored state, the live model is used and a
            // serializer records this render, so its state can be stored at the end. Either way
            // caching is set, which the final setDataCaching call relies on.
            if (CATHTMLUtilities.useDataCaching()) {
                model = getDataCachingModel(table);
                if (model == null) {
                    _trace.traceText("No DataCaching model. Using Model");
                    model = table.getKeyModel();
                    serializer = new CATTable_html.TableDataCachingSerializer();
                    caching = serializer;
                }
                else {
                    _trace.traceText("Using DataCaching model.");
                    caching = (CATTable_html.TableDataCachingModel) model;
                }
            }
            else model = table.getKeyModel();
            if (model == null) iWriter.write("&nbsp;");
            else {
                string htmlName = iRenderer.getName(iDialog);
                CATTheme theme = CATHTMLTheme.getTheme(iDialog);
                string themeDir = "Theme_" + CATTheme.getThemeName(iDialog);
                CATIFont cellFont = theme.getFont("Table.0.Font");
                CATIFont headerFont = theme.getFont("Table.Header.Font");
                CATSize cellCharSize = cellFont.getStringDimension("A");
                CATSize headerCharSize = headerFont.getStringDimension("A");
                CATSize toolbarCharSize = headerCharSize;
                // The model is activated for the session before any data is read. Both callbacks
                // carry the same CallbackData, so a content change in the model or a model change
                // on the table each invalidate the cache and refresh this renderer.
                model.activate(session);
                CATTable_html.CallbackData callbackData = new CATTable_html.CallbackData(iRenderer, table);
                ((CATCallbackSource) model).addCallback(CATPrivate._refreshContent, this, "onContentChanged", callbackData);
                ((CATCallbackSource) table).addCallback(CATPrivate._refreshModel, this, "onContentChanged", callbackData);
                CATKeyTableModelTypeExCollab collabModel = null;
                if (model is CATKeyTableModelTypeExCollab) collabModel = (CATKeyTableModelTypeExCollab) model;
                bool collabNameOnly = false;
                // Customising means a prefs repository is set on the table, which the Custo action
                // does. It switches on all columns with shift buttons, show/hide checkboxes, the
                // customisation toolbar and a second header row of width controls.
                bool customizable = CATJDialogPrefs.isCustomizable(table, model);
                bool exportable = CATJDialogPrefs.isExportable(table, model);
                bool customizing = table._internalGetPrefsRepo() != null;
                CATMenuModel toolbar = table.getToolbar();
                bool hasMenu = table.hasMenu();
                bool hasCellAction = ((CATCallbackSource) table).hasCallback(table.getCellActionNotification());
                int selectionMode = table.getSelectionMode();
                string shiftId = table._internalGetShiftID();
                bool multipleSelection = table.getMultipleSelection();
                CATCellSelection cellSelection = table.getSelection();
                CATSetting prefs = table._internalGetPrefsRepo();
                // Outside customising, preferences are read from a fresh setting built from the
                // session environment rather than from an edit repository.
                if (prefs == null) prefs = new CATSetting(session.getEnv(), false);
                // Policy values as used below: 0 truncates with a tooltip of the cell text, 1
                // truncates with a tooltip listing the whole row, 2 wraps, and 5 defers to the
                // user's preference. The serializer records the resolved value.
                int truncatePolicy = model.getCellTruncatePolicy(table);
                if (truncatePolicy == 5) truncatePolicy = CATJDialogPrefs.getCellTruncatePolicy(prefs);
                if (serializer != null) serializer.setTruncatePolicy(truncatePolicy);
                int minHeight = CATJDialogPrefs.getMinimumHeight(prefs, table, model);
                // cols maps display position to model column: idx is where a column is drawn and
                // cols[idx] is the index passed to the model. Customising lists every column,
                // hidden ones included, so they can be shown again.
                int[] cols = !customizing ? CATJDialogPrefs.getDisplayedColsOrder(prefs, table, model) : CATJDialogPrefs.getAllColsOrder(prefs, table, model);
                int nbCols = cols.Length;
                if (serializer != null) serializer.setNbCols(model.getColumnCount(), nbCols);
                string[] titles = new string[nbCols];
                bool[] sortable = new bool[nbCols];
                bool[] filterable = new bool[nbCols];
                string[] filterEditors = new string[nbCols];
                bool hasFilter = false;
                int[] pixelWidths = new int[nbCols];
                // Widths in characters from preferences. A positive width is a minimum that may
                // grow, a negative width is fixed at that many characters, and 0 leaves the column
                // unsized. nbSizedCols counts the non-zero widths and nbMinCols the positive ones.
                int[] charWidths = new int[nbCols];
                int[] alignments = new int[nbCols];
                int totalWidth = 0, nbMinCols = 0, nbSizedCols = 0;
                string widthSentence = null;
                int widthSentenceWidth = 0;
                CATColumnSort lastSort = table.getLastSort();
                if (customizing) {
                    // The width sentence is read only while customising. It widens each header to
                    // fit, and it is expanded per column in the second header row.
                    widthSentence = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.WidthSentence");
                    widthSentenceWidth = CATHTMLUtilities.getWidthInPixels(widthSentence, headerFont);
                }
                for (int idx = 0; idx < nbCols; idx++) {
                    int col = cols[idx];
                    titles[idx] = model.getColumnTitle(col);
                    if (titles[idx] == null) titles[idx] = "col_" + idx;
                    sortable[idx] = model.isColumnSortable(col);
                    filterable[idx] = model.isColumnFilterable(col);
                    if (filterable[idx]) {
                        hasFilter = true;
                        filterEditors[idx] = model.getAdvancedFilterEditor(col);
                    }
                    alignments[idx] = model.getColumnAlignment(col);
                    charWidths[idx] = CATJDialogPrefs.getColWidth(prefs, table, model, col);
                    if (serializer != null) serializer.addColumn(col, titles[idx], sortable[idx], alignments[idx], charWidths[idx]);
                    // A sized column is widened to fit its title. While customising, the title
                    // cell also holds shift buttons and the width sentence. Middle columns, which
                    // get both shift buttons, add 40 px, the first and last add 29, and the result
                    // is at least 90 px plus the sentence. The sorted column adds 12 px for its
                    // sort icon.
                    if (charWidths[idx] == 0) pixelWidths[idx] = 0;
                    else {
                        nbSizedCols++;
                        if (charWidths[idx] > 0) {
                            pixelWidths[idx] = CATHTMLUtilities.getAverageWidthInPixels(charWidths[idx], cellFont);
                            nbMinCols++;
                        }
                        else pixelWidths[idx] = CATHTMLUtilities.getAverageWidthInPixels(-charWidths[idx], cellFont);
                        int titleWidth = CATHTMLUtilities.getWidthInPixels(titles[idx], headerFont);
                        if (customizing) {
                            if (idx > 0 && idx < nbCols - 1) titleWidth += 40;
                            else titleWidth += 29;
                            titleWidth = System.Math.Max(titleWidth, 90 + widthSentenceWidth);
                        }
                        else if (lastSort != null && lastSort._col == col) titleWidth += 12;
                        if (titleWidth > pixelWidths[idx]) {
                            _trace.traceText("Column " + idx + " (" + titles[idx] + ") enlarged due to title (width: " + charWidths[idx] + " chars = " + pixelWidths[idx] + " pixels - title width: " + titleWidth + " pixels).");
                            pixelWidths[idx] = titleWidth;
                        }
                    }
                    totalWidth += pixelWidths[idx];
                }
                // Spare width goes only to minimum-width columns, split evenly, and only when
                // every column is sized. Example: w 500, 3 columns totalling 300 px, 2 of them
                // minimum: extra = 500 - 16 - 300 = 184, and each gains 92. With no minimum column
                // the else binds to the inner if, so the position width shrinks by 184 to 316, the
                // content width.
                if (nbSizedCols == nbCols) {
                    int extra = iPosition.w - (nbCols + 1) * 4 - totalWidth;
                    if (extra > 0) if (nbMinCols > 0) {
                        for (int idx = 0; idx < nbCols; idx++) if (charWidths[idx] > 0) pixelWidths[idx] += extra / nbMinCols;
                    }
                    else iPosition.w = iPosition.w - extra;
                }
                // The truncating policies need the tooltip scripts, but only when some column has
                // a pixel width to truncate to.
                if (nbSizedCols > 0) if (truncatePolicy == 0 || truncatePolicy == 1) {
                    iWriter.includeScript("PopupWindow.js");
                    iWriter.includeScript("TooltipText.js");
                }
                // A collaboration model with a single untitled column is drawn as a full list of
                // names: all keys are fetched and no paging controls are written.
                if (collabModel != null && nbCols == 1 && titles[0].Equals("")) collabNameOnly = true;
                int keyCount = model.getKeyCount();
                if (serializer != null) serializer.setKeyCount(keyCount);
                // A negative key count means the model does not know its size yet. Height in
                // pixels is rows times the cell line height, plus one header line, one more for
                // the customisation row and one for the toolbar. Example: 10 rows of 16 px with a
                // 18 px header and toolbar gives 196.
                int nbRows = keyCount >= 0 ? System.Math.Min(minHeight, keyCount) : minHeight;
                CATHTMLFrame frame = iRenderer.getFrame();
                bool showToolbar = toolbar != null || customizable;
                int height = nbRows * cellCharSize.h;
                height += headerCharSize.h;
                if (customizing) height += headerCharSize.h;
                if (showToolbar) height += toolbarCharSize.h;
                int displayedRows = nbRows;
                // With autoAdjustHeight, rows are added to fill spare height. With 196 needed and
                // h 260, (260 - 196) / 16 = 4 more rows, so 14 are displayed.
                if (autoAdjustHeight() && iPosition.h > height) displayedRows += (iPosition.h - height) / cellCharSize.h;
                // Paging is needed unless the count is known, the view starts at the first line
                // and every key fits. Paging controls sit in the toolbar, so the toolbar is forced
                // on. If rows were added to fill the height, one is given back for the toolbar
                // line.
                bool needRoll = !(keyCount >= 0 && table.getFirstLine() <= 0 && displayedRows >= keyCount);
                if (needRoll && !showToolbar) {
                    showToolbar = true;
                    if (displayedRows > minHeight) displayedRows += -1;
                }
                // The model is told which columns are shown before any key or cell is read.
                model.giveDisplayedColumns(table, cols);
                // A first line at or past the end is pulled back so the last page is full. With 25
                // keys, 10 rows and a first line of 30, it becomes 15.
                if (keyCount >= 0 && table.getFirstLine() >= keyCount) table.setFirstLine(System.Math.Max(0, keyCount - displayedRows));
                string[] keys = null;
                int nbKeys = 0;
                if (keyCount < 0) {
                    keys = new string[displayedRows];
                    model.getKeys(table.getFirstLine(), keys);
                    nbKeys = 0;
                    for (; nbKeys < keys.Length && keys[nbKeys] != null; nbKeys++) {
                    }
                    if (nbKeys < keys.Length) keyCount = table.getFirstLine() + nbKeys;
                    if (nbKeys == 0 && table.getFirstLine() > 0) while (nbKeys == 0) {
                        table.setFirstLine(System.Math.Max(0, table.getFirstLine() - displayedRows));
                        keys = new string[displayedRows];
                        model.getKeys(table.getFirstLine(), keys);
                        for (nbKeys = 0; nbKeys < keys.Length && keys[nbKeys] != null; nbKeys++) {
                        }
                        if (table.getFirstLine() == 0) {
                            break;
                        }
                    }
                }
                else {
                    if (!collabNameOnly) keys = new string[System.Math.Min(keyCount - table.getFirstLine(), displayedRows)];
                    else keys = new string[keyCount];
                    nbKeys = keys.Length;
                    if (keys.Length > 0) model.getKeys(table.getFirstLine(), keys);
                }
                // The serializer receives the first line and the page array as fetched; a null
                // entry in a short page is stored as an empty string.
                if (serializer != null) serializer.setRows(table.getFirstLine(), keys);
                bool hasSelectCallback = false, needRowIds = false;
                // translateMessage returns at once for an empty Action, so this field changes
                // nothing until a script gives it a value.
                iWriter.addHiddenInput(htmlName + "&Action", "");
                // Mode 1 selects rows and posts their encoded key list plus the shift anchor id.
                // Mode 2 selects one cell, posted as column-key through encodeCell, and mode 0
                // posts no selection. Rows need ids whenever the page script must name a row: for
                // selection, cell actions or the context menu.
                if (selectionMode == 1) {
                    hasSelectCallback = ((CATCallbackSource) table).hasCallback(table.getRowSelectNotification());
                    needRowIds = true;
                    string selection = CATHTMLUtilities.encodeIDArray(table.getSelectedKeys());
                    iWriter.addHiddenInput(htmlName + "&Selection", selection);
                    iWriter.addHiddenInput(htmlName + "&ShiftSelectedID", shiftId);
                }
                else if (selectionMode == 2) {
                    hasSelectCallback = ((CATCallbackSource) table).hasCallback(table.getCellSelectNotification());
                    needRowIds = true;
                    iWriter.addHiddenInput(htmlName + "&Selection", cellSelection != null ? encodeCell(cellSelection) : "");
                }
                if (hasCellAction || hasMenu) needRowIds = true;
                // initTable receives the form and table names, the selection mode, and flags for
                // multiple selection, selection callback, cell action and menu, each written as a
                // JavaScript literal.
                iWriter.addBodyEventHandler("onLoad", "initTable('" + iWriter.getFormName() + "','" + htmlName + "'," + selectionMode + "," + (multipleSelection ? "true" : "false") + "," + (hasSelectCallback ? "true" : "false") + "," + (hasCellAction ? "true" : "false") + "," + (hasMenu ? "true" : "false") + ");");
                iWriter.includeScript("Table.js");
                if (hasMenu) iWriter.includeScript("Menu.js");
                if (hasFilter) iWriter.includeScript("PopupWindow.js");
                // With a loose position the page reloads only on resizes that change the layout. A
                // vertical resize counts only if auto-adjusted rows can change. A horizontal
                // resize counts only for a justified width with sized columns that do not wrap. A
                // fixed position uses the writer's default reload setting.
                if (CATPosition.isLooseConstr(iPosition)) {
                    if (autoAdjustHeight() && CATPosition.isVJustOrUnk(iPosition)) iWriter.setReloadOnResize(CATHTMLDocumentWriter.VERTICAL_RESIZE);
                    if (CATPosition.isHJust(iPosition) && nbSizedCols > 0 && truncatePolicy != 2) iWriter.setReloadOnResize(CATHTMLDocumentWriter.HORIZONTAL_RESIZE);
                }
                else iWriter.setReloadOnResize();
                string prevIcon = null, prevScript = null, nextIcon = null, nextScript = null;
                StringBuffer rollText = null;
                if (needRoll && !collabNameOnly) {
                    int lastLine;
                    // lastLine is one past the last shown line, capped at the count, so it reads
                    // directly as the 1-based number of the last line.
                    if (table.getFirstLine() + displayedRows < keyCount) lastLine = table.getFirstLine() + displayedRows;
                    else lastLine = keyCount;
                    writeRollInitScript(iWriter, session, iRenderer);
                    prevIcon = iRenderer.getIconURI(themeDir + "/TableBack.gif");
                    if (table.getFirstLine() > 0) {
                        int prevLine = System.Math.Max(0, table.getFirstLine() - displayedRows);
                        prevScript = "tableAction('" + htmlName + "','Go/" + prevLine + "','" + iWriter.getFormName() + "');";
                    }
                    nextIcon = iRenderer.getIconURI(themeDir + "/TableNext.gif");
                    if (keyCount < 0 || keyCount > table.getFirstLine() + displayedRows) nextScript = "tableAction('" + htmlName + "','Go/" + (table.getFirstLine() + displayedRows) + "','" + iWriter.getFormName() + "');";
                    rollText = new StringBuffer();
                    if (keyCount > 0) if (isMozilla) {
                        rollText.append("<A HREF='#' Class=Roll align=\"center\" onmousedown=\"return startRollMoz(event);\">");
                        rollText.append(table.getFirstLine() / table.getLineGroup() + 1 + "-" + lastLine / table.getLineGroup() + "/" + keyCount / table.getLineGroup());
                        rollText.append("</A>");
                    }
                    else {
                        rollText.append("<A HREF='#' Class=Roll onDragStart='startRoll()' onDragEnd='endRoll()' onDrag='updateRollPos()'>");
                        rollText.append(table.getFirstLine() / table.getLineGroup() + 1 + "-" + lastLine / table.getLineGroup() + "/" + keyCount / table.getLineGroup());
                        rollText.append("</A>");
                    }
                    else rollText.append(table.getFirstLine() / table.getLineGroup() + 1 + "-" + (table.getFirstLine() + nbKeys) / table.getLineGroup() + "/<b>?</b>");
                }
                CATIColor borderColor = null;
                // Under a transparent style manager, cells get a transparent background and a
                // border coloured like that manager's background.
                if (((CATJdgFrameImpl) frame).getStyleManager() != null && ((CATJdgFrameImpl) frame).getStyleManager() is CATPortal_html.TransparentStyleManager) borderColor = ((CATPortal_html.TransparentStyleManager) ((CATJdgFrameImpl) frame).getStyleManager()).getBgColor(theme);
                bool selectable = selectableContent();
                // The outer table shows a pointer cursor when something can be selected. A fixed
                // position gives a pixel width, and a loose position justified or unknown
                // horizontally gives 100%.
                iWriter.write("<TABLE cellspacing=0 cellpadding=0");
                if (selectionMode == 0) {
                    if (!selectable) iWriter.write(" style='cursor: default;'");
                }
                else iWriter.write(" style='cursor: pointer;'");
                iWriter.write(" class=Table");
                iWriter.write(" ID='");
                iWriter.write(htmlName);
                iWriter.write("'");
                if (CATPosition.isLooseConstr(iPosition)) {
                    if (CATPosition.isHJustOrUnk(iPosition)) iWriter.write(" width='100%'");
                }
                else {
                    iWriter.write(" width=");
                    iWriter.write(System.Convert.ToString(iPosition.w));
                }
                iWriter.writeln(">");
                // The toolbar row spans all columns. It holds paging first, then either the
                // customisation controls, or the customise link, the export link and the
                // application toolbar.
                if (showToolbar) {
                    iWriter.writeln("<TR>");
                    iWriter.write("<TD colspan=");
                    iWriter.write(System.Convert.ToString(nbCols));
                    iWriter.write(" class=TableToolbar");
                    iWriter.write(">");
                    iWriter.writeln("<TABLE cellspacing=0><TR>");
                    if (needRoll && !collabNameOnly) {
                        iWriter.write("<TD nowrap class=TableToolbar>");
                        CATButton_html.renderClickImage(iRenderer, iWriter, prevIcon, null, "PREV@" + htmlName, prevScript, false, null, true);
                        iWriter.write(" ");
                        iWriter.write(rollText.ToString());
                        iWriter.write(" ");
                        CATButton_html.renderClickImage(iRenderer, iWriter, nextIcon, null, "NEXT@" + htmlName, nextScript, false, null, true);
                        iWriter.write("</TD>");
                    }
                    if (customizing) {
                        iWriter.write("<TD class=TableToolbar>");
                        iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Title"));
                        iWriter.writeln("</TD>");
                        iWriter.write("<TD class=TableToolbar>");
                        // Each customisation button is a drawn image with normal and highlight
                        // versions. getImageSize gets Normal and the URIs get Toolbar.Normal or
                        // Toolbar.Highlight, both of which drawImage and getImageSize turn into
                        // Table.Toolbar.* theme keys; the highlight image reuses the normal size.
                        // Clicking posts Custo/<button>, which creates an EndCustoListener.
                        for (int idx = 0; idx < _custoToolbar.Length; idx++) {
                            string button = _custoToolbar[idx], buttonTitle = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Button." + button + ".Title"), buttonHelp = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Button." + button + ".Help");
                            CATSize imageSize = getImageSize(theme, new string[] {"Normal", buttonTitle});
                            string normalUri = CATDrawServlet.getImageURI(iDialog, this, imageSize, new string[] {"Toolbar.Normal", buttonTitle}), highlightUri = CATDrawServlet.getImageURI(iDialog, this, imageSize, new string[] {"Toolbar.Highlight", buttonTitle}), script = "tableAction('" + htmlName + "','Custo/" + button + "','" + iWriter.getFormName() + "');";
                            CATButton_html.renderClickImage(iRenderer, iWriter, normalUri, highlightUri, "CUSTO_" + button + "@" + htmlName, script, false, buttonHelp, true);
                        }
                        iWriter.writeln("</TD>");
                        iWriter.write("<TD class=TableToolbar align=left>");
                        iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.NbLines.Title"));
                        // The NbRows field is prefilled with the current minimum height, and
                        // translateMessage stores its value unless it is empty. The key handler is
                        // given Custo/APPLY as the action to post.
                        iWriter.write("<input");
                        iWriter.write(" class=TableCusto");
                        iWriter.write(" name='");
                        iWriter.write(htmlName);
                        iWriter.write("&NbRows");
                        iWriter.write("'");
                        iWriter.write(" maxlength=3");
                        iWriter.write(" size=3");
                        iWriter.write(" onKeyDown=\"return checkNumber(event, '" + iWriter.getFormName() + "', '" + htmlName + "', 'Custo/APPLY');\"");
                        iWriter.write(" value=\"");
                        iWriter.write(System.Convert.ToString(minHeight));
                        iWriter.write("\"");
                        iWriter.write(">");
                        iWriter.writeln("</TD>");
                    }
                    else {
                        // The customise link posts Custo with no argument, which creates the prefs
                        // repository and starts customising.
                        if (customizable) {
                            iWriter.write("<TD class=TableToolbar>");
                            iWriter.write("<A href=#");
                            iWriter.write(" onClick=\"tableAction('" + htmlName + "','Custo','" + iWriter.getFormName() + "');\"");
                            iWriter.write(" title=\"");
                            iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Customize.Help"));
                            iWriter.write("\"");
                            iWriter.write(">");
                            iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Customize.Title"));
                            iWriter.write("</A>");
                            iWriter.writeln("</TD>");
                        }
                        if (exportable) {
                            iWriter.write("<TD class=TableToolbar>");
                            // Export goes through the reporting servlet: .xls with iswindows=true
                            // for Windows browsers and .csv otherwise, naming the dialog by its
                            // path. Without a reporting servlet URI no link is written, though the
                            // opened toolbar cell stays.
                            string dialogPath = iDialog.getPath(), reportingUri = CATServletManager.getURI(CATSession.getCurrentSession(), "reporting");
                            if (reportingUri != null) {
                                bool isWindows = iRenderer.getBrowser().isWindows();
                                iWriter.write("<A href=");
                                iWriter.write("'" + reportingUri + "/export" + (!isWindows ? ".csv" : ".xls") + "?processor=com.quavanex.catjdialog.CATTableExport&dialog=");
                                iWriter.write(dialogPath);
                                iWriter.write("&iswindows=");
                                iWriter.write(!isWindows ? "false" : "true");
                                iWriter.write("'");
                                iWriter.write(" TARGET='Export'");
                                iWriter.write(" title=\"");
                                if (isWindows) iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "ExportToExcel.Help"));
                                else iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "ExportToFile.Help"));
                                iWriter.write("\"");
                                iWriter.write(">");
                                iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Export.Title"));
                                iWriter.write("</A>");
                                iWriter.writeln("</TD>");
                            }
                        }
                        if (toolbar != null) {
                            iWriter.write("<TD class=TableToolbar align=left width='100%'>");
                            // The application toolbar takes the remaining width and is drawn with
                            // the user's display policy. Its items post through
                            // TableToolbarScriptRenderer.
                            int displayPolicy = CATJDialogPrefs.getTableToolbarDisplayPolicy(prefs);
                            CATToolbar_html.renderToolbar(iRenderer, iWriter, iDialog, toolbar, null, displayPolicy, false, false, new CATTable_html.TableToolbarScriptRenderer(htmlName, iWriter.getFormName()), "Table.Toolbar");
                            iWriter.writeln("</TD>");
                        }
                    }
                    iWriter.write("</TR></TABLE>");
                    iWriter.writeln("</TD></TR>");
                }
                // Header row. Each cell's ID is the model column index, not the display position.
                iWriter.writeln("<TR ID='_header_'>");
                for (int idx = 0; idx < nbCols; idx++) {
                    int col = cols[idx];
                    iWriter.write("<TD class=TableHeader");
                    if (alignments[idx] == 2) iWriter.write(" align=right");
                    else if (alignments[idx] == 1) iWriter.write(" align=center");
                    if (!CATPosition.isLooseConstr(iPosition)) iWriter.write(" nowrap");
                    iWriter.write(" ID='");
                    iWriter.write(System.Convert.ToString(col));
                    iWriter.write("'");
                    // Minimum-width columns share the width in percent, 100 / nbMinCols each (3
                    // columns give 33%), and keep their pixel width as a floor through
                    // renderMinWidth. Fixed columns get their pixel width, and unsized ones no
                    // width at all. The last else binds to pixelWidths > 0.
                    if (pixelWidths[idx] > 0) if (charWidths[idx] > 0) {
                        iWriter.write(" width='");
                        iWriter.write(System.Convert.ToString((100 / nbMinCols)));
                        iWriter.write("%'>");
                        CATHTMLUtilities.renderMinWidth(iWriter, pixelWidths[idx]);
                    }
                    else {
                        iWriter.write(" width=");
                        iWriter.write(System.Convert.ToString(pixelWidths[idx]));
                        iWriter.write(">");
                    }
                    else iWriter.write(">");
                    // While customising, a header cell holds a left shift button except on the
                    // first column, a show/hide checkbox, the title, and a right shift button
                    // except on the last. That way ShiftLeft and ShiftRight always have a
                    // neighbour to swap with.
                    if (customizing) {
                        if (idx > 0) {
                            string leftIcon = iRenderer.getIconURI(themeDir + "/TableShiftLeft.gif"), leftScript = "tableAction('" + htmlName + "','ShiftLeft/" + idx + "','" + iWriter.getFormName() + "');", leftHelp = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.ShiftLeft.Help");
                            CATButton_html.renderClickImage(iRenderer, iWriter, leftIcon, null, null, leftScript, false, leftHelp, true);
                        }
                        // The hidden field holds on or off and the checkbox's click handler
                        // updates it; translateMessage reads it as ViewCol/<col>.
                        string viewColName = htmlName + "&ViewCol/" + System.Convert.ToString(col);
                        bool displayed = CATJDialogPrefs.isDisplayedCol(prefs, table, model, col);
                        iWriter.addHiddenInput(viewColName, !displayed ? "off" : "on");
                        iWriter.write("<input type=checkbox");
                        if (displayed) iWriter.write(" checked");
                        iWriter.write(" onClick=\"updateCheck(this, '" + viewColName + "', '" + iWriter.getFormName() + "');\"");
                        iWriter.write(" title=\"");
                        iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.ShowHide.Help"));
                        iWriter.write("\"");
                        iWriter.write(">");
                        iWriter.write(CATHTMLUtilities.encodeAsHTML(titles[idx], false));
                        if (idx < nbCols - 1) {
                            iWriter.write(" ");
                            string rightIcon = iRenderer.getIconURI(themeDir + "/TableShiftRight.gif"), rightScript = "tableAction('" + htmlName + "','ShiftRight/" + idx + "','" + iWriter.getFormName() + "');", rightHelp = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.ShiftRight.Help");
                            CATButton_html.renderClickImage(iRenderer, iWriter, rightIcon, null, null, rightScript, false, rightHelp, true);
                        }
                    }
                    else {
                        // The filter icon shows whether a filter is set, and the first % of the
                        // catalog title is replaced by the current filter. The popup opens with
                        // the column, the current filter and the advanced editor, passing null for
                        // either when absent. The filter script globals are written once per page.
                        if (filterable[idx]) {
                            writeFilterInitScript(iWriter, session, iRenderer);
                            string filter = table.getFilter(col), editor = filterEditors[idx], filterIcon = iRenderer.getIconURI((filter != null ? "jdgfilter_on.gif" : "jdgfilter_off.gif")), filterTitle = session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, (filter != null ? "Filter.Change" : "Filter.Set"));
                            if (filter != null) {
                                int percent = filterTitle.IndexOf('%');
                                filterTitle = filterTitle.Substring(0, percent) + CATHTMLUtilities.encodeAsJsStringInHTML(filter) + filterTitle.Substring(percent + 1);
                            }
                            string showScript = "JdgTable_Filter_Show(event, '" + htmlName + "', " + col + "," + (filter != null ? "'" + CATHTMLUtilities.encodeAsJsString(filter) + "'" : "null") + "," + (editor != null ? "'" + editor + "'" : "null") + ");";
                            iWriter.write("<img border=0 align=absmiddle");
                            iWriter.write(" src='");
                            iWriter.write(filterIcon);
                            iWriter.write("' onclick=\"");
                            iWriter.write(showScript);
                            iWriter.write("\"");
                            iWriter.write(" title=\"");
                            iWriter.write(filterTitle);
                            iWriter.write("\"");
                            iWriter.write(">");
                        }
                        // A click sorts ascending unless this column is already sorted ascending,
                        // in which case it sorts descending. The icon shows the current direction.
                        // The posted Sort/A/<col> or Sort/D/<col> is parsed by translateMessage.
                        if (sortable[idx]) {
                            bool ascending = true;
                            string sortIcon = null;
                            if (lastSort != null && lastSort._col == col) {
                                ascending = !lastSort._ascending;
                                sortIcon = !lastSort._ascending ? "SortedDesc.gif" : "SortedAsc.gif";
                            }
                            iWriter.write("<A class=SortableHeader href=#");
                            iWriter.write(" name='SORT_");
                            iWriter.write(System.Convert.ToString(col));
                            iWriter.write("@");
                            iWriter.write(htmlName);
                            iWriter.write("'");
                            iWriter.write(" onClick=\"tableAction('");
                            iWriter.write(htmlName);
                            iWriter.write("','Sort/");
                            iWriter.write(!ascending ? "D" : "A");
                            iWriter.write("/");
                            iWriter.write(System.Convert.ToString(col));
                            iWriter.write("','");
                            iWriter.write(iWriter.getFormName());
                            iWriter.write("');\"");
                            iWriter.write(">");
                            iWriter.write(CATHTMLUtilities.encodeAsHTML(titles[idx], false));
                            if (sortIcon != null) {
                                iWriter.write("<IMG border=0 align=absmiddle");
                                iWriter.write(" SRC='");
                                iWriter.write(iRenderer.getIconURI(themeDir + "/" + sortIcon));
                                iWriter.write("'>");
                            }
                            iWriter.write("</A>");
                        }
                        else iWriter.write(CATHTMLUtilities.encodeAsHTML(titles[idx], false));
                    }
                    iWriter.writeln("</TD>");
                }
                iWriter.writeln("</TR>");
                // The second header row of width controls is built from the catalog sentence. Text
                // before each % is copied and the letter after it picks the control: c gives the
                // fixed/min select and any other letter the width box. Scanning resumes two
                // characters later. Example: a sentence W %w %c gives text, box, text, select.
                if (customizing) {
                    iWriter.writeln("<TR>");
                    for (int idx = 0; idx < nbCols; idx++) {
                        int col = cols[idx];
                        iWriter.write("<TD class=TableHeader");
                        if (!CATPosition.isLooseConstr(iPosition)) iWriter.write(" nowrap");
                        iWriter.write(">");
                        for (int pos = 0; pos >= 0;) {
                            int percent = widthSentence.IndexOf('%', pos);
                            if (percent < 0) {
                                if (pos < widthSentence.Length) iWriter.write(widthSentence.Substring(pos));
                                break;
                            }
                            if (percent > pos) iWriter.write(widthSentence.Substring(pos, percent - pos));
                            char field = widthSentence[percent + 1];
                            if (field == 'c') {
                                iWriter.write("<select");
                                iWriter.write(" class=TableCusto");
                                iWriter.write(" name='");
                                iWriter.write(htmlName);
                                iWriter.write("&ColConstr/");
                                iWriter.write(System.Convert.ToString(col));
                                iWriter.write("'");
                                if (isMozilla) {
                                    iWriter.write(" title=\"");
                                    iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Constr.Help"));
                                    iWriter.write("\"");
                                }
                                else {
                                    iWriter.includeScript("TooltipText.js");
                                    iWriter.includeScript("PopupWindow.js");
                                    iWriter.write(" onMouseOver=\"initTooltip(this, '" + CATHTMLUtilities.encodeAsJsStringInHTML(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Constr.Help")) + "');\" onMouseOut=\"stopTooltip(this);\"");
                                }
                                iWriter.writeln(">");
                                iWriter.write("<option value=fixed");
                                // A negative width means fixed, so fixed is preselected; zero and
                                // positive widths preselect min.
                                if (charWidths[idx] < 0) iWriter.write(" selected");
                                iWriter.write(">");
                                iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Constr.fixed"));
                                iWriter.write("<option value=min");
                                if (charWidths[idx] >= 0) iWriter.write(" selected");
                                iWriter.write(">");
                                iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Constr.min"));
                                iWriter.write("</select>");
                            }
                            else {
                                iWriter.write("<input");
                                iWriter.write(" class=TableCusto");
                                iWriter.write(" name='");
                                iWriter.write(htmlName);
                                iWriter.write("&ColWidth/");
                                iWriter.write(System.Convert.ToString(col));
                                iWriter.write("'");
                                iWriter.write(" maxlength=2");
                                iWriter.write(" size=2");
                                iWriter.write(" title=\"");
                                iWriter.write(session.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Custo.Width.Help"));
                                iWriter.write("\"");
                                iWriter.write(" onKeyDown=\"return checkNumber(event, '" + iWriter.getFormName() + "', '" + htmlName + "', 'Custo/APPLY');\"");
                                iWriter.write(" value=\"");
                                // The box shows the width without its sign and stays empty for an
                                // unsized column. Posting it empty stores width 0.
                                if (charWidths[idx] != 0) iWriter.write(System.Convert.ToString(System.Math.Abs(charWidths[idx])));
                                iWriter.write("\"");
                                iWriter.write(">");
                            }
                            pos = percent + 2;
                        }
                        iWriter.write("</TD>");
                    }
                    iWriter.writeln("</TR>");
                }
                // Double clicks report cell actions only when a selection mode is on. Single
                // clicks are wired when there is selection, a menu or a cell action, and for
                // editable cells.
                bool hasDblClick = hasCellAction && selectionMode != 0, hasClick = selectionMode != 0 || hasMenu || hasCellAction;
                for (int row = 0; row < nbKeys; row++) {
                    // Row shading alternates by line group. With group 2, rows 0 and 1 use class
                    // Table<level>, rows 2 and 3 use Table<level>Bis, and so on.
                    bool evenGroup = row / table.getLineGroup() % 2 == 0;
                    string key = keys[row], encodedKey = CATHTMLUtilities.encodeID(key);
                    iWriter.write("<TR");
                    if (needRowIds) {
                        iWriter.write(" ID='");
                        iWriter.write(encodedKey);
                        iWriter.write("'");
                    }
                    if (selectionMode == 1) {
                        iWriter.write(" onMouseOver='_tLH(this)'");
                        iWriter.write(" onMouseOut='_tLU(this)'");
                    }
                    iWriter.writeln(">");
                    // All texts of the row are read before any cell is drawn, because policy 1
                    // lists the whole row in a truncated cell's tooltip.
                    string[] texts = new string[nbCols];
                    for (int idx = 0; idx < nbCols; idx++) {
                        int col = cols[idx];
                        texts[idx] = model.getCell(key, col);
                    }
                    for (int idx = 0; idx < nbCols; idx++) {
                        int col = cols[idx];
                        string text = texts[idx];
                        // Empty text counts as none: the cell shows a non-breaking space and link
                        // types draw no anchor. The serializer still receives the original text.
                        if (text != null && text.Length == 0) text = null;
                        // Type bits as handled below: 1 image, 2 checkbox, 4 link, 8 radio, 16
                        // editable, 64 action link. The level picks the font and the CSS class.
                        int type = model.getType(key, col), level = model.getLevel(key, col);
                        if (serializer != null) serializer.addCell(type, level, texts[idx]);
                        bool editable = (type & 16) != 0;
                        if (editable) iWriter.includeScript("PopupWindow.js");
                        iWriter.write("<TD");
                        if (alignments[idx] == 2) iWriter.write(" align=right");
                        else if (alignments[idx] == 1) iWriter.write(" align=center");
                        if (!selectable) iWriter.write(" UNSELECTABLE=on");
                        string onMouseOver = null, onMouseOut = null;
                        CATIFont font = theme.getFont("Table." + level + ".Font");
                        bool wrap = CATPosition.isLooseConstr(iPosition);
                        // Only cells of sized columns are truncated, to the column's pixel width
                        // with an ellipsis; a null result means the text fits. The else binds to
                        // the policy test, so policy 2 wraps sized columns. Any loose position
                        // wraps as well.
                        if (pixelWidths[idx] > 0) if (truncatePolicy == 0 || truncatePolicy == 1) {
                            string truncated = CATHTMLUtilities.truncate(text, font, pixelWidths[idx], "...");
                            if (truncated != null) {
                                if (_trace.isTracing(0)) _trace.traceText("Cell [" + key + ", " + col + "] (" + text + ") is truncated (" + truncated + ")");
                                if (truncatePolicy == 0) {
                                    onMouseOver = "initTooltip(this, \"" + CATHTMLUtilities.encodeAsJsStringInHTML(text) + "\");";
                                    onMouseOut = "stopTooltip(this);";
                                }
                                else {
                                    StringBuffer tooltip = new StringBuffer();
                                    tooltip.append("<TABLE class=JdgTooltip>");
                                    for (int tipIdx = 0; tipIdx < nbCols; tipIdx++) {
                                        tooltip.append("<TR valign=top><TD>");
                                        tooltip.append("<b>");
                                        tooltip.append(CATHTMLUtilities.encodeAsJsStringInHTML(titles[tipIdx]));
                                        tooltip.append(": </b>");
                                        tooltip.append("</TD><TD>");
                                        tooltip.append(CATHTMLUtilities.encodeAsJsStringInHTML(texts[tipIdx]));
                                        tooltip.append("</TD></TR>");
                                    }
                                    tooltip.append("</TABLE>");
                                    onMouseOver = "initTooltip(this, \"" + tooltip.ToString() + "\");";
                                    onMouseOut = "stopTooltip(this);";
                                }
                                text = truncated;
                            }
                        }
                        else if (truncatePolicy == 2) wrap = true;
                        if (!wrap) iWriter.write(" nowrap");
                        string html = (text != null ? CATHTMLDocumentWriter.encodeAsHTML(text, !wrap) : "&nbsp;");
                        iWriter.write(" class=Table" + level + (!evenGroup ? "Bis" : ""));
                        if (borderColor != null) iWriter.write(" style='background-color: transparent; border-color: " + borderColor.getName() + ";'");
                        if (editable) iWriter.write(" style='padding-right: 5px; cursor: text; background-repeat: no-repeat; background-position: top right; background-image: url(" + iRenderer.getIconURI("EditCellCorner.gif") + ");'");
                        // Cell hover highlighting is appended after any tooltip handler, so both
                        // run.
                        if (selectionMode == 2 || (selectionMode == 0 && hasCellAction)) {
                            onMouseOver = (onMouseOver != null ? onMouseOver : "") + "_tH(this);";
                            onMouseOut = (onMouseOut != null ? onMouseOut : "") + "_tU(this);";
                        }
                        if (hasMenu) iWriter.write(" onContextMenu=\"return _tM(event)\"");
                        if (hasDblClick) iWriter.write(" onDblClick=\"_tDC(this)\"");
                        if (hasClick || editable) iWriter.write(" onClick=\"_tC(event," + type + ")\"");
                        if (onMouseOver != null) {
                            iWriter.write(" onMouseOver='");
                            iWriter.write(onMouseOver);
                            iWriter.write("'");
                        }
                        if (onMouseOut != null) {
                            iWriter.write(" onMouseOut=\"");
                            iWriter.write(onMouseOut);
                            iWriter.write("\"");
                        }
                        iWriter.write(">");
                        if (idx == 0 && selectionMode == 1) iWriter.write("<IMG border=0 align=absmiddle SRC='" + iRenderer.getIconURI(themeDir + "/Select.gif") + "'>");
                        // For image cells, a thumbnail: prefix (10 characters) is stripped. A URL
                        // or absolute path is shown first as a loading image with a unique id and
                        // loaded on page load; any other value is an icon name. A plain image gets
                        // an icon carrying the model's tooltip.
                        if ((type & 1) != 0) {
                            string image = model.getImage(key, col);
                            if (serializer != null) serializer.setCellImage(image);
                            if (image != null && image.StartsWith("thumbnail:", StringComparison.Ordinal)) {
                                iWriter.includeScript("JdgTableThumbnail.js");
                                string cssUri = CATServletManager.getURI(session, "file") + "/resources/css/JdgTableThumbnail.css";
                                iWriter.writeScript("JdgTableThumbnail_CSS", "<link rel='stylesheet' type='text/css' href='" + cssUri + "'>\n");
                                image = image.Substring(10);
                                iWriter.write("<img class=JdgTableThumbnail");
                                if (image.StartsWith("http", StringComparison.Ordinal) || image.StartsWith("/", StringComparison.Ordinal)) {
                                    string thumbId = "THUMB@" + System.Threading.Interlocked.Increment(ref ThumbnailCount);
                                    iWriter.write(" id='");
                                    iWriter.write(thumbId);
                                    iWriter.write("'");
                                    iWriter.addBodyEventHandler("onLoad", "JdgTableThumbnail_LoadImg('" + thumbId + "', '" + image + "');");
                                    image = "JdgSearchLoading.gif";
                                }
                                iWriter.write(" src='");
                                iWriter.write(iRenderer.getIconURI(image));
                                iWriter.write("'");
                                string thumbTooltip = model.getTooltip(key, col);
                                if (thumbTooltip != null) {
                                    iWriter.write(" title='");
                                    iWriter.write(CATHTMLUtilities.encodeAsHTML(thumbTooltip, false));
                                    iWriter.write("'");
                                }
                                iWriter.write(">");
                            }
                            else if (image != null) {
                                string imageTooltip = model.getTooltip(key, col);
                                iWriter.write("<IMG border=0 align=absmiddle");
                                if (imageTooltip != null && string.CompareOrdinal(imageTooltip, "") >= 0) iWriter.write(" title='" + CATHTMLUtilities.encodeAsHTML(imageTooltip, false) + "'");
                                iWriter.write(" style='margin-right:5px'");
                                iWriter.write(" SRC='");
                                iWriter.write(iRenderer.getIconURI(image));
                                iWriter.write("'>");
                            }
                        }
                        // Checkbox and radio are exclusive here, checkbox first, and the
                        // serializer records enable and state for whichever is drawn, matching the
                        // single read in unserialize. The icon follows enable and state; a
                        // disabled radio has one icon whatever its state.
                        if ((type & 2) != 0) {
                            string checkIcon = null;
                            bool enable = model.getEnable(key, col), state = model.getState(key, col);
                            if (serializer != null) serializer.setCellCheck(enable, state);
                            if (enable) if (state) checkIcon = "Check.gif";
                            else checkIcon = "Uncheck.gif";
                            else if (state) checkIcon = "CheckDisable.gif";
                            else checkIcon = "UncheckDisable.gif";
                            iWriter.write("<IMG border=0 align=absmiddle");
                            iWriter.write(" style='margin-right:5px'");
                            iWriter.write(" SRC='");
                            iWriter.write(iRenderer.getIconURI(checkIcon));
                            iWriter.write("'>");
                        }
                        else if ((type & 8) != 0) {
                            string radioIcon = null;
                            bool enable = model.getEnable(key, col), state = model.getState(key, col);
                            if (serializer != null) serializer.setCellRadio(enable, state);
                            if (enable) if (state) radioIcon = "RadioCheck.gif";
                            else radioIcon = "RadioUnCheck.gif";
                            else radioIcon = "RadioDisable.gif";
                            iWriter.write("<IMG border=0 align=absmiddle");
                            iWriter.write(" style='margin-right:5px'");
                            iWriter.write(" SRC='");
                            iWriter.write(iRenderer.getIconURI(radioIcon));
                            iWriter.write("'>");
                        }
                        // Link cells wrap the text in an anchor with the model's URL. Targets 1 to
                        // 4 map to _top, _parent, _blank and a named frame. The serializer records
                        // the link, or null when there is no text.
                        if ((type & 4) != 0) {
                            if (text == null) {
                                iWriter.write(html);
                                if (serializer != null) serializer.setCellLink(null);
                            }
                            else {
                                string link = model.getLink(key, col);
                                if (serializer != null) serializer.setCellLink(link);
                                iWriter.write("<A HREF='");
                                iWriter.write(link != null ? CATHTMLUtilities.encodeAsHTML(link, false) : link);
                                int target = model.getLinkTarget(key, col);
                                if (target == 1) iWriter.write("' TARGET='_top");
                                else if (target == 2) iWriter.write("' TARGET='_parent");
                                else if (target == 3) iWriter.write("' TARGET='_blank");
                                else if (target == 4) {
                                    string targetFrame = model.getLinkTargetFrame(key, col);
                                    iWriter.write("' TARGET='" + (targetFrame != null ? CATHTMLUtilities.encodeAsHTML(targetFrame, false) : targetFrame));
                                }
                                iWriter.write("'>");
                                iWriter.write(html);
                                iWriter.write("</A>");
                            }
                        }
                        else if ((type & 64) != 0) {
                            if (text == null) iWriter.write(html);
                            else {
                                iWriter.write("<A HREF=# onClick=\"return tableAction('" + htmlName + "','Link/" + col + "-" + encodedKey + "','" + iWriter.getFormName() + "')\">");
                                iWriter.write(html);
                                iWriter.write("</A>");
                            }
                        }
                        else if (collabModel != null && collabModel.isALiveName(key, col)) {
                            CATServer server = CATServerManager.getServer(iDialog.getSession().getEnv(), "CMYServicesSAStarter");
                            if (server != null && server.getServerStatus() == CATServer.CATSERVER_UP) {
                                try {
                                    CATHTMLWidgetRenderer cellRenderer = (CATHTMLWidgetRenderer) Class.forName("com.quavanex.enovcollaborationui.enovwdgcollaboration.html.ENOVTableCellRenderer").newInstance();
                                    iDialog.getSession().setProperty("ENOVCOLLABORATION.CURRENT_NAME_TO_RENDER", text);
                                    iDialog.getSession().setProperty("ENOVCOLLABORATION.CURRENT_KEY", key);
                                    iDialog.getSession().setProperty("ENOVCOLLABORATION.ISALIVENAME", new java.lang.Boolean(collabModel.isALiveName(key, col)));
                                    cellRenderer.render(iRenderer, iWriter, iDialog, iPosition);
                                }
                                catch (ClassNotFoundException ex) {
                                    ex.printStackTrace();
                                    iWriter.write(html);
                                }
                                catch (IllegalAccessException ex) {
                                    ex.printStackTrace();
                                    iWriter.write(html);
                                }
                                catch (InstantiationException ex) {
                                    ex.printStackTrace();
                                    iWriter.write(html);
                                }
                            }
                            else iWriter.write(html);
                        }
                        else iWriter.write(html);
                        iWriter.writeln("</TD>");
                    }
                    iWriter.writeln("</TR>");
                }
                iWriter.writeln("</TABLE>");
                // The state is stored for the table: the new serializer string, or the same string
                // again when a cached model was used.
                if (CATHTMLUtilities.useDataCaching()) CATHTMLUtilities.setDataCaching(table, caching.getState());
            }
        }

        /// <summary>
        /// Encodes a cell as column, dash, encoded key, such as 3-&lt;encoded key&gt;. decodeCell
        /// splits at the first dash, so dashes inside the encoded key stay part of the key.
        /// getMenuContext and the Link and CellAction actions use the same format.
        /// </summary>
        private static string encodeCell(CATCellSelection iCell) {
            return iCell._column + "-" + CATHTMLUtilities.encodeID(iCell._key);
        }

        public virtual object decodeCell(string iEncodedCell) {
            int dash = iEncodedCell.IndexOf('-');
            return new CATCellSelection(Integer.parseInt(iEncodedCell.Substring(0, dash)), CATHTMLUtilities.decodeID(iEncodedCell.Substring(dash + 1)));
        }

        /// <summary>
        /// The page posts "name&amp;Action" (Go/, Sort/, ShiftLeft/, ShiftRight/, Custo[/button],
        /// ToolbarCommand/, Link/, CellAction/, Filter/) and the fields Selection, ShiftSelectedID,
        /// and while customising ViewCol/, NbRows, ColConstr/, ColWidth/. Anything but a selection
        /// changes the page, so the cached page is dropped.
        /// </summary>
        public override void translateMessage(CATNotificationList iNotifications, CATDialog iDialog, string iMessage, string iMessageEx) {
            CATTable table = (CATTable) iDialog;
            _trace.traceText("translateMessage(" + iMessageEx + ", " + iMessage + ")");
            // A selection post updates only the selection and keeps the cached state. It is
            // decoded according to the current selection mode, and an empty cell selection clears
            // the selection.
            if (iMessageEx.Equals("Selection")) {
                if (table.getSelectionMode() == 1) table._internalSetSelectedKeys(iNotifications, CATHTMLUtilities.decodeIDArray(iMessage));
                else if (table.getSelectionMode() == 2) table._internalSetSelection(iNotifications, iMessage.Length > 0 ? (CATCellSelection) decodeCell(iMessage) : null);
                return;
            }
            if (iMessageEx.Equals("ShiftSelectedID")) {
                table._internalSetShiftID(iMessage);
                return;
            }
            // An empty Action changes nothing. Every other message invalidates the cached state
            // before the live model and the repository are used.
            if (iMessageEx.Equals("Action") && iMessage.Length == 0) return;
            CATHTMLUtilities.invalidateDataCaching(table);
            CATKeyTableModel model = table.getKeyModel();
            CATSetting prefs = table._internalGetPrefsRepo();
            if (iMessageEx.Equals("Action")) {
                // Actions are name/argument, split at the first slash. Go/20 sets the first line.
                // Sort/D/3 sorts column 3 descending, with the column read from index 2 of the
                // argument. Filter/3/abc sets filter abc on column 3, and an empty filter clears
                // it.
                int slash = iMessage.IndexOf('/');
                string action = slash < 0 ? iMessage : iMessage.Substring(0, slash), arg = slash < 0 ? null : iMessage.Substring(slash + 1);
                if (action.Equals("Go")) table.setFirstLine(Integer.parseInt(arg));
                else if (action.Equals("Sort")) table._internalSort(iNotifications, Integer.parseInt(arg.Substring(2)), arg[0] == 'A');
                else if (action.Equals("Filter")) {
                    int sep = arg.IndexOf('/');
                    string filter = arg.Substring(sep + 1);
                    table._internalSetFilter(iNotifications, Integer.parseInt(arg.Substring(0, sep)), filter.Length > 0 ? filter : null);
                }
                else if (action.Equals("ShiftLeft") || action.Equals("ShiftRight")) {
                    // Shifts swap display position idx, as posted by the header button, with its
                    // neighbour in the full column order, then write the new order back to the
                    // repository.
                    int[] order = CATJDialogPrefs.getAllColsOrder(prefs, table, model);
                    int idx = Integer.parseInt(arg), other = action.Equals("ShiftLeft") ? idx - 1 : idx + 1;
                    int col = order[idx];
                    order[idx] = order[other];
                    order[other] = col;
                    CATJDialogPrefs.setAllColsOrder(prefs, table, model, order);
                }
                else if (action.Equals("Custo")) {
                    if (arg == null) table._internalSetPrefsRepo(new CATSetting(table.getSession().getEnv(), false));
                    else new CATTable_html.EndCustoListener(this, arg, table, iNotifications);
                }
                else if (action.Equals("ToolbarCommand")) table._internalActivateToolbar(iNotifications, arg);
                else if (action.Equals("Link")) table._internalActivateLink(iNotifications, (CATCellSelection) decodeCell(arg));
                else if (action.Equals("CellAction")) table._internalActivateCell(iNotifications, (CATCellSelection) decodeCell(arg));
                return;
            }
            // Customisation fields name the model column after their slash, or -1 when there is no
            // slash. NbRows ignores an empty value, ColConstr stores true for fixed, and an empty
            // ColWidth stores 0, meaning an unsized column.
            int slashEx = iMessageEx.IndexOf('/');
            int column = slashEx < 0 ? -1 : Integer.parseInt(iMessageEx.Substring(slashEx + 1));
            if (iMessageEx.StartsWith("ViewCol/", StringComparison.Ordinal)) CATJDialogPrefs.setDisplayedCol(prefs, table, model, column, iMessage.Equals("on"));
            else if (iMessageEx.Equals("NbRows")) {
                if (iMessage.Length > 0) CATJDialogPrefs.setMinimumHeight(prefs, table, model, Integer.parseInt(iMessage));
            }
            else if (iMessageEx.StartsWith("ColConstr/", StringComparison.Ordinal)) CATJDialogPrefs.setColConstr(prefs, table, model, column, iMessage.Equals("fixed"));
            else if (iMessageEx.StartsWith("ColWidth/", StringComparison.Ordinal)) CATJDialogPrefs.setColWidth(prefs, table, model, column, iMessage.Length > 0 ? Integer.parseInt(iMessage) : 0);
        }

        /// <summary>
        /// Estimates the preferred size. Height follows the same rule as render, without paging or
        /// auto-adjust. Width is the width of A times the sum of model column widths in characters,
        /// where an unsized column counts 2 and a fixed one its absolute value, and the sum is at
        /// least the table's minimum. Example: widths 10, -5 and 0 with 7 px characters give 17 * 7
        /// = 119.
        /// </summary>
        public override CATSize computeSize(CATDialog iDialog) {
            CATTable table = (CATTable) iDialog;
            CATTheme _theme = CATHTMLTheme.getTheme(iDialog);
            CATIFont cellfont = _theme.getFont("Table.0.Font");
            CATIFont headerfont = _theme.getFont("Table.Header.Font");
            CATSize csize = cellfont.getStringDimension("A");
            CATSize hsize = headerfont.getStringDimension("A");
            CATSize tsize = hsize;
            CATKeyTableModel model = getDataCachingModel(table);
            if (model == null) model = table.getKeyModel();
            // Without a model, the size is 100 wide and the table's height in lines plus two,
            // times the cell line height, plus 2.
            if (model == null) {
                int nblines = table.getHeight();
                return new CATSize(100, 2 + (nblines + 2) * csize.h);
            }
            model.activate(table.getSession());
            bool customizable = CATJDialogPrefs.isCustomizable(table, model), hasprefs = table._internalGetPrefsRepo() != null;
            CATMenuModel cmg = table.getToolbar();
            CATSetting prefs = table._internalGetPrefsRepo();
            if (prefs == null) prefs = new CATSetting(iDialog.getSession().getEnv(), false);
            int minheight = CATJDialogPrefs.getMinimumHeight(prefs, table, model);
            int keycount = model.getKeyCount();
            int rowheight = keycount >= 0 ? System.Math.Min(minheight, keycount) : minheight;
            int height = rowheight * csize.h;
            height += hsize.h;
            if (hasprefs) height += hsize.h;
            bool showToolbar = cmg != null || customizable;
            if (showToolbar) height += tsize.h;
            int nbcols = model.getColumnCount();
            int totalwidth = 0;
            for (int i = 0; i < nbcols; i++) {
                int colwidth = model.getColumnWidth(i);
                if (colwidth == 0) colwidth = 2;
                else if (colwidth < 0) colwidth = -colwidth;
                totalwidth += colwidth;
            }
            totalwidth = System.Math.Max(totalwidth, table.getMinWidth());
            int twidth = csize.w * totalwidth;
            return new CATSize(twidth, height);
        }

        /// <summary>
        /// Returns null when caching is off or no state is stored for the table. The parsed model
        /// is kept in a session volatile property keyed by the table path and reused while that
        /// property exists, so a state is parsed once.
        /// </summary>
        public virtual CATKeyTableModel getDataCachingModel(CATTable iTable) {
            if (!CATHTMLUtilities.useDataCaching()) return null;
            string state = CATHTMLUtilities.getDataCaching(iTable);
            if (state == null) return null;
            CATTable_html.TableDataCachingModel model = (CATTable_html.TableDataCachingModel) iTable.getSession().getVolatileProperty(iTable.getPath() + "@DataCachingModel");
            if (model == null) {
                model = new CATTable_html.TableDataCachingModel(iTable.getKeyModel(), state);
                iTable.getSession().setVolatileProperty(iTable.getPath() + "@DataCachingModel", model);
            }
            return model;
        }

        /// <summary>
        /// Draws images requested through CATDrawServlet. Header paints the header skin over the
        /// whole size. Any other first argument draws iArgs[1] as text with the Table.&lt;style&gt;
        /// skin, font and colour.
        /// </summary>
        public virtual void drawImage(CATTheme iTheme, CATIGraphicContext iGC, CATSize iSize, string[] iArgs) {
            if (iArgs[0].Equals("Header")) {
                CATSkin skin = iTheme.getSkin("Table.Header.Background");
                skin.paint(iGC, 0, 0, iSize.w, iSize.h);
            }
            else CATDrawServlet.drawText(iGC, iTheme.getSkin("Table." + iArgs[0] + ".Background"), iTheme.getFont("Table." + iArgs[0] + ".Font"), iTheme.getColor("Table." + iArgs[0] + ".Text"), iArgs[1], iSize);
        }
        /// <summary>
        /// Gives sizes for drawImage. Header takes its skin's preferred size; otherwise it is the
        /// text size with the Table.Toolbar.&lt;style&gt; skin and font. That is why render passes
        /// Normal here but Toolbar.Normal to the image URI.
        /// </summary>
        public virtual CATSize getImageSize(CATTheme iTheme, string[] iArgs) {
            if (iArgs[0].Equals("Header")) {
                CATSkin skin = iTheme.getSkin("Table.Header.Background");
                return skin.getPreferredSize();
            }
            else return CATDrawServlet.getTextSize(iTheme.getSkin("Table.Toolbar." + iArgs[0] + ".Background"), iTheme.getFont("Table.Toolbar." + iArgs[0] + ".Font"), iArgs[1]);
        }
        public virtual string getName() {
            return "TT";
        }

        /// <summary>
        /// Writes JavaScript globals for the filter popup's icons and help texts, once per document
        /// through the FilterInit marker. The help texts are JavaScript-string encoded.
        /// </summary>
        private void writeFilterInitScript(CATHTMLDocumentWriter iDocumentWriter, CATSession iSession, CATHTMLRenderer iRenderer) {
            if (iDocumentWriter.isScriptWritten("FilterInit")) return;
            StringBuffer c = new StringBuffer();
            c.append("<script type=\"text/javascript\">\n");
            c.append("var JdgTable_Filter_OK_URI = \"" + iRenderer.getIconURI("jdgfilter_ok.gif") + "\";\n");
            c.append("var JdgTable_Filter_DELETE_URI = \"" + iRenderer.getIconURI("jdgfilter_delete.gif") + "\";\n");
            c.append("var JdgTable_Filter_ADV_URI = \"" + iRenderer.getIconURI("jdgfilter_adv.gif") + "\";\n");
            c.append("var JdgTable_Filter_OK_ALT = \"");
            c.append(CATUtilities.encodeToJsString(iSession.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Filter.Ok.Help")));
            c.append("\";\n");
            c.append("var JdgTable_Filter_DELETE_ALT = \"");
            c.append(CATUtilities.encodeToJsString(iSession.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Filter.Delete.Help")));
            c.append("\";\n");
            c.append("var JdgTable_Filter_ADV_ALT = \"");
            c.append(CATUtilities.encodeToJsString(iSession.getMessageCatalog().get(TABLE_CUSTO_CATALOG, "Filter.Adv.Help")));
            c.append("\";\n");
            c.append("</script>\n");
            iDocumentWriter.writeScript("FilterInit", c.ToString());
        }

        /// <summary>
        /// Writes an empty RollInit marker, so the body drag-over handler for the roll link is
        /// added once per document.
        /// </summary>
        private void writeRollInitScript(CATHTMLDocumentWriter iDocumentWriter, CATSession iSession, CATHTMLRenderer iRenderer) {
            if (iDocumentWriter.isScriptWritten("RollInit")) return;
            iDocumentWriter.writeScript("RollInit", "");
            iDocumentWriter.addBodyEventHandler("onDragOver", "acceptDropFromRoll();");
        }
        /// <summary>
        /// Menu items carry an encoded cell, so the menu context is the decoded CATCellSelection.
        /// </summary>
        public virtual object getMenuContext(CATDialog iDialog, string iEncodedItemID) {
            return decodeCell(iEncodedItemID);
        }

        /// <summary>
        /// Shared by both caching sides, so render can store the state of whichever one it used.
        /// </summary>
        public interface TableDataCaching {
            string getState();
        }
        
        /// <summary>
        /// Read-only model parsed from a state string. It holds the columns indexed by model
        /// column, the cached page of keys, and each key's displayed cells. Column and cell lookups
        /// go through _col2dispIdx, so only displayed columns carry data.
        /// </summary>
        public class TableDataCachingModel : CATKeyTableModel , CATTable_html.TableDataCaching {
            private class Column {
                public int align;
                public int width;
                public string title;
                public bool sortable;
            }
            
            
        
        
            private class Cell {
                public int type;
                public int level;
                public string text;
                public string image;
                public bool enable;
                public bool state;
                public string link;
            }
            
            
        
        
            private int _truncPolicy;
            private string _state;
            /// <summary>
            /// Parse cursor: chars holds the state and idx the next character to read; sb is reused
            /// by readString.
            /// </summary>
            private char[] chars;
            private int idx = 0;
            private CATKeyTableModel _model;
            private StringBuffer sb = new StringBuffer();
            private int[] _col2dispIdx;
            private CATTable_html.TableDataCachingModel.Column[] _cols;
            private int _keyCount;
            private string[] _keys;
            private Hashtable _key2Cells;
            /// <summary>
            /// Copies the state into the char array and parses it at once. The wrapped model serves
            /// the preference repository and any keys past the cached page.
            /// </summary>
            public TableDataCachingModel(CATKeyTableModel iModel, string iState) : base() {
                _model = iModel;
                _state = iState;
                chars = new char[_state.Length];
                _state.CopyTo(0, chars, 0, _state.Length);
                unserialize();
            }

            public virtual string getState() {
                return _state;
            }

            /// <summary>
            /// Reads up to an unescaped semicolon, undoing the serializer's escapes. Backslash-q is
            /// an apostrophe, and backslash n, r and t are the control characters. A backslash
            /// before any other character keeps that character. Example: a, backslash, semicolon,
            /// b, semicolon reads as a;b.
            /// </summary>
            private string readString() {
                sb.setLength(0);
                for (char c; ; ) {
                    c = chars[idx++];
                    if (c == ';') {
                        return sb.ToString();
                    }
                    if (c == '\\') {
                        c = chars[idx++];
                        if (c == 'q') sb.append('\'');
                        else if (c == 'n') sb.append('\n');
                        else if (c == 'r') sb.append('\r');
                        else if (c == 't') sb.append('\t');
                        else sb.append(c);
                    }
                    else sb.append(c);
                }
            }

            /// <summary>
            /// Reads T or F, then skips the semicolon that follows; any other letter reads as
            /// false.
            /// </summary>
            private bool readBoolean() {
                char c = chars[idx++];
                idx++;
                return c == 'T';
            }

            /// <summary>
            /// Parses an optional sign, then decimal digits up to a semicolon, each digit taken as
            /// its character code minus 48, the code of 0. Example: -12; builds 1, then 12, and
            /// returns -12.
            /// </summary>
            private int readInt() {
                int value = 0;
                bool positive = true;
                char c = chars[idx];
                if (c == '+') idx++;
                else if (c == '-') {
                    positive = false;
                    idx++;
                }
                for (; ; ) {
                    c = chars[idx++];
                    if (c == ';') return !positive ? -value : value;
                    value = value * 10 + c - 48;
                }
            }

            /// <summary>
            /// Reads the fields in serializer order. First come the policy, the column count and
            /// the displayed count. Each displayed column gives its model index, title, sortable
            /// flag, alignment and width. Then come the key count, the first line (skipped), the
            /// page size and the keys, and finally one cell per key and displayed column, with
            /// optional fields following its type bits.
            /// </summary>
            private void unserialize() {
                _truncPolicy = readInt();
                int nbCols = readInt(), nbDisplayedCols = readInt();
                _col2dispIdx = new int[nbCols];
                _cols = new CATTable_html.TableDataCachingModel.Column[nbDisplayedCols];
                for (int i = 0; i < nbDisplayedCols; i++) {
                    // Maps a model index to its display position; columns that are not displayed
                    // keep 0.
                    _col2dispIdx[readInt()] = i;
                    _cols[i] = new CATTable_html.TableDataCachingModel.Column();
                    _cols[i].title = readString();
                    _cols[i].sortable = readBoolean();
                    _cols[i].align = readInt();
                    _cols[i].width = readInt();
                }
                // The recorded count is the model's count before render resolved an unknown size,
                // so it may be negative.
                _keyCount = readInt();
                readInt();
                int nbKeys = readInt();
                _keys = new string[nbKeys];
                for (int i = 0; i < nbKeys; i++) _keys[i] = readString();
                _key2Cells = new Hashtable();
                for (int i = 0; i < nbKeys; i++) {
                    CATTable_html.TableDataCachingModel.Cell[] cells = new CATTable_html.TableDataCachingModel.Cell[nbDisplayedCols];
                    for (int j = 0; j < nbDisplayedCols; j++) {
                        CATTable_html.TableDataCachingModel.Cell cell = new CATTable_html.TableDataCachingModel.Cell();
                        cell.type = readInt();
                        cell.level = readInt();
                        cell.text = readString();
                        if ((cell.type & 1) != 0) cell.image = readString();
                        if ((cell.type & 2) != 0 || (cell.type & 8) != 0) {
                            cell.enable = readBoolean();
                            cell.state = readBoolean();
                        }
                        if ((cell.type & 4) != 0) cell.link = readString();
                        cells[j] = cell;
                    }
                    // Cells are looked up by key; a key repeated in the page keeps only its last
                    // row.
                    _key2Cells.put(_keys[i], cells);
                }
            }

            private CATTable_html.TableDataCachingModel.Column getColumnDesc(int iCol) {
                return _cols[_col2dispIdx[iCol]];
            }
            /// <summary>
            /// Only keys of the cached page have cells.
            /// </summary>
            private CATTable_html.TableDataCachingModel.Cell getCellDesc(string iKey, int iCol) {
                CATTable_html.TableDataCachingModel.Cell[] cells = (CATTable_html.TableDataCachingModel.Cell[]) _key2Cells.get(iKey);
                return cells[_col2dispIdx[iCol]];
            }
            public override int getColumnCount() {
                return _col2dispIdx.Length;
            }
            public override string getColumnTitle(int iColumn) {
                return getColumnDesc(iColumn).title;
            }
            public override int getColumnWidth(int iColumn) {
                return getColumnDesc(iColumn).width;
            }
            public override bool isColumnSortable(int iColumn) {
                return getColumnDesc(iColumn).sortable;
            }
            public override int getColumnAlignment(int iColumn) {
                return getColumnDesc(iColumn).align;
            }
            public override string getTablePrefsRepository(CATTable iTable) {
                return _model.getTablePrefsRepository(iTable);
            }
            public override int getKeyCount() {
                return _keyCount;
            }
            /// <summary>
            /// Cached keys are copied from their start whatever iOffset is. A larger request is
            /// completed from the wrapped model starting after them. Example: 10 cached and 14
            /// requested at offset 20: 10 are copied and 4 fetched from offset 30.
            /// </summary>
            public override void getKeys(int iOffset, string[] oKeys) {
                if (oKeys.Length > _keys.Length) {
                    java.lang.System.@out.println("Requesting more keys than in the state");
                    java.lang.System.arraycopy(_keys, 0, oKeys, 0, _keys.Length);
                    string[] missing = new string[oKeys.Length - _keys.Length];
                    _model.getKeys(iOffset + _keys.Length, missing);
                    java.lang.System.arraycopy(missing, 0, oKeys, _keys.Length, missing.Length);
                }
                else java.lang.System.arraycopy(_keys, 0, oKeys, 0, oKeys.Length);
            }

            public override string getCell(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).text;
            }
            public override int getLevel(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).level;
            }
            public override int getType(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).type;
            }
            public override bool getState(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).state;
            }
            /// <summary>
            /// Three-state values are not cached, so this is always 0.
            /// </summary>
            public override int get3State(string iKey, int iColumn) {
                return 0;
            }
            public override string getImage(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).image;
            }
            public override string getLink(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).link;
            }
            public override bool getEnable(string iKey, int iColumn) {
                return getCellDesc(iKey, iColumn).enable;
            }
            /// <summary>
            /// Returns the recorded policy, already resolved from preferences when the live model
            /// gave 5.
            /// </summary>
            public override int getCellTruncatePolicy(CATTable iTable) {
                return _truncPolicy;
            }
        }
        
        
    
        /// <summary>
        /// Records one render as text: each value followed by a semicolon, booleans as T or F,
        /// integers in decimal, and strings escaped so that a semicolon only ever ends a field.
        /// Calls must come in the order unserialize reads them.
        /// </summary>
        public class TableDataCachingSerializer : CATTable_html.TableDataCaching {
            private StringBuffer sb;
            public TableDataCachingSerializer() {
                sb = new StringBuffer(100);
            }
            public virtual string getState() {
                return sb.ToString();
            }

            /// <summary>
            /// Null is written as empty, so null and empty read back alike. Code 39, the
            /// apostrophe, becomes backslash-q, and 10, 13 and 9 become backslash n, r and t. Codes
            /// 59 and 92, semicolon and backslash, get a backslash before them. Example: a;b is
            /// written as a, backslash, semicolon, b, semicolon.
            /// </summary>
            private void append(string iData) {
                if (iData == null) iData = "";
                for (int pos = 0; pos < iData.Length; pos++) {
                    char c = iData[pos];
                    if (c == 39) sb.append("\\q");
                    else if (c == 10) sb.append("\\n");
                    else if (c == 13) sb.append("\\r");
                    else if (c == 9) sb.append("\\t");
                    else if (c == 59 || c == 92) {
                        sb.append('\\');
                        sb.append(c);
                    }
                    else sb.append(c);
                }
                sb.append(';');
            }
            private void append(int iData) {
                sb.append((iData));
                sb.append(';');
            }
            private void append(bool iData) {
                sb.append(!iData ? 'F' : 'T');
                sb.append(';');
            }
            public virtual void setTruncatePolicy(int iPolicy) {
                append(iPolicy);
            }
            public virtual void setNbCols(int nbCols, int nbDisplayedCols) {
                append(nbCols);
                append(nbDisplayedCols);
            }
            public virtual void addColumn(int iCol, string iTitle, bool iSortable, int iAlignment, int iWidthsInChars) {
                append(iCol);
                append(iTitle);
                append(iSortable);
                append(iAlignment);
                append(iWidthsInChars);
            }
            public virtual void setKeyCount(int nbKeys) {
                append(nbKeys);
            }
            /// <summary>
            /// Writes the first line, then the number of keys and each key; unserialize reads the
            /// first line and discards it.
            /// </summary>
            public virtual void setRows(int iStart, string[] iKeys) {
                append(iStart);
                append(iKeys.Length);
                for (int i = 0; i < iKeys.Length; i++) append(iKeys[i]);
            }

            /// <summary>
            /// Starts a cell. Image, check, radio and link data follow only when render finds the
            /// matching type bit, as unserialize expects.
            /// </summary>
            public virtual void addCell(int iType, int iLevel, string iText) {
                append(iType);
                append(iLevel);
                append(iText);
            }
            public virtual void setCellImage(string img) {
                append(img);
            }
            public virtual void setCellCheck(bool iEnable, bool iState) {
                append(iEnable);
                append(iState);
            }
            public virtual void setCellRadio(bool iEnable, bool iState) {
                append(iEnable);
                append(iState);
            }
            public virtual void setCellLink(string link) {
                append(link);
            }
        }
    }
}
