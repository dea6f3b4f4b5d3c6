/*
 * Switches a view's column auto-height mode: a caller sets Mode first, Execute copies it onto the
 * target's Control_View, and CanExecute gates the command on row count.
 */
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    using System;
    using GalroRo.Interior.Forms.CommandStructure;
    using GalroRo.Interior.Forms.CommandStructure.Interfaces;
	using GalroRo.Products.TabularTextEditor;

    public class CmdAutoHeight : ICommand
    {
		private Control_View.AutoHeightMode _ahMode;

		private CmdAutoHeight()
		{
		}
		public Control_View.AutoHeightMode Mode
		{
			get
			{
				return _ahMode; 
			}
			set
			{
				_ahMode = value; 
			}
		}
        public bool Execute(Target target, Object[] aobjParams)
        {
            Form_Main f = (Form_Main)target.Control.FindForm();
            Control_View view = (Control_View)target.Control;

			view.AutoHeightColumns = _ahMode; 

            return true;
        }

        /// <summary>
        /// Allowed only when the target holds a view whose current source has fewer than 30000
        /// rows, so 29999 rows passes and 30000 does not.
        /// </summary>
        public static bool CanExecute(Target target)
        {
            Control_View view = (Control_View)target.Control;
            return (view != null && view.CurrentSource.Rows.Count < 30000);
        }

    }
}
