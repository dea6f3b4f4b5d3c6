/*
 * Defines the contract between the grid and a hosted cell editor: setup from a column, sizing,
 * value exchange as an object or as text, styling, key routing and disposal.
 */
using System;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.Editors
{
  public interface ICellEditor : IDisposable
  {
    event EventHandler ValueChanged;
    
    void Initialise(Column colSource);
    int Height{get; set;}
    int MinimumHeight { get; }
    object CellValue{get; set;}
    string CellValueFormated{get; set;}
    void ApplyCellStyle(DataGridViewCellStyle dataGridViewCellStyle);
    void PrepareForEdit(bool selectAll);
    bool WantsInputKey(Keys keyData,bool dataGridViewWantsInputKey);
  }
}
