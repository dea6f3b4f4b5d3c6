/*
 * Edits one existing filter of the filter view shown in the main form's current host. The filter
 * passed as the first parameter is loaded into a filter dialog that is locked to its owning
 * column. When the dialog closes, the old filter is removed. If the result was OK, the dialog's
 * filter is added back under that column; Cancel leaves everything unchanged.
 */
using System.Collections.Generic;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using System.Windows.Forms;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
    public class CmdFilterEdit : ICommand
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CmdFilterEdit class.
		/// </summary>
		/// <remarks></remarks>
		private CmdFilterEdit()
		{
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
            Form_Main objTarget;
            Control_ViewFilter rvhTarget;
            Filter objFilter;
            Column objColumn;
            ViewFilter objView;
            DialogResult enuResult;
            Form_Filter frmEditFilter;

            
            objTarget = (Form_Main)(target.Control.FindForm());

            rvhTarget = (Control_ViewFilter)(target.Control);

            // The caller must pass the filter as the first parameter; an empty array or a value of
            // another type throws here.
            objFilter = (Filter)aobjParams[0];



            //Find host
            rvhTarget = objTarget.GetCurrentHost().ReportView as Control_ViewFilter;

            //If found..
            if (rvhTarget != null)
            {
                //Get references
                objView = (ViewFilter)rvhTarget.CurrentSource;
                frmEditFilter = new Form_Filter();

                try
                {
                    // The column comes from the filter's owner, and the dialog keeps the edit on
                    // that column.
                    objColumn = objFilter.Owner.Column;
                
                    frmEditFilter.CurrentSource = rvhTarget.CurrentSource;
                    frmEditFilter.Column = objColumn;
                    // Disabling the column choice stops the edit from moving the filter to another
                    // column.
                    frmEditFilter.ColumnEnabled = false;
                    frmEditFilter.FilterEdit = objFilter;



                    //Show dialog
                    enuResult = frmEditFilter.ShowDialog();

                    //Add or update
                    if (enuResult != DialogResult.Cancel)
                    {
                        // Any result other than Cancel removes the old filter, and only OK puts
                        // the edited one back, so any other result acts as a delete. HoldEvents is
                        // raised before both steps and lowered after them.
                        objView.Filter.HoldEvents = true;

                        //Remove
                        objView.Filter[objColumn].Remove(objFilter);

                        //Add new
                        if (enuResult == DialogResult.OK)
                        {
                            objView.Filter[objColumn].Add(frmEditFilter.FilterEdit);
                        }


                        objView.Filter.HoldEvents = false;
                    }
                }
                finally
                {
                    if (frmEditFilter != null)
                    {
                        frmEditFilter.Dispose();
                    }
                }
            }


			// Returns true even when no filter view was found and nothing changed.
			return true;
		}


        


		#endregion
	}
}
