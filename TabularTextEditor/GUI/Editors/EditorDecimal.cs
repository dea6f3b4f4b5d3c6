/*
 * Extends the number editor to accept decimals, using the current culture's currency decimal
 * separator as the separator key. When the separator is typed again, the earlier one is removed,
 * so the new position wins.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public class EditorDecimal : EditorNumber
  {
    private char _cDecimal = '.';

    #region Constructor
    public EditorDecimal() : base()
    {
      NumberFormatInfo nfiInfo = CultureInfo.CurrentCulture.NumberFormat;
      this._cDecimal = nfiInfo.CurrencyDecimalSeparator[0];
    }
    #endregion

    #region Properties
    public override object CellValue
    {
      get
      {
        decimal dcValue;

        if(decimal.TryParse(this.Text,out dcValue))
        {
          return dcValue;
        }
        else
        {
          return null;
        }
      }
      set
      {
        decimal? dcValue = value as decimal?;
        // Values that are not decimals are ignored, and the current text stays as it was.
        if(dcValue.HasValue){this.Text = dcValue.Value.ToString();}
      }
    }

    public override string CellValueFormated
    {
      get
      {
        return this.Text;
      }
      set
      {
        decimal dcValue;

        if(decimal.TryParse(value,out dcValue))
        {
          this.Text = dcValue.ToString();
        }
      }
    }
    #endregion

    #region Implementation
    protected override void ProcessKey(KeyPressEventArgs e)
    {
      base.ProcessKey(e);

      if(e.KeyChar == _cDecimal)
      {
        int intIndex = this.Text.IndexOf(_cDecimal);

        if(intIndex != -1)
        {
        int intSelectionStart  = this.SelectionStart;
        int intSelectionLength = this.SelectionLength;

        this.Text = this.Text.Remove(intIndex,1);

        // Example: text 12.34 with the caret at 4 and separator at 2 becomes 1234 with the caret
        // at 3, so it stays before the same digit.
        this.SelectionStart   = intSelectionStart - (intIndex < intSelectionStart?1:0);
        this.SelectionLength  = intSelectionLength;
       }

        // Handled is reset to false so the typed separator is still inserted, whatever the base
        // processing set.
        e.Handled = false;
      }
    }
    #endregion
  }
}
