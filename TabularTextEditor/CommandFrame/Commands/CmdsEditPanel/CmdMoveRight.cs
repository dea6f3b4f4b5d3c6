using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel
{
	/// <summary>
	/// This command moves the edit panel selection to the right
	/// </summary>
	public class CmdMoveRight : ICommand
	{
		CmdMoveRight()
		{ } // CmdMoveRight

		/// <summary>
		/// Moves the edit panel's selection one step right.
		/// </summary>
		public bool Execute(Target target, object[] aobjParams)
		{
			Control_EditPanel cntUserEdit = (Control_EditPanel)target.Control;
			
			// Scroll model selection
			cntUserEdit.ViewEdit.SelectionMoveRight();
			return true;
		} // Execute

		/// <summary>
		/// Enabled only on an edit panel whose selection can still move right.
		/// </summary>
		public static bool CanExecute(Target target)
		{
			Control_EditPanel cntUserEdit = target.Control as Control_EditPanel;
			return cntUserEdit != null ? cntUserEdit.ViewEdit.SelectionCanMoveRight() : false;
		} // CanExecute
	} // CmdMoveRight
} // namespace
