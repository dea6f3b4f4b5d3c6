namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using Reporting;
    using Reporting.Extensions;
    using GUI.DataGrid.Editors;
    using Reporting.ReportSource;
    using GUI.Editors;

    /// <summary>
    /// Represents a text box cell in a Report based grid
    /// </summary>
    public class DataGridViewReportCell : DataGridViewTextBoxCell {
        #region Constructors
        /// <summary>
        /// Constructor, never called directly.
        /// </summary>
        internal DataGridViewReportCell() : base() {
        }

        /// <summary>
        /// Internal copy constructor
        /// </summary>
        /// <param name="dgvrcCopy"></param>
        internal DataGridViewReportCell(DataGridViewReportCell dgvrcCopy) : base() {
        }
        #endregion

        #region "Base Implementation"
        /// <summary>
        /// Releases the cell's resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
        #endregion

        #region "Copy Implementation"
        /// <summary>
        /// Clones this instance
        /// </summary>
        /// <returns>the new clone</returns>
        public override object Clone() {
            return new DataGridViewReportCell(this);
        }
        #endregion

        #region "Report Implementation"
        private DataGridViewReportColumn GridColumn {
            // The cell must be attached to a grid, and its column must be a
            // DataGridViewReportColumn, or this cast fails.
            get { return ((DataGridViewReportColumn)this.DataGridView.Columns[this.ColumnIndex]); }
        }

        /// <summary>
        /// Retrieves the column in the Report from the cell
        /// </summary>
        public Column Column {
            get {
                return (this.GridColumn.Column);
            }
        }
        #endregion

        #region "Size Implementation"
        /// <summary>
        /// Gets the preferred size of the cell.  This is used for example in auto
        /// sizeing rows.
        /// </summary>
        /// <param name="graphics">graphics to draw on</param>
        /// <param name="cellStyle">style to use</param>
        /// <param name="rowIndex">row index of the cell</param>
        /// <param name="constraintSize">size of viewable area.  0 width and height means an unbounded area</param>
        /// <returns>the size needed to show the whole cell</returns>
        protected override Size GetPreferredSize(Graphics graphics,
            DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
            // measures the value string with the font of the cell style
            SizeF thissize = SizeF.Empty;
            if (RowInRange(rowIndex)) {
                // get the current value of the cell
                string strValue = this.GridColumn.Source.GetFormatedValue(rowIndex, this.GridColumn.Column);
                if (!string.IsNullOrEmpty(strValue)) {
                    // set the text drawing options
                    graphics.TextContrast = 6;
                    // These text options match the ones Paint uses before DrawString, so the
                    // measured size agrees with the drawn text.
                    graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                    //if the passed constaint size is zero    
                    //then it is an unconstrained measure
                    if (constraintSize.Width == 0) {
                        // measure no wrap veriosn
                        thissize = graphics.MeasureString(strValue, cellStyle.Font, 0, GridColumn.OutputFormat);
                        // now if its larger then the max size specified
                        if (!GridColumn.Column.AutoWidth
                            && thissize.Width > GridColumn.Column.Width
                            && GridColumn.Column.Width != null) {
                            // remeasure with the allowed width
                            thissize = graphics.MeasureString(strValue, cellStyle.Font,
                                GridColumn.Column.Width.Value, GridColumn.OutputFormat);
                        }
                    }
                    // if the passed height is zero then compute the
                    // height using the passed width constraint.
                    if (constraintSize.Height == 0) {
                        // A zero height asks for the height at the given width. When both
                        // constraints are zero, this measurement replaces the one made above.
                        thissize = graphics.MeasureString(strValue, cellStyle.Font,
                            constraintSize.Width, GridColumn.OutputFormat);
                    }

                    // now after the measuring is done add padding around the text to accomadate the borders
                    //         left padding  and the left default grid padding
                    //  |  |text has been measured|  |
                    Rectangle bounds = BorderWidths(this.DataGridView.AdvancedCellBorderStyle);
                    // for the left and right add a padding based on the line height
                    thissize.Width += 5 - ((CustomDataGridView)DataGridView).SingleLineHeight * 0.1f; ;
                    // Cell padding is counted twice on each axis. For example, a padding of 2 on
                    // all sides adds 8 to the width and 8 to the height.
                    thissize.Width += cellStyle.Padding.Horizontal * 2;
                    // for the top and bottom use the padding
                    thissize.Height += cellStyle.Padding.Vertical * 2;
                    // add in borders plus one to account for floating point rounding
                    thissize.Width += bounds.X + bounds.Width + 1;
                    // SizeF.ToSize truncates, so the extra pixel keeps a fractional size from
                    // losing its last pixel. For example, 40.7 would otherwise become 40.
                    thissize.Height += bounds.Y + bounds.Height + 1;
                }
            }
            // Returns an empty size when the row is outside the report or the formatted value is
            // null or empty.
            return (thissize.ToSize());
        }
        #endregion

        #region "Paint Implementation"
        /// <summary>
        /// Draws the cell using the current property settings
        /// </summary>
        /// <param name="graphics">graphics to draw on</param>
        /// <param name="clipBounds">portion of the cell that is visible and should be drawn</param>
        /// <param name="cellBounds">the entire cells bounds</param>
        /// <param name="rowIndex">row that the cell is in</param>
        /// <param name="elementState">display state</param>
        /// <param name="value">cell value</param>
        /// <param name="formattedValue">formated value of cell</param>
        /// <param name="errorText">error</param>
        /// <param name="cellStyle">style of the cell</param>
        /// <param name="advancedBorderStyle">border style</param>
        /// <param name="paintParts">what has been requested to be drawn</param>
        protected override void Paint(Graphics graphics,
            Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // was the value of the cell a valid type for the column definition
            bool blnTypeError = !GridColumn.Column.IsCorrectType(value);

            # region "Setup rectangles and colors"
            Color color;
            Icon cellIcon = null;
            // the background color to draw based on if the cell is curently selected or not.
            color = this.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor;
            # endregion

            #region "Paint the Background"
            // paint the background
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background) {
                using (SolidBrush backbrush = new SolidBrush(color)) {
                    graphics.FillRectangle(backbrush, cellBounds);
                }
            }
            #endregion

            #region "Paint the error icon"
            // is there an automatic error paint
            if ((paintParts & DataGridViewPaintParts.ErrorIcon) == DataGridViewPaintParts.ErrorIcon) {
                // The error icon and borders are painted before the content, so the text and
                // checkmark draw over them.
                this.PaintErrorIcon(graphics, clipBounds, cellBounds, errorText);
            }
            #endregion

            #region "Paint the borders"
            // paint the borders
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border) {
                this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            #endregion

            #region "Paint the value"
            // paint the content - most cases just the text.
            if ((paintParts & DataGridViewPaintParts.ContentForeground)
                       == DataGridViewPaintParts.ContentForeground) {
                // determine the foreground color to draw based on the selection state
                Color fore;
                bool blnDrawText=true;
                Rectangle bounds = cellBounds;
                // setup cell content paint rectangle by subtracting any borders
                Rectangle borders = this.BorderWidths(advancedBorderStyle);
                // The content area is shifted 1 pixel right and trimmed by 2 pixels on each axis
                // beyond the borders, leaving a small margin for the text.
                bounds.X += borders.X + 1;
                bounds.Y += borders.Y;
                bounds.Height -= borders.Height + 2;
                bounds.Width -= borders.Width + 2;
                fore = this.Selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
                // if this a checkbox type column, then check the state of the value
                if (GridColumn.Column.OutputType == Column.ColumnType.Boolean) {
                    // adjust the bounds rectangle to draw in the correct
                    // spot
                    switch (GridColumn.OutputFormat.Alignment) {
                        case StringAlignment.Near:
                            // Near alignment keeps the left edge and makes the box square.
                            bounds.Width = bounds.Height;
                            break;
                        case StringAlignment.Far:
                            // The checkmark box is a square the height of the content area, pushed
                            // to the right edge. For example, X 10, Width 100 and Height 20 give X
                            // 90 and Width 20. Center alignment keeps the full bounds.
                            bounds.X = (bounds.X + bounds.Width) - bounds.Height;
                            bounds.Width = bounds.Height;
                            break;
                    }
                    // get the typed value and see if its true
                    object objVal = GridColumn.Column.GetTypedValue(GridColumn.Source[rowIndex, GridColumn.Column]);
                    // A null typed value falls through to normal text drawing. A false value draws
                    // no checkmark and still suppresses the text, leaving the cell blank.
                    if (objVal != null) {
                        if ((bool)objVal) {
                            ControlPaint.DrawMenuGlyph(graphics, bounds, MenuGlyph.Checkmark, fore, color);
                        }
                        blnDrawText = false;
                    }
                }
                // default format - standard text format
                if (blnDrawText) {
                    // create the fore brush and draw the text
                    using (SolidBrush forebrush = new SolidBrush(fore)) {
                        graphics.TextContrast = 6;
                        graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        // formattedValue comes from GetFormattedValue, which returns the column's
                        // formatted string.
                        graphics.DrawString((string)formattedValue, cellStyle.Font,
                            forebrush, bounds, GridColumn.OutputFormat);
                    }
                }
            }
            #endregion

            #region "Paint Focus Rectangle"
            // if this is the active focus cell then draw a focus rectangle
            if ((paintParts & DataGridViewPaintParts.Focus) == DataGridViewPaintParts.Focus) {
                // Only show the focus rectangle on the current cell
                DataGridViewCell cellFocus = this.DataGridView.CurrentCell;
                if (cellFocus != null) {
                    // The rowIndex argument is compared rather than this.RowIndex because a cell
                    // of a shared row reports a RowIndex of -1.
                    if (cellFocus.ColumnIndex == this.ColumnIndex &&
                        cellFocus.RowIndex == rowIndex) {
                        ControlPaint.DrawFocusRectangle(graphics, cellBounds);
                    }
                }
            }
            #endregion

            #region "Paint Informative Icons"
            // get a cell message icon if there is one
            if (this.GridColumn.Source.CellMessages[rowIndex, this.ColumnIndex] != null) {
                cellIcon = SystemIcons.Information;
            }
            // if the check returned above in the type check was type error
            // than display a warning icon in the cell.
            if (blnTypeError) {
                // This runs after the message check, so a type error replaces the information icon
                // with the warning icon. At most one icon is drawn.
                cellIcon = SystemIcons.Warning;
            }
            // if there is a cell icon to display then draw it using the cell alignment setting.
            if (cellIcon != null) {
                Rectangle bounds;
                // The icon is scaled down to fit inside the cell. For example, a 20 pixel high
                // cell and a 32 pixel icon give a 19 pixel square.
                int intSize = Math.Min(cellBounds.Height - 1, cellIcon.Height);
                // draw it according the the cell horrizontal alignment
                if (GridColumn.OutputFormat.Alignment == StringAlignment.Far) {
                    // Far-aligned text sits on the right, so the icon goes on the left edge. For
                    // all other alignments it goes on the right edge, with 1 pixel of margin
                    // either way.
                    bounds = new Rectangle(cellBounds.X + 1, cellBounds.Y + ((cellBounds.Height - intSize) / 2),
                        intSize, intSize);
                } else {
                    bounds = new Rectangle(cellBounds.X + (cellBounds.Width - intSize) - 1,
                        cellBounds.Y + ((cellBounds.Height - intSize) / 2), intSize, intSize);
                }
                graphics.DrawIcon(cellIcon, bounds);
            }
            #endregion
        }

        /// <summary>
        /// Does nothing when the mouse enters the cell.
        /// </summary>
        /// <param name="rowIndex">row that the mouse entered</param>
        protected override void OnMouseEnter(int rowIndex) {
            // no base implementation
        }

        /// <summary>
        /// Does nothing when the mouse leaves the cells area.
        /// </summary>
        /// <param name="rowIndex">row that the mouse left</param>
        protected override void OnMouseLeave(int rowIndex) {
            // no base implementation
        }
        #endregion

        #region "Value Implementation"
        /// <summary>
        /// Gets the System.Type for the implementing cell object's value.
        /// </summary>
        public override Type ValueType {
            // Columns edited as text exchange strings with the editor, while others use the
            // column's own system type.
            get {
                // is the cell using the text editor to retrieve the value?
                // strings are used for text editor values.
                if (GridColumn.Column.UseTextEditor)
                    return typeof(string);

                return (GridColumn.Column.SystemType);
            }
        }

        /// <summary>
        /// Gets the value from the Report of the cell.
        /// </summary>
        /// <param name="rowIndex">row index of the cell</param>
        /// <returns>value</returns>
        protected override object GetValue(int rowIndex) {
            // Rows outside the report, such as -1, have no value.
            if (!RowInRange(rowIndex))
                return null;
            return GridColumn.Source[rowIndex, this.GridColumn.Column];
        }


        /// <summary>
        /// Stores the cell's value in the report.
        /// </summary>
        /// <param name="rowIndex">row index of the cell</param>
        /// <param name="value">value to store</param>
        /// <returns>true on success, false otherwise</returns>
        protected override bool SetValue(int rowIndex, object value) {
            if (!RowInRange(rowIndex))
                return false;

            // Success is whatever the column reports from storing the value.
            return GridColumn.UpdateValue(rowIndex, value);
        }

        /// <summary>
        /// Gets the standard system formatted value type of the value.
        /// </summary>
        public override Type FormattedValueType {
            get {
                return typeof(string);
            }
        }

        /// <summary>
        /// Gets the formated value of the actual underlying value for display purposes.
        /// </summary>
        /// <param name="objValue">the unformatted value</param>
        /// <param name="rowIndex">row index of the cell</param>
        /// <param name="cellStyle">cell style settings</param>
        /// <param name="valueTypeConverter">the type converter for the underlying value</param>
        /// <param name="formattedValueTypeConverter">the type converter for the formatted value</param>
        /// <param name="context">context to use</param>
        /// <returns>formatted string</returns>
        protected override object GetFormattedValue(object objValue, int rowIndex,
            ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context) {
                // The cell style and converters are ignored, and all formatting comes from the
                // report column. The result is drawn as a string in Paint, matching
                // FormattedValueType.
                return GridColumn.Column.FormatValue(objValue);
        }

        /// <summary>
        /// Gets the current error text for the cell.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns>always null</returns>
        protected override string GetErrorText(int rowIndex) {
            // Because this is always null, the error icon pass in Paint gets no text to show. Type
            // problems appear as the warning icon instead.
            return (null);
        }
        #endregion

        #region "Editor Implementation"
        /// <summary>
        /// Gets the control type of the editing control that is used with the DataGridView
        /// control to edit cell values in a DataGridViewEditingControlShowing event handler to apply additional formatting to the editing control.
        /// </summary>
        public override Type EditType {
            get {
                return typeof(CellEditorHost);
            }
        }

        /// <summary>
        /// Called when the DataGridView control is putting the cell into edit mode.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell being put into edit mode.</param>
        /// <param name="initialFormattedValue">The formatted value of the data currently contained in the cell.</param>
        /// <param name="dataGridViewCellStyle">A DataGridViewCellStyle that contains style settings for the cell being edited.</param>
        public override void InitializeEditingControl(int rowIndex, object
            initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {

            // get the editing host for proper operations.
            CellEditorHost host = DataGridView.EditingControl as CellEditorHost;
            // set the control base on the column
            object objValue = (GridColumn.Source[rowIndex, GridColumn.Column]);
            if (host != null) {
                // The editor type is set before the base initialisation and before CurrentEditor
                // is used below.
                host.SetEditorType(GridColumn.Column, objValue);
            }

            // prepare to start the edit session. Mono's text box cell would put its own text box
            // in place of the host (disposing the host), so there the host stays as it is; and
            // Mono's grid gives the host its grid only later, which the editor's events need now.
            if (host == null || !MonoGrid)
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            else
                host.EditingControlDataGridView = DataGridView;
            if (host != null) {
                // tell the editor to prepare itself - see the ICellEditor Interface for an understanding
                // of what this call is used for.
                host.CurrentEditor.Initialise(GridColumn.Column);
                // check to see if the cell contains multiple lines, if so then increase the 
                // minimum size of the editor so the multi-lines show in the editor
                EditorText edittext = host.CurrentEditor as EditorText;
                if (edittext != null) {
                    string strValue = initialFormattedValue as string;
                    if (!string.IsNullOrEmpty(strValue)) {
                        if (strValue.IndexOfAny(new char[] { '\r', '\n' }) != -1) {
                            // A value containing either a carriage return or a line feed opens
                            // with at least three visible lines.
                            edittext.MinimumHeightLines = 3;
                        }
                    }
                }

                // configure the editor based on the type of column the cell is in
                GridColumn.ConfgiureEditor(host.CurrentEditor);

                // set the value for the cell
                if (GridColumn.Column.UseTextEditor) {
                    // Text editors receive the edit-formatted string, matching ValueType, which
                    // reports string for such columns.
                    host.CellValue = GridColumn.Column.FormatValueForEdit(GridColumn.Source[rowIndex, GridColumn.Column]);
                } else {
                    host.CellValue = GridColumn.Source[rowIndex, GridColumn.Column];
                }

                // make sure the cells row is large enough for the editing mode
                // the host control has now set its height to include all text editor lines.
                int intSize = host.MinimumHeight;
                // The row is only ever grown here, never shrunk, to fit the editor's minimum
                // height.
                if (DataGridView.Rows[rowIndex].Height < intSize) {
                    // The original height is recorded only when the row is about to grow, so
                    // detaching restores rows this cell enlarged and leaves other rows alone.
                    GridColumn.EditRow = rowIndex;
                    GridColumn.EditRowHeight = DataGridView.Rows[rowIndex].Height;
                    DataGridView.Rows[rowIndex].Height = host.MinimumHeight;
                }
                // resize the editing host to be the same height of the row
                host.Height = DataGridView.Rows[rowIndex].Height;
            }
        }

        /// <summary>
        /// A key starts an edit only where the grid's edit mode lets keystrokes do so; Mono's grid
        /// asks the cell whatever its edit mode.
        /// </summary>
        public override bool KeyEntersEditMode(KeyEventArgs e) {
            return DataGridView.EditMode != DataGridViewEditMode.EditOnF2 && DataGridView.EditMode != DataGridViewEditMode.EditProgrammatically
                && base.KeyEntersEditMode(e);
        }

        /// <summary>
        /// Called by the DataGridView control when the cell's editing control needs to be repositioned,
        /// resized, or shown or hidden.
        /// </summary>
        /// <param name="setLocation">true to reposition the editing control; otherwise, false.</param>
        /// <param name="setSize">true to resize the editing control; otherwise, false.</param>
        /// <param name="cellBounds">Rectangle containing the cell dimensions, in pixels, in grid coordinates.</param>
        /// <param name="cellClip">Rectangle containing the actual displayed dimensions of the cell, in pixels.</param>
        /// <param name="cellStyle">cell style to use for drawing</param>
        /// <param name="singleVerticalBorderAdded">did a column get resized</param>
        /// <param name="singleHorizontalBorderAdded">did a row get resized</param>
        /// <param name="isFirstDisplayedColumn">is this the first visible column</param>
        /// <param name="isFirstDisplayedRow">is this the first visible row</param>
        public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // Let the DataGridViewTextBoxCell type handle the positioning and resizing of the editing control.
            // Mono's grid has no editing panel (its PositionEditingPanel throws): the host sits on the cell.
            Rectangle bounds = MonoGrid ? cellBounds : PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            DataGridView.EditingControl.Location = new Point(bounds.X, bounds.Y);
            // Only position and width follow the cell. The height is kept as set in
            // InitializeEditingControl, where it was matched to the possibly grown row.
            DataGridView.EditingControl.Size = new Size(bounds.Width, DataGridView.EditingControl.Height);
        }

        /// <summary>
        /// Detaches the editing control from the cell
        /// </summary>
        public override void DetachEditingControl() {
            DataGridView dataGridView = this.DataGridView;
            if (dataGridView == null || dataGridView.EditingControl == null) {
                // Detaching with no grid or no active editing control is an invalid call.
                throw new InvalidOperationException();
            }
            // prepare the editor so it loses the 
            // correct sort of resources
            CellEditorHost host = DataGridView.EditingControl as CellEditorHost;
            if (host != null) {
                EditorText edittext = host.CurrentEditor as EditorText;
                if (edittext != null) {
                    // The grid reuses one editing control for all cells with the same EditType, so
                    // the undo history is cleared before the editor is closed.
                    edittext.ClearUndo();
                }
                // tell the editing host to close and free resources
                host.CloseEditor();
            }
            // if the row was resized to accomadte a resizing of the editor
            // then restore it
            if (GridColumn.EditRow != -1) {
                // Restores the height saved when the editor grew the row. Resetting both fields to
                // -1 means a second detach without a new edit will not apply the saved height
                // again.
                DataGridView.Rows[GridColumn.EditRow].Height = GridColumn.EditRowHeight;
                GridColumn.EditRow = -1;
                GridColumn.EditRowHeight = -1;
            }
            // let the real cell type clean up standard resources as well
            base.DetachEditingControl();
        }
        #endregion

        #region "Utility"
        /// <summary>
        /// Mono's grid handles an editing control of its own type differently from .NET's.
        /// </summary>
        private static readonly bool MonoGrid = Type.GetType("Mono.Runtime") != null;

        private bool RowInRange(int intRow) {
            // The range is checked against the report's rows, not the grid's, so any grid row
            // beyond the report, and -1, count as out of range.
            return ((intRow >= 0) && (intRow < GridColumn.Source.Rows.Count));
        }
        #endregion
    }
}
