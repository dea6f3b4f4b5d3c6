/*
 * Attaches the six edit-panel commands to a control: four moves, commit and cancel, each
 * registered by its type through the base Target's Add.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
	public class TargetEditPanel : Target
	{
		// insert command
		public TargetEditPanel(Control cntTarget) : base(cntTarget)
		{
			// The command types are passed rather than instances.
			Add(typeof(Commands.CmdsEditPanel.CmdMoveUp));
			Add(typeof(Commands.CmdsEditPanel.CmdMoveDown));
			Add(typeof(Commands.CmdsEditPanel.CmdMoveLeft));
			Add(typeof(Commands.CmdsEditPanel.CmdMoveRight));
			Add(typeof(Commands.CmdsEditPanel.CmdComitEdit));
			Add(typeof(Commands.CmdsEditPanel.CmdCancelEdit));
		}
	}
}
