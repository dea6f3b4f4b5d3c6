/*
 * Chooses which cell editor class handles a column's values, and recognises the WinForms controls
 * that count as edit controls. The column overload forces the text editor when the column asks for
 * it, and otherwise defers to the type overload. The type overload also falls back to the text
 * editor when the value to edit is not an instance of the column's system type.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public static class Editor
  {
    public static Type GetEditorType(Column colEdit,object objEdit)
    {
      if(colEdit.UseTextEditor)
      {
        return typeof(EditorText);
      }

      return GetEditorType(colEdit.OutputType,objEdit);
    }

    public static Type GetEditorType(Column.ColumnType ctEdit,object objEdit)
    {
      if(objEdit != null)
      {
        // Example: a string value in a Number column fails this test and gets EditorText instead
        // of EditorNumber.
        if(!Column.ColumnTypeToSystemType(ctEdit).IsInstanceOfType(objEdit))
        {
          return typeof(EditorText);
        }
      }

      switch (ctEdit)
      {
        case Column.ColumnType.Text:
          return typeof(EditorText);
        case Column.ColumnType.Number:
          return typeof(EditorNumber);
        case Column.ColumnType.Decimal:
        case Column.ColumnType.Currency:
        case Column.ColumnType.Percent:
          return typeof(EditorDecimal);
        case Column.ColumnType.Time:
          return typeof(EditorTime);
        case Column.ColumnType.Date:
          return typeof(EditorDate);
        case Column.ColumnType.DateTime:
          return typeof(EditorDateTime);
        case Column.ColumnType.Boolean:
          return typeof(EditorBoolean);
      }
      // Column types not listed above yield null, so callers must cope with having no editor type.
      return null;
    }

    public static bool ControlIsEditControl(Control cntrTest)
    {
      if(cntrTest is TextBox||cntrTest is DateTimePicker||cntrTest is ComboBox)
      {
        return true;
      }
      else
        return false;
    }
  }
}
