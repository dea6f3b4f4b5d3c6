/*
 * Runs the main form's find-next step: Execute resolves the form that holds the target control,
 * calls FindReplace_Next on it and always returns true.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdFindNext : ICommand
    {
        protected CmdFindNext()
        {
        }


        public bool Execute(Target target, object[] aobjParams)
        {
            Form_Main oForm = (Form_Main)target.Control.FindForm();
            oForm.FindReplace_Next();
            return true;
        }
    }
}
