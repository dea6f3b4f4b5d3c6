/*
 * Runs as a command against a target and opens the current online location's contribute URL with
 * Process.Start, but only when that location reports having one.
 */
using System.Windows.Forms;
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain {
    public class CmdPayPal : GalroRo.Interior.Forms.CommandStructure.Interfaces.ICommand
    {
        #region Inited
        private CmdPayPal() {
        } 
        #endregion

        #region Exec
        public bool Execute(global::GalroRo.Interior.Forms.CommandStructure.Target target, object[] aobjParams)
        {
            Form_Main objForm = (Form_Main)target.Control;

            GalroRo.ApplicationCore.Common.Product.OnlineLocation location = ExecutionContext.Current.GetOnlineLocation();
            // When no contribute URL is set, nothing is launched, yet Execute still returns true,
            // so callers see success either way.
            if (location.HaveContributeURL()) {
                System.Diagnostics.Process.Start(location.ContributeURL);
            }

            return true;
        } 
        #endregion
    }
}
