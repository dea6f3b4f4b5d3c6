/*
 * Closes the main form that is the command's target, ignoring any parameters passed in.
 */
using System;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure.Targeting;
using GalroRo.Interior.Forms.CommandStructure.Commands;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
	public class CmdExit : ICommand
	{
		private CmdExit()
		{	
		}

		public bool Execute(GalroRo.Interior.Forms.CommandStructure.Target target, Object[] aobjParams)
		{
			// Any target control other than Form_Main makes this cast throw.
			Form_Main Frm = (Form_Main)target.Control;
			Frm.Close();
			return true;
		}
	}
}
