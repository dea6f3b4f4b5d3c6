/*
 * Builds SQL SELECT text from an ITable's name and fields, one tab-indented column per line. One
 * overload lists every field; the other keeps only fields whose type orientation matches the
 * argument and returns an empty string when none match.
 */
namespace GalroRo.Interior.Data.SchemaSQL
{
  using System;
  using System.Linq;
  using System.Text;
  using GalroRo.Interior.Data.SchemaModel;

  public static class TableExtensions
  {
    public static string MakeSelectStatment(this ITable tblSource)
    {
      StringBuilder sbdResult = new StringBuilder();
      sbdResult.AppendLine("SELECT");
      for(int intField = 0; intField < tblSource.Fields.Count; intField++)
      {
        if (intField > 0)
        {
          sbdResult.AppendLine(",");
        }
        sbdResult.Append("\t");
        sbdResult.Append(tblSource.Fields[intField].Name);
      }
      sbdResult.AppendLine();
      sbdResult.AppendLine("FROM");
      sbdResult.Append("\t");
      sbdResult.AppendLine(tblSource.Name);
      return sbdResult.ToString();
    }
    public static string MakeSelectStatment(this ITable tblSource, FieldTypeOrientation ftoOrientation)
    {
      StringBuilder sbdResult = new StringBuilder();
      int intField = 0;
      int intFields = 0;
      sbdResult.AppendLine("SELECT");
      while (intField < tblSource.Fields.Count)
      {
        if (tblSource.Fields[intField].FieldType.GetFieldOrientation() == ftoOrientation)
        {
          // intFields counts emitted columns, not loop position, so the comma rule still holds
          // when early fields are skipped.
          if (intFields > 0)
          {
            sbdResult.AppendLine(",");
          }
          sbdResult.Append("\t");
          sbdResult.Append(tblSource.Fields[intField].Name);
          intFields++;
        }
        intField++;
      }
      sbdResult.AppendLine();
      sbdResult.AppendLine("FROM");
      sbdResult.Append("\t");
      sbdResult.AppendLine(tblSource.Name);
      // Without matches the text would have no columns between SELECT and FROM, so callers get an
      // empty string instead.
      if (intFields == 0)
      {
        return string.Empty;
      }
      else
        return sbdResult.ToString();
    }
  }
}
