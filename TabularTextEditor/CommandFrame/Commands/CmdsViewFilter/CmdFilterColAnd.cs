/*
 * Sets the filter being edited in a filter view so that its field criteria are combined with AND.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using FilterGroup = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.FilterGroup;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	public class CmdFilterColAnd : ICommand
	{
		private CmdFilterColAnd() {}

		public bool Execute(Target target, object[] aobjParams)
		{
			// The cast is unchecked, so a target whose control is not a Control_ViewFilter throws
			// InvalidCastException.
			Control_ViewFilter view = (Control_ViewFilter)target.Control;
			view.CurrentFilter.FieldRelation = FilterGroup.Relation.And;
			return true;
		}
	}
}
