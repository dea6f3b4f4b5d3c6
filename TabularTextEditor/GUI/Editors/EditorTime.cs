/*
 * Time-only variant of the date-time cell editor, with the picker shown as an up-down time field.
 * Values carry only the time of day, and an unchecked picker means no value.
 */
using System;
using System.Windows.Forms;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public class EditorTime : EditorDateTime
  {
    #region Constructor

    public EditorTime()
    {
      Format = DateTimePickerFormat.Time;
      ShowUpDown = true;
    }

    #endregion
    #region Properties

	public override object CellValue
	{
		get
		{
			if(Checked)
			{
				// The time is placed on DateTime.MinValue's date, so 14:30 in the picker reads
				// back as 14:30 on that date.
				return DateTime.MinValue.Add(Value.TimeOfDay);
			}
			else
				return null;
		}
		set
		{
			if(value is DateTime?)
			{
				DateTime? tmVal = (DateTime?)value;
				// A boxed DateTime matches here, and only its TimeOfDay is kept on the fixed date
				// used by the picker; any other value, null included, unchecks the picker.
				Value = new DateTime(2000,1,1).Add(tmVal.Value.TimeOfDay);
				Checked = true;
			}
			else
			{
				Checked = false;
			}
		}
	}

	public override string CellValueFormated
	{
		get
		{
			if (Checked)
			{
				// Uses the same DateTime.MinValue date as CellValue, with a fixed year-month-day
				// time pattern that does not depend on culture.
				return DateTime.MinValue.Add(Value.TimeOfDay).ToString("yyyy-MM-dd HH:mm:ss");
			}
			else
				return string.Empty;
		}
		set
		{
			DateTime dtVal;
			// An unparsable string unchecks the picker; a parsable one sets the time and checks
			// the picker.
			if (DateTime.TryParse(value, out dtVal))
			{
				// Any date part of the parsed string is dropped, and only its time of day is kept.
				Value = new DateTime(2000, 1, 1).Add(dtVal.TimeOfDay);
				Checked = true;
			}
			else
			{
				Checked = false;
			}
		}
	}
    #endregion
  }
}
