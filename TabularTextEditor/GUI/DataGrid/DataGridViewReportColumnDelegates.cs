/*
 * Declares the callback signatures a report grid column uses to set up a cell editor and to write
 * an edited value back to a row.
 */
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
	public delegate void ConfigureEditorDelegate(ICellEditor iceEditor);
  public delegate bool UpdateValueDelegate(DataGridViewReportColumn dgvrcSource,int intRow,object objValue);
}
