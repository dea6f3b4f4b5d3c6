using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Text.Common;
using GalroRo.Interior.Text.Parser;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;
using GalroRo.Products.TabularTextEditor.Events;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.DataSource;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.SettingsSpecialised;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// One document window. It shows the start page while it holds no report; with a report, each
    /// page (the main report, filter pages, the quick-find page) is a tab holding a Control_ViewHost.
    /// Its command broker routes the menus and the hosted controls to their commands.
    /// </summary>
    public partial class Form_Main : Form
    {
        #region Variables
        /// <summary>
        /// Passed to CmdFilterAdd from a view that is not a filter page, so no page is found and a
        /// new one is made.
        /// </summary>
        private const string NEW_FILTER_PAGE = "<new>";

        /// <summary>
        /// Data operations of every window run one after another on this queue's thread.
        /// </summary>
        private static readonly Operator _opBackground = new Operator();

        private readonly CommandBroker _cbBroker = new CommandBroker();
        private readonly DocumentFileTracker _dftDocument = new DocumentFileTracker();
        private Table _tblReport;
        private TokenArray _taTokens;
        private Control_StartPage _cspStart;
        private Control_ViewHost _vhMain;
        private Control_ViewHost _vhQuickFind;
        private int _iFilterPages;
        private int _iLargeUpdate;
        private List<Control_View> _lstLargeUpdate = new List<Control_View>();
        private Form_FindReplace _frmFindReplace;
        #endregion

        #region Constructors
        public Form_Main()
        {
            this.InitializeComponent();
            this._cbBroker.Targets.AddTarget(new TargetMain(this));
            this.StartPage_Show();
        }
        #endregion

        #region Properties
        public CommandBroker CommandBroker
        {
            get { return this._cbBroker; }
        }

        /// <summary>
        /// The file of the report, empty when it was never saved. Setting it on a window without a
        /// report opens that file.
        /// </summary>
        public string DocumentPath
        {
            get { return this._dftDocument.FilePath; }
            set
            {
                if (!this.HaveReport())
                {
                    this.Report_Open(value);
                    this.UpdateReportStyles();
                }
                else
                {
                    this._dftDocument.Open(value);
                    this.UpdateTitle();
                }
            }
        }

        /// <summary>
        /// The line break of the document's record close token; a platform line break when the
        /// tokens have none.
        /// </summary>
        public string DocumentCRFormat
        {
            get
            {
                string strFormat = string.Empty;
                if (this._taTokens != null)
                {
                    strFormat = Format.GetCRFormat(this._taTokens[TokenArray.TokenID.RecordClose]);
                }
                return string.IsNullOrEmpty(strFormat) ? Environment.NewLine : strFormat;
            }
        }
        #endregion

        #region Document
        public bool HaveReport()
        {
            return this._tblReport != null;
        }

        public bool IsCurrentDocument(string strPath)
        {
            return this._dftDocument.IsCurrent(strPath);
        }

        /// <summary>
        /// Loads a delimited file with the tokens stored for its extension. A cancelled load leaves
        /// the window as it was.
        /// </summary>
        public void Report_Open(string strPath)
        {
            CSVTokens ctTokens = new CSVTokens(ExecutionContext.Current.AppSettings.AddPath("Associations"), strPath);
            Table tblLoad = new Table();
            bool bLoaded;
            using (CSV csvSource = new CSV(strPath, ctTokens.Tokens, ctTokens.HasHeader))
            {
                bLoaded = this.RunBackgroundTask("Opening " + Path.GetFileName(strPath), new ImportFile(tblLoad, csvSource));
            }
            if (!bLoaded)
            {
                tblLoad.Dispose();
                return;
            }
            tblLoad.Name = Path.GetFileName(strPath);
            tblLoad.ResetDirty();
            this._taTokens = ctTokens.Tokens;
            this._dftDocument.Open(strPath);
            this.Report_Show(tblLoad);
            this.RecentFiles_Add(strPath);
        }

        public void Report_New(ColumnCollection ccSchema)
        {
            Table tblNew = new Table(ccSchema);
            tblNew.Name = "New Report";
            this._taTokens = null;
            this.Report_Show(tblNew);
        }

        /// <summary>
        /// Makes a report of the editor's own cells on the clipboard, or of tab separated text, read
        /// as the paste reads them.
        /// </summary>
        public void Report_NewClipboard()
        {
            CellBlock cbData = null;
            string strText = null;
            IDataObject dioClip = ClipboardData();
            if (dioClip != null)
            {
                cbData = (CellBlock)dioClip.GetData(typeof(CellBlock));
                strText = (string)dioClip.GetData(typeof(string));
            }
            // The block is copied, because moving its cells into the table would empty the block
            // that stays on the clipboard.
            cbData = cbData != null ? cbData.Clone() : strText != null ? CellBlock.FromTabbedText(strText) : null;
            if (cbData == null || cbData.Columns.Count == 0)
            {
                MessageBox.Show(this, "The clipboard holds no cells or text to make a report from.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Table tblNew = new Table();
            tblNew.TransferDataFrom(cbData);
            tblNew.Name = "Clipboard";
            this._taTokens = null;
            this.Report_Show(tblNew);
        }

        /// <summary>
        /// The clipboard's data for a paste or a new report. Mono needs the catch: it asks the
        /// clipboard's owner for every format this program has registered (a copy registers the
        /// cells' own), and an owner that answers each of them with its text (xclip) makes the
        /// whole read fail; the text alone is read then, through Mono's own clipboard calls.
        /// </summary>
        internal static IDataObject ClipboardData()
        {
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (SerializationException)
            {
                BindingFlags bfStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                Type tXplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
                object objHandle = tXplatUI.GetMethod("ClipboardOpen", bfStatic).Invoke(null, new object[] { false });
                Delegate dlgConvert = Delegate.CreateDelegate(tXplatUI.GetNestedType("ClipboardToObject", bfStatic), typeof(Clipboard).GetMethod("ConvertFromClipboardData", bfStatic));
                string strText = tXplatUI.GetMethod("ClipboardRetrieve", bfStatic).Invoke(null, new object[] { objHandle, DataFormats.GetFormat(DataFormats.UnicodeText).Id, dlgConvert }) as string;
                return strText != null ? new DataObject(typeof(string).FullName, strText) : null;
            }
        }

        /// <summary>
        /// A null schema makes the new report from the clipboard.
        /// </summary>
        public void OpenNewReport(ColumnCollection ccSchema)
        {
            if (ccSchema == null)
            {
                this.Report_NewClipboard();
            }
            else
            {
                this.Report_New(ccSchema);
            }
            this.UpdateReportStyles();
        }

        /// <summary>
        /// Reads a file into the current report through the given column mappings, or into a new
        /// report when there is none.
        /// </summary>
        public void Report_Import(string strFile, TokenArray taTokens, int[] anMappings, bool bHasHeader)
        {
            bool bNew = !this.HaveReport();
            Table tblTarget = bNew ? new Table() : this._tblReport;
            bool bLoaded;
            using (CSV csvSource = new CSV(strFile, taTokens, bHasHeader))
            {
                bLoaded = this.RunBackgroundTask("Importing " + Path.GetFileName(strFile), new ImportFile(tblTarget, csvSource, anMappings));
            }
            if (!bNew)
            {
                if (bLoaded)
                {
                    this._tblReport.SetDirty();
                }
            }
            else if (bLoaded && tblTarget.Columns.Count > 0)
            {
                tblTarget.Name = Path.GetFileName(strFile);
                this._taTokens = taTokens;
                this.Report_Show(tblTarget);
                this.UpdateReportStyles();
            }
            else
            {
                tblTarget.Dispose();
            }
        }

        /// <summary>
        /// Writes the main page's rows, in the order it shows them, with every column of the report
        /// and the tokens of the file's extension, and makes that file the document.
        /// </summary>
        public void Report_Save(string strPath)
        {
            TokenArray taTokens = CSVTokens.GetTokensFromFileName(ExecutionContext.Current.AppSettings.AddPath("Associations"), strPath);
            bool bSaved;
            // The tracker must not take the program's own write for an outside change.
            this._dftDocument.HoldChangeCheck = true;
            try
            {
                bSaved = this.RunBackgroundTask("Saving " + Path.GetFileName(strPath), new ExportFile(new ViewOriginalColumns(this._vhMain.ReportView.CurrentSource), strPath, taTokens));
            }
            finally
            {
                this._dftDocument.HoldChangeCheck = false;
            }
            if (bSaved)
            {
                this._taTokens = taTokens;
                this._dftDocument.Open(strPath);
                this._tblReport.ResetDirty();
                this._tblReport.Name = Path.GetFileName(strPath);
                this.RecentFiles_Add(strPath);
                this.Page_UpdateTitle(this._vhMain);
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Reads the document's file again; its pages, filters and undo steps go with the old data.
        /// </summary>
        public void Report_Refresh()
        {
            string strPath = this.DocumentPath;
            this.Report_Close();
            this.Report_Open(strPath);
            this.UpdateReportStyles();
        }

        /// <summary>
        /// Drops the report and its pages and shows the start page again.
        /// </summary>
        public void Report_Close()
        {
            if (this._frmFindReplace != null)
            {
                this._frmFindReplace.Hide();
            }
            while (this.tcPages.TabPages.Count > 0)
            {
                this.CloseViewHost((Control_ViewHost)this.tcPages.TabPages[this.tcPages.TabPages.Count - 1].Controls[0]);
            }
            this._vhMain = null;
            this._vhQuickFind = null;
            if (this._tblReport != null)
            {
                this._tblReport.Dispose();
                this._tblReport = null;
            }
            this._taTokens = null;
            this._dftDocument.Close();
            this._cbBroker.UndoStack.Clear();
            this.tcPages.Visible = false;
            this.StartPage_Show();
        }

        /// <summary>
        /// Asks to save unsaved changes. Yes saves (Cancel when the save did not happen), No goes
        /// on without saving, Cancel stops the caller. A cell still being edited is committed
        /// first, so it counts as a change (and no editor is left open while the window goes).
        /// </summary>
        public DialogResult Action_CheckSave()
        {
            foreach (Control_ViewHost vhPage in this.Pages())
            {
                vhPage.ReportView.StopEditing();
            }
            if (!this.HaveReport() || !this._tblReport.IsDirty())
            {
                return DialogResult.No;
            }
            DialogResult drAnswer = MessageBox.Show(this, "Save the changes to '" + this._tblReport.Name + "'?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (drAnswer == DialogResult.Yes)
            {
                this._cbBroker.Execute(typeof(CmdSaveReport));
                if (this._tblReport.IsDirty())
                {
                    drAnswer = DialogResult.Cancel;
                }
            }
            return drAnswer;
        }

        /// <summary>
        /// Asks before unsaved changes are thrown away by a reload.
        /// </summary>
        public DialogResult Action_CheckRefresh()
        {
            if (!this.HaveReport() || !this._tblReport.IsDirty())
            {
                return DialogResult.OK;
            }
            return MessageBox.Show(this, "Discard the changes to '" + this._tblReport.Name + "' and read the file again?", this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        private void Report_Show(Table tblReport)
        {
            this.StartPage_Close();
            this._tblReport = tblReport;
            this._cbBroker.UndoStack.Clear();
            this.tcPages.Visible = true;
            this._vhMain = this.Page_Create(typeof(Control_ViewReport), "Main", tblReport);
            this.ShowViewHost(this._vhMain);
        }

        private void RecentFiles_Add(string strPath)
        {
            ExecutionContext.Current.RecentFiles.Add(strPath);
            foreach (Form_Main frmOther in ExecutionContext.Current.Forms)
            {
                if (frmOther._cspStart != null)
                {
                    frmOther._cspStart.SetMRUList(ExecutionContext.Current.RecentFiles);
                }
            }
        }
        #endregion

        #region Styles and settings
        public void UpdateReportStyles()
        {
            foreach (Control_ViewHost vhPage in this.Pages())
            {
                this.Page_ApplyStyles(vhPage);
            }
        }

        public void UpdateReportSettings()
        {
            foreach (Control_ViewHost vhPage in this.Pages())
            {
                this.Page_ApplySettings(vhPage);
            }
        }

        /// <summary>
        /// Holds painting and change events of every open view until the matching EndLargeUpdate.
        /// Calls may nest; views without a source are left out.
        /// </summary>
        public void BeginLargeUpdate()
        {
            if (this._iLargeUpdate++ == 0)
            {
                foreach (Control_ViewHost vhPage in this.Pages())
                {
                    foreach (Control_View cvView in Page_Views(vhPage))
                    {
                        if (cvView.CurrentSource != null)
                        {
                            cvView.BeginLargeUpdate();
                            this._lstLargeUpdate.Add(cvView);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the views held by BeginLargeUpdate, except those closed in the meantime.
        /// </summary>
        public void EndLargeUpdate()
        {
            if (this._iLargeUpdate > 0 && --this._iLargeUpdate == 0)
            {
                foreach (Control_View cvView in this._lstLargeUpdate)
                {
                    if (!cvView.IsDisposed && cvView.CurrentSource != null)
                    {
                        cvView.EndLargeUpdate();
                    }
                }
                this._lstLargeUpdate.Clear();
            }
        }

        private void Page_ApplySettings(Control_ViewHost vhPage)
        {
            Setting setGeneral = ExecutionContext.Current.UserSettings.AddPath(@"Appearance\General");
            foreach (Control_View cvView in Page_Views(vhPage))
            {
                cvView.ShowLineNumbers = setGeneral.GetValue<bool>("ShownLineNumbers", true);
                cvView.MaxColumnWidth = setGeneral.GetValue<int>("MaximumColumnWidth", -1);
            }
        }

        private void Page_ApplyStyles(Control_ViewHost vhPage)
        {
            Setting setUser = ExecutionContext.Current.UserSettings;
            foreach (Control_View cvView in Page_Views(vhPage))
            {
                string strStyle = "MainReport";
                if (cvView is Control_ViewFilter)
                {
                    strStyle = "FilteredReport";
                }
                else if (cvView is Control_ViewQuickFind)
                {
                    strStyle = "QuickFind";
                }
                else if (cvView is Control_ViewSummary)
                {
                    strStyle = "Summary";
                }
                ViewStyle.Style_LoadSettings(setUser, @"Appearance\Reports", strStyle, cvView);
            }
        }
        #endregion

        #region Pages
        public Control_View GetCurrentView()
        {
            return this._vhMain != null ? this._vhMain.ReportView : null;
        }

        public Control_ViewHost GetCurrentHost()
        {
            if (this.tcPages.SelectedTab == null || this.tcPages.SelectedTab.Controls.Count == 0)
            {
                return null;
            }
            return this.tcPages.SelectedTab.Controls[0] as Control_ViewHost;
        }

        /// <summary>
        /// A filter page by its key or by the name it shows; null when there is none.
        /// </summary>
        public Control_ViewHost FindFilterPage(string strViewName)
        {
            foreach (Control_ViewHost vhPage in this.Pages())
            {
                if (vhPage.ReportView is Control_ViewFilter && vhPage.ReportView.CurrentSource != null
                    && (vhPage.Parent.Name == strViewName || vhPage.ReportView.CurrentSource.Name == strViewName))
                {
                    return vhPage;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a filter page over the report; it is shown once a filter is added.
        /// </summary>
        public Control_ViewHost CreateNewFilterPage()
        {
            this._iFilterPages++;
            return this.Page_Create(typeof(Control_ViewFilter), "Filter" + this._iFilterPages, this._tblReport);
        }

        public void RemoveEmptyFilterPages()
        {
            foreach (Control_ViewHost vhPage in this.Pages())
            {
                Control_ViewFilter cvfFilter = vhPage.ReportView as Control_ViewFilter;
                if (cvfFilter == null)
                {
                    continue;
                }
                int iFilters = 0;
                foreach (KeyValuePair<Column, FilterCollection> kvpColumn in cvfFilter.CurrentFilter)
                {
                    iFilters += kvpColumn.Value.Count;
                }
                if (iFilters == 0)
                {
                    this.CloseViewHost(vhPage);
                }
            }
        }

        public void ShowViewHost(Control_ViewHost vhShow)
        {
            this.tcPages.SelectedTab = (TabPage)vhShow.Parent;
            this.Page_Activate(vhShow);
        }

        /// <summary>
        /// Removes the page. Its view lets go of its source while it still sits in this window, so
        /// it can unhook from the broker; then its targets are dropped.
        /// </summary>
        public void CloseViewHost(Control_ViewHost vhClose)
        {
            TabPage tpClose = (TabPage)vhClose.Parent;
            if (vhClose.ReportView != null)
            {
                vhClose.EditPanelVisible = false;
                vhClose.SummaryViewVisible = false;
                vhClose.ReportView.BaseSource = null;
            }
            this._cbBroker.Targets.RemoveChildren(vhClose);
            if (vhClose == this._vhQuickFind)
            {
                this._vhQuickFind = null;
            }
            // Another page is shown first, and the focus leaves the page before it goes: Mono's tab
            // control fails when the page it removes holds the focus, or the window's active
            // control while the focus is in another window.
            int iIndex = this.tcPages.TabPages.IndexOf(tpClose);
            if (this.tcPages.SelectedIndex == iIndex && this.tcPages.TabPages.Count > 1)
            {
                this.tcPages.SelectedIndex = iIndex > 0 ? iIndex - 1 : 1;
            }
            if (tpClose.ContainsFocus || tpClose.Contains(this.ActiveControl))
            {
                this.ActiveControl = this.tcPages;
            }
            this.tcPages.TabPages.Remove(tpClose);
            tpClose.Dispose();
        }

        public bool QuickFindPage_Showing()
        {
            return this._vhQuickFind != null;
        }

        public void QuickFindPage_Show()
        {
            if (this._vhQuickFind == null)
            {
                this._vhQuickFind = this.Page_Create(typeof(Control_ViewQuickFind), "QuickFind", this._tblReport);
            }
            this.ShowViewHost(this._vhQuickFind);
        }

        public void QuickFindPage_Close()
        {
            if (this._vhQuickFind != null)
            {
                this.CloseViewHost(this._vhQuickFind);
            }
        }

        /// <summary>
        /// The page sits in this window before its view gets the source, so the view can reach the
        /// broker, and the menus are given before the grid columns are made. The page gets the
        /// style and settings of its kind of view.
        /// </summary>
        private Control_ViewHost Page_Create(Type typView, string strKey, IReportSource rsBase)
        {
            TabPage tpNew = new TabPage();
            tpNew.Name = strKey;
            Control_ViewHost vhNew = new Control_ViewHost();
            vhNew.Dock = DockStyle.Fill;
            tpNew.Controls.Add(vhNew);
            this.tcPages.TabPages.Add(tpNew);
            vhNew.ReportViewType = typView;
            vhNew.ReportView.ContextMenuReport = this.cmsReport;
            vhNew.ReportView.ContextMenuReportHeader = this.cmsReportHeader;
            vhNew.ViewChanged += new EventHandler(this.Host_ViewChanged);
            vhNew.PanelChanged += new EventHandler(this.Host_PanelChanged);
            vhNew.CloseClicked += new EventHandler(this.Host_CloseClicked);
            vhNew.ShowEditableRow += new ShowEditableRowEventHandler(this.Host_ShowEditableRow);
            vhNew.ReportView.BaseSource = rsBase;
            this.Page_ApplySettings(vhNew);
            this.Page_ApplyStyles(vhNew);
            this.Page_UpdateTitle(vhNew);
            return vhNew;
        }

        /// <summary>
        /// The shown page's view becomes the view target, as when it gets the focus.
        /// </summary>
        private void Page_Activate(Control_ViewHost vhPage)
        {
            Control_View cvActive = vhPage.CurrentView ?? vhPage.ReportView;
            if (cvActive != null)
            {
                this._cbBroker.Targets.RemoveType(typeof(Control_View));
                this._cbBroker.Targets.AddTarget(cvActive.CreateCommandTarget());
                cvActive.Focus();
            }
            this.UpdateTitle();
        }

        /// <summary>
        /// A view that has not named itself yet (a new quick-find or filter page) shows the
        /// report's name.
        /// </summary>
        private void Page_UpdateTitle(Control_ViewHost vhPage)
        {
            if (vhPage.ReportView != null && vhPage.ReportView.CurrentSource != null)
            {
                string strName = vhPage.ReportView.CurrentSource.Name;
                vhPage.Parent.Text = strName.Length > 0 ? strName : vhPage.ReportView.BaseSource.Name;
            }
        }

        private IEnumerable<Control_ViewHost> Pages()
        {
            List<Control_ViewHost> lstPages = new List<Control_ViewHost>();
            foreach (TabPage tpPage in this.tcPages.TabPages)
            {
                lstPages.Add((Control_ViewHost)tpPage.Controls[0]);
            }
            return lstPages;
        }

        private static IEnumerable<Control_View> Page_Views(Control_ViewHost vhPage)
        {
            if (vhPage.ReportView != null)
            {
                yield return vhPage.ReportView;
            }
            if (vhPage.SummaryView != null)
            {
                yield return vhPage.SummaryView;
            }
        }

        private void StartPage_Show()
        {
            this._cspStart = new Control_StartPage();
            this._cspStart.Dock = DockStyle.Fill;
            this.pnlDocument.Controls.Add(this._cspStart);
            this._cspStart.SetMRUList(ExecutionContext.Current.RecentFiles);
            this.UpdateTitle();
        }

        private void StartPage_Close()
        {
            if (this._cspStart != null)
            {
                this.pnlDocument.Controls.Remove(this._cspStart);
                this._cspStart.Dispose();
                this._cspStart = null;
            }
        }

        private void UpdateTitle()
        {
            string strName = this._dftDocument.Name;
            if (strName.Length == 0 && this._tblReport != null)
            {
                strName = this._tblReport.Name;
            }
            this.Text = (strName.Length > 0 ? strName + " - " : string.Empty) + ExecutionContext.Current.ProductName;
        }
        #endregion

        #region Find, record page, background tasks
        public void FindReplace_Show(bool bReplace)
        {
            if (this._frmFindReplace == null || this._frmFindReplace.IsDisposed)
            {
                this._frmFindReplace = new Form_FindReplace(this);
            }
            this._frmFindReplace.ReplaceMode = bReplace;
            if (!this._frmFindReplace.Visible)
            {
                this._frmFindReplace.Show(this);
            }
            this._frmFindReplace.Activate();
        }

        /// <summary>
        /// Repeats the last search; with nothing searched yet it opens the find dialog.
        /// </summary>
        public void FindReplace_Next()
        {
            if (this._frmFindReplace == null || this._frmFindReplace.IsDisposed || this._frmFindReplace.FindText.Length == 0)
            {
                this.FindReplace_Show(false);
            }
            else
            {
                this._frmFindReplace.FindNext();
            }
        }

        /// <summary>
        /// Shows the current row of the shown view as one record a page.
        /// </summary>
        public void PagePerRow_Open()
        {
            Control_ViewHost vhPage = this.GetCurrentHost();
            Control_View cvView = vhPage != null ? (vhPage.CurrentView ?? vhPage.ReportView) : null;
            if (cvView == null || cvView.CurrentSource == null)
            {
                return;
            }
            int iRow = cvView.CurrentCell.IsEmpty() ? 0 : cvView.CurrentCell.Row;
            Form_RowPerPage frmRecord = new Form_RowPerPage(cvView.CurrentSource, iRow);
            frmRecord.Show(this);
        }

        /// <summary>
        /// Runs Initialise, then Process on the background thread with a progress display that can
        /// cancel it, then Finalise. It returns once the task has ended; an error of the task is
        /// thrown here.
        /// </summary>
        public void ExecuteBackgroundTask(string strCaption, DataOperation doTask)
        {
            this.RunBackgroundTask(strCaption, doTask);
        }

        /// <summary>
        /// True when the task ran to its end without being cancelled.
        /// </summary>
        private bool RunBackgroundTask(string strCaption, DataOperation doTask)
        {
            DataOperationTask dotRun = new DataOperationTask(doTask);
            try
            {
                doTask.Initialise();
                _opBackground.QueueTask(dotRun);
                // A short task ends before the progress display would be worth showing.
                if (!dotRun.WaitForCompletion(250))
                {
                    using (Form_Progress frmProgress = new Form_Progress(strCaption, dotRun))
                    {
                        frmProgress.ShowDialog(this);
                    }
                }
                dotRun.WaitForCompletion(-1);
            }
            catch (Exception)
            {
                dotRun.Cancel();
                doTask.Finalise(false);
                throw;
            }
            doTask.Finalise(dotRun.Succeeded);
            if (dotRun.Error != null)
            {
                ExceptionDispatchInfo.Capture(dotRun.Error).Throw();
            }
            return dotRun.Succeeded;
        }
        #endregion

        #region Events
        private void Host_ViewChanged(object sender, EventArgs e)
        {
            this.Page_UpdateTitle((Control_ViewHost)sender);
            this.UpdateTitle();
        }

        /// <summary>
        /// A summary panel that was just opened gets its style.
        /// </summary>
        private void Host_PanelChanged(object sender, EventArgs e)
        {
            this.Page_ApplyStyles((Control_ViewHost)sender);
        }

        /// <summary>
        /// The main page's close button closes the report; other pages just close.
        /// </summary>
        private void Host_CloseClicked(object sender, EventArgs e)
        {
            if (sender == this._vhMain)
            {
                if (this.Action_CheckSave() != DialogResult.Cancel)
                {
                    this.Report_Close();
                }
            }
            else
            {
                this.CloseViewHost((Control_ViewHost)sender);
            }
        }

        /// <summary>
        /// Shows the row in the main report, where it can be edited; from the main report itself
        /// the edit panel opens on it.
        /// </summary>
        private void Host_ShowEditableRow(object sender, ShowEditableRowEventArgs e)
        {
            Control_View cvMain = this._vhMain.ReportView;
            int iRow = cvMain.CurrentSource.Rows.IndexOf(e.Navigate);
            if (iRow < 0)
            {
                return;
            }
            this.ShowViewHost(this._vhMain);
            cvMain.CurrentCell = new Cell(iRow, cvMain.CurrentCell.IsEmpty() ? 0 : cvMain.CurrentCell.Column);
            cvMain.SelectRow(iRow);
            if (sender == this._vhMain)
            {
                this._vhMain.EditPanelVisible = true;
            }
        }

        private void tcPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control_ViewHost vhPage = this.GetCurrentHost();
            if (vhPage != null)
            {
                this.Page_Activate(vhPage);
            }
        }

        /// <summary>
        /// The menu's arguments come from the cell or header that was clicked.
        /// </summary>
        private void cmsReport_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cmsMenu = (ContextMenuStrip)sender;
            DataGridView dgvGrid = cmsMenu.SourceControl as DataGridView;
            Control_View cvView = null;
            for (Control cntParent = cmsMenu.SourceControl; cntParent != null && cvView == null; cntParent = cntParent.Parent)
            {
                cvView = cntParent as Control_View;
            }
            if (dgvGrid == null || cvView == null || cvView.CurrentSource == null)
            {
                e.Cancel = true;
                return;
            }
            DataGridView.HitTestInfo htiHit = dgvGrid.HitTest(dgvGrid.PointToClient(Cursor.Position).X, dgvGrid.PointToClient(Cursor.Position).Y);
            bool bCell = !cvView.LastCellHit.IsEmpty();
            int iColumn = bCell ? cvView.LastCellHit.Column : htiHit.ColumnIndex;

            ToolStripItem tsiFilterAdd = cmsMenu.Items["FilterAdd"];
            tsiFilterAdd.Text = bCell ? "Filter on this Value..." : "Filter...";
            this._cbBroker.Sources.Add(tsiFilterAdd, typeof(CmdFilterAdd), cvView is Control_ViewFilter ? string.Empty : NEW_FILTER_PAGE, bCell ? iColumn : -1);

            ToolStripItem tsiFilterRemove = cmsMenu.Items["FilterRemove"];
            tsiFilterRemove.Visible = cvView is Control_ViewFilter && iColumn >= 0;
            this._cbBroker.Sources.Add(tsiFilterRemove, typeof(CmdFilterRemove), string.Empty, iColumn);

            cmsMenu.Items["MakeRowHeader"].Visible = bCell && cvView is Control_ViewReport;
            this._cbBroker.Sources.Add(cmsMenu.Items["MakeRowHeader"], typeof(CmdMakeRowHeader), false);

            cmsMenu.Items["SelectColumn"].Visible = iColumn >= 0;
            this._cbBroker.Sources.Add(cmsMenu.Items["SelectColumn"], typeof(CmdSelectColumn), iColumn);
        }

        /// <summary>
        /// While a text box is being edited, the editing keys stay with it instead of running the
        /// menu commands they are shortcuts of.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control cntFocus = this.ActiveControl;
            while (cntFocus is ContainerControl && ((ContainerControl)cntFocus).ActiveControl != null)
            {
                cntFocus = ((ContainerControl)cntFocus).ActiveControl;
            }
            if (TextBoxKeepsKey(cntFocus, keyData))
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static bool TextBoxKeepsKey(Control cntFocus, Keys keyData)
        {
            if (cntFocus is TextBoxBase)
            {
                switch (keyData)
                {
                    case Keys.Control | Keys.X:
                    case Keys.Control | Keys.C:
                    case Keys.Control | Keys.V:
                    case Keys.Control | Keys.A:
                    case Keys.Control | Keys.Z:
                    case Keys.Control | Keys.Y:
                    case Keys.Delete:
                    case Keys.Insert:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A menu item that leaves the editing keys to a focused text box as well: Mono runs menu
        /// shortcuts from the innermost container control, before the form's ProcessCmdKey.
        /// </summary>
        private class CommandMenuItem : ToolStripMenuItem
        {
            public CommandMenuItem(string strText) : base(strText)
            {
            }

            protected override bool ProcessCmdKey(ref Message m, Keys keyData)
            {
                return !TextBoxKeepsKey(Control.FromHandle(m.HWnd), keyData) && base.ProcessCmdKey(ref m, keyData);
            }
        }

        /// <summary>
        /// A change of the file by another program is offered as a reload.
        /// </summary>
        private void Form_Main_Activated(object sender, EventArgs e)
        {
            if (this._dftDocument.HasCHanged())
            {
                // The new state is taken at once, so the question comes once per change.
                this._dftDocument.ReSync();
                if (MessageBox.Show(this, "'" + this._dftDocument.Name + "' was changed by another program. Read it again?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this._cbBroker.Execute(typeof(CmdRefreshReport));
                }
            }
        }

        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Action_CheckSave() == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void InitializeHeightNone(ICommand cmdInit)
        {
            ((CmdAutoHeight)cmdInit).Mode = Control_View.AutoHeightMode.None;
        }

        private void InitializeHeightSingleLine(ICommand cmdInit)
        {
            ((CmdAutoHeight)cmdInit).Mode = Control_View.AutoHeightMode.SingleLine;
        }

        private void InitializeHeightMeasure(ICommand cmdInit)
        {
            ((CmdAutoHeight)cmdInit).Mode = Control_View.AutoHeightMode.Measure;
        }
        #endregion
    }
}
