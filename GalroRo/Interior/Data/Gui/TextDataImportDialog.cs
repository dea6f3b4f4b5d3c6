/*
 * Lets the user pick a delimited text file, preview its first records and map each entry of
 * Mappings to one of the file's columns. Any change to the file name, the delimiters or the
 * preview count runs TextFile_Preview, which builds a reader from the delimiter settings, rebuilds
 * the source column list through Mappings_ApplySourceSchema and refills the preview grid. The
 * mapping rows in m_dttbMappings line up by index with m_mcMappings and store a source ordinal,
 * with -1 for unmapped. The rows are built once, in Load, so callers fill Mappings before showing
 * the dialog. Done writes each row's choice back as that mapping's Destination.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GalroRo.Interior.Forms;
using GalroRo.Interior.Data.Schema;
using System.Data;
using Field = GalroRo.Interior.Data.Schema.Mapping.Field;
using GalroRo.Interior.Text.Parser;
using System.Text.RegularExpressions;
using System.IO;
using GalroRo.Interior.Forms.Extensions;

namespace GalroRo.Interior.Data.Gui
{
	public partial class TextDataImportDialog : Form
	{
		private IContainer components = null;
		/// <summary>
		/// Filled by the caller through Mappings; row i of m_dttbMappings is built from entry i,
		/// and btnDone_Click relies on that order.
		/// </summary>
		private MappingCollection m_mcMappings = new MappingCollection();
		/// <summary>
		/// Index 0 holds the "&lt;Not mapped&gt;" entry with ordinal -1, and header column n sits
		/// at index n+1, so an ordinal plus one gives its index.
		/// </summary>
		private List<Field> m_lstSourceColumns = new List<Field>();
		/// <summary>
		/// Stays null until Load, so previews started earlier, such as by setting FileName, do
		/// nothing and leave Done disabled.
		/// </summary>
		private DataTable m_dttbPreview = null;
		private DataTable m_dttbMappings = null;

		public TextDataImportDialog()
		{
			InitializeComponent();
			// Set before any rows exist, so every mapping row gets this cell type.
			dgvcMappedSource.CellTemplate = new MappedSourceCell();
		}

		public MappingCollection Mappings
		{
			get { return m_mcMappings; }
		}

		public String FileName
		{
			get { return tbxFileName.Text; }
			// Setting the text raises TextChanged, which rebuilds the preview.
			set { tbxFileName.Text = value; }
		}

		public String FileFilter
		{
			get { return openFileDialog.Filter; }
			set { openFileDialog.Filter = value; }
		}

		public bool HasHeader
		{
			get { return textDelimeterControl.HasHeader; }
		}

		public TextDataReader CreateReader()
		{
			// Each call opens a new reader, or returns null if the file does not exist; the dialog
			// keeps no reference to it.
			return TextFile_CreateDataReader();
		}

		public TokenArray CreateTokenArray()
		{
			return TextFile_CreateTokenArray();
		}

		private void TextDataImportDialog_Load(object sender, EventArgs e)
		{
			if (Owner != null)
				Icon = Owner.Icon;
			else
				ShowIcon = false;
			m_dttbPreview = new DataTable("Preview");
			dgvPreview.DoubleBuffered(true);
			dgMappings.DoubleBuffered(true);
			dgvPreview.AutoGenerateColumns = false;
			// The table must exist before the schema step re-maps its rows and before UpdateSource
			// adds them.
			Mappings_Initialise();
			// With null, the combo list holds only the "<Not mapped>" entry until a file is
			// previewed.
			Mappings_ApplySourceSchema(null);
			Mappings_UpdateSource();
			Mappings_SizeToContent();
			GUI_Initialise();
			GUI_Update();
		}

		private void btnDone_Click(object sender, EventArgs e)
		{
			if (GUI_HaveRequiredFields())
			{
				// Row p_intCtr was built from m_mcMappings[p_intCtr], so each choice goes back to
				// the mapping it came from.
				for (int p_intCtr = 0; p_intCtr < m_dttbMappings.Rows.Count; p_intCtr++)
				{
					DataRow item = m_dttbMappings.Rows[p_intCtr];
					int mappedSource = (int)item["MappedSource"];
					// For example, MappedSource 2 reads index 3, which is the third header column.
					if (mappedSource != -1)
						m_mcMappings[p_intCtr].Destination = m_lstSourceColumns[mappedSource + 1];
					else
						m_mcMappings[p_intCtr].Destination = null;
				}
				this.DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show("There are field mappings missing !", "Test Data Import Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				dgMappings.Focus();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnFile_Click(object sender, EventArgs e)
		{
			// Applies a default filter only when the caller left FileFilter empty.
			if (String.IsNullOrEmpty(openFileDialog.Filter))
				openFileDialog.Filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt|Log files (*.log)|*.log|All files (*.*)|*.*";
			openFileDialog.FileName = tbxFileName.Text;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
				tbxFileName.Text = openFileDialog.FileName;
		}

		private void tbxFileName_TextChanged(object sender, EventArgs e)
		{
			TextFile_Preview();
		}

		private void btnSeperators_Click(object sender, EventArgs e)
		{
			textDelimeterControl.Visible = !textDelimeterControl.Visible;
		}

		private void textDelimeterControl_VisibleChanged(object sender, EventArgs e)
		{
			btnSeperators.Image = (textDelimeterControl.Visible ? Properties.Resources.DataContainer_MovePreviousHS : Properties.Resources.DataContainer_MoveNextHS);
		}

		private void textDelimeterControl_DelimetersChanged(object sender, EventArgs e)
		{
			TextFile_Preview();
		}

		private void nudPreviewLines_ValueChanged(object sender, EventArgs e)
		{
			TextFile_Preview();
		}

		private void dgvPreview_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Preview columns are added in header order, so the clicked column index equals its
			// ordinal and is stored in the current row's MappedSource column (index 2).
			if (dgMappings.CurrentRow != null)
				m_dttbMappings.Rows[dgMappings.CurrentRow.Index][2] = e.ColumnIndex;
		}

		private void dgMappings_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// With a handler attached the grid does not show its own error dialog; this body takes
			// no further action.
			DataGridView grid = (DataGridView)sender;
			DataGridViewCell cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
		}

		private void dgMappings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			GUI_Update();
		}

		private void dgMappings_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void GUI_Update()
		{
			bool requiredFields = GUI_HaveRequiredFields();
			bool mappedFields = (GUI_CountSetFields() > 0);
			// Done needs every required field mapped and at least one field set. With no mapping
			// rows the count is the source list size, which is at least 1 because of the
			// placeholder.
			btnDone.Enabled = (requiredFields && mappedFields);
		}

		private void GUI_Initialise()
		{
			// These are typed as escape text: the record end is the four characters backslash r
			// backslash n, which TextFile_CreateTokenArray unescapes to CR LF.
			textDelimeterControl.FieldSeparate = ",";
			textDelimeterControl.FieldOpen = "\"";
			textDelimeterControl.FieldClose = "\"";
			textDelimeterControl.RecordClose = @"\r\n";
			textDelimeterControl.HasHeader = true;
		}

		private bool GUI_HaveRequiredFields()
		{
			// Before Load the table is null, so the required check fails.
			if (m_dttbMappings == null)
				return false;

			bool blnMissingRequired = false;
			foreach (DataRow drMapping in m_dttbMappings.Rows)
			{
				// A required row with -1 fails the check; unrequired rows may stay unmapped.
				if ((bool)drMapping["Required"] && (int)drMapping["MappedSource"] == -1)
				{
					blnMissingRequired = true;
					break;
				}
			}
			return !blnMissingRequired;
		}

		private int GUI_CountSetFields()
		{
			if (m_dttbMappings == null)
				return m_lstSourceColumns.Count;
			if (m_dttbMappings.Rows.Count == 0)
				return m_lstSourceColumns.Count;
			else {
				int intCount = 0;
				foreach (DataRow item in m_dttbMappings.Rows)
					if ((int)item["MappedSource"] != -1)
						++intCount;
				return intCount;
			}
		}

		private void Mappings_Initialise()
		{
			m_dttbMappings = new DataTable("Mappings");

			DataColumn column = new DataColumn("Required", typeof(Boolean));
			column.AllowDBNull = false;
			// Read-only in the table, so the Required check box cannot be edited.
			column.ReadOnly = true;
			m_dttbMappings.Columns.Add(column);

			column = new DataColumn("LocalName", typeof(String));
			column.AllowDBNull = false;
			m_dttbMappings.Columns.Add(column);

			column = new DataColumn("MappedSource", typeof(int));
			column.AllowDBNull = false;
			// New rows start unmapped unless a value is assigned.
			column.DefaultValue = -1;
			m_dttbMappings.Columns.Add(column);

			dgMappings.DataSource = m_dttbMappings;
		}

		private void Mappings_UpdateSource()
		{
			if (m_mcMappings.Count > 0) 
			{ 
				foreach (Mapping mapping in m_mcMappings) 
				{ 
					DataRow drMapping = m_dttbMappings.NewRow(); 
					drMapping["Required"] = mapping.Required; 
					drMapping["LocalName"] = mapping.Source.Name; 
					drMapping["MappedSource"] = mapping.Default; 
					m_dttbMappings.Rows.Add(drMapping); 
				} 
				dgMappings.AutoResizeColumns(); 
			} 
			else 
			{ 
				// With no mappings the mapping panel is collapsed and only the preview is shown.
				splitContainer.Panel2Collapsed = true; 
				splitContainer.Panel2.Visible = false; 
			} 
		}

		private void Mappings_ApplySourceSchema(TextDataReader.ColumnCollection ccHeaderCols)
		{
			// Clears old preview columns; AutoGenerateColumns is off, so the columns added here
			// bind to the preview table by DataPropertyName.
			dgvPreview.Columns.Clear();
			m_lstSourceColumns.Clear();

			m_lstSourceColumns.Add(new Field("<Not mapped>", -1));
			if (ccHeaderCols != null)
			{
				for (int p_intCtr = 0; p_intCtr < ccHeaderCols.Count; p_intCtr++)
				{
					TextDataReader.Column item = ccHeaderCols[p_intCtr];
					DataGridViewColumn column = new DataGridViewTextBoxColumn
					{
						Name = item.Name,
						HeaderText = item.Name,
						DataPropertyName = item.Name,
						SortMode = DataGridViewColumnSortMode.NotSortable
					};
					dgvPreview.Columns.Add(column);

					m_lstSourceColumns.Add(new Field(item.Name, p_intCtr));
				}

				for (int p_intCtr = 0; p_intCtr < m_dttbMappings.Rows.Count; p_intCtr++)
				{
					DataRow drMapping = m_dttbMappings.Rows[p_intCtr];
					int intMappedSource = (int)drMapping["MappedSource"];
					string strLocalName = (string)drMapping["LocalName"];
					// Each field is matched again by name, ignoring case, against the new header.
					// If nothing matches, it keeps its previous ordinal while that ordinal lies within
					// the new header, and becomes unmapped otherwise.
					int intFound = FindMappedColumn(strLocalName, intMappedSource);
					// The check also keeps -1 as unmapped. For example, with 3 header columns, a
					// row at ordinal 4 whose name finds no match becomes -1.
					drMapping["MappedSource"] = (intFound < ccHeaderCols.Count) ? intFound : -1;
				}
			}
			DataGridViewComboBoxColumn dgvcbcSourceSchema = (DataGridViewComboBoxColumn)dgMappings.Columns[2];
			// The combo shows each Field's Name and stores its Ordinal as an int, matching the
			// MappedSource column type.
			dgvcbcSourceSchema.DataSource = m_lstSourceColumns;
			dgvcbcSourceSchema.ValueMember = "Ordinal";
			dgvcbcSourceSchema.ValueType = typeof(int);
			dgvcbcSourceSchema.DisplayMember = "Name";
		}

		private void Mappings_SizeToContent()
		{
			if (dgMappings.Rows.Count > 0)
			{
				int intColWidth = 0;
				int intScrollWidth = 3;
				for (int p_intCtr = 0; p_intCtr < dgMappings.ColumnCount; p_intCtr++)
					if (dgMappings.Columns[p_intCtr].Visible)
						intColWidth += dgMappings.Columns[p_intCtr].Width;
				// Starts at 3 pixels and adds the system scroll bar width when the mapping grid
				// shows one.
				if (dgMappings.HasVScrollBar())
					intScrollWidth += SystemInformation.VerticalScrollBarWidth;
				// Gives the mapping panel just its visible column widths; for example 595 - 6 - 3
				// - 300 sets the splitter at 286, never below Panel1MinSize.
				int intSplitter = splitContainer.Width - splitContainer.SplitterWidth - intScrollWidth - intColWidth;
				splitContainer.SplitterDistance = Math.Max(intSplitter, splitContainer.Panel1MinSize);
			}
		}

		private int TextFile_Preview()
		{
			int intLines = 0;
			int intResultCols = 0;
			int intMaxResults = (int)nudPreviewLines.Value;
			TextDataReader tdrSource = null;

			if (m_dttbPreview != null)
			{
				// Detaches the grid before its table's rows and columns are cleared.
				dgvPreview.DataSource = null;
				m_dttbPreview.Rows.Clear();
				m_dttbPreview.Columns.Clear();
				try
				{
					this.Cursor = Cursors.WaitCursor;
					tdrSource = TextFile_CreateDataReader();
					if (tdrSource != null)
					{
						// Rebuilds the source list and re-maps the rows before the preview table
						// takes the new header.
						Mappings_ApplySourceSchema(tdrSource.Columns);
						int intResultColIndex = 0;

						foreach (TextDataReader.Column tdcColumn in tdrSource.Columns)
						{
							DataColumn dc = new DataColumn();
							dc.ColumnName = tdcColumn.Name;
							dc.DataType = typeof(string);
							m_dttbPreview.Columns.Add(dc);
							++intResultCols;
						}

						// Read() runs before the count test, so a record beyond the limit is read
						// but not added.
						while (tdrSource.Read() && intLines < intMaxResults)
						{
							DataRow drResult = m_dttbPreview.NewRow();
							// Stops at the smaller of the record's field count and the header
							// column count, so records of any length fit.
							for (intResultColIndex = 0; intResultColIndex < tdrSource.FieldCount && intResultColIndex < m_dttbPreview.Columns.Count; intResultColIndex++)
							{
								drResult[intResultColIndex] = tdrSource[intResultColIndex];
							}
							m_dttbPreview.Rows.Add(drResult);
							++intLines;
						}

						dgvPreview.DataSource = m_dttbPreview;
						dgvPreview.AutoResizeColumns();
						dgMappings.AutoResizeColumns();
						Mappings_SizeToContent();
					}
				}
				catch (Exception)
				{ }
				finally
				{
					if (tdrSource != null) tdrSource.Dispose();
					this.Cursor = Cursors.Default;
				}
			}

			// This sets Done by whether any rows and columns were read, replacing GUI_Update's
			// result; btnDone_Click checks the required fields again.
			if (intLines > 0 && intResultCols > 0)
				btnDone.Enabled = true;
			else
				btnDone.Enabled = false;
			return intLines;
		}

		private TextDataReader TextFile_CreateDataReader()
		{
			TextDataReader tdrSource = null;
			String strFileName = tbxFileName.Text;
			if (File.Exists(strFileName))
			{
				TokenArray taTokens = TextFile_CreateTokenArray();
				tdrSource = new TextDataReader(strFileName, taTokens, textDelimeterControl.HasHeader);
			}
			return tdrSource;
		}

		private TokenArray TextFile_CreateTokenArray()
		{
			TokenArray taTokens = new TokenArray();
			// Regex.Unescape turns typed escapes into characters, such as \t into a tab, and
			// throws ArgumentException on a malformed escape such as a trailing backslash.
			taTokens[TokenArray.TokenID.RecordOpen] = Regex.Unescape(textDelimeterControl.RecordOpen);
			taTokens[TokenArray.TokenID.RecordClose] = Regex.Unescape(textDelimeterControl.RecordClose);
			taTokens[TokenArray.TokenID.FieldOpen] = Regex.Unescape(textDelimeterControl.FieldOpen);
			taTokens[TokenArray.TokenID.FieldClose] = Regex.Unescape(textDelimeterControl.FieldClose);
			taTokens[TokenArray.TokenID.FieldSeparator] = Regex.Unescape(textDelimeterControl.FieldSeparate);
			return taTokens;
		}

		private int FindMappedColumn(String strName, int intDefault)
		{
			// Matches names ignoring case and returns the first match in list order, the
			// placeholder included.
			Field mapping = m_lstSourceColumns.Find(delegate(Field fldResult) { return String.Compare(fldResult.Name, strName, true) == 0; });
			if (mapping != null)
				return mapping.Ordinal;
			return intDefault;
		}

		/// <summary>
		/// The mapping column's cell. Mono needs it: its combo cell shows and parses the Ordinal itself,
		/// not through DisplayMember, so a chosen name never commits and the edit never ends, and its
		/// editor starts on the list's last position, not on the cell's value.
		/// </summary>
		private class MappedSourceCell : DataGridViewComboBoxCell
		{
			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				// Maps the stored ordinal to its name; int.Equals(object) matches only a boxed
				// int, so DBNull or other values go to the base cell.
				Field fldShown = ((List<Field>)DataSource).Find(fld => fld.Ordinal.Equals(value));
				return (fldShown != null ? fldShown.Name : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context));
			}

			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				// Maps a chosen name back to its ordinal, comparing names with case.
				Field fldChosen = ((List<Field>)DataSource).Find(fld => fld.Name.Equals(formattedValue));
				return (fldChosen != null ? fldChosen.Ordinal : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
			}

			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				// After the base setup, the editor is set to select the cell's stored ordinal.
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				((ComboBox)DataGridView.EditingControl).SelectedValue = GetValue(rowIndex);
			}
		}
	}
}
