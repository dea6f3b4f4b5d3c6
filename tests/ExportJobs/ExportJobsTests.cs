/*
 * Runs each export command of the editor through the main window's command broker against a report
 * opened from a small CSV, then checks the written file, the clipboard or the sheet files. The
 * constructor opens that report in a fresh TestSession, and Dispose ends the session, so every
 * test starts from the same header and three rows. Save dialogs are answered with DialogAnswer
 * before Execute runs, because they open inside the command. ExcelSheet reads the Excel export
 * back from the session's excel folder. The last test runs a DataOperation in the background and
 * cancels it from the progress display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Threading.Managment;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;
using ExecutionContext = GalroRo.Products.TabularTextEditor.ExecutionContext;
using Thread = System.Threading.Thread;
using XlHAlign = GalroRo.Windows.COMWrapper.Excel.XlHAlign;

namespace Tests.ExportJobs
{
    /// <summary>
    /// The exports of a report opened from a file, run through the main window's broker as its
    /// menu runs them: text, HTML page, HTML on the clipboard and Excel (the stand-in, which writes
    /// the sheet to $EXCEL_STUB_DIR). The save dialogs are answered through their own controls.
    /// </summary>
    public class ExportJobsTests : IDisposable
    {
        /// <summary>
        /// The header and rows carry what each export must escape: a quoted comma, doubled quotes,
        /// angle brackets, an ampersand and ë. Once the doubled quotes are undone, the last cell
        /// reads &lt;i&gt;"7"&lt;/i&gt;.
        /// </summary>
        private const string CSV_TEXT = "Name,Value <x>\r\nAnn & Co,12.5\r\nb,\"x,y\"\r\nZoë,\"<i>\"\"7\"\"</i>\"";
        private readonly TestSession _tsSession = new TestSession();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test opens its own window here and no
        /// window is shared.
        /// </summary>
        private readonly Form_Main _frmMain;

        /// <summary>
        /// Checks the monitor, as the exports do, until the task is cancelled.
        /// </summary>
        private class WaitForCancel : DataOperation
        {
            /// <summary>
            /// Records the order of the lifecycle calls made by the background runner, for the
            /// cancel test to compare.
            /// </summary>
            public List<string> Calls = new List<string>();

            public override void Initialise() { Calls.Add("Initialise"); }
            public override void Process(IMonitor monProgress)
            {
                Calls.Add("Process");
                // Polls every 10 ms, at most 1000 times (about ten seconds), and stops as soon as
                // the monitor reports that the task is no longer executing.
                for (int i = 0; i < 1000 && monProgress.IsExecuting(); i++) Thread.Sleep(10);
            }
            /// <summary>
            /// The flag is recorded as text, so a cancelled run shows up as "Finalise False".
            /// </summary>
            public override void Finalise(bool bSucessful) { Calls.Add("Finalise " + bSucessful); }
        }

        public ExportJobsTests()
        {
            _frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", CSV_TEXT));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        /// <summary>
        /// Read on each access, so it follows whatever report Report_Open last put in the window.
        /// </summary>
        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        /// <summary>
        /// The lines of the one sheet that the Excel stand-in wrote: its values (".tsv") or its
        /// formats (".formats.tsv").
        /// </summary>
        private string[] ExcelSheet(string strKind)
        {
            // Single() fails the test unless exactly one file ending in -Report plus the kind
            // exists, so each export must write exactly one sheet.
            return File.ReadAllLines(Directory.GetFiles(Path.Combine(_tsSession.Root, "excel"), "*-Report" + strKind).Single());
        }

        [Fact]
        public void ExportText_WritesTheTokensOfTheExtensionAndOpensTheFolder()
        {
            string strCopy = Path.Combine(_tsSession.Root, "out", "copy.csv");
            // Creates the out folder so that the chosen path lies in an existing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(strCopy));

            DialogAnswer.File("Export to Text", strCopy);
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdExportText)));

            // Every field comes out quoted and inner quotes are doubled. For example, b,"x,y"
            // becomes "b","x,y", and the last cell keeps its doubled quotes.
            Assert.Equal("\"Name\",\"Value <x>\"\r\n\"Ann & Co\",\"12.5\"\r\n\"b\",\"x,y\"\r\n\"Zoë\",\"<i>\"\"7\"\"</i>\"", File.ReadAllText(strCopy));
            // The one path opened after the export is the folder that holds the file, not the file
            // itself.
            Assert.Equal(new[] { Path.GetDirectoryName(strCopy) }, _tsSession.Opened(1));

            // Read back by the editor itself, the export equals the view it came from.
            _frmMain.Report_Open(strCopy);
            // Row 2, column 1 is the second cell of the Zoë row, with its quotes single again.
            Assert.Equal("<i>\"7\"</i>", MainView.CurrentSource[2, 1]);
            Assert.Equal("x,y", MainView.CurrentSource[1, 1]);
        }

        [Fact]
        public void ExportText_CancelledDialogWritesAndOpensNothing()
        {
            // Answering with null cancels the save dialog.
            DialogAnswer.File("Export to Text", null);
            // Execute still returns true, so a cancelled dialog counts as a handled command.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdExportText)));

            Assert.Empty(Directory.GetFiles(_tsSession.Root, "*.txt"));
            Assert.Empty(_tsSession.Opened(0));
        }

        [Fact]
        public void ExportHtml_WritesAFullPageWithNamesAndValuesEncoded()
        {
            string strPage = Path.Combine(_tsSession.Root, "page.htm");

            DialogAnswer.File("Export to HTML", strPage);
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdExportHTML)));

            string strHtml = File.ReadAllText(strPage);
            // The page is a whole document from <HTML> to </HTML>, unlike the clipboard copy
            // below.
            Assert.StartsWith("<HTML>", strHtml);
            Assert.EndsWith("</BODY>" + Environment.NewLine + "</HTML>", strHtml.TrimEnd());
            // Header and data cells are both HTML-encoded: < and > become entities, & becomes
            // &amp;, ë becomes &#235; and quotes become &quot;.
            Assert.Contains("<TH class=\"DL\">Value &lt;x&gt;</TH>", strHtml);
            Assert.Contains("<TD class=\"DLW\">Ann &amp; Co</TD>", strHtml);
            Assert.Contains("<TD class=\"DLW\">Zo&#235;</TD>", strHtml);
            Assert.Contains("<TD class=\"DLW\">&lt;i&gt;&quot;7&quot;&lt;/i&gt;</TD>", strHtml);
            // Export to HTML opens the folder of the page, here the session root.
            Assert.Equal(new[] { _tsSession.Root }, _tsSession.Opened(1));
        }

        [Fact]
        public void CopyHtml_PutsTheTableOnTheClipboardAsHtmlAndText()
        {
            // No dialog is involved, because the result goes straight to the clipboard.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdCopyHTML)));

            IDataObject doClipboard = Clipboard.GetDataObject();
            string strText = (string)doClipboard.GetData(DataFormats.UnicodeText);
            string strHtml = (string)doClipboard.GetData(DataFormats.Html);
            // The plain-text form holds only the styled table fragment: it starts at <STYLE> and
            // has no <HTML> wrapper.
            Assert.StartsWith("<STYLE>", strText.TrimStart());
            Assert.DoesNotContain("<HTML>", strText);
            Assert.Contains("<TD class=\"DLW\">x,y</TD>", strText);
            // The HTML form wraps the same fragment after a Version: header and the StartFragment
            // marker, so both forms carry identical table text.
            Assert.StartsWith("Version:", strHtml);
            Assert.Contains("<!--StartFragment-->" + strText, strHtml);
        }

        [Fact]
        public void ExportExcel_WritesTheWholeViewWithTypedColumnFormats()
        {
            string strTyped = Path.Combine(_tsSession.Root, "typed.csv");
            // The second row holds zeros and a date in 1850, to reach the low values of each type.
            File.WriteAllText(strTyped, "Name,Price,Rate,Count,Ratio,Day,At,Flag\r\n" +
                "Ann,12.5,0.25,7,1.5,2024-03-05,13:45:00,true\r\nOld,1,0,1,0,1850-01-01,00:00:00,false");
            _frmMain.Report_Open(strTyped);
            Table tblSource = MainView.CurrentSource.Source;
            // Changes are made on a copy of the columns and take effect in one ApplyColumnChanges
            // call.
            ColumnCollection ccTypes = tblSource.CopyColumns();
            Column.ColumnType[] actTypes = { Column.ColumnType.Text, Column.ColumnType.Currency, Column.ColumnType.Percent,
                Column.ColumnType.Number, Column.ColumnType.Decimal, Column.ColumnType.Date, Column.ColumnType.Time, Column.ColumnType.Boolean };
            // Types are set in column order, so sheet column A to H has the type actTypes[0] to
            // actTypes[7].
            for (int i = 0; i < actTypes.Length; i++) ccTypes[i].UpdateType(actTypes[i], true);
            ccTypes[0].Width = 60;
            // The .NET formats dd.MM.yyyy and HH:mm come out as dd.mm.yyyy and hh:mm in the
            // formats file asserted below.
            ccTypes[5].Format = "dd.MM.yyyy";
            ccTypes[6].Format = "HH:mm";
            tblSource.ApplyColumnChanges(ccTypes);

            // No cells are selected in this test, and the whole view comes out, header row
            // included.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdExportExcel)));

            // Booleans become TRUE and FALSE. The 1850 date, shown in the column's dd.MM.yyyy
            // format, is written as an error text in place of a value.
            Assert.Equal(new[] { "Name\tPrice\tRate\tCount\tRatio\tDay\tAt\tFlag",
                "Ann\t12.5\t0.25\t7\t1.5\t2024-03-05\t13:45:00\tTRUE",
                "Old\t1\t0\t1\t0\t#Error: invalid Excel date '01.01.1850'\t00:00:00\tFALSE" }, ExcelSheet(".tsv"));
            // Builds a lookup from range plus property to value, keeping ranges starting with $
            // but not row-1 ranges ($1:); a repeated key keeps its first value. For example, a
            // line "$B:$B<tab>NumberFormat<tab>0.00" gives the key "$B:$B NumberFormat".
            Dictionary<string, string> dicFormats = ExcelSheet(".formats.tsv").Select(strLine => strLine.Split('\t'))
                .Where(astrLine => astrLine[0].StartsWith("$") && !astrLine[0].StartsWith("$1:")).GroupBy(astrLine => astrLine[0] + " " + astrLine[1])
                .ToDictionary(grp => grp.Key, grp => grp.First()[2]);
            // The currency format embeds the current culture's symbol, so the expected text is
            // built from it.
            string strSymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
            Assert.Equal("@", dicFormats["$A:$A NumberFormat"]);
            // Alignments are written as integer XlHAlign values in invariant culture: left for
            // text, right for currency and centred for the boolean column.
            Assert.Equal(((int)XlHAlign.xlLeft).ToString(CultureInfo.InvariantCulture), dicFormats["$A:$A HorizontalAlignment"]);
            // A grid width of 60 is written as a column width of 10, so the width is converted,
            // not copied.
            Assert.Equal("10", dicFormats["$A:$A ColumnWidth"]);
            Assert.Equal("_-[$" + strSymbol + "] * #,##0.00_-;-[$" + strSymbol + "] * #,##0.00_-;_-[$" + strSymbol + "] * \"-\"??_-;_-@_-", dicFormats["$B:$B NumberFormat"]);
            Assert.Equal(((int)XlHAlign.xlRight).ToString(CultureInfo.InvariantCulture), dicFormats["$B:$B HorizontalAlignment"]);
            Assert.Equal("0%", dicFormats["$C:$C NumberFormat"]);
            Assert.Equal("0", dicFormats["$D:$D NumberFormat"]);
            Assert.Equal("0.00", dicFormats["$E:$E NumberFormat"]);
            Assert.Equal("dd.mm.yyyy", dicFormats["$F:$F NumberFormat"]);
            Assert.Equal("hh:mm", dicFormats["$G:$G NumberFormat"]);
            Assert.Equal(((int)XlHAlign.xlCenter).ToString(CultureInfo.InvariantCulture), dicFormats["$H:$H HorizontalAlignment"]);
        }

        [Fact]
        public void ExportExcel_WritesOnlyTheSelectedBlock()
        {
            DataGridView dgvReport = Ui.Grid(MainView);
            // Selects only column 1 in grid rows 1 and 2, which are the b and Zoë rows.
            dgvReport.ClearSelection();
            foreach (int iRow in new[] { 1, 2 }) dgvReport[1, iRow].Selected = true;

            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdExportExcel)));

            // Only that block is written, topped by its column's header, with its values
            // unescaped.
            Assert.Equal(new[] { "Value <x>", "x,y", "<i>\"7\"</i>" }, ExcelSheet(".tsv"));
        }

        [Fact]
        public void CancelOnTheProgressDisplayStopsTheTaskAndFinalisesItAsFailed()
        {
            WaitForCancel woTask = new WaitForCancel();
            // The progress form titled Waiting is answered by clicking its Cancel button.
            DialogAnswer.Titled("Waiting", frmProgress => Ui.Click(frmProgress, "Cancel"));

            _frmMain.ExecuteBackgroundTask("Waiting", woTask);

            // Process ends early on cancel, and Finalise receives false, marking the run as
            // failed.
            Assert.Equal(new[] { "Initialise", "Process", "Finalise False" }, woTask.Calls);
        }
    }
}
