/*
 * Select-all variant of CmdSelect, which passes its All flag to the view's SelectAll when it
 * executes.
 */
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Settings;
using GalroRo.ApplicationCore.Common.ApplicationPromptOptions;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdSelectAll : CmdSelect
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdSelectAll class.
		/// </summary>
		/// <remarks></remarks>
		protected CmdSelectAll()
		{
            // Setting All to true makes the inherited Execute call SelectAll(true) on the target
            // view.
            base.All = true;
		}


		#endregion
	}
}
