/*
 * Narrows the date-time editor to short date display and exchanges values as yyyy-MM-dd text,
 * using the Checked state to stand for an empty cell.
 */
using System;
using System.Windows.Forms;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public class EditorDate : EditorDateTime
  {
    public EditorDate() : base()
    {
      this.Format = DateTimePickerFormat.Short;
    }

    public override string CellValueFormated
    {
      get
      {
        if(this.Checked)
        {
          return this.Value.ToString("yyyy-MM-dd");
        }
        else
        {
          return string.Empty;
        }
      }
      set
      {
        DateTime dtValue;

        if(DateTime.TryParse(value,out dtValue))
        {
          this.Value = dtValue;
          this.Checked = true;
        }
        else
        {
          // Unparsable or empty text unchecks the picker and leaves the previous Value in place.
          this.Checked = false;
        }
      }
    }
  }
}
