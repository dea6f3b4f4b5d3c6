using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
	/// <summary>
	/// TargetViewFilter implements the command target for the ViewFilter
	/// control class.  Routers for normal and verb commands have been added
	/// along with targets for each execution.
	/// </summary>
	public class TargetViewFilter : TargetView
	{
		/// <summary>
		/// Adds the filter commands to the ones the base view target registers; a filter command
		/// not added here is not routed to a filter view.
		/// </summary>
		public TargetViewFilter(Control cntTarget) : base(cntTarget)
		{
			Add(typeof(CmdFilterEdit));
			Add(typeof(CmdFilterClose));
			Add(typeof(CmdFilterColAnd));
			Add(typeof(CmdFilterColOr));
			Add(typeof(CmdFilterDataAnd));
			Add(typeof(CmdFilterDataOr));
		} // TargetViewFilter
	} // TargetViewFilter
} // namespace
