/*
 * A command that closes the main form's report once the user's save check does not end in Cancel.
 */
using System.Windows.Forms;
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView {
    public class CmdCloseReport : GalroRo.Interior.Forms.CommandStructure.Interfaces.ICommand
    {
        public CmdCloseReport() {
        }

        public bool Execute(global::GalroRo.Interior.Forms.CommandStructure.Target target, object[] aobjParams) {
            // FindForm climbs from the target control to its containing form, so any control on
            // the main form can serve as target.
            Form_Main objCurForm = (Form_Main)target.Control.FindForm();
            if (objCurForm.Action_CheckSave() != DialogResult.Cancel) {
                objCurForm.Report_Close();
            }

            return true;
        }
    }
}
