using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using ExecutionContext = GalroRo.Products.TabularTextEditor.ExecutionContext;
using Thread = System.Threading.Thread;

namespace Tests.Shared
{
    /// <summary>
    /// A test's own folders: the settings and data folders (XDG_CONFIG_HOME and XDG_DATA_HOME, which
    /// Mono reads) and what the stand-ins write (xdg-open's log, the Excel sheets) go to a temporary
    /// folder, with a new editor context that reads them as a start does. Windows open their files as
    /// from the command line. Dispose stops the dialog answers, closes every window, puts the
    /// variables back, removes the folder and then fails when an answer did.
    /// </summary>
    internal sealed class TestSession : IDisposable
    {
        #region Fields

        private static readonly string[] VARIABLES = { "XDG_CONFIG_HOME", "XDG_DATA_HOME", "XDG_OPEN_LOG", "EXCEL_STUB_DIR" };
        private readonly string[] _astrSaved;

        /// <summary>
        /// The temporary folder.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        #endregion

        public TestSession(bool bEditorContext = true)
        {
            _astrSaved = VARIABLES.Select(Environment.GetEnvironmentVariable).ToArray();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", Path.Combine(Root, "xdg-open.log"));
            Environment.SetEnvironmentVariable("EXCEL_STUB_DIR", Path.Combine(Root, "excel"));
            Directory.CreateDirectory(Root);
            if (bEditorContext)
            {
                new ExecutionContext();
            }
        }

        #region Methods

        public string MakeFile(string strName, string strText)
        {
            string strPath = Path.Combine(Root, strName);
            File.WriteAllText(strPath, strText);
            return strPath;
        }

        /// <summary>
        /// A window of the editor as the program opens one for a file on its command line: registered
        /// with the context (which shows it), then given the path; null leaves the start page.
        /// </summary>
        public Form_Main Open(string strPath)
        {
            Form_Main frmMain = new Form_Main();
            ExecutionContext.Current.Forms.Add(frmMain);
            if (strPath != null)
            {
                frmMain.DocumentPath = strPath;
            }
            return frmMain;
        }

        /// <summary>
        /// What xdg-open (the stand-in, a child process) was asked to open, once it has logged this
        /// many (or after five seconds).
        /// </summary>
        public string[] Opened(int iExpected)
        {
            string strLog = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            string[] astrLines = new string[0];
            for (int i = 0; i < 100 && astrLines.Length < iExpected; i++, Thread.Sleep(50))
            {
                if (File.Exists(strLog))
                {
                    astrLines = File.ReadAllLines(strLog);
                }
            }
            return astrLines.Select(strLine => strLine.Split('\t')[1]).ToArray();
        }

        public void Dispose()
        {
            Exception exAnswers = DialogAnswer.EndAll();
            foreach (Form frmOpen in Application.OpenForms.Cast<Form>().ToArray())
            {
                frmOpen.Dispose();
            }
            for (int i = 0; i < VARIABLES.Length; i++)
            {
                Environment.SetEnvironmentVariable(VARIABLES[i], _astrSaved[i]);
            }
            Directory.Delete(Root, true);
            if (exAnswers != null)
            {
                throw exAnswers;
            }
        }

        #endregion
    }
}
