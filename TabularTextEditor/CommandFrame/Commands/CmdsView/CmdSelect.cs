using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Settings;
using GalroRo.ApplicationCore.Common.ApplicationPromptOptions;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Base command for selecting cells; All chooses between selecting and clearing the selection,
	/// and subclasses fix it in their constructor.
	/// </summary>
	public class CmdSelect : ICommand
	{
		#region Members


		private bool _bAll;


		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdSelect class.
		/// </summary>
		/// <remarks></remarks>
		protected CmdSelect()
		{
		}


		#endregion


		#region Properties
		
		
		public bool All
		{
			get
			{
				return _bAll;
			}
			set
			{
				_bAll = value;
			}
		}


		#endregion


		#region Implements ICommand


		/// <summary>
		/// Executes the command
		/// </summary>
		/// <returns>A boolean value indicating the execution result</returns>
		/// <remarks></remarks>
		public bool Execute (Target target, object[] aobjParams)
		{
			Control_View cntView;

			
			// The target control must itself be a Control_View; any other control throws an
			// InvalidCastException.
			cntView = (Control_View)(target.Control);

			// With All false this passes false, so a plain CmdSelect clears the selection.
			cntView.SelectAll(_bAll);

			return true;
		}


		#endregion
	}
}
