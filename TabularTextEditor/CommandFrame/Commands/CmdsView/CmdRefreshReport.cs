using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using System.Windows.Forms;
using GalroRo.Interior.Settings;
using System.IO;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Reloads the current report from its file after asking the user whether that is acceptable.
	/// </summary>
	public class CmdRefreshReport : ICommand
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdRefreshReport class.
		/// </summary>
		/// <remarks></remarks>
		private CmdRefreshReport()
		{
		}


		#endregion


		#region Implements ICommand


		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmTarget;
			
			//Get target
			frmTarget = (Form_Main)(target.Control.FindForm());

            //Check to see if it's ok to do this
            if (frmTarget.Action_CheckRefresh() == DialogResult.Cancel)
            {
                // A cancelled refresh still returns true, so the caller cannot tell it apart from
                // a completed one.
                return true;
            }

            //Do refresh
            frmTarget.BeginLargeUpdate();
            // Wrapped in BeginLargeUpdate and EndLargeUpdate so the reload is shown in one redraw;
            // an exception here skips EndLargeUpdate.
            frmTarget.Report_Refresh();
            frmTarget.EndLargeUpdate();

			//Exit
			return true;
		}


		/// <summary>
		/// Whether this command can execute
		/// </summary>
		/// <param name="target">The target responsible for this command</param>
		/// <remarks></remarks>
		public static bool CanExecute(Target target)
		{
			Form_Main frmTarget;

			
			// Only enabled when the document path points at an existing file, so reports never
			// saved have nothing to reload.
			frmTarget = (Form_Main)(target.Control.FindForm());

			if (File.Exists(frmTarget.DocumentPath))
			{
				return true;
			}
			else
			{
				return false;
			}
		}



		#endregion
	}

}
