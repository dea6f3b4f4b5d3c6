/*
 * Lets a DataGridView edit a cell through one hosted child control that implements ICellEditor.
 * SetEditorType asks Editor.GetEditorType which editor type the column and value need. It reuses
 * the current child if the type matches and otherwise replaces it. Grid calls are forwarded to
 * that child. Controls[0] is the only shared state: CurrentEditor and CurrentEditorControl both
 * read it, so members that forward to the editor need SetEditorType to have placed a child first.
 * The child's ValueChanged event sets the changed flag and marks the grid's current cell dirty.
 * Assigning a value through CellValue or EditingControlFormattedValue clears that flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Imaging;

using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid.Editors
{
  public class CellEditorHost : Control, IDataGridViewEditingControl
  {
    #region Member Data

    /// <summary>
    /// Set by the grid through EditingControlDataGridView; Editor_ValueChanged uses it to report
    /// dirty cells.
    /// </summary>
    private DataGridView      _dataGridView   = null;
    private int               _rowIndex       = 0;
    /// <summary>
    /// Becomes true when the hosted editor raises ValueChanged and false after a value is assigned
    /// through this host.
    /// </summary>
    private bool              _valueChanged   = false;

    #endregion

    #region Construction
    #endregion

    #region IDataGridViewEditingControl Members

    /// <summary>
    /// Removes the event handler and disposes the hosted editor before the base control disposes
    /// its remaining children.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      KillEditor();

      base.Dispose(disposing);
    }
    #endregion

    public ICellEditor CurrentEditor
    {
      // Null when no child is hosted, or when the first child does not implement ICellEditor.
      get { return this.Controls.Count > 0 ? this.Controls[0] as ICellEditor : null; } 
    }

    public object CellValue
    {
      get { return this.CurrentEditor.CellValue; }
      set 
      { 
        this.CurrentEditor.CellValue = value;
        // Cleared after the assignment, so a ValueChanged the child raises while loading the value
        // does not leave the flag set.
        _valueChanged = false;
      }
    }
    public object EditingControlFormattedValue
    {
      get { return CurrentEditor.CellValueFormated; }
      set
      {
        CurrentEditor.CellValueFormated = (string)value;
        _valueChanged = false;
      }
    }

    public int MinimumHeight
    {
      get { return CurrentEditor.MinimumHeight; }
    }

    #region IDataGridViewEditingControl Members

    public DataGridView EditingControlDataGridView
    {
      get { return _dataGridView; }
      set { _dataGridView = value; }
    }
    public int EditingControlRowIndex
    {
      get { return _rowIndex; }
      set { _rowIndex = value; }
    }
    public bool EditingControlValueChanged
    {
      get { return _valueChanged; }
      set { _valueChanged = value; }
    }
    public bool RepositionEditingControlOnValueChange
    {
      // The grid keeps the editing control where it is when the value changes.
      get { return false; }
    }
    public Cursor EditingPanelCursor
    {
      get { return CurrentEditorControl.Cursor; }
    }

    public void SetEditorType(Column colEdit, object objEdit)
    {
      // The editor returned by SyncEditor is not needed here; callers reach it through
      // CurrentEditor.
      SyncEditor(colEdit, objEdit);
    }
    public void CloseEditor()
    {
      KillEditor();
    }
    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
      CurrentEditor.ApplyCellStyle(dataGridViewCellStyle);
    }
    public void PrepareEditingControlForEdit(bool selectAll)
    {
      // Mono's grid leaves the focus with itself (its own editing control takes it here).
      CurrentEditorControl.Focus();
      CurrentEditor.PrepareForEdit(selectAll);
    }
    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
      return CurrentEditor.WantsInputKey(keyData, dataGridViewWantsInputKey);
    }
    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts dataGridViewDataErrorContext)
    {
      return CurrentEditor.CellValueFormated;
    }
    #endregion

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      // Moves focus on to the hosted editor so keystrokes reach it rather than this container.
      if (HaveEditor() == true)
      {
        CurrentEditorControl.Focus();
      }
    }
    private void Editor_ValueChanged(object sender, EventArgs e)
    {
      _valueChanged = true;
      // Telling the grid the cell is dirty lets it commit the edited value when editing ends.
      EditingControlDataGridView.NotifyCurrentCellDirty(true);
    }

    #region Private Methods

    private Boolean HaveEditor()
    {
      return Controls.Count > 0;
    }

    private Control CurrentEditorControl
    {
      get { return Controls.Count > 0 ? Controls[0] : null; }
    }

    private ICellEditor SyncEditor(Column colEdit, object objEdit)
    {
      // May be null, in which case no editor is created and the host stays empty.
      Type        tpEditor  = Editor.GetEditorType(colEdit, objEdit);
      ICellEditor ceEditor  = CurrentEditor;

      if (ceEditor != null)
      {
        // An editor of the same type is kept as it is, together with its existing event
        // subscription.
        if (ceEditor.GetType() != tpEditor)
        {
          // Kill the current editor
          KillEditor();
          ceEditor = null;
        }
      }

      if (ceEditor == null)
      {
        if (tpEditor != null)
        {
          Control cntlEditor  = (Control)Activator.CreateInstance(tpEditor);
          // Configured before it is added and docked, so its line mode is set before it is shown.
          ConfigureTextEditor(cntlEditor, colEdit.OutputType);
          cntlEditor.Location = new Point(0, 0);
          // Fill docking makes the child cover the whole host as the grid resizes the editing
          // area.
          cntlEditor.Dock     = DockStyle.Fill;
          Controls.Add(cntlEditor);
          ceEditor            = (ICellEditor)cntlEditor;
          // Subscribed once for each newly created editor; KillEditor is the matching unsubscribe.
          ceEditor.ValueChanged += Editor_ValueChanged;
        }
      }

      return ceEditor;
    }

    private void KillEditor()
    {
      ICellEditor ceEdit  = CurrentEditor;
      if (ceEdit != null)
      {
        // Unsubscribing first means a disposed editor can no longer call back into this host.
        ceEdit.ValueChanged -= Editor_ValueChanged;

        // Clear removes every child, not just the editor read into ceEdit.
        this.Controls.Clear();

        ceEdit.Dispose();
      }
    }

    private void ConfigureTextEditor(Control cntlEditor, Column.ColumnType ctEdit)
    {
      EditorText editText  = cntlEditor as EditorText;

      if (editText != null)
      {
        // Multi-line editing is enabled only for Text columns.
        editText.SetMultiline(ctEdit == Column.ColumnType.Text ? true : false);
      }
    }
    #endregion
  }
}
