/*
 * Writes a table as delimited text using a configurable token set, falling back to CSV tokens.
 * Initialise derives the quoting, escaping and line-break rules from the tokens and picks a
 * numbered temporary file name. Process writes the header and rows into that temporary file
 * through the ExportData callbacks, and Finalise then replaces the target with it, or deletes it
 * on failure. A sidecar '.columns' file is written next to the output when any column differs from
 * a plain text column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Interior.Text.Common;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Threading.Managment;

using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

using Col = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Column;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
    public class ExportFile : ExportData
    {
        private StreamWriter _twOut = null;
        private string _strFileName = null;
        private TokenArray _taSeperators = null;

        private string _strTempFileName = null;
        private string _strFieldEscape = string.Empty;
        /// <summary>
        /// Set when the tokens have neither a field-open nor a field-close token; values then
        /// cannot be quoted, so record-close tokens inside text get replaced.
        /// </summary>
        private bool _bRemoveRecClose = false;
        private string _strCRFormat = string.Empty;
        private string[] _astrSurroundTokens = null;

        public ExportFile(IReportSource dsSource, string strFileName) : base(dsSource) { _strFileName = strFileName; }
        public ExportFile(IReportSource dsSource, string strFileName, TokenArray taSeperators) : base(dsSource)
        { _strFileName = strFileName; _taSeperators = taSeperators; }

        public override void OutputOpen() {  }
        public override void OutputClose() { }

        public override void ColumnsOpen() { }
        public override void ColumnOutput(int intColumn, Col colSource)
        {
            // This writes the header line: column names get the same separating, quoting and
            // escaping as cell values.
            if (intColumn > 0) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldSeparator]); }
            bool bSurround = NeedsFieldSurround(colSource.Name);
            if (bSurround) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldOpen]); }
            _twOut.Write(Output_Escape(colSource.Name));
            if (bSurround) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldClose]); }
        }
        public override void ColumnsClose() { }

        /// <summary>
        /// The record-close token is written before each row rather than after, which ends the
        /// header line and each earlier row; the last row gets no trailing record close, and an
        /// export with no rows leaves the header unterminated.
        /// </summary>
        public override void RowOpen(int intRow) { _twOut.Write(_taSeperators[TokenArray.TokenID.RecordClose]); }
        public override void CellOutput(int intRow, int intColumn, Col colSource, object objValue)
        {
            if (intColumn > 0) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldSeparator]); }

            string strValue;
            if (objValue != null)
            {
                // Text values are cast to string and have their line breaks reformatted; every
                // other type uses the column's edit formatting. A null value becomes an empty
                // string.
                switch (colSource.OutputType)
                {
                    case Col.ColumnType.Text: strValue = Format_MultiLine((string)objValue); break;
                    default: strValue = colSource.FormatValueForEdit(objValue); break;
                }
            }
            else { strValue = string.Empty; }

            bool bSurround = NeedsFieldSurround(strValue);
            if (bSurround) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldOpen]); }
            _twOut.Write(Output_Escape(strValue));
            if (bSurround) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldClose]); }
        }

        public override void CellError(int intRow, int intColumn, Col colSource, Exception expError)
        {
            if (intColumn > 0) { _twOut.Write(_taSeperators[TokenArray.TokenID.FieldSeparator]); }
            _twOut.Write(_taSeperators[TokenArray.TokenID.FieldOpen]);
            // Error cells are always quoted, whatever their content, and carry the exception
            // message. As in CellOutput, a separator comes first for any column but the first.
            _twOut.Write(Output_Escape("#Error: [" + expError.Message + "]#"));
            _twOut.Write(_taSeperators[TokenArray.TokenID.FieldClose]);
        }


        public override void RowClose(int intRow) { }

        public override void Initialise()
        {
            if (TokenArray.Check(_taSeperators) == false) { _taSeperators = TokenArray.CreateCSVArray(); }
            // When one token both opens and closes fields, for example a double quote, a closing
            // token inside a value is escaped by doubling it, so a"b is written as "a""b" once
            // quoted.
            if ((_taSeperators[TokenArray.TokenID.FieldOpen].Length > 0)
                 && (_taSeperators[TokenArray.TokenID.FieldOpen] == _taSeperators[TokenArray.TokenID.FieldClose]))
            { _strFieldEscape = _taSeperators[TokenArray.TokenID.FieldClose] + _taSeperators[TokenArray.TokenID.FieldClose]; }

            if ((_taSeperators[TokenArray.TokenID.FieldOpen].Length == 0) && (_taSeperators[TokenArray.TokenID.FieldClose].Length == 0)) { _bRemoveRecClose = true; }
            // Line breaks inside text values follow the format derived from the record-close
            // token, or the platform newline when none can be derived.
            _strCRFormat = Format.GetCRFormat(_taSeperators[TokenArray.TokenID.RecordClose]);
            if (string.IsNullOrEmpty(_strCRFormat)) { _strCRFormat = Environment.NewLine; }
            CompileSurroundTokens();
            _strTempFileName = MakeTempFileName();
        }

        public override void Process(IMonitor monProgress)
        {
            // The using block closes the writer before Finalise runs, so the completed temporary
            // file can be moved.
            using (_twOut = new StreamWriter(_strTempFileName, false)) { base.Process(monProgress); }
        }

        public override void Finalise(bool bSucessful)
        {
            bool bCleanup = !bSucessful;
            try
            {
                if (bSucessful)
                {
                    // The target is replaced only after the export succeeded, so a failed export
                    // leaves any previous file untouched.
                    if (File.Exists(_strFileName)) { File.Delete(_strFileName); }
                    File.Move(_strTempFileName, _strFileName);

                    string strColumnsFile = _strFileName + ".columns";

                    // A sidecar describing the columns is kept only when some column's structure
                    // differs from a plain text template; otherwise any existing sidecar is
                    // deleted.
                    if (AreAllColumnsStandard(Source.Columns)) { File.Delete(strColumnsFile); }
                    else { Reporting.ReportSource.ColumnCollection.SaveColumns(strColumnsFile, Source.Columns); }

                    bCleanup = false;
                }
            }
            finally
            {
                if (bCleanup)
                {
                    // Clean-up errors are swallowed so they cannot replace the exception that
                    // caused the failure.
                    try { File.Delete(_strTempFileName); }
                    catch (Exception) { }
                }
            }

        }

        private bool AreAllColumnsStandard(IColumnCollection ccCheck)
        {
            // An empty column collection counts as standard.
            Col colTemplate = Col.CreateTemplate("Unchanged", Col.ColumnType.Text);
            for (int intLoop = 0; intLoop < ccCheck.Count; intLoop++)
            {
                if (colTemplate.GetStructureDifference(ccCheck[intLoop]) != Col.Difference.None)
                {
                    return (false);
                }
            }
            return (true);
        }

        private string MakeTempFileName()
        {
            string strTempName;
            int intLoop = 0;

            do
            {
                intLoop += 1;
                // For an output named data.csv this tries data.csv.001, then data.csv.002 and so
                // on, stopping at the first name that does not exist yet.
                strTempName = string.Format("{0}.{1:000}", _strFileName, intLoop);
            }
            while (File.Exists(strTempName) && (intLoop <= 1000));

            return (strTempName);
        }

        /// <summary>
        /// A value is quoted only when it contains a column, record-open, record-close or quote token.
        /// </summary>
        private bool NeedsFieldSurround(string strValue)
        {
            if (_astrSurroundTokens == null) { return (false); }
            for (int intLoop = 0; intLoop < _astrSurroundTokens.Length; intLoop++)
            { if (strValue.Contains(_astrSurroundTokens[intLoop]) == true) { return (true); } }
            return (false);
        }

        private void CompileSurroundTokens()
        {
            if ((_taSeperators[TokenArray.TokenID.FieldOpen].Length == 0) && (_taSeperators[TokenArray.TokenID.FieldClose].Length == 0))
            { _astrSurroundTokens = null; }
            TokenArray.TokenID[] ataCheck = new TokenArray.TokenID[]
                { TokenArray.TokenID.FieldSeparator, TokenArray.TokenID.RecordOpen, TokenArray.TokenID.RecordClose, TokenArray.TokenID.FieldOpen, TokenArray.TokenID.FieldClose };

            int intLoop;
            string strToken;
            List<string> lstTokens = new List<string>();
            for (intLoop = 0; intLoop < ataCheck.Length; intLoop++)
            {
                strToken = _taSeperators[ataCheck[intLoop]];
                // Empty tokens are skipped, since every string contains the empty string and would
                // otherwise always be quoted.
                if (string.IsNullOrEmpty(strToken) == false) { lstTokens.Add(strToken); }
            }
            _astrSurroundTokens = lstTokens.ToArray();
        }

        private string Output_Escape(string strValue)
        {
            // Escaping applies only when Initialise found matching open and close tokens;
            // otherwise values are written as they are.
            if (_strFieldEscape.Length > 0) { return (strValue.Replace(_taSeperators[TokenArray.TokenID.FieldClose], _strFieldEscape)); }
            return (strValue);
        }

        private string Format_MultiLine(string strValue)
        {
            strValue = Format.RepairCRFormat(strValue, _strCRFormat);
            // Without quoting, a record-close token inside text would split the record, so each
            // one is replaced by '#'.
            if (_bRemoveRecClose) { strValue = strValue.Replace(_taSeperators[TokenArray.TokenID.RecordClose], "#"); }
            return (strValue);
        }
    }
}
