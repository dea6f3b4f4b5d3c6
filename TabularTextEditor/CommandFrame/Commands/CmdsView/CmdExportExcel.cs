using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Exports the selection, or the whole current view when nothing is selected, to Excel in the
	/// background.
	/// </summary>
	public class CmdExportExcel : ICommand
	{
		CmdExportExcel()
		{ } // CmdExportExcel

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main		frmTarget = (Form_Main)target.Control.FindForm();
			Control_View	cntView	  = (Control_View)target.Control;

			// Set up the data source
			View vwExcelData;
			// Any block shape from Block upward counts as a selection worth exporting on its own.
			if (cntView.Selection.BlockShape >= CellBlock.Shape.Block)
				vwExcelData = cntView.Selection.CreateSelectionView();
			else
				vwExcelData = cntView.CurrentSource;

			// Export the data
			var rosExcel = new GUI.ReportOutput.ExcelSheet(vwExcelData);
			rosExcel.HeaderFontName = cntView.HeaderFont.Name;
			rosExcel.BodyFontName   = cntView.ReportFont.Name;
			frmTarget.ExecuteBackgroundTask("Exporting to Excel", rosExcel);
			frmTarget.Activate();

			return true;
		} // Execute

		/// <summary>
		/// Enabled only when Excel is installed.
		/// </summary>
		public static bool CanExecute(Target target)
		{
			return ExecutionContext.Current.ExcelInstalled;
		} // CanExecute
	} // CmdExportExcel
} // GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
