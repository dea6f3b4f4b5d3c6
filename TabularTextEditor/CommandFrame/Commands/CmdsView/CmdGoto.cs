/*
 * Asks for a row in the goto dialog, seeded with the current host view's source and current row.
 * On OK it moves the view to that row and selects it, and the main form is reactivated whether or
 * not the dialog was confirmed.
 */
using System.Windows.Forms;
using FRAME =  GalroRo.Products.TabularTextEditor.CommandFrame.Commands;
using GUI   =  GalroRo.Products.TabularTextEditor.GUI;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdGoto : ICommand
	{
		private CmdGoto() {
		}

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmMain = (Form_Main)target.Control.FindForm();

			using(Form_GotoRow frmGoto = new Form_GotoRow()) {
				Control_View ctlView = frmMain.GetCurrentHost().ReportView;
				frmGoto.Icon = frmMain.Icon;
				frmGoto.CurrentSource = ctlView.CurrentSource;
				frmGoto.CurrentRow = ctlView.CurrentCell.Row;
				// On OK the new current cell keeps the current column, or column 0 when no cell is
				// current.
				if(frmGoto.ShowDialog(frmMain) == DialogResult.OK) {
					// Mono's grid scrolls only to a new current cell (its FirstDisplayedScrollingRowIndex
					// does not scroll), so the row's cell becomes current first.
					if(frmGoto.CurrentRow >= 0)
						ctlView.CurrentCell = new Reporting.CellOperation.Cell(frmGoto.CurrentRow, ctlView.CurrentCell.IsEmpty() ? 0 : ctlView.CurrentCell.Column);
					// SelectRow still runs when the dialog returns a negative row, in which case
					// no current cell is set.
					ctlView.SelectRow(frmGoto.CurrentRow);
				}
			}

			frmMain.Activate();

			return true;
		}

	}
}
