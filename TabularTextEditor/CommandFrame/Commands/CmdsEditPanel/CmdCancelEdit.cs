/*
 * Command that discards the pending edit in an edit panel; the static CanExecute enables it only
 * while the panel's value differs from its source.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel
{
    public class CmdCancelEdit : ICommand
    {
        #region Constructors

        private CmdCancelEdit()
        {
            ;
        }

        #endregion


        #region ICommand Members

        public bool Execute(Target target, params object[] aobjParams)
        {
            // A hard cast, so a target that is not an edit panel throws here, unlike CanExecute,
            // which uses "as" and returns false.
            Control_EditPanel ctlEditPanel = (Control_EditPanel)target.Control;

            ctlEditPanel.CancelCurrentEdit();

            return true;
        }


        #endregion


        #region Methods

        /// <summary>
        /// Called with no instance to decide whether the command is available.
        /// </summary>
        public static bool CanExecute(Target target)
        {
            Control_EditPanel ctlEditPanel = target.Control as Control_EditPanel;

            if (ctlEditPanel != null)
                return ctlEditPanel.ControlValueDifferentToSource();
            else
                return false;
        }

        #endregion
    }
}
