/*
 * Exports a cell source as delimited text by overriding the export callbacks: a line of column
 * names, then one line per row of cells. Each field is wrapped in the field open and close tokens,
 * and fields are separated by the field separator. Process first fills in default tokens and works
 * out a doubled-quote escape, then lets the base export drive the callbacks. Cell text comes from
 * the column's display or edit formatting. Booleans print as Yes or No, and line breaks in text
 * are replaced by a bar unless RemoveCR is turned off.
 */
using System;
using System.IO;

using GalroRo.Interior.Text.Common;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Threading.Managment;

using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
  public class Text : Reporting.DataOperation.ExportData
  {
    #region Variables
    private TextWriter _twOut = null;
    private TokenArray _taSeperators = null;

    /// <summary>
    /// Stays empty unless the open and close tokens are equal and non-empty, in which case it holds
    /// the close token doubled.
    /// </summary>
    private string _strFieldEscape = string.Empty;
    private bool _bRemoveCR = true;
    private bool _bDisplayDataFormat = true;
    #endregion

    #region Constructor
    public Text(ICellSource dsSource,TextWriter twOut, TokenArray taSeperators) : base(dsSource)
    {
      this._twOut = twOut;
      this._taSeperators = taSeperators;
    }
    #endregion

    #region Properties
    public bool RemoveCR
    {
      get { return this._bRemoveCR; }
      set { this._bRemoveCR = value; }
    }

    public bool DisplayDataFormat
    {
      get { return this._bDisplayDataFormat; }
      set { this._bDisplayDataFormat = value; }
    }
    #endregion

    #region Implementation
    public override void OutputOpen(){}

    public override void OutputClose(){}

    public override void ColumnsOpen(){}

    public override void ColumnOutput(int intColumn, Column colSource)
    {
      // The separator goes before every column but the first, so no line ends with a separator.
      if(intColumn > 0){this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldSeparator]);}
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldOpen]);
      this._twOut.Write(colSource.Name);
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldClose]);
    }

    public override void ColumnsClose(){}

    public override void RowOpen(int intRow)
    {
      // Writing the record terminator when a row opens ends the line written before it, and since
      // RowClose writes nothing, no terminator follows the last row.
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.RecordClose]);
    }

    public override void CellOutput(int intRow, int intColumn, Column colSource, object objValue)
    {
      if(intColumn > 0){this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldSeparator]);}
      string strValue;

      if(objValue == null)
      {
        // With DisplayDataFormat off, nulls become empty fields instead of the column's null text.
        strValue = this._bDisplayDataFormat?colSource.NullText:string.Empty;
      }
      else
      {
        switch(colSource.OutputType)
        {
          case Column.ColumnType.Boolean  :
            // Booleans ignore DisplayDataFormat and always print as Yes or No.
            strValue = this.Format_Bool((bool)objValue);
            break;
          case Column.ColumnType.Text:
            strValue = this.Format_MultiLine((string)objValue);
            break;
          default:
            strValue = this._bDisplayDataFormat?colSource.FormatValue(objValue):colSource.FormatValueForEdit(objValue);
            break;
        }
      }

      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldOpen]);
      // Only the value is escaped; the open and close tokens around it are written as they are.
      this._twOut.Write(Output_Escape(strValue));
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldClose]);
    }

    /// <summary>
    /// Like CellOutput, this writes a cell separator first for any column other than 0, so the
    /// error stays in its own field.
    /// </summary>
    public override void CellError	(int intRow,int intColumn,Column colSource,Exception expError)
    {
      if(intColumn > 0){this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldSeparator]);}
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldOpen]);
      this._twOut.Write(Output_Escape("#Error: [" + expError.Message + "]#"));
      this._twOut.Write(this._taSeperators[TokenArray.TokenID.FieldClose]);
    }

    public override void RowClose(int intRow)
    {

    }

    public override void Initialise(){}

    public override void Process(IMonitor monProgress)
    {
      // Defaults must be in place before base.Process starts calling the output callbacks, since
      // every callback reads the tokens and the escape string.
      this.Output_Initialise();
      base.Process(monProgress);
    }

    public override void Finalise(bool bSucessful){}
    #endregion

    #region Private
    private void Output_Initialise()
    {
      // An empty field separator becomes a tab, and an empty record terminator becomes CRLF.
      if(this._taSeperators[TokenArray.TokenID.FieldSeparator].Length == 0){this._taSeperators[TokenArray.TokenID.FieldSeparator] = "\t";}
      if(this._taSeperators[TokenArray.TokenID.RecordClose].Length == 0){this._taSeperators[TokenArray.TokenID.RecordClose] = "\r\n";}

      // A lone open or close token is copied to the other side, so giving a quote as either one
      // quotes both ends of each field.
      if(this._taSeperators[TokenArray.TokenID.FieldOpen].Length > 0 && this._taSeperators[TokenArray.TokenID.FieldClose].Length == 0){this._taSeperators[TokenArray.TokenID.FieldClose] = this._taSeperators[TokenArray.TokenID.FieldOpen];}
      if(this._taSeperators[TokenArray.TokenID.FieldOpen].Length == 0 && this._taSeperators[TokenArray.TokenID.FieldClose].Length > 0){this._taSeperators[TokenArray.TokenID.FieldOpen] = this._taSeperators[TokenArray.TokenID.FieldClose];}

      // Example: with both tokens a double quote, the escape is two double quotes, so the value He
      // said "hi" is written as "He said ""hi""". When the tokens differ, nothing is escaped.
      if(this._taSeperators[TokenArray.TokenID.FieldOpen].Length > 0 && this._taSeperators[TokenArray.TokenID.FieldOpen] ==  this._taSeperators[TokenArray.TokenID.FieldClose]){this._strFieldEscape = this._taSeperators[TokenArray.TokenID.FieldClose] + this._taSeperators[TokenArray.TokenID.FieldClose];}
    }

    private string Output_Escape(string strSource)
    {
      if(this._strFieldEscape.Length > 0)
      {
        return strSource.Replace(this._taSeperators[TokenArray.TokenID.FieldClose],this._strFieldEscape);
      }
      else
        return strSource;
    }

    private string Format_Bool(bool bValue)
    {
      return this.Format_Bool(bValue,"Yes","No");
    }

    private string Format_Bool(bool bValue,string strCaseYes,string strCaseNo)
    {
      return bValue?strCaseYes:strCaseNo;
    }

    private string Format_MultiLine(string strValue)
    {
      if(this._bRemoveCR)
        return Interior.Text.Common.Format.LineBreak.Replace(strValue,"|");
      else
        return strValue;
    }
    #endregion
  }
}
