/*
 * A TextBox that acts as a cell editor for a data grid. It loads and returns cell values as
 * strings, and takes its font, colours, wrapping and alignment from the grid's cell style. It also
 * tells the grid which keys it keeps for itself. When a value is loaded, its line-break style is
 * remembered in _strCR and the text is shown as passed through Format.RepairCRFormat. On read, the
 * text is passed through that method again with the remembered style. Every text change raises
 * ValueChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Interior.Text.Common;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
    public class EditorText : TextBox, ICellEditor
    {
        public event EventHandler ValueChanged;
        /// <summary>
        /// Number of text lines that MinimumHeight makes room for; defaults to 1.
        /// </summary>
        private int _intMinHeightLines = 1;
        /// <summary>
        /// Each constant is a flag union of one horizontal position across all three rows, so that
        /// TranslateAlignment needs only one AND per test.
        /// </summary>
        private const DataGridViewContentAlignment anyRight = DataGridViewContentAlignment.TopRight | DataGridViewContentAlignment.MiddleRight | DataGridViewContentAlignment.BottomRight;
        private const DataGridViewContentAlignment anyCenter = DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter;
        private const DataGridViewContentAlignment anyTop = DataGridViewContentAlignment.TopLeft | DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.TopRight;
        /// <summary>
        /// Line-break format obtained from Format.GetCRFormat; when empty, CellValue returns the
        /// text as it stands.
        /// </summary>
        private string _strCR = string.Empty;
        private bool _valueChanged = false;

        public EditorText()
        {
            Padding = new Padding(0);
            Margin = new Padding(0);
            // This virtual call runs a subclass override before that subclass's constructor body,
            // which is how EditorNumber starts out single-line.
            SetMultiline(true);
        }

        #region Properties

        public string CRFormat
        {
            get { return _strCR; }
            // Stores the result of Format.GetCRFormat for the given value, not the value itself.
            set { _strCR = Format.GetCRFormat(value); }
        }

        public int MinimumHeightLines
        {
            get { return _intMinHeightLines; }
            set { _intMinHeightLines = value; }
        }

        public int MinimumHeight
        {
            get
            {
                // Example: FontHeight 13, two lines and a Border3DSize.Height of 2 give 13 * 2 + 2
                // * 3 = 32 pixels.
                return FontHeight * _intMinHeightLines + SystemInformation.Border3DSize.Height * 3;
            }
        }

        #region ICellEditor Members

        public virtual object CellValue
        {
            get
            {
                // Empty text reads as null, not an empty string, so a cleared cell yields null.
                if (Text.Length > 0)
                {
                    if (string.IsNullOrEmpty(_strCR))
                        return Text;
                    else
                        return Format.RepairCRFormat(Text, _strCR);
                }
                else
                    return null;
            }
            set
            {
                // An already remembered line-break format is kept; otherwise it is detected from
                // the incoming string. Any non-string value, null included, clears both the text
                // and the remembered format.
                if (value is string)
                {
                    string sValue = (string)value;
                    if (string.IsNullOrEmpty(_strCR))
                        _strCR = Format.GetCRFormat(sValue);

                    Text = Format.RepairCRFormat(sValue);
                }
                else
                {
                    _strCR = string.Empty;
                    Text = string.Empty;
                }
            }
        }

        public virtual string CellValueFormated
        {
            get
            {
                // This cast needs CellValue to return a string; EditorNumber and EditorTime, whose
                // values are not strings, override this property.
                string s = (string)CellValue;
                return s == null ? string.Empty : s;
            }
            set
            {
                // Going through CellValue means a formatted string gets the same line-break
                // detection as a raw one.
                CellValue = value;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region ICellEditor Members

        /// <summary>
        /// Empty hook that subclasses can override to configure themselves from the column.
        /// </summary>
        public virtual void Initialise(Column colSource) { }

        public void ApplyCellStyle(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;

            // A colour with alpha below 255 is replaced by the same colour at full opacity.
            if (dataGridViewCellStyle.BackColor.A < 255)
            {
                // The DataGridTextBox control is unable to render transparent background colors. 

                Color opaqueColor = Color.FromArgb(255, dataGridViewCellStyle.BackColor);
                BackColor = opaqueColor;

            }
            else
            {
                BackColor = dataGridViewCellStyle.BackColor;
            }

            ForeColor = dataGridViewCellStyle.ForeColor;

            // Only a True wrap mode changes WordWrap; any other mode leaves the current setting in
            // place.
            if (dataGridViewCellStyle.WrapMode == DataGridViewTriState.True)
            {
                WordWrap = true;
            }

            TextAlign = EditorText.TranslateAlignment(dataGridViewCellStyle.Alignment);
            // Multiline editors get scroll bars and Return handling again after styling;
            // single-line editors are left as they are.
            if (Multiline == true)
            {
                ScrollBars = ScrollBars.Both;
                Multiline = true;
                AcceptsReturn = true;
            }
        }

        public void PrepareForEdit(bool selectAll)
        {
            // Without select-all, the caret goes to the end of the text.
            if (selectAll)
                SelectAll();
            else
                SelectionStart = Text.Length;
        }

        public bool WantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Paging, Home, End, arrow and Delete keys are always kept by the editor for caret
            // movement and deletion.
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
                case Keys.Delete:
                    return true;
                case Keys.Return:
                    // Return is kept only when Shift is the sole modifier and the editor accepts
                    // returns, so Shift+Enter inserts a line break; any other Return combination
                    // falls through to the default below.
                    if ((keyData & (Keys.Shift | Keys.Control | Keys.Alt)) == Keys.Shift &&
                        Multiline == true
                        && AcceptsReturn)
                    {
                        return true;
                    }
                    break;
            }
            // For any other key, the editor takes the key only when the grid does not want it.
            return !dataGridViewWantsInputKey;
        }

        /// <summary>
        /// Explicit interface member that forwards to the control's own Height.
        /// </summary>
        int ICellEditor.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        #endregion

        public virtual void SetMultiline(bool bValue)
        {
            // Single-line editors let AutoSize fit their height to the font, while multiline
            // editors keep the height they are given and accept Return and Tab as text.
            Multiline = bValue;
            if (Multiline)
            {
                ScrollBars = ScrollBars.Both;
                Multiline = true;
                AcceptsReturn = true;
                AcceptsTab = true;
                AutoSize = false;
            }
            else
            {
                ScrollBars = ScrollBars.None;
                Multiline = false;
                AcceptsReturn = false;
                AcceptsTab = false;
                AutoSize = true;
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnTextChanged(EventArgs e)
        {
            // The base call comes first, so TextChanged subscribers run before ValueChanged;
            // programmatic text changes made through CellValue also raise it.
            base.OnTextChanged(e);
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
            _valueChanged = true;
        }

        #endregion

        private static HorizontalAlignment TranslateAlignment(DataGridViewContentAlignment align)
        {
            // Right outranks center: MiddleRight gives Right, MiddleCenter gives Center, and any
            // left or unset alignment gives Left.
            if ((align & anyRight) != 0)
                return HorizontalAlignment.Right;
            else if ((align & anyCenter) != 0)
                return HorizontalAlignment.Center;
            else return HorizontalAlignment.Left;
        }
    }
}
