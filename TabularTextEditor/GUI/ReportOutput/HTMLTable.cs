/*
 * Renders a report source as an HTML table, writing the markup straight to a caller-supplied
 * TextWriter through output callbacks that override ExportData. The tags nest correctly only if
 * the calls come in this order: OutputOpen, then ColumnsOpen, one ColumnOutput per column and
 * ColumnsClose, then for each row RowOpen, a CellOutput or CellError per cell and RowClose, and
 * finally OutputClose. Every method appends to the same writer, which the class never flushes or
 * closes. FullPage must not change between OutputOpen and OutputClose, or the page wrapper is
 * opened without being closed, or closed without being opened.
 */
using System;
using System.Web;
using System.IO;

using GalroRo.Interior.Forms.Extensions;
using GalroRo.Interior.Threading.Managment;
using GalroRo.Interior.Threading.Progress;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
    public class HTMLTable  : ExportData
    {
        string _strHeaderFontName          = "Arial";
        string _strBodyFontName            = "Arial";
        /// <summary>
        /// Receives every piece of markup. The constructors set it and no method checks it for
        /// null, so a null writer fails on the first output call.
        /// </summary>
        TextWriter _twOut                  = null;
        /// <summary>
        /// When true, the table is wrapped in the page open and close markup. Otherwise only a
        /// style block and the table are written, which can be embedded in another page.
        /// </summary>
        bool _bFullPage                    = false;
        /// <summary>
        /// Chooses between display formatting and edit formatting for cell values that are not
        /// text.
        /// </summary>
        bool _bDisplayDataFormat           = true;


        public HTMLTable(IReportSource dsSource, TextWriter twOut)
            : base(dsSource)
        {
            _twOut = twOut;
        }

        public HTMLTable(IReportSource dsSource, TextWriter twOut, bool bFullPage)
            : base(dsSource)
        {
            _twOut = twOut;
            _bFullPage = bFullPage;
        }

        public string HeaderFontName
        {
            get { return _strHeaderFontName; }
            set { _strHeaderFontName = value; }
        }
        public string BodyFontName
        {
            get { return _strBodyFontName; }
            set { _strBodyFontName = value; }
        }


        public bool FullPage
        {
            get { return _bFullPage; }
            set { _bFullPage = value; }
        }

        public bool DisplayDataFormat
        {
            get { return _bDisplayDataFormat; }
            set { _bDisplayDataFormat = value; }
        }

        public override void OutputOpen()
        {
            if (_bFullPage)
            {
                _twOut.WriteLine(HTMLElements.GetPageOpen());
            }
            // The style block is written even when FullPage is false, so an embedded fragment
            // still carries the body font.
            _twOut.WriteLine(HTMLElements.GetPageStlye(_strBodyFontName));
            _twOut.WriteLine(@"<TABLE WIDTH=""100%"">");
        }

        public override void OutputClose()
        {
            _twOut.WriteLine("</TABLE>");
            if (_bFullPage)
            {
                _twOut.WriteLine(HTMLElements.GetPageClose());
            }
        }


        public override void ColumnsOpen()
        {
            _twOut.WriteLine(@"<TR>");
        }

        public override void ColumnOutput(int intColumn, Column colSource)
        {
            _twOut.Write(@"<TH");
            if (!colSource.AutoWidth)
            {
                // Fixed-width columns get an explicit width attribute, while auto-width columns
                // leave sizing to the browser.
                _twOut.Write(" width=");
                _twOut.Write(colSource.Width);
            }
            _twOut.Write(" ");
            // Header cells pass false for wrapping, so only body cells follow the column's
            // AllowWrap setting.
            _twOut.Write(HTMLElements.Format_Allignment(colSource.Alignment, false));
            _twOut.Write(">");
            _twOut.Write(HttpUtility.HtmlEncode(colSource.Name));
            _twOut.WriteLine("</TH>");
        }

        public override void ColumnsClose()
        {
            _twOut.WriteLine("</TR>");
        }

        public override void RowOpen(int intRow)
        {
            _twOut.Write(@"<TR class=""");
            // The class alternates by row index, so rows 0 and 2 get RO and rows 1 and 3 get RE.
            _twOut.Write((intRow % 2 == 0) ? "RO" : "RE");
            _twOut.WriteLine(@""">");
        }

        public override void CellOutput(int intRow, int intColumn, Column colSource, object objValue)
        {
            string strText;

            // A null value shows the column's NullText instead of a formatted value.
            if (objValue == null)
            {
                strText = colSource.NullText;
            }
            else
            {
                switch (colSource.OutputType)
                {
                    case Column.ColumnType.Text:
                        // The value is encoded before Format_MultiLine runs, so any line-break
                        // markup that it adds is not escaped. A Text column value must be a
                        // string, or the cast throws InvalidCastException.
                        strText = HTMLElements.Format_MultiLine(HttpUtility.HtmlEncode((string)objValue));
                        break;
                    default:
                        // Other types are formatted by the column and then encoded, using the
                        // display format when DisplayDataFormat is true and the edit format
                        // otherwise.
                        strText = HttpUtility.HtmlEncode(_bDisplayDataFormat ? colSource.FormatValue(objValue) : colSource.FormatValueForEdit(objValue));
                        break;
                }

            }

            _twOut.Write("<TD");
           
            _twOut.Write(" ");
            _twOut.Write(HTMLElements.Format_Allignment(colSource.Alignment, colSource.AllowWrap));
            
            _twOut.Write(">");
            _twOut.Write(strText);
            _twOut.WriteLine("</TD>");

        }

        public override void CellError(int intRow, int intColumn, Column colSource, Exception expError)
        {
            // A failed cell still writes one TD, so the row keeps the same number of cells as the
            // header.
            _twOut.Write("<TD>");
            _twOut.Write(@"#Error: [" + expError.Message + "]#");
            _twOut.WriteLine("</TD>");
            
        }

        public override void RowClose(int intRow)
        {
            _twOut.WriteLine("</TR>");
        }

        #region IDataProcess Members

        /// <summary>
        /// No setup or teardown is done here, because all state comes from the constructor and
        /// properties.
        /// </summary>
        public override void Initialise()
        {
          
        }



        public override void Process(IMonitor monProgress)
        {
           
            // Adds nothing to the base class processing.
            base.Process(monProgress);
        }

        public override void Finalise(bool bSucessful)
        {
          
        }

        #endregion

    }
}
