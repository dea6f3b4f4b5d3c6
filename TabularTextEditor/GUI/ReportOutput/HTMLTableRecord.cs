/*
 * Renders one row of a cell source as an HTML table, with a label and value row for each column,
 * optionally wrapped in full page markup. One StringBuilder is reused across calls and emptied
 * after each record, so a single instance must not format two records at once. Values are
 * HTML-encoded, and text columns also pass through the multi-line helper. A failure reading or
 * formatting a cell writes an error marker into that cell instead of aborting the table.
 */
using System;
using System.Text;
using System.Web;

using GalroRo.Interior.Text.Common;

using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
  public class HTMLTableRecord
  {
    #region Variables
    private string m_strHeaderFontName = "Arial";
    private string m_strBodyFontName   = "Arial";

    private StringBuilder m_twOut = null;
    private bool m_bFullPage      = false;
    #endregion

    #region Constructor
    public HTMLTableRecord(bool bFullPage)
    {
      this.m_twOut      = new StringBuilder();
      this.m_bFullPage  = bFullPage;
    }
    #endregion

    #region Properties
    public string HeaderFontName
    {
      get { return this.m_strHeaderFontName; }
      set { this.m_strHeaderFontName = value; }
    }

    public string BodyFontName
    {
      get { return this.m_strBodyFontName; }
      set { this.m_strBodyFontName = value; }
    }

    public bool FullPage
    {
      get { return this.m_bFullPage; }
      set { this.m_bFullPage = value; }
    }
    #endregion

    #region Implementation
    public string FormatRecord(ICellSource dsSource, int nRecordNumber)
    {
      string strReturn   = string.Empty;

      if(this.m_bFullPage)
      {
        this.m_twOut.Append(HTMLElements.GetPageOpen());
      }

      this.m_twOut.Append(HTMLElements.GetPageStlye(this.m_strBodyFontName));
      this.m_twOut.AppendLine("<TABLE WIDTH=\"100%\">");

      // Clamps the record number: -3 becomes 0, and with 10 rows 15 becomes 9. With zero rows the
      // upper bound is -1, so -1 is passed on.
      nRecordNumber = Math.Max(nRecordNumber,0);
      nRecordNumber = Math.Min(nRecordNumber,dsSource.Rows.Count - 1);

      Column colSource;
      string strValue;
      object objValue;

      for(int i = 0; i < dsSource.Columns.Count; i ++)
      {
        colSource = dsSource.Columns[i];
        this.m_twOut.AppendLine("<TR>");

        this.m_twOut.Append("<TD class=\"Label\">");
        this.m_twOut.Append(HttpUtility.HtmlEncode(colSource.Name));
        this.m_twOut.AppendLine("</TD>");

        this.m_twOut.Append("<TD WIDTH=\"100%\">");
        try
        {
          objValue = dsSource.GetValue(nRecordNumber,colSource);

          if(objValue == null)
          {
            strValue = colSource.NullText;
          }
          else
          {
            switch(colSource.OutputType)
            {
              case Column.ColumnType.Text:
                // The cast assumes text columns hold strings; any other type throws and is caught
                // below.
                strValue = HTMLElements.Format_MultiLine(HttpUtility.HtmlEncode((string)objValue));
                break;
              default:
                strValue = HttpUtility.HtmlEncode(colSource.FormatValue(objValue));
                break;
            }
          }
        }
        catch(Exception expError)
        {
          // The marker replaces only this cell's value, and the loop carries on with the next
          // column.
          strValue = "#Error: [" + expError.Message + "]#";
        }

        this.m_twOut.Append(strValue);
        this.m_twOut.AppendLine("</TD>");

        this.m_twOut.AppendLine("</TR>");
      }

      this.m_twOut.AppendLine("</TABLE>");

      if(this.m_bFullPage)
      {
        this.m_twOut.Append(HTMLElements.GetPageClose());
      }

      strReturn = this.m_twOut.ToString();
      // Setting Length to zero empties the builder for the next call.
      this.m_twOut.Length = 0;

      return strReturn;
    }

    #endregion
  }
}
