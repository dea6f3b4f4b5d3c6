/*
 * Save-as variant of the report save command. It inherits everything from CmdSaveReport and
 * differs only in one flag set at construction.
 */
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Settings;
using GalroRo.ApplicationCore.Common.ApplicationPromptOptions;
using GalroRo.ApplicationCore.Common.ApplicationLanguage;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.GUI;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Adds no members of its own; execution is inherited from CmdSaveReport.
	/// </summary>
	public class CmdSaveReportAs : CmdSaveReport
	{
        #region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdSaveReportAs class.
		/// </summary>
		/// <remarks></remarks>
		private CmdSaveReportAs()
		{
            // Turns on the inherited ShowOpenDialog flag, so the base save logic runs with that
            // option set.
            base.ShowOpenDialog = true;
		}


		#endregion
	}

}
