using System.Windows.Forms;
using GalroRo.Windows.Controls;
using GalroRo.Interior.Forms.CommandStructure;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
	/// <summary>
	/// Target for the quick-find control; it adds nothing to TargetView, so the type alone tells
	/// the command structure which control is targeted.
	/// </summary>
	public class TargetViewQuickFind : TargetView
    {
		#region Constructors


		/// <summary>
		/// Initializes a new instance of the TargetViewQuickFind class.
		/// </summary>
		/// <param name="cntTarget">The Control associated with this abstract, cached command structure</param>
		/// <remarks></remarks>
		public TargetViewQuickFind (Control cntTarget)
            : base(cntTarget)
		{
		}
		
		
		#endregion
	}

}
