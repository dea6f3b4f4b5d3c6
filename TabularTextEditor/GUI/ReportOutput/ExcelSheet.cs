using System;
using System.Globalization;
using System.Text;
using System.Threading;

using GalroRo.Windows.COMWrapper.Excel;
using GalroRo.Interior.Threading.Managment;
using GalroRo.Interior.Logging;
using static GalroRo.Interior.Text.Common.Format;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
	/// <summary>
	/// Output data to Microsoft excel.
	/// </summary>
	public class ExcelSheet : ExportData
	{
		//Class variable definitions.
		private string _strHeaderFontName = "Arial";
		private string _strBodyFontName = "Arial";
		private string _strNullValue = string.Empty;

		/// <summary>
		/// Holds the user's culture while export runs under en-US; currency symbols and default
		/// date patterns are read from it, so it must be set by Initialise before any column is
		/// prepared.
		/// </summary>
		private CultureInfo _ciCurrent = null;

		private Application _excelApp = null;
        private Workbook _wbBook = null;
        private Worksheet _wsReportSheet = null;
		private Range _rngReport = null;
		private int _nTitleRow = 1;
		private int _nExcelRow = 1;
		private Object[] _aobjData = null;

        public ExcelSheet(IReportSource dsSource) : base(dsSource)
        {}

		#region Report output destinations
		/// <summary>
		/// The name of the font to use in then header and footer sections.
		/// </summary>
		public string HeaderFontName
		{
			get { return _strHeaderFontName; }
			set { _strHeaderFontName = value; }
		}

		/// <summary>
		/// The name of the font to use for table and output.
		/// </summary>
		public string BodyFontName
		{
			get { return _strBodyFontName; }
			set { _strBodyFontName = value; }
		}
		#endregion

		#region Report output header and data
		/// <summary>
		/// Open and prepare for excel output.
		/// </summary>
		public override void OutputOpen()
		{
            //Create a new worksheet.
			_wbBook = _excelApp.Workbooks.Add();

            //Remove any extra sheets.
            _excelApp.DisplayAlerts = false;
            // A new workbook may open with any number of sheets depending on Excel settings; this
            // leaves exactly one, with alerts off so deleting sheets raises no prompt.
            while (_wbBook.Worksheets.Count < 1)
                _wbBook.Worksheets.Add();
            while (_wbBook.Worksheets.Count > 1)
                _wbBook.Worksheets[2].Delete();
            _excelApp.DisplayAlerts = true;

            //Populate variables with worksheet details.
            _wsReportSheet = _wbBook.Worksheets[1];
            _wsReportSheet.Name = "Report";

			// Formatting and pane freezing are done before any data is written, so later column
			// formats override the base formatting.
			Report_Prepare(_wsReportSheet, _nTitleRow);
			_rngReport = _wsReportSheet.Cells;
			_nExcelRow = _nTitleRow;

			// One slot per column; the same array is refilled for each row and written to Excel in
			// a single call.
			_aobjData = new object[Source.Columns.Count];
		}

		/// <summary>
		/// Close off the excel object.
		/// </summary>
		public override void OutputClose()
		{
			if (_rngReport != null)
			{
				_rngReport.Dispose();
				_rngReport = null;
			}

			if (_wsReportSheet != null)
			{
				// Tidying needs the sheet still open, so it runs before the sheet is released; the
				// workbook is released last.
				Report_Tidy(_wsReportSheet, _nTitleRow, _nExcelRow, Source.Columns.Count);
				_wsReportSheet.Activate();
                _wsReportSheet.Dispose();
                _wsReportSheet = null;
			}

			if (_wbBook != null)
			{
				_wbBook.Dispose();
				_wbBook = null;
			}
		}
		#endregion

		#region Column output
		/// <summary>
		/// Issued before sending column headers.
		/// </summary>
		public override void ColumnsOpen()
		{}

		/// <summary>
		/// Send the Column details to the report.
		/// </summary>
		public override void ColumnOutput(int intColumn, Column colSource)
		{
            switch (colSource.OutputType)
            {
                case Column.ColumnType.Boolean :
                    // Excel columns are 1-based while source columns are 0-based, hence the + 1.
                    Prepare_StringColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                    break;
                case Column.ColumnType.Date :
				    Prepare_DateColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Time :
				    Prepare_TimeColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.DateTime :
				    Prepare_DateTimeColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Currency :
				    Prepare_CurrencyColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Percent :
				    Prepare_PercentColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Decimal :
				    Prepare_FloatColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Number :
				    Prepare_NumberColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
				    break;
                case Column.ColumnType.Text :
					Prepare_TextColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
					break;
			}
		}

		/// <summary>
		/// Issued after sending last column header.
		/// </summary>
		public override void ColumnsClose()
		{}
		#endregion

		#region Row output
		/// <summary>
		/// Issued before cell output, prepare report row.
		/// </summary>
		public override void RowOpen(int intRow)
		{
			// Fills the row buffer with raw values first; CellOutput then overwrites only the
			// types that need converting, and other types go to Excel as fetched.
			Source.GetRowData(intRow, _aobjData);
		}

		/// <summary>
		/// Prepare for cell output, report output formatting.
		/// </summary>
		public override void CellOutput(int intRow, int intColumn, Column colSource, object objValue)
		{
			// A null cell is written as the null text, so a value from an earlier row never stays
			// in the buffer.
			if (objValue == null)
				_aobjData[intColumn] = _strNullValue;
			else
				switch (colSource.OutputType)
				{
                    case Column.ColumnType.Date :
                    case Column.ColumnType.DateTime :
                        // Dates before year 1900 cannot be held as Excel dates, so they are
                        // replaced with readable error text instead of failing the whole row
                        // write.
                        if (! IsValid_Date((DateTime) objValue))
                            _aobjData[intColumn] = "#Error: invalid Excel date '" + colSource.FormatValue(objValue) + "'";
                        break;
                    case Column.ColumnType.Time :
                        // Only the time part is kept, based on DateTime.MinValue, so the cell
                        // holds a time without a meaningful date.
                        _aobjData[intColumn] = DateTime.MinValue.Add(((DateTime) objValue).TimeOfDay);
                        break;
                    case Column.ColumnType.Number :
                        _aobjData[intColumn] = Convert.ToDecimal(objValue);
                        break;
                    case Column.ColumnType.Text :
						// Multi-lines not working, try switching row chars.
						_aobjData[intColumn] = Format_MultiLine((string) objValue);
						break;
				}
		}

		/// <summary>
		/// Prepare for error output, report formatting.
		/// </summary>
		public override void CellError(int intRow, int intColumn, Column colSource, Exception expError)
		{
        }

		/// <summary>
		/// Issued after last cell in row, send report row to driver.
		/// </summary>
		public override void RowClose(int intRow)
		{
            object o;

			// The counter starts at the title row, so the first data row is written just below the
			// titles.
			_nExcelRow++;
			using (Range rngRow = _rngReport[_nExcelRow, 1])
			using (Range rngTarget = rngRow.Resize(1, Source.Columns.Count))
			{
				// Writing the whole row in one call is fast, but one bad value makes the whole
				// write fail.
				try
				{
					//Populate the Excel row.
					rngTarget.Value = _aobjData;
				}
				catch (Exception)
				{
					//Locate the bad 'cell'.
					for (int i = 0; i < Source.Columns.Count; i++)
					{
                        // On failure every cell is turned into text, because which cell failed is
                        // not known; text is then written as plain strings.
                        o = _aobjData[i];
                        if (o is string)
                            _aobjData[i] = "#Error(?) in:'" + ((string) o) + "'";
                        else
                        {
                            Column col = Source.Columns[i];
                            _aobjData[i] = "#Error(?) in:'" + col.FormatValue(o) + "'";
                        }
					}

                    //Try to populate the Excel row.
                    try
                    {
                        rngTarget.Value = _aobjData;
                    }
                    catch (Exception expError)
                    {
                        // If even the text version fails, the message is written into every cell
                        // of the row so the row is still marked.
                        rngTarget.Value = "#Error: '" + expError.Message + "'";
                    }
				}
			}
		}
		#endregion

		#region Processing
		/// <summary>
		/// Switch to the culture used for excel output.
		/// </summary>
		public override void Initialise()
		{
			//Save old culture settings.
			_ciCurrent = Thread.CurrentThread.CurrentCulture;

			//Set new culture settings, this will stop errors appearing in '*.XLS' that
			//are caused by Excel's lack for localisation.
			//Excel uses '.' for decimal separation and '/' to split DD/MM/YY
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		}

		/// <summary>
		/// Process the data with the new object.
		/// </summary>
		public override void Process(IMonitor monProgress)
		{
			monProgress.UpdateProgress("Exporting to Excel");
			// Excel is hidden and screen updating paused while rows are written, which avoids
			// redrawing on every row; both are restored before the application object is released.
			_excelApp = Instance.Create();
			
			//Turn off screen updates.
			_excelApp.Visible = false;
			_excelApp.ScreenUpdating = false;

            base.Process(monProgress);

			//Turn on screen updates.
			_excelApp.ScreenUpdating = true;
			_excelApp.Visible = true;

            _excelApp.Dispose();
			_excelApp = null;
			// Forces collection so released COM wrappers are freed promptly and Excel is not kept
			// alive by lingering references.
			GC.Collect();
			monProgress.UpdateProgress("Export to Excel complete");
		}

		/// <summary>
		/// Restore the culture settings after the export.
		/// </summary>
		public override void Finalise(bool bSucessful)
		{
			//Restore old culture settings.
			Thread.CurrentThread.CurrentCulture = _ciCurrent;
		}
		#endregion

		#region Output methods
		/// <summary>
		/// Add columns and rows that hold the report data.
		/// </summary>
        /// <param name="wsReportSheet">Target new excel sheet.</param>
		private void Report_Prepare(Worksheet wsReportSheet, int nTitleRow)
		{
			//Tidy all cells to a good formatting base.
			using (Range rngAll = wsReportSheet.Cells)
			{
				// Sets a common base for the whole sheet; per-column settings applied later
				// override these.
				rngAll.Font.Name = _strBodyFontName;
				rngAll.Font.Size = 10;
				rngAll.HorizontalAlignment = XlHAlign.xlLeft;
				rngAll.VerticalAlignment = XlVAlign.xlTop;
				rngAll.WrapText = false;
				rngAll.Orientation = 0;
				rngAll.AddIndent = false;
				rngAll.IndentLevel = 0;
				rngAll.ShrinkToFit = false;
				rngAll.MergeCells = false;

				//Activate the first sheet so that it stays on top.
				wsReportSheet.Activate();

				//Freeze the headers in place for the first sheets.
                wsReportSheet.Rows[nTitleRow + 1].Select();
				_excelApp.ActiveWindow.FreezePanes = true;
			}
		}

		/// <summary>
		/// Close off the output area, column format and print setup.
		/// </summary>
		/// <param name="wsReportSheet">The sheet holding the data.</param>
		/// <param name="nTitleRow">Title row.</param>
		/// <param name="nRows">Last print row.</param>
		/// <param name="nColumns">Last print column.</param>
		private void Report_Tidy(Worksheet wsReportSheet, int nTitleRow, int nRows, int nColumns)
		{
			Range rngTitleRow = null;
			Range rngOutputArea = null;

			//Set column widths and row heights.
			using (Range rngAll = wsReportSheet.Cells)
			{
				// Widening every column first lets AutoFit size to the full content rather than to
				// a narrow starting width; row heights are shrunk and refit the same way.
				rngAll.ColumnWidth = 100;
				rngAll.EntireColumn.AutoFit();

				rngAll.RowHeight = 1;
				rngAll.EntireRow.AutoFit();
			}

			try
			{
				rngTitleRow = wsReportSheet.Rows[nTitleRow];

				//Get the report area.
				rngOutputArea = GetBlock(wsReportSheet, nTitleRow + 1, 1, nColumns, nRows - 1);

				using (PageSetup psSettings = wsReportSheet.PageSetup)
				{
					//What to print.
					psSettings.PrintTitleRows = rngTitleRow.Address;
					psSettings.PrintTitleColumns = string.Empty;
					psSettings.PrintArea = rngOutputArea.Address;

					//Setup the headers, page numbers and report name.
					psSettings.LeftHeader = "&\"" + _strHeaderFontName + "\"Page &P of &N";

                    if (ReportSource != null)
					    psSettings.CenterHeader = "&\"" + _strHeaderFontName + ",Bold\"&16" + ReportSource.Name;
                    else
                        psSettings.CenterHeader = "&\"" + _strHeaderFontName + ",Bold\"&16Report";

					psSettings.RightHeader = "&\"" + _strHeaderFontName + "\"&D";
					psSettings.LeftFooter = string.Empty;
					psSettings.CenterFooter = string.Empty;
					psSettings.RightFooter = string.Empty;

					//Turn off headings.
					psSettings.PrintHeadings = false;

					//Margins / header / footer size.
					psSettings.LeftMargin = _excelApp.CentimetersToPoints(2);
					psSettings.RightMargin = _excelApp.CentimetersToPoints(2);
					psSettings.TopMargin = _excelApp.CentimetersToPoints(2.5);
					psSettings.BottomMargin = _excelApp.CentimetersToPoints(2);
					psSettings.HeaderMargin = _excelApp.CentimetersToPoints(1.3);
					psSettings.FooterMargin = _excelApp.CentimetersToPoints(1.3);

					//Extra options.
					psSettings.PrintGridlines = true;
					psSettings.PrintComments = XlPrintLocation.xlPrintNoComments;
					psSettings.CenterHorizontally = true;
					psSettings.CenterVertically = false;
					
					//Page details.
					psSettings.Orientation = XlPageOrientation.xlLandscape;
					psSettings.Draft = false;
					// Excel's automatic constant, letting numbering start normally.
					psSettings.FirstPageNumber = -4105;
					psSettings.Order = XlOrder.xlOverThenDown;
					// Zoom must be off for FitToPagesWide and FitToPagesTall to apply; the result
					// is one page wide and up to 100 pages tall.
					psSettings.Zoom = false;
					psSettings.FitToPagesWide = 1;
					psSettings.FitToPagesTall = 100;
				}
			}
			catch (Exception expError)
			{
				// Print setup failures are logged only, so the exported data remains even if page
				// settings could not be applied.
				Logging.WriteError("Sheet tidy", "Excel", expError);
			}
		}

        /// <summary>
        /// Add and format a new column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nRow">Where to i in the [nRow, nColumn] table.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_StringColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    // "@" is Excel's text format, keeping values such as leading zeros from being
                    // turned into numbers.
                    rngColumn.NumberFormat = "@";
                }
                catch (Exception expError)
                {
                    Logging.WriteError("Applying string format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_TextColumn(Worksheet wsTargetSheet,
                                        Column rcDetails,
                                        int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    rngColumn.NumberFormat = "@";
                    rngColumn.VerticalAlignment = XlVAlign.xlTop;
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying text format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new date column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_DateColumn(Worksheet wsTargetSheet,
										Column rcDetails,
										int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    // The .NET pattern is rewritten into the format letters used by this Excel's
                    // locale, which the local number format takes.
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(
											wsTargetSheet.Application,
											Date_CheckFormatString(rcDetails));
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying date format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new time column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_TimeColumn(Worksheet wsTargetSheet,
										Column rcDetails,
										int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(
											wsTargetSheet.Application,
											Time_CheckFormatString(rcDetails));
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying time format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new date/time column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_DateTimeColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(
											wsTargetSheet.Application,
											DateTime_CheckFormatString(rcDetails));
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying date/time format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new currency column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_CurrencyColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    // Excel accounting format with the user's currency symbol from the saved
                    // culture, since the thread culture is en-US during export; sections are
                    // positive; negative; zero shown as a dash; text.
                    rngColumn.NumberFormat = "_-[$<sym>] * #,##0.00_-;-[$<sym>] * #,##0.00_-;_-[$<sym>] * \"-\"??_-;_-@_-".Replace("<sym>", _ciCurrent.NumberFormat.CurrencySymbol);
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying currency format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new percent column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_PercentColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    // Excel shows the stored value times 100, so 0.25 displays as 25%.
                    rngColumn.NumberFormat = "0%";
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying percent format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new number column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_NumberColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    rngColumn.NumberFormat = "0";
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying number format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
        /// Add and format a new float column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="rcDetails">The column to add.</param>
        /// <param name="nColumn">Where to i in the [nRow, nColumn] table.</param>
        private void Prepare_FloatColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow, int nColumn)
        {
            using (Range rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormating(rngColumn, rcDetails);

                try
                {
                    rngColumn.NumberFormat = "0.00";
                }
                catch (Exception expError)
                {
					Logging.WriteError("Applying float format", "Excel", expError);
                }
            }

            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary>
		/// Apply all required formating to a column.
        /// </summary>
        /// <param name="rngColumn">Column to format</param>
        /// <param name="rcDetails">The column to add.</param>
		/// <remarks>Expects to be passed a column as the target range.</remarks>
        private void Column_ApplyFormating(Range rngColumn, Column rcDetails)
        {
            rngColumn.HorizontalAlignment = GetExcelAlignment(rcDetails);
            rngColumn.WrapText = rcDetails.AllowWrap;

            if (! rcDetails.AutoWidth)
                rngColumn.ColumnWidth = rcDetails.Width / 6;
        }

        /// <summary>
		/// Apply all required title formating to the header row on a sheet.
        /// </summary>
        /// <param name="wsTargetSheet">Sheet the column belongs to.</param>
        /// <param name="rcDetails">Column to format</param>
        private void Column_ApplyTitle(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
			using (Range rngHeader = wsTargetSheet.Cells[nRow, nColumn])
			{
				rngHeader.Value = rcDetails.Name;
				// Titles wrap so long names stay within the column width rather than widening it.
				rngHeader.WrapText = true;
				rngHeader.Font.Bold = true;
			}
        }
        #endregion

        #region Misc methods
        /// <summary>
        /// Get a ranga in the current column.
        /// </summary>
        /// <param name="wsTargetSheet">The sheet to operate on.</param>
        /// <param name="nTop">Top row.</param>
        /// <param name="nLeft">Left column.</param>
        /// <param name="nWidth">Number of columns to cover.</param>
        /// <param name="nHeight">Number of rows to cover.</param>
        /// <returns>Requested block or null if not possible.</returns>
        private Range GetBlock(Worksheet  wsTargetSheet, int nTop, int nLeft, int nWidth, int nHeight)
        {
            Range rngOut = null;

            using (Range rngSource = wsTargetSheet.Cells)
            using (Range rngTopLeft = rngSource[nTop, nLeft])
            {
                try
                {
                    // Resize takes rows then columns; a failed resize returns null, which makes
                    // the print setup fail and be logged by the caller.
                    rngOut = rngTopLeft.Resize(nHeight, nWidth);
                }
                catch (Exception)
                { }
            }

            return rngOut;
        }

        /// <summary>
        /// Get the Excel alignment of the specified cell.
        /// </summary>
        /// <param name="rcDetails"></param>
        /// <returns>Column aligment tags.</returns>
        private XlHAlign GetExcelAlignment(Column rcDetails)
        {
            switch (rcDetails.Alignment)
            {
                case Column.HAlignment.Right :
                    return XlHAlign.xlRight;
                case Column.HAlignment.Center :
                    return XlHAlign.xlCenter;
                default :
                    return XlHAlign.xlLeft;
            }
        }

		/// <summary>
		/// Convert date/time format chars to Excel format.
		/// </summary>
		/// <param name="appDest">Excel object to use.</param>
		/// <param name="strSource">Source format to translate.</param>
		/// <returns>Excel date/time format.</returns>
		private string DateTime_TranslateFormatChars(Application appDest, string strSource)
		{
			StringBuilder sbTarget = new StringBuilder(strSource);

			// Replacements run in order over the growing string, so a code returned for one letter
			// that contains a later letter would be replaced again.
			sbTarget.Replace("H", appDest.International[XlApplicationInternational.xlHourCode]);
			sbTarget.Replace("m", appDest.International[XlApplicationInternational.xlMinuteCode]);
			sbTarget.Replace("s", appDest.International[XlApplicationInternational.xlSecondCode]);
			sbTarget.Replace("y", appDest.International[XlApplicationInternational.xlYearCode]);
			sbTarget.Replace("M", appDest.International[XlApplicationInternational.xlMonthCode]);
			sbTarget.Replace("d", appDest.International[XlApplicationInternational.xlDayCode]);

			return sbTarget.ToString();
		}

		/// <summary>
		/// Check 'Date' data to see if it has a valid date/time format.
		/// </summary>
		/// <param name="colSource">Column definition.</param>
		/// <returns>Valid date string.</returns>
		private string Date_CheckFormatString(Column colSource)
		{
			string strDateFormat = colSource.Format;

			// A format without any date letters falls back to the user's short date pattern from
			// the saved culture.
			if (strDateFormat.IndexOfAny(new char[] { 'y', 'M', 'd'}) == -1)
				strDateFormat = _ciCurrent.DateTimeFormat.ShortDatePattern;
			
			return strDateFormat;
		}

		/// <summary>
		/// Check 'Time' data to see if it has a valid date/time format.
		/// </summary>
		/// <param name="colSource">Column definition.</param>
		/// <returns>Valid time string.</returns>
		private string Time_CheckFormatString(Column colSource)
		{
			string strTimeFormat = colSource.Format;

			if (strTimeFormat.IndexOfAny(new char[] { 'H', 'm', 's'}) == -1)
				strTimeFormat = _ciCurrent.DateTimeFormat.ShortTimePattern;

			return strTimeFormat;
		}

		/// <summary>
		/// Check 'Date/Time' data to see if it has a valid date/time format.
		/// </summary>
		/// <param name="colSource">Column definition.</param>
		/// <returns>Valid date/time format.</returns>
		private string DateTime_CheckFormatString(Column colSource)
		{
			string strDateTimeFormat = colSource.Format;

			// Any date or time letter counts as a usable format; otherwise short date and short
			// time are joined with a space.
			if (strDateTimeFormat.IndexOfAny(new char[] { 'H', 'm', 's', 'y', 'M', 'd'}) == -1)
				strDateTimeFormat = _ciCurrent.DateTimeFormat.ShortDatePattern + " " +
										_ciCurrent.DateTimeFormat.ShortTimePattern;

			return strDateTimeFormat;
		}

        /// <summary>
        /// Validates the a DateTime can be passed to Excel.
        /// </summary>
        /// <param name="dtTest">Date time to check.</param>
        /// <returns>True if valid date/time.</returns>
        private bool IsValid_Date(DateTime dtTest)
        {
            // Excel's date range starts in 1900 and ends with year 9999.
            return (dtTest.Year >= 1900 && dtTest.Year <= 9999);
        }

        /// <summary>
        /// Replace the multiple return format in strings.
        /// </summary>
        /// <param name="strValue">String to check.</param>
        /// <returns>Returns a string with possible changes.</returns>
        private string Format_MultiLine(string strValue)
        {
            // Excel breaks lines inside a cell on "\n" alone, so other line break forms are
            // changed to it.
            return LineBreak.Replace(strValue, "\n");
        }
		#endregion
	}
}
