/*
 * Shows a column picker filled from the view's host. When the user confirms a column, the current
 * host's report view moves to it, and the main form is activated again in every case.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdColumns : GalroRo.Interior.Forms.CommandStructure.Interfaces.ICommand
	{
		CmdColumns()
		{ } // CmdColumns

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main	 frmTarget = (Form_Main)target.Control.FindForm();
			Control_View cntView   = (Control_View)target.Control;

			using (Form_SelectColumns frmColumns = new Form_SelectColumns())
			{
				frmColumns.Icon			= frmTarget.Icon;
				frmColumns.ColumnSource	= cntView.Host;
				// A SelectedColumn of -1 means no column was picked, so pressing OK alone does not
				// navigate.
				if ((frmColumns.ShowDialog(frmTarget) == DialogResult.OK) && (frmColumns.SelectedColumn != -1))
					frmTarget.GetCurrentHost().ReportView.GotoColumn(frmColumns.SelectedColumn);
			} // using
			frmTarget.Activate();

			return true;
		} // Execute
	} // CmdColumns
} // namespace
