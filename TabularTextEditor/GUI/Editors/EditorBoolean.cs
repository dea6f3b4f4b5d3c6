/*
 * Provides a three-item drop-down cell editor for boolean columns, where index 0 means no value
 * (null), index 1 true and index 2 false. Initialise must run before any value is set, because it
 * fills the items from the column's format string. Both the object and the string value properties
 * translate to and from the selected index. Every selection change raises ValueChanged for the
 * grid.
 */
using System;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
	public class EditorBoolean : ComboBox, ICellEditor
	{
		public event EventHandler ValueChanged;
    
    #region Constructor
		public EditorBoolean()
		{
		}
    #endregion
   
    #region Properties
    public int MinimumHeight
    {
      // The caption button height serves as the smallest height the editor needs.
      get { return SystemInformation.CaptionButtonSize.Height; }
    }

    public object CellValue
    {
      get
      {
        switch(this.SelectedIndex)
        {
          case 1:
            return true;
          case 2:
            return false;
          default:
            return null;
        }
      }
      set
      {
        // Anything that is not a boolean, including null, selects the empty item.
        bool? boolValue = value as bool?;
        
        if(boolValue.HasValue)
        {
          this.SelectedIndex = boolValue.Value ? 1:2;
        }
        else
        {
          this.SelectedIndex = 0;
        }
      }
    }

    public string CellValueFormated
    {
      get
      {
        switch(this.SelectedIndex)
        {
          case 1:
            return true.ToString();
          case 2:
            return false.ToString();
          default:
            return string.Empty;
        }
      }
      set
      {
        bool boolValue;

        // Only text that bool.TryParse accepts, such as "True" or "false", selects a value; the
        // column's own captions are not parsed back.
        if(bool.TryParse(value,out boolValue))
        {
          this.SelectedIndex = boolValue?1:2;
        }
        else
        {
          this.SelectedIndex = 0;
        }
      }
    }
    #endregion
   
    #region Implementation
    public void Initialise(Column colSource)
    {
      SetFormat(colSource.Format);
    }

    public void ApplyCellStyle(DataGridViewCellStyle dataGridViewCellStyle)
    {
			this.Font      = dataGridViewCellStyle.Font;
			this.ForeColor = dataGridViewCellStyle.ForeColor;
			this.BackColor = dataGridViewCellStyle.BackColor;
		}

		public void PrepareForEdit(bool selectAll)
		{}

    public bool WantsInputKey(Keys keyData,bool dataGridViewWantsInputKey)
    {
      // Masking with KeyCode drops modifier bits, so Shift+Down is treated like Down.
      switch (keyData & Keys.KeyCode) 
      {
        case Keys.Prior:
        case Keys.Next:
        case Keys.End:
        case Keys.Home:
        case Keys.Left:
        case Keys.Up:
        case Keys.Right:
        case Keys.Down:
          return true;
        default:
          // Navigation keys always stay with the drop-down, and other keys reach it only when the
          // grid does not want them.
          return !dataGridViewWantsInputKey;
      }
    }

    protected override void OnSelectedValueChanged(EventArgs e)
		{
      base.OnSelectedValueChanged(e);

			if (ValueChanged != null)
			{
				ValueChanged(this,EventArgs.Empty);
			}
		}
    #endregion

    #region Private
    private void SetFormat(string strFormat)
    {
      // Example: format "On;Off" gives captions On and Off, while a format with no semicolon gives
      // Yes and No; parts after the second are ignored.
      string[] astrCaptions = strFormat.Split(';');

      this.Items.Clear();
      this.Items.Add("-");

      if(astrCaptions.Length > 1)
      {
        this.Items.Add(astrCaptions[0]);
        this.Items.Add(astrCaptions[1]);
      }
      else
      {
        this.Items.Add("Yes");
        this.Items.Add("No");
      }
    }
    #endregion

    #region ICellEditor
    int ICellEditor.Height
    {
        get
        {
            return this.Height;
        }
        set
        {
            this.Height = value;
        }
    }
    #endregion
  }
}
