/*
 * Builds a grouped summary of the open report source. For each distinct value of the column picked
 * in "On change of", it counts rows and filled and empty cells of the column picked in
 * "Summarise", plus minimum and maximum, and for numeric columns also total and average.
 * OpenReport creates the summary table and subscribes to column changes on the source.
 * UpdateFieldLists fills the two combo boxes, and UpdateTable rebuilds the summary columns for the
 * chosen pair and clears its rows. Only the Refresh button fills rows again. CloseReport detaches
 * the handler and disposes the table.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using GalroRo.Interior.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Forms.Extensions.Collections;
using GalroRo.Interior.Forms.Extensions.CommandSystem;
using GalroRo.Products.TabularTextEditor.CommandFrame;
using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor
{
	public class Control_ViewSummary : GalroRo.Products.TabularTextEditor.Control_View
	{
		/// <summary>
		/// Created in OpenReport and disposed and nulled in CloseReport; UpdateTable rebuilds its
		/// columns and btnUpdate_Click refills its rows, looking columns up by the names
		/// UpdateTable gives them.
		/// </summary>
		private GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Table _tblSummary;
		/// <summary>
		/// True only while UpdateFieldLists rebinds the combo boxes, so the SelectedIndexChanged
		/// handlers skip rebuilding the table for each intermediate selection the rebinding raises.
		/// </summary>
		private bool bListUpdate = false;

		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.ComboBox cbSummaryField;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbChangeField;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public Control_ViewSummary()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnUpdate = new System.Windows.Forms.Button();
			this.cbSummaryField = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbChangeField = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.pnlHeader.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHeader
			// 
			this.pnlHeader.BackColor = System.Drawing.Color.Gainsboro;
			this.pnlHeader.Controls.Add(this.tableLayoutPanel);
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Size = new System.Drawing.Size(639, 70);
			this.pnlHeader.Controls.SetChildIndex(this.lblTitle, 0);
			this.pnlHeader.Controls.SetChildIndex(this.btnClose, 0);
			this.pnlHeader.Controls.SetChildIndex(this.tableLayoutPanel, 0);
			// 
			// btnClose
			// 
			this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnClose.FlatAppearance.MouseDownBackColor = SystemColors.GradientActiveCaption;
			this.btnClose.FlatAppearance.MouseOverBackColor = SystemColors.GradientInactiveCaption;
			this.btnClose.Location = new System.Drawing.Point(616, 8);
			// 
			// btnUpdate
			// 
			this.btnUpdate.BackColor = System.Drawing.Color.Transparent;
			this.btnUpdate.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnUpdate.Location = new System.Drawing.Point(552, 0);
			this.btnUpdate.Margin = new System.Windows.Forms.Padding(0);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(80, 22);
			this.btnUpdate.TabIndex = 2;
			this.btnUpdate.Text = "Refresh";
			this.btnUpdate.UseVisualStyleBackColor = false;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// cbSummaryField
			// 
			this.cbSummaryField.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbSummaryField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSummaryField.Location = new System.Drawing.Point(294, 0);
			this.cbSummaryField.Margin = new System.Windows.Forms.Padding(0);
			this.cbSummaryField.Name = "cbSummaryField";
			this.cbSummaryField.Size = new System.Drawing.Size(150, 21);
			this.cbSummaryField.TabIndex = 1;
			this.cbSummaryField.SelectedIndexChanged += new System.EventHandler(this.cbSummaryField_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(230, 0);
			this.label2.Margin = new System.Windows.Forms.Padding(0);
			this.label2.Name = "label2";
			this.label2.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.label2.Size = new System.Drawing.Size(64, 22);
			this.label2.TabIndex = 5;
			this.label2.Text = "Summarise";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbChangeField
			// 
			this.cbChangeField.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbChangeField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChangeField.Location = new System.Drawing.Point(80, 0);
			this.cbChangeField.Margin = new System.Windows.Forms.Padding(0);
			this.cbChangeField.Name = "cbChangeField";
			this.cbChangeField.Size = new System.Drawing.Size(150, 21);
			this.cbChangeField.TabIndex = 0;
			this.cbChangeField.SelectedIndexChanged += new System.EventHandler(this.cbChangeField_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(5, 0);
			this.label1.Margin = new System.Windows.Forms.Padding(0);
			this.label1.Name = "label1";
			this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label1.Size = new System.Drawing.Size(75, 22);
			this.label1.TabIndex = 4;
			this.label1.Text = "On change of";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(3, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(603, 29);
			this.lblTitle.TabIndex = 3;
			this.lblTitle.Text = "-";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel.ColumnCount = 7;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel.Controls.Add(this.label1, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.btnUpdate, 5, 0);
			this.tableLayoutPanel.Controls.Add(this.cbChangeField, 2, 0);
			this.tableLayoutPanel.Controls.Add(this.label2, 3, 0);
			this.tableLayoutPanel.Controls.Add(this.cbSummaryField, 4, 0);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 40);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 2;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(637, 28);
			this.tableLayoutPanel.TabIndex = 6;
			// 
			// Control_ViewSummary
			// 
			this.HeaderBackColor = System.Drawing.Color.Gainsboro;
			this.Name = "Control_ViewSummary";
			this.Size = new System.Drawing.Size(639, 360);
			this.Load += new System.EventHandler(this.Control_ViewSummary_Load);
			this.pnlHeader.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region - Properties -
		/// <summary>
		/// Header font and colour are those of the title label.
		/// </summary>
		public override System.Drawing.Font HeaderFont
		{
			get
			{
				return lblTitle.Font;
			}
			set
			{
				lblTitle.Font = value;
			}
		}

		public override Color HeaderFontColor
		{
			get
			{
				return lblTitle.ForeColor;
			}
			set
			{
				lblTitle.ForeColor = value;
			}
		}
		#endregion

		#region - Controls -
		/// <summary>
		/// Lists are filled first so both selections exist before UpdateTable runs; passing true
		/// skips the Begin/EndLargeUpdate pair.
		/// </summary>
		private void Control_ViewSummary_Load(object sender, EventArgs e)
		{
			UpdateFieldLists();
			UpdateTable(true);

			UpdateTitle();
		}

		/// <summary>
		/// Either selection change rebuilds the columns and clears the rows, so the grid stays
		/// empty until Refresh is pressed.
		/// </summary>
		private void cbChangeField_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!bListUpdate)
			{
				UpdateTable(false);

				UpdateTitle();
			}
		}

		private void cbSummaryField_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!bListUpdate)
			{
				UpdateTable(false);

				UpdateTitle();
			}
		}

		/// <summary>
		/// Walks every source row once and keeps one summary row per change-column value in htRows,
		/// so Count always equals Filled plus Empty for each group. It relies on UpdateTable having
		/// built columns for the same selections; Minimum, Maximum, Average and Total may be absent
		/// and are null-checked, while the four counters are used unchecked.
		/// </summary>
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			Column cSource, cValue;
			object objValue, objDB;
			object objValueTyped;
			Row rSummary;
			Hashtable htRows = new Hashtable();
			Column cValueIndex = null, cCount = null, cFilled = null, cEmpty = null;
			Column cMin = null, cMax = null, cAverage = null, cTotal = null;

			BeginLargeUpdate();

			cSource = (Column)cbChangeField.SelectedValue;
			cValue = (Column)cbSummaryField.SelectedValue;

			// Only rows are cleared; the columns from UpdateTable stay.
			_tblSummary.Rows.Clear();

			cValueIndex = _tblSummary.Columns["Name"];
			cCount = _tblSummary.Columns["Count"];
			cFilled = _tblSummary.Columns["Filled"];
			cEmpty = _tblSummary.Columns["Empty"];
			cMin = _tblSummary.Columns["Minimum"];
			cMax = _tblSummary.Columns["Maximum"];
			cAverage = _tblSummary.Columns["Average"];
			cTotal = _tblSummary.Columns["Total"];

			for (int intRow = 0; intRow < BaseSource.Rows.Count; intRow++)
			{
				//Get our source value(key)
				objValue = BaseSource.GetValue(intRow, cSource);
				// Hashtable keys cannot be null, so null source values are keyed as DBNull and all
				// fall into one group whose Name cell holds null.
				objDB = objValue == null ? DBNull.Value : objValue;

				//Get our value to summarise
				objValueTyped = cValue.GetTypedValue(BaseSource.GetValue(intRow, cValue));

				// For change values A, B, A this yields two summary rows, with A's Count reaching
				// 2 and B's Count 1.
				rSummary = (Row)htRows[objDB];
				if (rSummary == null)
				{
					rSummary = _tblSummary.CreateRow();

					rSummary[cValueIndex] = objValue;
					// Counters are boxed as long because the increments below unbox them as long;
					// a boxed int here would fail those casts.
					rSummary[cCount] = 0L;
					rSummary[cFilled] = 0L;
					rSummary[cEmpty] = 0L;

					if (cAverage != null)
					{
						// Average and Total start at zero converted to each column's own system
						// type, the type _Add and _Divide later switch on.
						rSummary[cAverage] = Convert.ChangeType(0D, cAverage.SystemType);
					}

					if (cTotal != null)
					{
						rSummary[cTotal] = Convert.ChangeType(0D, cTotal.SystemType);
					}

					_tblSummary.Rows.Add(rSummary);
					htRows.Add(objDB, rSummary);
				}

				// Process our summary detail
				if (objValueTyped != null)
				{
					//Process if value is non-empty
					rSummary[cFilled] = ((long)rSummary[cFilled]) + 1;

					//Minimum Value Update
					if (cMin != null)
					{
						// The first non-empty value seeds Minimum; later values replace it only
						// when Comparer.Default ranks them lower, so 5, 3, 8 leaves 3 here and 8
						// in Maximum.
						if (!(rSummary.IsNull(cMin)))
						{
							if (Comparer.Default.Compare(objValueTyped, rSummary[cMin]) < 0)
							{
								rSummary[cMin] = objValueTyped;
							}
						}
						else
						{
							rSummary[cMin] = objValueTyped;
						}
					}
						
					//Maximum Value Update
					if (cMax != null)
					{
						if (!(rSummary.IsNull(cMax)))
						{
							if (Comparer.Default.Compare(objValueTyped, rSummary[cMax]) > 0)
							{
								rSummary[cMax] = objValueTyped;
							}
						}
						else
						{
							rSummary[cMax] = objValueTyped;
						}
					}

					//Total Value Update
					if (cTotal != null)
					{
						// The running total is kept in the Total column's system type through
						// _Add.
						rSummary[cTotal] = _Add(cTotal.SystemType, rSummary[cTotal], objValueTyped);
					}

					//Average Update
					if (cAverage != null && cTotal != null)
					{
						// The average is recomputed after every filled value as total over Filled,
						// which is at least 1 here; a total of 7 over 2 gives 3.5 in decimal but 3
						// in the integer family, where division truncates.
						rSummary[cAverage] = _Divide(cAverage.SystemType, Convert.ChangeType(rSummary[cTotal], cAverage.SystemType), rSummary[cFilled]);
					}
				}
				else
				{
					//Empty
					rSummary[cEmpty] = ((long)rSummary[cEmpty]) + 1;
				}

				//Record a count (for each row pass through)
				rSummary[cCount] = ((long)rSummary[cCount]) + 1;
			}

			//Perform a sort on the source
			_TypedSource.Rows.Sort.SetFromColumn(cValueIndex, RowSort.Direction.Ascending);

			// Closes the large update opened at the start, after the view has been sorted
			// ascending by the Name column.
			EndLargeUpdate();

			// Sized after the rows exist so widths fit the new contents.
			AutoWidthColumns();
		}

		/// <summary>
		/// Any column change on the source rebinds both lists, keeping earlier selections by value,
		/// then rebuilds the summary columns and title.
		/// </summary>
		private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
		{
			UpdateFieldLists();

			UpdateTable(false);

			UpdateTitle();
		}
		#endregion

		#region - Report Interface -
	
		/// <summary>
		/// The returned simple view over the new summary table is what this control shows; the
		/// source's column changes are watched from here until CloseReport.
		/// </summary>
		protected override Reporting.ReportSource.Views.View OpenReport(Reporting.Interfaces.IReportSource rsNew)
		{
			_tblSummary = new Table();
			ViewTable vtReport = _tblSummary.CreateSimpleView();

			BaseSource.Columns.ColumnChange += new ColumnChangeEventHandler(Columns_ColumnChange);

			return vtReport;
		}

		protected internal override Target CreateCommandTarget()
		{
			return new TargetView(this);
		}

		protected override void UpdateName()
		{
			UpdateTitle();
		}

		/// <summary>
		/// The summary is computed output, so editing is always switched off.
		/// </summary>
		protected override void UpdateInterface()
		{
			EnableEditing = false;
		}

		/// <summary>
		/// The handler is detached before base.CloseReport runs, and the summary table is disposed
		/// only after it.
		/// </summary>
		protected override void CloseReport()
		{
			if (BaseSource != null)
			{
				BaseSource.Columns.ColumnChange -= new ColumnChangeEventHandler(Columns_ColumnChange);
			}

			base.CloseReport ();

			if (_tblSummary != null)
			{
				_tblSummary.Dispose();
				_tblSummary = null;
			}
		}
		#endregion

		#region - Private -
		/// <summary>
		/// CurrentSource is cast to ViewTable, the type OpenReport returns; UpdateTable's null
		/// check and the Refresh sort go through it.
		/// </summary>
		private ViewTable _TypedSource
		{
			get
			{
				return (ViewTable)CurrentSource;
			}
		}

		/// <summary>
		/// Each combo box gets its own list; two WinForms combo boxes bound to one list would share
		/// one position and move their selections together.
		/// </summary>
		private void UpdateFieldLists()
		{
			bListUpdate = true;

			if (BaseSource != null)
			{
				ListEntryCollection lcChange = new ListEntryCollection(BaseSource.Columns, "Name");

				// The previous selection is read before rebinding, because setting DataSource
				// resets it, and is put back by value afterwards.
				Column cValue = cbChangeField.SelectedValue as Column;

				cbChangeField.DataSource = lcChange;
				cbChangeField.DisplayMember = "Name";
				cbChangeField.ValueMember = "Value";

				if (cValue != null)
				{
					cbChangeField.SelectedValue = cValue;
				}

				ListEntryCollection lcSummary = new ListEntryCollection(BaseSource.Columns, "Name");

				Column cSummarise = cbSummaryField.SelectedValue as Column;

				cbSummaryField.DataSource = lcSummary;
				cbSummaryField.DisplayMember = "Name";
				cbSummaryField.ValueMember = "Value";

				if (cSummarise != null)
				{
					cbSummaryField.SelectedValue = cSummarise;
				}
			}
			else
			{
				// With no source both lists are emptied.
				cbChangeField.DataSource = null;
				cbSummaryField.DataSource = null;
			}

			UpdateControlWidth();

			bListUpdate = false;
		}

		/// <summary>
		/// Lays the header controls out left to right with 5-pixel gaps; a label 70 wide puts the
		/// first combo at 75, and each combo is its widest item plus 20 for the drop-down button.
		/// </summary>
		private void UpdateControlWidth()
		{
			label1.Left = 0;
			label1.Width = MeasureWidth(label1, label1.Text);

			cbChangeField.Left = label1.Right + 5;
			cbChangeField.Width = MeasureMaxWidth(cbChangeField, cbChangeField.Items) + 20;

			label2.Left = cbChangeField.Right + 5;
			label2.Width = MeasureWidth(label2, label2.Text);

			cbSummaryField.Left = label2.Right + 5;
			cbSummaryField.Width = MeasureMaxWidth(cbSummaryField, cbSummaryField.Items) + 20;
		}

		/// <summary>
		/// Does nothing unless a typed source exists and both selections are columns. Rows are
		/// always cleared, so the summary stays empty until Refresh. bLoading skips
		/// Begin/EndLargeUpdate for the first build on Load.
		/// </summary>
		private void UpdateTable(bool bLoading)
		{
			if (_TypedSource != null)
			{
				if (cbChangeField.SelectedValue is Column && cbSummaryField.SelectedValue is Column)
				{
					Column cSource = (Column)cbChangeField.SelectedValue;
					Column cValue = (Column)cbSummaryField.SelectedValue;

					if (!bLoading)
					{
						BeginLargeUpdate();
					}

					_tblSummary.Columns.BeginEdit();
					_tblSummary.Rows.Clear();
					_tblSummary.Columns.Clear();

					// The Name column is built from the change column, so group keys show as they
					// do in the source.
					_tblSummary.Columns.Add("Name", cSource);
					_tblSummary.Columns.Add("Count", Column.ColumnType.Number);
					_tblSummary.Columns.Add("Filled", Column.ColumnType.Number);
					_tblSummary.Columns.Add("Empty", Column.ColumnType.Number);

					// Boolean, text and date or time types get only Minimum and Maximum; numeric
					// types add Average and Total; any other type keeps just the four counters.
					switch (cValue.OutputType)
					{
						case Column.ColumnType.Boolean:
						case Column.ColumnType.Text:
						case Column.ColumnType.Date:
						case Column.ColumnType.Time:
						case Column.ColumnType.DateTime:
							_tblSummary.Columns.Add("Minimum", cValue);
							_tblSummary.Columns.Add("Maximum", cValue);
							break;
						case Column.ColumnType.Currency:
						case Column.ColumnType.Percent:
						case Column.ColumnType.Decimal:
						case Column.ColumnType.Number:
							_tblSummary.Columns.Add("Minimum", cValue);
							_tblSummary.Columns.Add("Maximum", cValue);

							// A Number average gets a Decimal column shown to at most three
							// decimals, so 7 over 2 shows as 3.5. Other numeric types average in
							// their own type.
							if (cValue.OutputType == Column.ColumnType.Number)
							{
								_tblSummary.Columns.Add("Average", Column.ColumnType.Decimal);
								_tblSummary.Columns["Average"].Format = "0.###";
							}
							else
							{
								_tblSummary.Columns.Add("Average", cValue);
							}

							_tblSummary.Columns.Add("Total", cValue.OutputType);
							break;
					}

					_tblSummary.Columns.EndEdit();

					AutoWidthColumns();

					if (!bLoading)
					{
						EndLargeUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Builds, for example, "Summary of 'Price' on change of 'Region'", with "-" for a missing
		/// selection, stores it as the source name and shows that name in the title label.
		/// </summary>
		private void UpdateTitle()
		{
			StringBuilder sbTitle = new StringBuilder();
			Column cSource = cbChangeField.SelectedValue as Column;
			Column cSummary = cbSummaryField.SelectedValue as Column;

			sbTitle.Append("Summary of '");

			if (cSummary != null)
			{
				sbTitle.Append(cSummary.Name);
			}
			else
			{
				sbTitle.Append("-");
			}

			sbTitle.Append("' on change of '");

			if (cSource != null)
			{
				sbTitle.Append(cSource.Name);
			}
			else
			{
				sbTitle.Append("-");
			}

			sbTitle.Append("'");

			CurrentSource.Name = sbTitle.ToString();

			lblTitle.Text = CurrentSource.Name;
		}

		/// <summary>
		/// Picks decimal, double, long or ulong arithmetic from the type code of typeSystem;
		/// objLeft is unboxed straight to that type while objRight is converted first, and any
		/// other type code returns null.
		/// </summary>
		private object _Add(Type typeSystem, object objLeft, object objRight)
		{
			switch (Type.GetTypeCode(typeSystem))
			{
				case TypeCode.Decimal:
					return ((decimal)objLeft) + ((decimal)Convert.ChangeType(objRight, typeof(decimal)));
				case TypeCode.Single:
				case TypeCode.Double:
					return ((double)objLeft) + ((double)Convert.ChangeType(objRight, typeof(double)));
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
					return ((long)objLeft) + ((long)Convert.ChangeType(objRight, typeof(long)));
				case TypeCode.SByte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return ((ulong)objLeft) + ((ulong)Convert.ChangeType(objRight, typeof(ulong)));
			}

			return null;
		}

		/// <summary>
		/// Same type families as _Add; the long and ulong cases truncate, and a zero divisor throws
		/// in the decimal and integer cases but gives infinity for double.
		/// </summary>
		private object _Divide(Type typeSystem, object objLeft, object objRight)
		{
			switch (Type.GetTypeCode(typeSystem))
			{
				case TypeCode.Decimal:
					return ((decimal)objLeft) / ((decimal)Convert.ChangeType(objRight, typeof(decimal)));
				case TypeCode.Single:
				case TypeCode.Double:
					return ((double)objLeft) / ((double)Convert.ChangeType(objRight, typeof(double)));
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
					return ((long)objLeft) / ((long)Convert.ChangeType(objRight, typeof(long)));
				case TypeCode.SByte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return ((ulong)objLeft) / ((ulong)Convert.ChangeType(objRight, typeof(ulong)));
			}

			return null;
		}



		/// <summary>
		/// Width of the text plus a quarter of the font height as spacing; with font height 13 that
		/// adds 3, since integer division drops the remainder.
		/// </summary>
		public int MeasureWidth(Control cntOwner, string strMeasure)
		{
			int intMeasure = 0;
			Graphics gMeasure = cntOwner.CreateGraphics();

			intMeasure = (int)gMeasure.MeasureString(strMeasure, cntOwner.Font).Width;

			//Account for a minimum spacing of a quarter of the font height
			intMeasure += cntOwner.Font.Height / 4;

			gMeasure.Dispose();

			return intMeasure;
		}

		/// <summary>
		/// Returns the widest item's ToString width plus the same spacing; an empty collection
		/// gives 0, leaving a combo box just the 20 added by UpdateControlWidth.
		/// </summary>
		public int MeasureMaxWidth(Control cntOwner, ICollection colData)
		{
			int intMax = 0, intMeasure = 0;
			Graphics gMeasure = cntOwner.CreateGraphics();
			string strMeasure;
			object[] aValues;

			aValues = new object[colData.Count];
			colData.CopyTo(aValues, 0);

			for (int intIndex = 0; intIndex < aValues.Length; intIndex++)
			{
				strMeasure = aValues[intIndex].ToString();
				intMeasure = (int)gMeasure.MeasureString(strMeasure, cntOwner.Font).Width;

				//Account for a minimum spacing of a quarter of the font height
				intMeasure += cntOwner.Font.Height / 4;

				if (intMeasure > 0 && intMeasure > intMax)
				{
					intMax = intMeasure;
				}
			}

			gMeasure.Dispose();

			return intMax;
		}
		#endregion
	}
}
