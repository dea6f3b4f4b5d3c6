/*
 * Switches the target filter view's current filter to the And data relation. The parameter array
 * is not read and the command always returns true.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	public class CmdFilterDataAnd : ICommand
	{
		CmdFilterDataAnd()
		{ } // CmdFilterDataAnd

		public bool Execute(Target target, object[] aobjParams)
		{
			Control_ViewFilter view = (Control_ViewFilter)target.Control;

			view.CurrentFilter.DataRelation = FilterGroup.Relation.And;
			return true;
		} // Execute
	} // CmdFilterDataAnd
} // namespace
