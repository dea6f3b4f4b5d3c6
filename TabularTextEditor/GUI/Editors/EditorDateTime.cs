using System;
using System.Globalization;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
    /// <summary>
    /// Date and time cell editor; the check box stands for whether the cell has a value, so
    /// unchecked means null.
    /// </summary>
    public class EditorDateTime : DateTimePicker, ICellEditor
    {
        #region Constructors
        public EditorDateTime()
		{
			ShowCheckBox = true;
			Format = DateTimePickerFormat.Custom;
			// Uses the user's culture for display; the grid still gets the fixed pattern from
			// CellValueFormated.
			CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern +
							" " +
							CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
        #endregion

		#region IDataGridViewCellEditor members
		/// <summary>
		/// Minimum required height for this control on the current platform
		/// </summary>
		public int MinimumHeight
		{
			get { return SystemInformation.CaptionButtonSize.Height; }
		}

        /// <summary>
        /// The actual value, expected to be a DateTime object.
        /// </summary>
        public virtual object CellValue
        {
            get
            {
                // An unchecked picker still holds a date, so Checked must be tested to report an
                // empty cell as null.
                if (Checked)
                    return Value;
                else
                    return null;
            }
            set
            {
                // Any value that is not a DateTime, including null, clears the check box and
                // leaves the old date in place.
                DateTime? dtValue = value as DateTime?;

                if (dtValue.HasValue)
                {
                    Value = dtValue.Value;
                    Checked = true;
                }
                else
                    Checked = false;
            }
        }

        /// <summary>
        /// The string value expected by the cell and inside the grid.
        /// </summary>
        public virtual string CellValueFormated
        {
			get
			{
				if (Checked)
					return Value.ToString("yyyy-MM-dd HH:mm:ss");
				else
					return string.Empty;
			}
			set
			{
				DateTime dtValue;
				
				// The text is parsed with the current culture; failing text clears the value
				// rather than throwing. A good parse also sets Checked.
				if (DateTime.TryParse(value, out dtValue))
				{
					Value = dtValue;
					Checked = true;
				}
				else
					Checked = false;
			}
        }

        /// <summary>
        /// Prepare the editor, called once before editor is shown
        /// </summary>
		public virtual void Initialise(Column colSource) {}

        /// <summary>
        /// Convert the received cell style into local formating.
        /// </summary>
        /// <param name="dataGridViewCellStyle">Formating to apply.</param>
		public void  ApplyCellStyle(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
			CalendarForeColor = dataGridViewCellStyle.ForeColor;
			CalendarMonthBackground = dataGridViewCellStyle.BackColor;
		}

        /// <summary>
        /// Last minute changes just prior to being displayed.
        /// </summary>
        /// <param name="selectAll"></param>
		public void  PrepareForEdit(bool selectAll)
        {
        }
		#endregion

		#region IDataGridViewEditingControl members
        /// <summary>
        /// Process keys for navigation, passes others to object.
        /// </summary>
        /// <param name="keyData">Key to check.</param>
        /// <param name="dataGridViewWantsInputKey">Should key be disicarded.</param>
        /// <returns>True if key to be kept.</returns>
        public bool WantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Navigation keys stay with the picker so they move between date parts instead of
            // leaving the cell; other keys go to the grid only when it asks for them.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Prior:    //page up key
                case Keys.Next:     //page down key
                case Keys.End:      //end key
                case Keys.Home:     //home key
                case Keys.Left:     //menu navigation keys
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                        {
                            //tell the window we want this
                            return true;
                        }
            
                    default:
                        {
                            return !dataGridViewWantsInputKey;
                        }
                }
        }

        /// <summary>
        /// Pass the 'ValueChange' events to the shell.
        /// </summary>
        event EventHandler ICellEditor.ValueChanged
        {
            add { base.ValueChanged += value; }
            remove { base.ValueChanged -= value; }
        }
		#endregion

		#region Not in interface
		int ICellEditor.Height
		{
			get { return Height; }
			set { Height = value; }
		}
		#endregion
    }
}
