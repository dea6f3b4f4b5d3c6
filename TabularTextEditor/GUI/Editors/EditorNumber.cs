/*
 * Specializes the text cell editor for whole numbers held as long. The text is parsed when the
 * value is read and rewritten from a long when it is set. The editor is kept to one line, and key
 * presses are filtered so that only digits and control keys reach the box, while sign keys change
 * the leading minus directly.
 */
using System.Windows.Forms;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public class EditorNumber : EditorText
  {
    #region Constructor

    public EditorNumber() { }

    #endregion

    #region Properties

	public override object CellValue
	{
		get
		{
			long intValue;
			// Empty or unparsable text yields null rather than 0; for example "12a" gives null and
			// "-7" gives -7L.
			if (long.TryParse(Text, out intValue))
			{
				return intValue;
			}
			else
				return null;
		}
		set
		{
			// Only a boxed long matches; null or any other type, including a boxed int, leaves the
			// text unchanged.
			if (value is long?)
			{
				long? intValue = (long?)value;

				Text = intValue.Value.ToString();
			}
		}
	}

	public override string CellValueFormated
	{
		get {return Text;}
		set {long intValue;
			// A parsable string is rewritten in canonical form, so "007" becomes "7"; an
			// unparsable one leaves the text as it was.
			if(long.TryParse(value, out intValue))
			{
				Text = intValue.ToString();
			}
		}
	}
    #endregion

    #region Methods

    public override void SetMultiline(bool bValue)
    {
      // The argument is ignored, so the base constructor's SetMultiline(true) call also ends up
      // single-line.
      base.SetMultiline(false);
    }

    #endregion

    #region Eventhandlers

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      // ProcessKey runs first so e.Handled is already decided when the TextBox handles the key.
      ProcessKey(e);
      base.OnKeyPress(e);
    }

    protected virtual void ProcessKey(KeyPressEventArgs e)
    {
      int intSelectionStart;
      int intSelectionLength;

      switch (e.KeyChar)
      {
        // Plus or equals strips a leading minus and moves the caret back one place so it stays on
        // the same digit; a caret at position 0 is left where the text change puts it.
        case '+':
        case '=':
          if (!string.IsNullOrEmpty(Text))
          {
            if (Text[0] == '-')
            {
              intSelectionStart = SelectionStart;
              intSelectionLength = SelectionLength;

              Text = Text.Remove(0, 1);
              if (intSelectionStart > 0)
              {
                SelectionStart = intSelectionStart - 1;
                SelectionLength = intSelectionLength;
              }
            }
          }
          break;
        case '-':
          // Minus prepends a sign only when none is present, and the caret shifts right by one; a
          // second minus leaves the text unchanged instead of toggling.
          bool bInsert = true;
          if (!string.IsNullOrEmpty(Text))
            bInsert = (Text[0] != '-');

          if (bInsert)
          {
            intSelectionStart = SelectionStart;
            intSelectionLength = SelectionLength;

            Text = "-" + Text;
            SelectionStart = intSelectionStart + 1;
            SelectionLength = intSelectionLength;
          }
          break;
        case ',':
          break;
      }
      // Every non-digit, non-control character is swallowed, including the sign keys, whose effect
      // has already been applied through Text above.
      e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
    }

    #endregion
  }
}
