/*
 * Sets the data relation of the filter group currently edited in a Control_ViewFilter to Or, the
 * Relation value imported here through the Filter alias.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Attributes;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;
using Filter = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.FilterGroup;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	public class CmdFilterDataOr : ICommand
	{

		/// <summary>
		/// Private, so other code cannot create instances with new.
		/// </summary>
		private CmdFilterDataOr()
		{ }

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="target">target of command</param>
		/// <param name="aobjParams">parameters of command</param>
		/// <returns></returns>
		public bool Execute(Target target, params object[] aobjParams)
		{
			// get sender
			Control_ViewFilter control = (Control_ViewFilter)target.Control;
			// The cast above throws if the target control is not a Control_ViewFilter; only the
			// relation is assigned here.
			control.CurrentFilter.DataRelation = Filter.Relation.Or;
			// Always reports success.
			return true;
		}

	}
}
