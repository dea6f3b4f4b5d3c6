/*
 * Zoom-in variant of CmdZoom, configured only through the factor set at construction.
 */
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Settings;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdZoomIn : CmdZoom
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdZoomIn class.
		/// </summary>
		/// <remarks></remarks>
		private CmdZoomIn()
		{
            // Fixes the inherited ZoomFactor at 1 for this command; how the factor is applied is
            // up to CmdZoom.
            base.ZoomFactor = 1;
		}


		#endregion
	}

}
