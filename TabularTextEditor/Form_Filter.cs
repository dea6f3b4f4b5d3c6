/*
 * Edits a single Filter against one column of a report view in a small dialog. The caller sets
 * CurrentSource to list the view's columns, then FilterEdit, which loads the filter's polarity,
 * comparison and values into the controls before the form loads. Choosing a field refills the
 * comparison list for that column's type. Choosing a comparison rebuilds one or two value editors,
 * which are created at run time and resize the form. Values entered so far survive these changes
 * because each drop-down first saves the controls into a temporary Filter, and the selection
 * change that follows restores it. Add/Update reads the controls back into a new Filter left in
 * FilterEdit with an OK result; Delete returns Abort and Cancel clears FilterEdit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using GalroRo.Interior.Forms;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor
{
    public class Form_Filter : System.Windows.Forms.Form
    {
        /// <summary>
        /// View whose columns fill the field list; it is set through CurrentSource.
        /// </summary>
        GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View rsCurrent;
        /// <summary>
        /// Copy of the controls taken when a drop-down opens. The next selection change of that box
        /// restores it and sets it back to null, so a selection made without a drop-down rebuilds
        /// the editors from scratch.
        /// </summary>
        Filter filtTemp;
        /// <summary>
        /// Filter passed in through FilterEdit. After the dialog closes it holds the new Filter on
        /// Update, the unchanged input on Delete and null on Cancel.
        /// </summary>
        Filter filtEdit;
        /// <summary>
        /// Value editor created by CreateControls for the current column type; the form holds it in
        /// Controls, and every rebuild removes and disposes it.
        /// </summary>
        Control cntlValueLower;
        /// <summary>
        /// Second value editor, present only for a Between comparison on date, time or number
        /// columns. It is null otherwise, and SetValue and GetValue then do nothing for it.
        /// </summary>
        Control cntlValueUpper;
        /// <summary>
        /// Set while code fills or selects in cbComparison, so the SelectedIndexChanged this raises
        /// does not rebuild the value editors halfway through.
        /// </summary>
        bool bUpdateingFilter;

        #region Construction
        public Form_Filter()
        {
            InitializeComponent();
            // FillPolarity binds cbPolarity, which InitializeComponent creates, so it must come
            // second.
            FillPolarity();
        }

        /// <summary>
        /// Releases the designer container when disposing; the editors added at run time sit in
        /// Controls and go with the form's other child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Accessors

        /// <summary>
        /// A null view empties the field list; otherwise each column is wrapped as a ListEntry
        /// labelled by its Name.
        /// </summary>
        public GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View CurrentSource
        {
            get
            { return rsCurrent; }
            set
            {
                rsCurrent = value;
                if (rsCurrent != null)
                {
                    // Each entry's Value holds the Column itself, which the Column getter casts
                    // back.
                    cbField.DataSource = new ListEntryCollection(rsCurrent.Columns, "Name");

                    cbField.DisplayMember = "Name";
                    cbField.ValueMember = "Value";
                }
                else
                {
                    cbField.DataSource = null;
                }
            }
        }

        public Column Column
        {
            get
            {
               // No selection (-1) gives null, and every type switch below then offers no
               // comparisons beyond an empty list and creates no value editors.
               if (cbField.SelectedIndex != -1)
                   return (Column)((ListEntry)cbField.SelectedItem).Value;
                return null;
            }
            set
            {
                cbField.SelectedItem = value;
            }
        }

        /// <summary>
        /// Lets the caller lock or unlock the field list while polarity, comparison and values stay
        /// editable.
        /// </summary>
        public bool ColumnEnabled
        {
            get
            {
                return cbField.Enabled;
            }
            set
            {
                cbField.Enabled = value;
            }
        }

        public Filter FilterEdit
        {
            get { return filtEdit; }
            set
            {
                // Assigning also loads the filter into the controls, comparison included.
                // CurrentSource and the field should be set first, because the comparison list it
                // selects from is built for the selected column.
                filtEdit = value;
                FilterToControls(filtEdit, true);
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// CheckButtons runs once here, so FilterEdit must be assigned before the form is shown;
        /// its Owner decides between Add and Update mode.
        /// </summary>
        private void Form_Filter_Load(object sender, System.EventArgs e)
        {
            CheckButtons();
        }

        /// <summary>
        /// Saves the values typed for the old field before the list opens, so they can be reapplied
        /// after the user picks a new one.
        /// </summary>
        private void cbField_DropDown(object sender, System.EventArgs e)
        {
            filtTemp = ControlsToFilter();
        }

        /// <summary>
        /// Order matters here. Comparisons are refilled for the new type first; then the saved copy
        /// is applied with its comparison, falling back to the first one when the new type lacks
        /// it, which also rebuilds the editors. Example: moving a Between filter from a Number
        /// column to a Text column selects Equal and one text box.
        /// </summary>
        private void cbField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cbField.SelectedIndex != -1)
            {
                // The type label shows the column's OutputType name, or "-" when no field is
                // selected.
                lblType.Text = Column.OutputType.ToString();
            }
            else
            {
                lblType.Text = "-";
            }
            FillComparisons();

            if (filtTemp != null)
            {
                FilterToControls(filtTemp, true);
                filtTemp = null;
            }
            else
            {
                // Changed from the keyboard, without a drop-down: the value controls still follow
                // the new column's type.
                CreateControls();
            }
        }

        /// <summary>
        /// Same copy as for the field list, taken before the comparison changes.
        /// </summary>
        private void cbComparison_DropDown(object sender, System.EventArgs e)
        {
            filtTemp = ControlsToFilter();
        }

        /// <summary>
        /// Skipped while FillComparisons or FilterToControls drive cbComparison. Otherwise the
        /// editors are rebuilt for the new comparison, two for Between and one for the others, and
        /// the saved values are put back.
        /// </summary>
        private void cbComparison_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!bUpdateingFilter)
            {
                CreateControls();

                if (filtTemp != null)
                {
                    // Passing false keeps the comparison the user just picked; true would reselect
                    // the old comparison stored in the saved copy.
                    FilterToControls(filtTemp, false);
                    filtTemp = null;
                }
            }
        }

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            // ControlsToFilter returns null when no value editor exists, so FilterEdit can be null
            // even with an OK result.
            filtEdit = ControlsToFilter();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Abort signals removal; filtEdit is left as it was passed in.
            this.DialogResult = DialogResult.Abort;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The designer also gives this button the Cancel result. Clearing filtEdit here means
            // the caller reads null from FilterEdit.
            filtEdit = null;
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// A filter with no Owner counts as new: Delete is hidden, and the button reads Add and
        /// takes Delete's place. Otherwise it reads Update and sits 4 pixels left of Delete. With
        /// Delete at 92 and a width of 60, Update lands at 92 - 60 - 4 = 28.
        /// </summary>
        private void CheckButtons()
        {
            if (filtEdit.Owner == null)
            {
                btnDelete.Visible = false;
                btnUpdate.Text = "Add";
                btnUpdate.Left = btnDelete.Left;
            }
            else
            {
                btnDelete.Visible = true;
                btnUpdate.Text = "Update";
                btnUpdate.Left = btnDelete.Left - btnUpdate.Width - 4;
            }
        }

        /// <summary>
        /// Builds the comparisons offered for the selected column's type and binds them to
        /// cbComparison under the bUpdateingFilter guard, because rebinding changes the selection.
        /// </summary>
        private void FillComparisons()
        {
            // Create a list entry collection to hold the comparisons.
            ListEntryCollection lstentComparisons = new ListEntryCollection();
            // Note that we are updateing filter information
            bUpdateingFilter = true;

            // With no column the list stays empty. Equal is always the first entry, and the only one
            // for Boolean and unlisted types.
            if (Column != null)
            {
                // All types have these comparisons
                lstentComparisons.Add(new ListEntry(Filter.Comparison.Equal));
                // Determine what Column type we cretae a source for
                switch (Column.OutputType)
                {
                    // Text adds Contain, Start_With and End_With, but never Between, so text
                    // always has a single editor.
                    case Column.ColumnType.Text:
                        lstentComparisons.Add(new ListEntry(Filter.Comparison.Contain));
                        lstentComparisons.Add(new ListEntry(Filter.Comparison.Start_With));
                        lstentComparisons.Add(new ListEntry(Filter.Comparison.End_With));
                        break;
                    // Dates, times and the number kinds add Greater_than and Between; choosing
                    // Between is what makes CreateControls add a second editor.
                    case Column.ColumnType.Date:
                    case Column.ColumnType.Time:
                    case Column.ColumnType.DateTime:
                    case Column.ColumnType.Number:
                    case Column.ColumnType.Decimal:
                    case Column.ColumnType.Currency:
                    case Column.ColumnType.Percent:
                        lstentComparisons.Add(new ListEntry(Filter.Comparison.Greater_than));
                        lstentComparisons.Add(new ListEntry(Filter.Comparison.Between));
                        break;
                    default:
                        break;
                }
            }

            // Set the source
            cbComparison.DataSource = lstentComparisons;
            // With ValueMember "Value", SelectedValue is what IsBetween and ControlsToFilter cast
            // to Filter.Comparison.
            cbComparison.DisplayMember = "Name";
            cbComparison.ValueMember = "Value";

            // Flag that we are done updating filter information
            bUpdateingFilter = false;
        }

        /// <summary>
        /// Polarity entries map to Filter.Invert: "Is/Does" is false and "Is/Does Not" is true.
        /// FilterToControls selects by that bool and ControlsToFilter reads it back.
        /// </summary>
        private void FillPolarity()
        {
            ListEntryCollection lstentPolarities = new ListEntryCollection();

            lstentPolarities.Add(new ListEntry("Is/Does", false));
            lstentPolarities.Add(new ListEntry("Is/Does Not", true));

            cbPolarity.DataSource = lstentPolarities;
            cbPolarity.DisplayMember = "Name";
            cbPolarity.ValueMember = "Value";
        }

        /// <summary>
        /// Replaces the value editors to match the selected column type and comparison, lays them
        /// out in a row to the right of cbComparison and sizes the form to fit.
        /// </summary>
        private void CreateControls()
        {
            // The old editors are removed and disposed first; otherwise stale controls would stay
            // stacked on the form.
            if (cntlValueLower != null)
            {
                this.Controls.Remove(cntlValueLower);
                cntlValueLower.Dispose();
                cntlValueLower = null;
            }
            if (cntlValueUpper != null)
            {
                this.Controls.Remove(cntlValueUpper);
                cntlValueUpper.Dispose();
                cntlValueUpper = null;
            }

            if (Column != null)
            {
                switch (Column.OutputType)
                {
                    // Text gets one wide box.
                    case Column.ColumnType.Text:
                        cntlValueLower = new TextBox();
                        cntlValueLower.Width = 250;
                        break;
                    // A single picker shows a check box, and its unchecked state means no value.
                    // Between pickers get no check box because GetValue always takes both ends.
                    case Column.ColumnType.Time:
                        DateTimePicker dtpTimeLower = new DateTimePicker();
                        ConfigDTEditor(Column.OutputType, dtpTimeLower);
                        cntlValueLower = dtpTimeLower;
                        cntlValueLower.Width = 100;

                        if (IsBetween)
                        {
                            DateTimePicker dtpTimeUpper = new DateTimePicker();
                            ConfigDTEditor(Column.OutputType, dtpTimeUpper);
                            cntlValueUpper = dtpTimeUpper;
                            cntlValueUpper.Width = 100;
                        }
                        else
                        {
                            dtpTimeLower.ShowCheckBox = true;
                        }
                        break;
                        
                    case Column.ColumnType.Date:
                    case Column.ColumnType.DateTime:
                        DateTimePicker dtpDateLower = new DateTimePicker();
                        ConfigDTEditor(Column.OutputType, dtpDateLower);
                        cntlValueLower = dtpDateLower;
                        cntlValueLower.Width = 100;

                        if (IsBetween)
                        {
                            DateTimePicker dtpDateUpper = new DateTimePicker();
                            ConfigDTEditor(Column.OutputType, dtpDateUpper);
                            cntlValueUpper = dtpDateUpper;
                            cntlValueUpper.Width = 100;
                        }
                        else
                        {
                            dtpDateLower.ShowCheckBox = true;
                        }
                        break;
                    // Number types are typed as text and parsed later by Column.ParseValue in
                    // GetValue.
                    case Column.ColumnType.Number:
                    case Column.ColumnType.Decimal:
                    case Column.ColumnType.Currency:
                    case Column.ColumnType.Percent:
                        cntlValueLower = new TextBox();
                        cntlValueLower.Width = 100;

                        if (IsBetween)
                        {
                            cntlValueUpper = new TextBox();
                            cntlValueUpper.Width = 100;
                        }
                        break;
                    // The item order carries meaning: index 0 is blank for no value, 1 is "No" for
                    // false and 2 is "Yes" for true. SetValue and GetValue rely on that order.
                    case Column.ColumnType.Boolean:
                        ComboBox cbValueLower = new ComboBox();
                        cbValueLower.DropDownStyle = ComboBoxStyle.DropDownList;
                        cbValueLower.Items.Add(string.Empty);
                        cbValueLower.Items.Add("No");
                        cbValueLower.Items.Add("Yes");
                        cntlValueLower = cbValueLower;
                        cntlValueLower.Width = 100;
                        break;
                    default:
                        break;
                }
            }
           
            // Example with cbComparison at left 92 and width 84 (right edge 176): the lower editor
            // starts at 180. For a Between on numbers it ends at 280, "and" spans 284 to 312, the
            // upper editor runs from 316 to 416 and Width becomes 428. With one editor Width is
            // 280 + 12 = 292; with none it is 176 + 12 = 188.
            if (cntlValueLower != null)
            {
                cntlValueLower.Location = new Point(cbComparison.Right + 4, cbComparison.Top);
                cntlValueLower.Height = cbComparison.Height;
                this.Controls.Add(cntlValueLower);

                if (cntlValueUpper != null)
                {
                    lblAnd.Location = new Point(cntlValueLower.Right + 4, cbComparison.Top);
                    lblAnd.Visible = true;
                    cntlValueUpper.Location = new Point(lblAnd.Right + 4, cbComparison.Top);
                    cntlValueUpper.Height = cbComparison.Height;
                    this.Controls.Add(cntlValueUpper);

                    Width = cntlValueUpper.Right + 12;
                }
                else
                {
                    lblAnd.Visible = false;
                    Width = cntlValueLower.Right + 12;
                }
            }
            else
            {
                Width = cbComparison.Right + 12;
            }
        }

        /// <summary>
        /// Time pickers show a time format with up/down arrows instead of a calendar. Date,
        /// DateTime and any other type use the short date format.
        /// </summary>
        private void ConfigDTEditor(Column.ColumnType ctType, DateTimePicker dtpTarget)
        {
            switch (Column.OutputType)
            {
                case Column.ColumnType.Time:
                    dtpTarget.Format = DateTimePickerFormat.Time;
                    dtpTarget.ShowUpDown = true;
                    break;
                case Column.ColumnType.Date:
                    dtpTarget.Format = DateTimePickerFormat.Short;
                    break;
                case Column.ColumnType.DateTime:
                default:
                    dtpTarget.Format = DateTimePickerFormat.Short;
                    break;
            }
        }

        /// <summary>
        /// Reads the comparison currently selected in cbComparison, so during a rebuild it reflects
        /// the latest selection.
        /// </summary>
        private bool IsBetween
        {
            get
            {
                if ((Filter.Comparison)cbComparison.SelectedValue == Filter.Comparison.Between)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Loads a filter into the controls under the bUpdateingFilter guard, so selecting the
        /// comparison does not set off a second rebuild. bIncludeType decides whether the filter's
        /// comparison is selected as well. The editors are always rebuilt before values are
        /// written, because SetValue needs the controls for the current type.
        /// </summary>
        private void FilterToControls(Filter filtNew, bool bIncludeType)
        {
            // Note that we are updateing filter information
            bUpdateingFilter = true;

            // Set the polarity
            cbPolarity.SelectedValue = filtNew.Invert;

            // Find out if there is a Filter
            if (filtNew != null)
            {
                // Determine if we need to set the type or not
                if (bIncludeType)
                {
                    // Set the comparison type
                    cbComparison.SelectedValue = filtNew.Type;
                    // A comparison that the field's type does not offer leaves the first one chosen.
                    if (cbComparison.SelectedIndex == -1 && cbComparison.Items.Count > 0)
                    {
                        cbComparison.SelectedIndex = 0;
                    }
                }

                // Creat the controls for the given filter type
                CreateControls();

                // Setup the values for each control
                SetValue(cntlValueLower, filtNew.ValueOne);
                // SetValue ignores a null control, so ValueTwo is shown only when the editors were
                // built for Between.
                SetValue(cntlValueUpper, filtNew.ValueTwo);
            }
            else
            {
                // Set the comparison type
                cbComparison.SelectedIndex = 0;

                // Creat the controls for the given filter type
                CreateControls();

                // Setup the values for each control
                SetValue(cntlValueLower, null);
                SetValue(cntlValueUpper, null);
            }

            // Flag that we are done updating filter information
            bUpdateingFilter = false;
        }

        /// <summary>
        /// Builds a new Filter from the comparison, both editor values and the polarity bool. With
        /// no lower editor (no field, or a type without editors) it returns null.
        /// </summary>
        private Filter ControlsToFilter()
        {
            // Make sure that we have a control
            if (cntlValueLower != null)
            {
                return new Filter((Filter.Comparison)cbComparison.SelectedValue, 
                    GetValue(cntlValueLower),
                    GetValue(cntlValueUpper),
                    (bool)cbPolarity.SelectedValue);
            }
            return null;
        }

        /// <summary>
        /// Converts the stored value with Column.TryConvertType and shows it in the editor for the
        /// column type. A null converted value shows the empty state: blank text, an unchecked
        /// picker set to the current time, or the blank Boolean entry.
        /// </summary>
        private void SetValue(Control cntlTarget, object objSource)
        {
            // Make sure that we have a control and a column
            if (Column != null && cntlTarget != null)
            {
                // Create place holder
                object objValue = null;

                // Convoert the string to the target format
                Column.TryConvertType(objSource, out objValue);

                switch (Column.OutputType)
                {
                    case Column.ColumnType.Text:
                        TextBox txtTarget = cntlTarget as TextBox;
                        if (objValue != null)
                        {
                            txtTarget.Text = (string)objValue;
                        }
                        else
                        {
                            txtTarget.Text = string.Empty;
                        }
                        break;
                    case Column.ColumnType.Date:
                    case Column.ColumnType.DateTime:
                        DateTimePicker dtpTarget = cntlTarget as DateTimePicker;

                        if (objValue != null)
                        {
                            dtpTarget.Value = (DateTime)objValue;
                            dtpTarget.Checked = true;
                        }
                        else
                        {
                            dtpTarget.Value = DateTime.Now;
                            dtpTarget.Checked = false;
                        }
                        break;
                    case Column.ColumnType.Time:
                        DateTimePicker dtpTargetTime = cntlTarget as DateTimePicker;

                        if (objValue != null)
                        {
                            // Only the time of day is kept, placed on 1 January 2000 in the
                            // picker; for example, 14:30 on any day shows as 14:30 on that date.
                            dtpTargetTime.Value = new DateTime(2000, 1, 1) + ((DateTime)objValue).TimeOfDay;
                            dtpTargetTime.Checked = true;
                        }
                        else
                        {
                            dtpTargetTime.Value = DateTime.Now;
                            dtpTargetTime.Checked = false;
                        }
                        break;
                    case Column.ColumnType.Number:
                    case Column.ColumnType.Decimal:
                    case Column.ColumnType.Currency:
                    case Column.ColumnType.Percent:
                        TextBox txtNumberTarget = cntlTarget as TextBox;
                        if (objValue != null)
                        {
                            txtNumberTarget.Text = objValue.ToString();
                        }
                        else
                        {
                            txtNumberTarget.Text = string.Empty;
                        }
                        break;
                    case Column.ColumnType.Boolean:
                        ComboBox cbBooleanTarget = cntlTarget as ComboBox;
                        if (objValue != null)
                        {
                            // true selects index 2 ("Yes") and false selects index 1 ("No").
                            cbBooleanTarget.SelectedIndex = (bool)objValue ? 2 : 1;
                        }
                        else
                        {
                            cbBooleanTarget.SelectedIndex = 0;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads an editor back as a value for the column's type, or returns null when the editor
        /// holds no value or no field is selected.
        /// </summary>
        private object GetValue(Control cntlTarget)
        {
            // Create a place holder
            object objValue = null;

            // Make sure that we have a control and a column
            if (Column != null && cntlTarget != null)
            {
                switch (Column.OutputType)
                {
                    case Column.ColumnType.Text:
                        TextBox txtTarget = cntlTarget as TextBox;

                        // Text is returned as typed; an empty string is not turned into null.
                        objValue = txtTarget.Text;
                        break;
                    case Column.ColumnType.Date:
                    case Column.ColumnType.DateTime:
                        DateTimePicker dtpTarget = cntlTarget as DateTimePicker;

                        // Between pickers have no check box, so their value is always taken. The
                        // column converts it, so a date loses the picker's time of day.
                        if (dtpTarget.Checked || IsBetween)
                        {
                            objValue = Column.ConvertType(dtpTarget.Value);
                        }
                        else
                            objValue = null;
                        break;
                    case Column.ColumnType.Time:
                        DateTimePicker dtpTargetTime = cntlTarget as DateTimePicker;
                        if (dtpTargetTime.Checked || IsBetween)
                        {
                            // Time values keep only the time of day, on DateTime's default date: a
                            // picker showing 14:30 returns 14:30 on 1 January of year 1.
                            objValue = new DateTime().Add(dtpTargetTime.Value.TimeOfDay);
                        }
                        else
                        {
                            objValue = null;
                        }
                        break;
                    case Column.ColumnType.Number:
                    case Column.ColumnType.Decimal:
                    case Column.ColumnType.Currency:
                    case Column.ColumnType.Percent:
                        TextBox txtNumberTarget = cntlTarget as TextBox;
                        // Parsing follows the column's own rules through Column.ParseValue.
                        objValue = Column.ParseValue(txtNumberTarget.Text);
                        break;
                    case Column.ColumnType.Boolean:
                        ComboBox cbBooleanTarget = cntlTarget as ComboBox;
                        switch (cbBooleanTarget.SelectedIndex)
                        {
                            // Index 0, and any index outside 0 to 2, gives null, meaning no value.
                            case 0:
                            default:
                                objValue = null;
                                break;
                            case 1:
                                // No and Yes come back as bool, the type of the column's values.
                                objValue = false;
                                break;
                            case 2:
                                objValue = true;
                                break;
                        }
                        break;
                }
            }
            return objValue;
        }
        #endregion

        #region Designer Code
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.ComboBox cbComparison;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpdate;
        /// <summary>
        /// Hidden at first; CreateControls moves it between the two Between editors and shows it.
        /// </summary>
        private System.Windows.Forms.Label lblAnd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Button btnDelete;
        /// <summary>
        /// Filled by FillPolarity with the two Is/Does choices.
        /// </summary>
        private System.Windows.Forms.ComboBox cbPolarity;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds only the fixed controls; CreateControls adds the value editors at run time.
        /// Update is the AcceptButton and Cancel is the CancelButton, so Enter and Escape run their
        /// click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbField = new System.Windows.Forms.ComboBox();
            this.cbComparison = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblAnd = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbPolarity = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbField
            // 
            this.cbField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)
                        );
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cbField.Location = new System.Drawing.Point(56, 4);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(160, 21);
            this.cbField.TabIndex = 0;
            this.cbField.DropDown += new System.EventHandler(this.cbField_DropDown);
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
            // 
            // cbComparison
            // 
            this.cbComparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComparison.Location = new System.Drawing.Point(92, 52);
            this.cbComparison.Name = "cbComparison";
            this.cbComparison.Size = new System.Drawing.Size(84, 21);
            this.cbComparison.TabIndex = 1;
            this.cbComparison.DropDown += new System.EventHandler(this.cbComparison_DropDown);
            this.cbComparison.SelectedIndexChanged += new System.EventHandler(this.cbComparison_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(156, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(28, 80);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(60, 24);
            this.btnUpdate.TabIndex = 2;
            this.btnUpdate.Text = "Add";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblAnd
            // 
            this.lblAnd.Location = new System.Drawing.Point(180, 52);
            this.lblAnd.Name = "lblAnd";
            this.lblAnd.Size = new System.Drawing.Size(28, 21);
            this.lblAnd.TabIndex = 4;
            this.lblAnd.Text = "and";
            this.lblAnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAnd.Visible = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 18);
            this.label1.TabIndex = 5;
            this.label1.Text = "Field";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "Type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblType
            // 
            this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblType.Location = new System.Drawing.Point(56, 28);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(160, 18);
            this.lblType.TabIndex = 7;
            this.lblType.Text = "Type";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(92, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(60, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cbPolarity
            // 
            this.cbPolarity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPolarity.Location = new System.Drawing.Point(4, 52);
            this.cbPolarity.Name = "cbPolarity";
            this.cbPolarity.Size = new System.Drawing.Size(84, 21);
            this.cbPolarity.TabIndex = 8;
            // 
            // Form_Filter
            // 
            this.AcceptButton = this.btnUpdate;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(222, 110);
            this.Controls.Add(this.cbPolarity);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAnd);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbComparison);
            this.Controls.Add(this.cbField);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Form_Filter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Filter Field";
            this.Load += new System.EventHandler(this.Form_Filter_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
