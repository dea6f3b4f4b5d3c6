/*
 * Drives a table export as a fixed sequence of abstract callbacks: output open, a header pass over
 * every column, then for each row a row-open, one cell call per column and a row-close, and
 * finally output close. Subclasses supply the writing, and ProcessInline runs the whole export
 * synchronously with Initialise before it and Finalise after it.
 */
using System;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
    public abstract class ExportData : DataOperation
    {
        private ICellSource _dsSource = null;
        /// <summary>
        /// Stays -1 until the row loop starts, so LineNumber reads -1 while the header callbacks
        /// run and otherwise holds the zero-based row being written.
        /// </summary>
        private int _intLineNumber = -1;

        protected ExportData(ICellSource dsSource) { _dsSource = dsSource; }

        protected ICellSource Source { get { return (_dsSource); } }
        protected IReportSource ReportSource { get { return (_dsSource as IReportSource); } }
        protected int LineNumber { get { return (_intLineNumber); } }

        /// <summary>
        /// Finalise gets true only if Initialise and Process both complete; any exception instead
        /// triggers Finalise(false) and is then rethrown unchanged.
        /// </summary>
        public void ProcessInline() { try { Initialise(); Process(null); Finalise(true); } catch (Exception) { Finalise(false); throw; } }

        public abstract void OutputOpen();
        public abstract void OutputClose();

        public abstract void ColumnsOpen();
        public abstract void ColumnOutput(int intColumn, ReportSource.Column colSource);
        public abstract void ColumnsClose();

        public abstract void RowOpen(int intRow);
        public abstract void CellOutput(int intRow, int intColumn, ReportSource.Column colSource, object objValue);
        public abstract void CellError(int intRow, int intColumn, ReportSource.Column colSource, Exception expError);
        public abstract void RowClose(int intRow);

        public override void Process(IMonitor monProgress)
        {
            _intLineNumber = -1;

            OutputOpen();
            ColumnsOpen();

            for (int intColumn = 0; intColumn < Source.Columns.Count; intColumn++) { ColumnOutput(intColumn, Source.Columns[intColumn]); }
            ColumnsClose();

            for (_intLineNumber = 0; _intLineNumber < Source.Rows.Count; _intLineNumber++)
            {
                if (monProgress != null)
                {
                    monProgress.UpdateProgress("Writing row " + (_intLineNumber + 1), _intLineNumber, Source.Rows.Count);
                    // A monitor that stops executing ends the export early, but OutputClose still
                    // runs afterwards, so partial output is closed normally.
                    if (monProgress.IsExecuting() == false) { break; }
                }

                RowOpen(_intLineNumber);

                for (int intColumn = 0; intColumn < Source.Columns.Count; intColumn++)
                {
                    // A failure while reading the cell or writing it goes to CellError for that
                    // cell, so one bad value does not stop the row or the export.
                    try { CellOutput(_intLineNumber, intColumn, Source.Columns[intColumn], Source[_intLineNumber, intColumn]); }
                    catch (Exception expError)
                    { CellError(_intLineNumber, intColumn, Source.Columns[intColumn], expError); }
                }

                RowClose(_intLineNumber);
            }

            OutputClose();
        }
    }
}
