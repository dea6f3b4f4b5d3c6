/*
 * Command that finds the form hosting the target control, casts it to Form_Main and calls its
 * PagePerRow_Open; Execute always returns true.
 */
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    using System;
    using GalroRo.Interior.Forms.CommandStructure;
    using GalroRo.Interior.Forms.CommandStructure.Interfaces;
	using GalroRo.Products.TabularTextEditor;

    public class CmdRowPerPage : ICommand
    {

		private CmdRowPerPage()
		{
		}

        public bool Execute(Target target, Object[] aobjParams)
        {
            Form_Main f = (Form_Main)target.Control.FindForm();
            f.PagePerRow_Open(); 
            return true;
        }
    }
}
