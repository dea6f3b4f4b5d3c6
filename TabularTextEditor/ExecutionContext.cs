using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using GalroRo.Interior.Forms;
using GalroRo.Interior.Forms.Collections;
using GalroRo.ApplicationCore.Forms;
using GalroRo.Windows.COMWrapper;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Settings;
using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.ApplicationCore.Forms.ErrorHandlers;
using GalroRo.ApplicationCore.Common.ErrorHandlers;
using GalroRo.Products.TabularTextEditor.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// Application-wide context: it holds the recent-files list and file associations, and opens or
    /// reuses main windows.
    /// </summary>
    public class ExecutionContext : ExecutionContextForm
    {
        MRUFileList _mflRecentFiles = new MRUFileList();
        FileListCompiler _flcFiles;
        bool _bExcelInstalled;
        public ExecutionContext()
        {
            // Excel availability is checked once at construction and cached for the life of the
            // context.
            _bExcelInstalled = GalroRo.Windows.COMWrapper.Excel.Instance.IsAvailable();
        }
        /// <summary>
        /// Provide access to details globals.
        /// </summary>
        public static new ExecutionContext Current
        {
            get { return (ExecutionContext)ExecutionContextCommon.Current; }
        }
        /// <summary>
        /// The MRU file name list.
        /// </summary>
        public MRUFileList RecentFiles
        {
            get { return _mflRecentFiles; }
        }
        ///<summary>
        ///Gets the files name list.
        ///</summary>
        public FileListCompiler AscociatedFiles
        {
            get
            {
                // Built lazily on first use, so the settings are read only when a filter is
                // needed.
                if (_flcFiles == null)
                {
                    _flcFiles = new FileListCompiler();
                    _flcFiles.AddStandardExtensions();
                    _flcFiles.AddSettingExtensions(AppSettings.AddPath("Associations"));
                }
                return _flcFiles;
            }
        }
        public bool ExcelInstalled
        {
            get { return _bExcelInstalled; }
        }
        /// <summary>
        /// Perform custom application initialise work.
        /// </summary>
        protected override void ApplicationInitialise()
        {
            //Add error handlers, these are in the reverse order that they will execute.
            ErrorHandlers.Add(new EnvironmentCapture());
            ErrorHandlers.Add(new ScreenCapture());
            ErrorHandlers.Add(new ErrorDialog());

            //Extract the options from settings.
            Setting mruFileListSetting = Current.UserSettings.AddPath("MainWindow");
            // The recent-files list is read before the command line is processed, so files opened
            // at start-up can be added to it.
            GalroRo.Interior.Forms.SettingsSpecialised.General.MRUFileListRead(mruFileListSetting, "MRUList", _mflRecentFiles);

            //Check and process the command line, if nothing to process present a default form.
            if (ProcessFileList(base.CommandLine.Entries) == 0)
            {
                base.Forms.Add(new Form_Main());
            }
            // The base class is called last, after the forms it works with have been registered.
            base.ApplicationInitialise();
        }
        /// <summary>
        /// Perform custom application closing work.
        /// </summary>
        protected override void ApplicationClosing()
        {
            //Save settings
            Setting mruFileListSetting = Current.UserSettings.AddPath("MainWindow");
            // Saved under the same MainWindow path and MRUList key it was read from at start-up.
            GalroRo.Interior.Forms.SettingsSpecialised.General.MRUFileListWrite(mruFileListSetting, "MRUList", _mflRecentFiles);
            base.ApplicationClosing();
        }
        /// <summary>
        /// A later launch passes its arguments to this running instance, which opens the files or
        /// brings their windows forward.
        /// </summary>
        public override void ApplicationStartInstance(string[] args)
        {
            //Process the file list, opening any windows that do not already exist.
            ProcessFileList(args);
        }
        public override void NewVersionAvailable(string strVersion)
        {
            DialogResult drResponse = MessageBox.Show("A new version (" + strVersion + ") is available. Would you like to download it ?", base.ProductName + " - New Version", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            Product.OnlineLocation olLatest;
            switch (drResponse)
            {
                case DialogResult.Yes:
                    olLatest = base.GetOnlineLocation();
                    // The download page is opened only when the online location is valid;
                    // otherwise Yes does nothing.
                    if (olLatest.IsValid())
                    {
                        Process.Start(olLatest.ProductURL);
                    }
                    break;
                case DialogResult.No:
                    // No postpones the update check by 7 and Cancel by 1, both through
                    // NewVersionScheduleCheck, so declining puts the next prompt off longer.
                    base.NewVersionScheduleCheck(7);
                    break;
                case DialogResult.Cancel:
                    base.NewVersionScheduleCheck(1);
                    break;
            }
        }
        internal void OpenReport(string strFileName)
        {
            //Process the file as if this was the command line
            ProcessFileList(new string[] { strFileName });
        }
        internal Form_Main NewReport(ColumnCollection ccNew)
        {
            Form_Main frmNew = new Form_Main();
            // The form is registered before the report is opened, matching the order used by
            // ProcessFileList.
            base.Forms.Add(frmNew);
            frmNew.OpenNewReport(ccNew);
            // A window that got no report (nothing on the clipboard to make one from) goes again.
            if (!frmNew.HaveReport())
            {
                frmNew.Close();
                return null;
            }
            frmNew.Activate();
            return frmNew;
        }
        /// <summary>
        /// Returns how many new windows were opened. Files that do not exist are skipped, and files
        /// already open only bring their window forward, so neither is counted.
        /// </summary>
        int ProcessFileList(IEnumerable<string> astrFiles)
        {
            int intReturn = 0;
            foreach (string strFile in astrFiles)
            {
                if (File.Exists(strFile))
                {
                    //Use the document location method to check if the report is already open
                    Form_Main frmResult = FindDocumentLocation(strFile);
                    //if the form is null then open a new window
                    if (frmResult == null)
                    {
                        //Create a new window and set the file name, then count.
                        frmResult = new Form_Main();
                        base.Forms.Add(frmResult);
                        frmResult.DocumentPath = strFile;
                        intReturn++;
                    }
                    //Set the focus for the window.
                    frmResult.Activate();
                }
            }
            return intReturn;
        }
        Form_Main FindDocumentLocation(string strTestPath)
        {
            // The first form that reports the path as its document wins; null means the file is
            // not open.
            foreach (Form_Main frmCurrent in Forms)
            {
                if (frmCurrent.IsCurrentDocument(strTestPath))
                {
                    return frmCurrent;
                }
            }
            return null;
        }
        // LINK [STA] http://msdn.microsoft.com/en-us/library/system.stathreadattribute.aspx
        [STAThread]
        static void Main(string[] args)
        {
            // UseActiveWindow sends later launches to the running instance, where
            // ApplicationStartInstance receives them.
            ExecutionContextForm.Embedded_Main(GalroRo.ApplicationCore.Forms.InstanceMode.UseActiveWindow, args);
        }
    }
}
