/*
 * Links one Column of an IReportSource to the grid, with DataGridViewReportCell as the cell type.
 * Two optional delegates let callers shape it: one sets up the cell editor, and one replaces the
 * write of an edited value into the source. OutputFormat rebuilds a shared StringFormat from the
 * Column's alignment whenever the Column's ChangeCount differs from the version last applied.
 * After the source's columns are replaced, UpdateColumnReference finds the Column again by its
 * saved ID.
 */
using System;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using System.Drawing;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
	public class DataGridViewReportColumn : DataGridViewColumn
    {
        private IReportSource _fmtSource = null;
        private Column _colSource = null;
        /// <summary>
        /// The ID is kept so that the Column can be found again after the source's columns are
        /// replaced.
        /// </summary>
        private readonly uint _uintColumn;
        /// <summary>
        /// Holds the Column's ChangeCount as of the last format build; it starts at -1 before any
        /// build.
        /// </summary>
        private int _intColumnVersion = -1;
        private StringFormat _sfOutput = null;
        private ConfigureEditorDelegate _delConfigEdit = null;
        private UpdateValueDelegate _delUpdate = null;
        /// <summary>
        /// Both start at -1. The column only stores them, through EditRow and EditRowHeight.
        /// </summary>
        private int _intEditRow = -1;
        private int _intEditRowHeight = -1;

        public DataGridViewReportColumn(IReportSource fmtSource, Column colSource,
            ConfigureEditorDelegate delConfigEdit, UpdateValueDelegate delUpdate)
            : base(new DataGridViewReportCell())
        {
            _fmtSource = fmtSource;
            _colSource = colSource;
            _uintColumn = _colSource.ID;
            _delConfigEdit = delConfigEdit;
            _delUpdate = delUpdate;
            _sfOutput = new StringFormat(StringFormat.GenericTypographic);
            
            ReadOnly = false;
            // Programmatic sorting means clicking a header does not sort the grid itself.
            SortMode = DataGridViewColumnSortMode.Programmatic;
            Resizable = DataGridViewTriState.True;
        }

        /// <summary>
        /// Used only by Clone. The copy shares the source, the Column, the delegates and the cell
        /// template with the original. _intColumnVersion is not copied and keeps its -1, so the
        /// clone builds its own format the first time it is read.
        /// </summary>
        private DataGridViewReportColumn(DataGridViewReportColumn dgvrcCopy, DataGridViewReportCell dgvrcTemplate)
            : base(dgvrcTemplate)
        {
            _fmtSource = dgvrcCopy._fmtSource;
            _colSource = dgvrcCopy._colSource;
            _uintColumn = dgvrcCopy._uintColumn;
            _delConfigEdit = dgvrcCopy._delConfigEdit;
            _delUpdate = dgvrcCopy._delUpdate;
            // Each clone gets its own StringFormat so that alignment changes do not affect the
            // copy it came from.
            _sfOutput = (StringFormat)dgvrcCopy._sfOutput.Clone();
        }

        /// <summary>
        /// Clears the references to the source, Column, format and delegates before the base
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _fmtSource = null;
            _colSource = null;
            _sfOutput = null;
            _delConfigEdit = null;
            _delUpdate = null;

            base.Dispose(disposing);
        }

        public IReportSource Source { get { return _fmtSource; } }
        public Column Column { get { return _colSource; } }
        /// <summary>
        /// Each read first brings the format up to date, so callers get alignment that matches the
        /// Column's current setting.
        /// </summary>
        internal StringFormat OutputFormat { get { UpdateStringFormat(); return _sfOutput; } }
        internal int EditRow { get { return _intEditRow; } set { _intEditRow = value; } }
        internal int EditRowHeight { get { return _intEditRowHeight; } set { _intEditRowHeight = value; } }

        /// <summary>
        /// The clone also gets this column's header text, name, minimum width, width, sort mode and
        /// read-only state.
        /// </summary>
        public override object Clone()
        {
            DataGridViewReportColumn dgvrcClone = new DataGridViewReportColumn(this, (DataGridViewReportCell)CellTemplate);
            dgvrcClone.HeaderText = HeaderText;
            dgvrcClone.Name = Name;
            dgvrcClone.MinimumWidth = MinimumWidth;
            dgvrcClone.Width = Width;
            dgvrcClone.SortMode = SortMode;
            dgvrcClone.ReadOnly = ReadOnly;
            return dgvrcClone;
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Accepts only a DataGridViewReportCell or one of its base types; null is allowed.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewReportCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewReportCell");
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Replaces _colSource with the result of FindID for the ID saved at construction. Column
        /// and OutputFormat then read the new object.
        /// </summary>
        public void UpdateColumnReference()
        {
            _colSource = _fmtSource.Columns.FindID(_uintColumn);
        }

        /// <summary>
        /// Does nothing when no configure delegate was given.
        /// </summary>
        internal void ConfgiureEditor(ICellEditor iceEditor)
        {
            if (_delConfigEdit != null)
            {
                _delConfigEdit(iceEditor);
            }
        }

        /// <summary>
        /// Returns the delegate's or SetValue's result. Without a delegate, the grid column's Index
        /// is used as the column position in the source.
        /// </summary>
        internal bool UpdateValue(int intRow, object objValue)
        {
            if (_delUpdate != null)
            {
                // A supplied update delegate replaces the write to the source completely.
                return _delUpdate(this, intRow, objValue);
            }

            // DBNull coming from the grid is stored as null.
            return _fmtSource.SetValue(intRow, this.Index, objValue == System.DBNull.Value ? null : objValue); 
        }

        private void UpdateStringFormat()
        {
            // The format is rebuilt only when the column's ChangeCount has moved since the last
            // build.
            if (_intColumnVersion != Column.ChangeCount)
            {
                _intColumnVersion = Column.ChangeCount;

                _sfOutput.Trimming = StringTrimming.EllipsisCharacter;
                _sfOutput.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
                _sfOutput.LineAlignment = StringAlignment.Near;

                // For example, a Right column gives Far, so text sits against the cell's right
                // edge. Left and any other value give Near.
                switch (Column.Alignment)
                {
                    case Column.HAlignment.Right:
                        _sfOutput.Alignment = StringAlignment.Far;
                        break;

                    case Column.HAlignment.Center:
                        _sfOutput.Alignment = StringAlignment.Center;
                        break;

                    case Column.HAlignment.Left:
                    default:
                        _sfOutput.Alignment = StringAlignment.Near;
                        break;
                }
            }
        }
    }
}
