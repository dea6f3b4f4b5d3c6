/*
 * Builds an HTML report page as string fragments that the caller concatenates: the page opening, a
 * style block, the page closing, plus helpers for cell class attributes and multi-line values.
 * GetPageOpen already emits the closing HEAD tag and the opening BODY tag. A STYLE block appended
 * after it therefore lands inside BODY. The class names that Format_Allignment returns match the
 * rules that GetPageStlye writes.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Web;

using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
  public static class HTMLElements
  {
    public static string GetPageOpen()
    {
      StringBuilder     sbRet  = new StringBuilder();
      // The running process's name becomes the Generator meta value.
      Process           prCur   = Process.GetCurrentProcess();

      sbRet.AppendLine("<HTML>");
      sbRet.AppendLine("<HEAD>");
      sbRet.AppendLine("<TITLE></TITLE>");
      sbRet.Append("<META NAME=\"Generator\" CONTENT=\"");
      sbRet.Append(prCur.ProcessName);
      sbRet.AppendLine("\">");
      sbRet.Append("<META NAME=\"Author\" CONTENT=\"");
      // The Author meta value is the Windows account name of the user running the program.
      sbRet.Append(Environment.UserName);
      sbRet.AppendLine("\">");
      sbRet.AppendLine("</HEAD>");
      sbRet.AppendLine("<BODY>");

      return sbRet.ToString();

    }
    public static string GetPageStlye(string strBodyFontName)
    {
      StringBuilder     sbRet = new StringBuilder();

      sbRet.AppendLine("<STYLE>");

      sbRet.AppendLine("body, th, td, a ");
      sbRet.AppendLine("{ ");
      sbRet.AppendLine("        font-size: 9pt; ");
      // The font name is quoted so that names containing spaces, such as Times New Roman, stay one
      // family.
      sbRet.AppendLine("        font-family: \"" + strBodyFontName + "\"; ");
      sbRet.AppendLine("} ");

      sbRet.AppendLine("table ");
      sbRet.AppendLine("{ ");
      sbRet.AppendLine("        margin: 1px; ");
      sbRet.AppendLine("        border: gray 1px solid; ");
      sbRet.AppendLine("        border-spacing: 1px; ");
      sbRet.AppendLine("        border-collapse: collapse; ");
      sbRet.AppendLine("        background-color: white; ");
      sbRet.AppendLine("} ");

      sbRet.AppendLine("table th ");
      sbRet.AppendLine("{ ");
      sbRet.AppendLine("        border: gray 1px solid; ");
      sbRet.AppendLine("        font-weight: bold; ");
      sbRet.AppendLine("        background-color: #EEDDEE; ");
      sbRet.AppendLine("        padding: 1px; ");
      sbRet.AppendLine("        vertical-align: top; ");
      sbRet.AppendLine("} ");

      sbRet.AppendLine("table td ");
      sbRet.AppendLine("{ ");
      sbRet.AppendLine("        border: gray 1px solid; ");
      sbRet.AppendLine("        padding: 1px; ");
      sbRet.AppendLine("        vertical-align: top; ");
      sbRet.AppendLine("} ");

      // Background colours for the RO and RE classes; th and .Label share the #EEDDEE shading.
      sbRet.AppendLine(".RO { background-color: #FFEEFF; } ");
      sbRet.AppendLine(".RE { background-color: white; } ");

      sbRet.AppendLine(".Label");
      sbRet.AppendLine("{ ");
      sbRet.AppendLine("        font-weight: bold; ");
      sbRet.AppendLine("        background-color: #EEDDEE; ");
      sbRet.AppendLine("        white-space: nowrap; ");
      sbRet.AppendLine("} ");

      // Classes ending in W allow text to wrap; the three without W add white-space: nowrap.
      sbRet.AppendLine(".DLW { text-align: left; } ");
      sbRet.AppendLine(".DCW { text-align: center; } ");
      sbRet.AppendLine(".DRW { text-align: right; } ");
      sbRet.AppendLine(".DL { text-align: left; white-space: nowrap; } ");
      sbRet.AppendLine(".DC { text-align: center; white-space: nowrap; } ");
      sbRet.AppendLine(".DR { text-align: right; white-space: nowrap; } ");

      sbRet.AppendLine("</STYLE>");

      return sbRet.ToString();

    }
    public static string GetPageClose()
    {
      StringBuilder     sbRet = new StringBuilder();

      sbRet.AppendLine("</BODY>");
      sbRet.AppendLine("</HTML>");

      return sbRet.ToString();

    }

    /// <summary>
    /// Returns the whole attribute text, ready to place inside a td tag. For example, Right with
    /// bWrap false gives class="DR", which is right-aligned and not wrapped. An alignment not
    /// listed yields an empty string, so the cell falls back to the plain td style.
    /// </summary>
    public static string Format_Allignment(Column.HAlignment caAlignment, Boolean bWrap)
    {
      if (bWrap)
      {
        switch (caAlignment)
        {
          case Column.HAlignment.Left:    return "class=\"DLW\"";
          case Column.HAlignment.Center:  return "class=\"DCW\"";
          case Column.HAlignment.Right:   return "class=\"DRW\"";
        }
      }
      else
      {
        switch (caAlignment)
        {
          case Column.HAlignment.Left:    return "class=\"DL\"";
          case Column.HAlignment.Center:  return "class=\"DC\"";
          case Column.HAlignment.Right:   return "class=\"DR\"";
        }
      }
      return String.Empty;
    }
    public static string Format_MultiLine(String strValue)
    {
      // Each match of LineBreak becomes a BR tag, so multi-line cell text keeps its breaks in the
      // HTML.
      return Interior.Text.Common.Format.LineBreak.Replace(strValue, "<BR>");
    }

  }
}
