/*
 * Shows the fields of a Table in a list view and edits the selected one in a property grid. The
 * grid is bound to one PropertyBag, whose GetValue and SetValue handlers read and write whichever
 * field is in _fldCurrent. Assigning Schema subscribes to that table's FieldChanged event and
 * reloads the list. The toolbar buttons change only the table or the current field and never touch
 * list items; items are added, refreshed and removed by the FieldChanged handler. _fldCurrent is
 * the state shared by the list selection, the toolbar and the grid handlers, and SetCurrentField
 * is the one place that keeps them in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Interior.Data;
using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Forms;
using GalroRo.Interior.Forms.Windows;

namespace GalroRo.Interior.Data.Gui
{
	/// <summary>
	/// Dialog box to edit the columns of a schema.
	/// </summary>
	public class EditSchemaDialog : Form
	{
		#region Members

		private Button btnDone;
		private Button btnCancel;
		private ToolStrip tbMain;
		private ToolStripButton tbbAdd;
		private ToolStripButton tbbRemove;
		private ToolStripButton tbbUp;
		private ToolStripButton tbbDown;
		private SplitContainer splitContainer;
		private ListView lvFields;
		private ColumnHeader lvcName;
		private ColumnHeader lvcType;
		private ColumnHeader lvcSize;
		private PropertyGrid pgEditField;
		private ToolTip toolTip;
		/// <summary>
		/// The table whose fields are listed; the Schema setter keeps the FieldChanged subscription
		/// on exactly this instance.
		/// </summary>
		private Table _etEdit = null;
		/// <summary>
		/// Only assigning EditMode runs UpdateEditableValues; until then the grid shows the full
		/// list built in the constructor.
		/// </summary>
		private EditType _emEditMode = EditType.Table;
		/// <summary>
		/// One bag is reused for every field; it stores no values, so switching fields only means
		/// changing _fldCurrent.
		/// </summary>
		private PropertyBag _pbEditField = null;
		/// <summary>
		/// Null when no field is selected; Remove, Up and Down check it, while the grid handlers
		/// rely on the grid showing the bag only while it is set.
		/// </summary>
		private Field _fldCurrent = null;
		/// <summary>
		/// Starts at 1 and is never reset, so generated names keep counting up across tables and
		/// additions.
		/// </summary>
		private int _nNewFieldNum = 1;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the dialog box.
		/// </summary>
		public EditSchemaDialog()
			: base()
		{
			// Required for Windows Form Designer
			#region Constructor Code
			InitializeComponent();
			// The property names given here must match the string cases in pbEditField_GetValue
			// and pbEditField_SetValue exactly, or a property reads and writes nothing.
			_pbEditField = new PropertyBag();
			_pbEditField.GetValue += new GalroRo.Interior.Forms.Windows.PropertySpecEventHandler(pbEditField_GetValue);
			_pbEditField.SetValue += new GalroRo.Interior.Forms.Windows.PropertySpecEventHandler(pbEditField_SetValue);
			// All eleven properties are added whatever the edit mode.
			_pbEditField.Properties.Add(new PropertySpec("Column Name", typeof(string), "Names", "The actual name of the field in the data source."));
			_pbEditField.Properties.Add(new PropertySpec("Type", typeof(FieldType), "Data Type", "The type of data this field contains."));
			_pbEditField.Properties.Add(new PropertySpec("Size", typeof(int), "Data Type", "The size of data this field contains."));
			_pbEditField.Properties.Add(new PropertySpec("Auto Increment", typeof(bool), "Data Type", "Add step to this field for every new record starting at sees."));
			_pbEditField.Properties.Add(new PropertySpec("Auto Increment Seed", typeof(long), "Data Type", "Auto Increment seed."));
			_pbEditField.Properties.Add(new PropertySpec("Auto Increment Step", typeof(long), "Data Type", "Auto Increment step."));
			_pbEditField.Properties.Add(new PropertySpec("Numeric Precision", typeof(short), "Data Type", ""));
			_pbEditField.Properties.Add(new PropertySpec("Numeric Scale", typeof(short), "Data Type", ""));
			_pbEditField.Properties.Add(new PropertySpec("Key", typeof(bool), "Constraints", "This fields is indexed to identify its record."));
			_pbEditField.Properties.Add(new PropertySpec("Allow Null", typeof(bool), "Constraints", "The value in this field is allowed to be nothing."));
			_pbEditField.Properties.Add(new PropertySpec("Unique", typeof(bool), "Constraints", "The value in this field must be unique."));
			#endregion Constructor Code
		}

		#endregion

		#region Properties

		/// <summary>
		/// The mode in which this form is editing the schema.
		/// </summary>
		public EditType EditMode
		{
			get { return _emEditMode; }
			set
			{
				_emEditMode = value;
				// Called after the store because UpdateEditableValues reads _emEditMode.
				UpdateEditableValues();
			}
		}

		/// <summary>
		/// The schema being edited.
		/// </summary>
		public Table Schema
		{
			get { return _etEdit; }
			set
			{
				// Assigning the same table again does nothing, so it is neither reloaded nor
				// subscribed twice.
				if (!Object.Equals(_etEdit, value))
				{
					if (_etEdit != null)
					{
						// Unsubscribing the old table stops its later changes from reaching this
						// dialog; a new delegate to the same method and target removes the
						// existing one.
						_etEdit.FieldChanged -= new Table.FieldChangeHandler(dsEdit_FieldChanged);
					}

					_etEdit = value;

					if (_etEdit != null)
					{
						_etEdit.FieldChanged += new Table.FieldChangeHandler(dsEdit_FieldChanged);
					}

					// LoadFields selects the first row when there is one, which also sets
					// _fldCurrent, and clears _fldCurrent when there is none.
					LoadFields();
				}
			}
		}

		#endregion

		#region Events

		private void EditSchemaDialog_Load(object sender, EventArgs e)
		{
			// Use the owner's icon, if it has one.
			if (Owner != null)
			{
				// Called on Load because Owner is only known once the dialog is shown.
				Icon = Owner.Icon;
			}
			else
			{
				ShowIcon = false;
			}
		}

		/// <summary>
		/// Adds another field to the end of the current schema.
		/// </summary>
		private void tbbAdd_Click(object sender, EventArgs e)
		{
			string sName;
			do
			{
				// Post-increment tries each number once, so with "New Field 1" and "New Field 2"
				// present and the counter at 1, it tries 1 and 2, picks "New Field 3" and leaves
				// the counter at 4.
				sName = string.Format("New Field {0}", _nNewFieldNum++);
			} while (_etEdit.Fields.Contains(sName));

			// No list item is created here; if the table reports the addition through
			// FieldChanged, the Added case inserts the item and selects it.
			_etEdit.Fields.Add(sName);
		}

		/// <summary>
		/// Removes the selected field from the data set.
		/// </summary>
		private void tbbRemove_Click(object sender, EventArgs e)
		{
			if (_fldCurrent != null)
			{
				// Painting of the list is suspended while the field changes, so any list updates
				// made in response are drawn once.
				lvFields.BeginUpdate();
				_fldCurrent.Delete();
				lvFields.EndUpdate();
			}
		}

		/// <summary>
		/// Moves the selected field up within the field collection.
		/// </summary>
		private void tbbUp_Click(object sender, EventArgs e)
		{
			if (_fldCurrent != null)
			{
				lvFields.BeginUpdate();
				_fldCurrent.MoveUp();
				lvFields.EndUpdate();
			}
		}

		/// <summary>
		/// Moves the selected field down within the field collection.
		/// </summary>
		private void tbbDown_Click(object sender, EventArgs e)
		{
			if (_fldCurrent != null)
			{
				lvFields.BeginUpdate();
				_fldCurrent.MoveDown();
				lvFields.EndUpdate();
			}
		}

		/// <summary>
		/// Sets the current field being edited.
		/// </summary>
		private void lvFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			// MultiSelect is off in the designer, so at most one item is selected.
			if (lvFields.SelectedItems.Count > 0)
			{
				SetCurrentField(lvFields.SelectedItems[0]);
			}
			else
			{
				SetCurrentField(null);
			}
		}

		private void btnDone_Click(object sender, EventArgs e)
		{
			// The button's DialogResult of OK, set in the designer, becomes the dialog result.
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Returns Cancel, but property edits were already written straight to the field by
			// pbEditField_SetValue.
			Close();
		}

		/// <summary>
		/// Updates the user interface each time a field is changed anywhere.
		/// </summary>
		private void dsEdit_FieldChanged(object sender, Table.FieldChangeArgs e)
		{
			// Matches by reference through each item's Tag; null when the field is not listed.
			ListViewItem lviField = FindField(e.Field);

			switch (e.Change)
			{
				case Table.FieldChangeArgs.Action.Added:
					// Skipped when the field already has an item, so a repeated Added notice does
					// not list it twice.
					if (lviField == null)
					{
						lviField = new ListViewItem();
						// A new item has only its text subitem; the two empty ones give
						// UpdateField indexes 1 and 2 to write.
						lviField.SubItems.Add(string.Empty);
						lviField.SubItems.Add(string.Empty);
						lviField.Tag = e.Field;
						UpdateField(lviField);
						// Inserting at Ordinal keeps list order equal to field order; the new
						// field then becomes the current one.
						lvFields.Items.Insert(e.Field.Ordinal, lviField);
						SetCurrentField(lviField);
					}
					break;

				case Table.FieldChangeArgs.Action.Changed:
					if (lviField != null)
					{
						// Only the displayed name, type and size are refreshed.
						UpdateField(lviField);
					}
					break;

				case Table.FieldChangeArgs.Action.Removed:
					if (lviField != null)
					{
						lviField.Remove();
					}
					break;

			}
		}

		/// <summary>
		/// Adds the appropriate properties based on the current edit mode.
		/// </summary>
		private void UpdateEditableValues()
		{
			// Rebuilt from scratch: Simple keeps Column Name, Allow Null and Unique; Table adds
			// type, size, the three auto increment entries and Key; Schema also adds Numeric
			// Precision and Numeric Scale.
			_pbEditField.Properties.Clear();

			_pbEditField.Properties.Add(new PropertySpec("Column Name", typeof(string), "Names", "The actual name of the field in the data source."));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Type", typeof(FieldType), "Data Type", "The type of data this field contains."));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Size", typeof(int), "Data Type", "The size of data this field contains."));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Auto Increment", typeof(bool), "Data Type", "Add step to this field for every new record starting at sees."));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Auto Increment Seed", typeof(long), "Data Type", "Auto Increment seed."));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Auto Increment Step", typeof(long), "Data Type", "Auto Increment step."));
			if (_emEditMode == EditType.Schema) _pbEditField.Properties.Add(new PropertySpec("Numeric Precision", typeof(short), "Data Type", ""));
			if (_emEditMode == EditType.Schema) _pbEditField.Properties.Add(new PropertySpec("Numeric Scale", typeof(short), "Data Type", ""));
			if (_emEditMode != EditType.Simple) _pbEditField.Properties.Add(new PropertySpec("Key", typeof(bool), "Constraints", "This fields is indexed to identify its record."));
			_pbEditField.Properties.Add(new PropertySpec("Allow Null", typeof(bool), "Constraints", "The value in this field is allowed to be nothing."));
			_pbEditField.Properties.Add(new PropertySpec("Unique", typeof(bool), "Constraints", "The value in this field must be unique."));
		}

		private void pbEditField_GetValue(object sender, PropertySpecEventArgs e)
		{
			// Runs for each property the grid displays, reading from _fldCurrent.
			switch (e.Property.Name)
			{
				case "Column Name": e.Value = _fldCurrent.Name; break;
				case "Type": e.Value = _fldCurrent.FieldType; break;
				case "Size": e.Value = _fldCurrent.Size; break;
				case "Auto Increment": e.Value = _fldCurrent.Auto; break;
				case "Auto Increment Seed": e.Value = _fldCurrent.IdentitySeed; break;
				case "Auto Increment Step": e.Value = _fldCurrent.IdentityStep; break;
				case "Numeric Precision": e.Value = _fldCurrent.NumericPrecision; break;
				case "Numeric Scale": e.Value = _fldCurrent.NumericScale; break;
				case "Key": e.Value = _fldCurrent.Key; break;
				case "Allow Null": e.Value = _fldCurrent.AllowNull; break;
				case "Unique": e.Value = _fldCurrent.Unique; break;
			}
		}

		private void pbEditField_SetValue(object sender, PropertySpecEventArgs e)
		{
			switch (e.Property.Name)
			{
				// Casts require the boxed value to be exactly the type declared in the matching
				// PropertySpec.
				case "Column Name": _fldCurrent.Name = (string)e.Value; break;
				case "Type": _fldCurrent.FieldType = (FieldType)e.Value; break;
				case "Size": _fldCurrent.Size = (int)e.Value; break;
				case "Auto Increment": _fldCurrent.Auto = (bool)e.Value; break;
				// The spec declares long; Convert.ToInt32 narrows it and throws OverflowException
				// for values outside the Int32 range.
				case "Auto Increment Seed": _fldCurrent.IdentitySeed = Convert.ToInt32(e.Value); break;
				case "Auto Increment Step": _fldCurrent.IdentityStep = Convert.ToInt32(e.Value); break;
				case "Numeric Precision": _fldCurrent.NumericPrecision = (short)e.Value; break;
				case "Numeric Scale": _fldCurrent.NumericScale = (short)e.Value; break;
				case "Key": _fldCurrent.Key = (bool)e.Value; break;
				case "Allow Null": _fldCurrent.AllowNull = (bool)e.Value; break;
				case "Unique": _fldCurrent.Unique = (bool)e.Value; break;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reloads the fields in the current data set.
		/// </summary>
		private void LoadFields()
		{
			// Cleared first, so a null table leaves an empty list and no current field.
			lvFields.Items.Clear();

			if (_etEdit != null)
			{
				foreach (Field fldAdd in _etEdit.Fields)
				{
					ListViewItem lviAdd = new ListViewItem();
					lviAdd.SubItems.Add(string.Empty);
					lviAdd.SubItems.Add(string.Empty);
					lviAdd.Tag = fldAdd;
					UpdateField(lviAdd);
					lvFields.Items.Add(lviAdd);
				}
			}

			// The first field becomes current so the grid has something to show after a reload.
			if (lvFields.Items.Count > 0)
			{
				SetCurrentField(lvFields.Items[0]);
			}
			else
			{
				SetCurrentField(null);
			}
		}

		/// <summary>
		/// Specifies the field being edited and makes sure it is selected.
		/// </summary>
		private void SetCurrentField(ListViewItem lviSelect)
		{
			if (lviSelect != null)
			{
				// Selecting raises SelectedIndexChanged, which calls back here; the re-entered
				// call finds the item already selected and goes no further down this path.
				if (!lviSelect.Selected)
				{
					lviSelect.Selected = true;
				}

				_fldCurrent = (Field)lviSelect.Tag;

				// The grid is bound to the bag only while a field is current, which keeps the
				// handlers from seeing a null _fldCurrent.
				if (pgEditField.SelectedObject != _pbEditField)
				{
					pgEditField.SelectedObject = _pbEditField;
				}
			}
			else
			{
				// No field is current any more, so Remove, Up and Down leave the last one alone.
				_fldCurrent = null;
				// Unbinding the grid stops it from requesting values with no field behind them.
				pgEditField.SelectedObject = null;
			}
		}

		/// <summary>
		/// Updates all visible data about the field in a list view item.
		/// </summary>
		private void UpdateField(ListViewItem lviField)
		{
			Field fldEdit = (Field)lviField.Tag;

			// Subitem 0 is the item's own text, shown in the Name column.
			lviField.SubItems[0].Text = fldEdit.Name;

			if (fldEdit.DataType != null)
			{
				lviField.SubItems[1].Text = fldEdit.DataType.Name;
			}
			else
			{
				// A field with no data type shows a dash.
				lviField.SubItems[1].Text = "-";
			}

			// A size of -1 is shown as a dash; any other value, zero included, is shown as a
			// number.
			if (fldEdit.Size != -1)
			{
				lviField.SubItems[2].Text = fldEdit.Size.ToString();
			}
			else
			{
				lviField.SubItems[2].Text = "-";
			}
		}

		/// <summary>
		/// Finds a field in the set based one a field object.
		/// </summary>
		private ListViewItem FindField(Field fldFind)
		{
			// Linear search, so each FieldChanged notice costs time in proportion to the number of
			// listed fields.
			foreach (ListViewItem lviCheck in lvFields.Items)
			{
				if (lviCheck.Tag == fldFind)
				{
					return lviCheck;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the currently selected field.
		/// </summary>
		private ListViewItem SelectedField()
		{
			// With MultiSelect off this is the single selected item, or null when none is
			// selected.
			if (lvFields.SelectedItems.Count > 0)
			{
				return lvFields.SelectedItems[0];
			}

			return null;
		}
		#endregion

		#region Internal Types

		/// <summary>
		/// Modes in which the edit schema dialog can work.
		/// </summary>
		public enum EditType : int
		{
			/// <summary>
			/// Edits a simple string field name that is not part of a pre-defined
			/// schema.
			/// </summary>
			Simple = 0,
			/// <summary>
			/// Edits a field in the context of a data table.
			/// </summary>
			Table = 1,
			/// <summary>
			/// Edits a field in the context of a data schema.
			/// </summary>
			Schema = 2
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container holds components such as the tooltip; it is disposed only on an
			// explicit Dispose, not from a finalizer.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbMain = new System.Windows.Forms.ToolStrip();
            this.tbbAdd = new System.Windows.Forms.ToolStripButton();
            this.tbbRemove = new System.Windows.Forms.ToolStripButton();
            this.tbbUp = new System.Windows.Forms.ToolStripButton();
            this.tbbDown = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvFields = new System.Windows.Forms.ListView();
            this.lvcName = new System.Windows.Forms.ColumnHeader();
            this.lvcType = new System.Windows.Forms.ColumnHeader();
            this.lvcSize = new System.Windows.Forms.ColumnHeader();
            this.pgEditField = new System.Windows.Forms.PropertyGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tbMain.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(492, 454);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(56, 28);
            this.btnDone.TabIndex = 6;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(426, 454);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbMain
            // 
            this.tbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbAdd,
            this.tbbRemove,
            this.tbbUp,
            this.tbbDown});
            this.tbMain.Location = new System.Drawing.Point(0, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(560, 25);
            this.tbMain.TabIndex = 11;
            // 
            // tbbAdd
            // 
            this.tbbAdd.AutoToolTip = false;
            this.tbbAdd.Image = global::GalroRo.Interior.Data.Gui.Properties.Resources.NewDocumentHS;
            this.tbbAdd.Name = "tbbAdd";
            this.tbbAdd.Size = new System.Drawing.Size(49, 22);
            this.tbbAdd.Text = "Add";
            this.tbbAdd.ToolTipText = "Add a new field";
            this.tbbAdd.Click += new System.EventHandler(this.tbbAdd_Click);
            // 
            // tbbRemove
            // 
            this.tbbRemove.AutoToolTip = false;
            this.tbbRemove.Image = global::GalroRo.Interior.Data.Gui.Properties.Resources.DeleteHS;
            this.tbbRemove.Name = "tbbRemove";
            this.tbbRemove.Size = new System.Drawing.Size(70, 22);
            this.tbbRemove.Text = "Remove";
            this.tbbRemove.ToolTipText = "Remove the selected fields";
            this.tbbRemove.Click += new System.EventHandler(this.tbbRemove_Click);
            // 
            // tbbUp
            // 
            this.tbbUp.AutoToolTip = false;
            this.tbbUp.Image = global::GalroRo.Interior.Data.Gui.Properties.Resources.MoveUpHS;
            this.tbbUp.Name = "tbbUp";
            this.tbbUp.Size = new System.Drawing.Size(42, 22);
            this.tbbUp.Text = "Up";
            this.tbbUp.ToolTipText = "Move the selected fields up";
            this.tbbUp.Click += new System.EventHandler(this.tbbUp_Click);
            // 
            // tbbDown
            // 
            this.tbbDown.AutoToolTip = false;
            this.tbbDown.Image = global::GalroRo.Interior.Data.Gui.Properties.Resources.MoveDownHS;
            this.tbbDown.Name = "tbbDown";
            this.tbbDown.Size = new System.Drawing.Size(58, 22);
            this.tbbDown.Text = "Down";
            this.tbbDown.ToolTipText = "Move the selected fields down";
            this.tbbDown.Click += new System.EventHandler(this.tbbDown_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 28);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvFields);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pgEditField);
            this.splitContainer.Size = new System.Drawing.Size(536, 420);
            this.splitContainer.SplitterDistance = 241;
            this.splitContainer.SplitterWidth = 6;
            this.splitContainer.TabIndex = 12;
            // 
            // lvFields
            // 
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvcName,
            this.lvcType,
            this.lvcSize});
            this.lvFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFields.FullRowSelect = true;
            this.lvFields.HideSelection = false;
            this.lvFields.Location = new System.Drawing.Point(0, 0);
            this.lvFields.MultiSelect = false;
            this.lvFields.Name = "lvFields";
            this.lvFields.Size = new System.Drawing.Size(241, 420);
            this.lvFields.TabIndex = 11;
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = System.Windows.Forms.View.Details;
            this.lvFields.SelectedIndexChanged += new System.EventHandler(this.lvFields_SelectedIndexChanged);
            // 
            // lvcName
            // 
            this.lvcName.Text = "Name";
            this.lvcName.Width = 120;
            // 
            // lvcType
            // 
            this.lvcType.Text = "Type";
            this.lvcType.Width = 80;
            // 
            // lvcSize
            // 
            this.lvcSize.Text = "Size";
            // 
            // pgEditField
            // 
            this.pgEditField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgEditField.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgEditField.Location = new System.Drawing.Point(0, 0);
            this.pgEditField.Name = "pgEditField";
            this.pgEditField.Size = new System.Drawing.Size(289, 420);
            this.pgEditField.TabIndex = 13;
            // 
            // EditSchemaDialog
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 489);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDone);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "EditSchemaDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Edit Columns";
            this.Load += new System.EventHandler(this.EditSchemaDialog_Load);
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Designer generated code
		#endregion Windows Form Designer generated code
	}
}
