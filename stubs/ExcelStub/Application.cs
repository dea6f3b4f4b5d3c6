// Stand-in for Excel (stubs/ExcelStub), used where Excel is absent: it carries the ProgID
// "Excel.Application", so the COM wrapper (GalroRo.Windows.COMWrapper.Excel.Instance) creates it
// when ExcelStub.dll is in the program's folder and there is no COM (Mono). It has only the members
// the editor's Excel export reaches, keeps the values and formats it is given, and when made visible
// writes each sheet out as text: <folder>/<Book>-<Sheet>.tsv (values) and .formats.tsv (formats in
// the order set, then the page setup). The folder is $EXCEL_STUB_DIR, else the temp folder.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ExcelStub
{
    [ProgId("Excel.Application")]
    public class Application
    {
        #region Members
        private readonly Workbooks _wbsBooks;
        private readonly Window _winActive;
        private bool _bVisible = false;
        #endregion

        public Application()
        {
            _wbsBooks = new Workbooks(this);
            _winActive = new Window(this);
        }

        #region Properties
        public Workbooks Workbooks { get { return _wbsBooks; } }
        public bool DisplayAlerts { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;

        /// <summary>
        /// Null while no workbook is open, as in Excel.
        /// </summary>
        public Window ActiveWindow { get { return _wbsBooks.Active == null ? null : _winActive; } }

        /// <summary>
        /// Becoming visible writes every sheet out.
        /// </summary>
        public bool Visible
        {
            get { return _bVisible; }
            set
            {
                if (value && !_bVisible) WriteOut();
                _bVisible = value;
            }
        }

        /// <summary>
        /// International(Index): the English date and time codes.
        /// </summary>
        [IndexerName("International")]
        public string this[int Index]
        {
            get
            {
                switch (Index)
                {
                    case 19: return "y";    // xlYearCode
                    case 20: return "m";    // xlMonthCode
                    case 21: return "d";    // xlDayCode
                    case 22: return "h";    // xlHourCode
                    case 23: return "m";    // xlMinuteCode
                    case 24: return "s";    // xlSecondCode
                    default: throw new ArgumentOutOfRangeException("Index", Index, "Not kept by this stand-in.");
                }
            }
        }
        #endregion

        public double CentimetersToPoints(double Centimeters)
        {
            return Centimeters / 2.54 * 72;
        }

        private void WriteOut()
        {
            string strFolder = Environment.GetEnvironmentVariable("EXCEL_STUB_DIR");
            if (string.IsNullOrEmpty(strFolder)) strFolder = Path.GetTempPath();
            Directory.CreateDirectory(strFolder);

            foreach (Workbook wbBook in _wbsBooks.Items)
                foreach (Worksheet wsSheet in wbBook.Worksheets.Items)
                {
                    string strBase = Path.Combine(strFolder, wbBook.Name + "-" + wsSheet.Name);
                    for (int i = 2; File.Exists(strBase + ".tsv"); i++)
                        strBase = Path.Combine(strFolder, wbBook.Name + "-" + wsSheet.Name + "-" + i);

                    wsSheet.WriteOut(strBase + ".tsv", strBase + ".formats.tsv");
                    Console.Error.WriteLine("ExcelStub: wrote " + strBase + ".tsv");
                }
        }
    }
}
