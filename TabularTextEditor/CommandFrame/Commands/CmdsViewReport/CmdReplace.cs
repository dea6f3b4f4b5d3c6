/*
 * Reuses CmdFind unchanged, except that its constructor sets the inherited Replace flag to true.
 */
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdReplace : CmdFind
	{
		#region Constructors

		protected CmdReplace()
		{
			Replace = true;
		}

		#endregion
	}
}
