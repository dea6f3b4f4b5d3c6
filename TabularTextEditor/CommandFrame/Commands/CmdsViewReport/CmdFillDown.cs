/*
 * A fill command that only clears the inherited FillUp flag before the base CmdFill logic runs.
 */
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdFillDown : CmdFill
	{
		#region Constructors

		private CmdFillDown()
		{
			FillUp = false;
		}

		#endregion
	}
}
