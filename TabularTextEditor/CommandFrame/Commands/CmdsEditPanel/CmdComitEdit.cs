using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Interior.Forms.Validation;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel
{
    /// <summary>
    /// Implements a command which writes the edit panel's control value back to the source.
    /// </summary>
    public class CmdComitEdit : ICommand
    {
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        CmdComitEdit()
        {
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by committing any current control text in the edit panel.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (unused).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            // Commits the edit panel's current value back to the source.
            Control_EditPanel ctlCaller = (Control_EditPanel)target.Control;
            // Passes false to ControlToSource.
            ctlCaller.ControlToSource(false);
            return true;
        }
        /// <summary>
        /// Determines if control output can be written to the source
        /// </summary>
        public static bool CanExecute(Target target)
        {
            Control_EditPanel ctlCaller = target.Control as Control_EditPanel;
            // Enabled only on an edit panel whose value differs from the source, so unchanged
            // values are not written back.
            return (ctlCaller != null && ctlCaller.ControlValueDifferentToSource());
        }
        #endregion
    }
}
