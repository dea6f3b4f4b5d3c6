/*
 * Edits the current view's sort through a modal dialog. Only when the dialog returns OK is the
 * edited copy applied back and the view's header and grid redrawn.
 */
using System;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdEditSort : ICommand
	{
		#region Constructors

		private CmdEditSort()
		{ }

		#endregion

		public bool Execute(Target target, object[] aobjParams)
		{
			var mdiMain = (Form_Main) target.Control.FindForm();
			var controlView = (Control_View) target.Control;

			using (var form = new Form_EditSort())
			{
				form.Icon = mdiMain.Icon;
				form.Columns = controlView.CurrentSource.Columns;
				// The dialog gets a copy, so cancelling leaves the live sort untouched.
				form.Sort = controlView.CurrentSource.Rows.Sort.Copy();

				if (form.ShowDialog(mdiMain) == DialogResult.OK)
				{
					controlView.CurrentSource.Rows.Sort.SetFromCopy(form.Sort);

					controlView.UpdateHeaderSort();
					controlView.Redraw();
				}
			}

			mdiMain.Activate();

			return true;
		}
	}
}
