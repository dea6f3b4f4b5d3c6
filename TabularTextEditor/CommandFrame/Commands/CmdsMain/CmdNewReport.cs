using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
    /// <summary>
    /// Creates a new report from a user-edited column layout and can optionally seed it with blank
    /// rows.
    /// </summary>
    public class CmdNewReport : ICommand
    {
        /// <summary>
        /// Zero by default, so no blank rows are added unless Rows is set.
        /// </summary>
        int _intRows;
        int _intColumns;
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        CmdNewReport()
        {
            //Set default values.
            _intColumns = 5;
        }

        /// <summary>
        /// Number of columns the schema dialog starts with; it defaults to 5.
        /// </summary>
        public int Columns
        {
            get { return _intColumns; }
            set { _intColumns = value; }
        }
        public int Rows
        {
            get { return _intRows; }
            set { _intRows = value; }
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by displaying a dialog allowing the user to populate the schema, subsequently generating a new report.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (unused).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            Form_Main frmCaller = (Form_Main)target.Control.FindForm();

            //Display the dialog allowing the user to edit the schema
            using (Form_EditSchema dlgEditSchema = new Form_EditSchema())
            {
                //Create the new schema
                ColumnCollection ccNew = new ColumnCollection(_intColumns);

                //Load the new schema into the dialog and display.
                dlgEditSchema.Schema = ccNew;
                // On cancel nothing is created and the caller keeps its current report.
                if (dlgEditSchema.ShowDialog(frmCaller) == System.Windows.Forms.DialogResult.OK)
                {
                    //Check how to apply the new schema to the caller.
                    if (frmCaller.HaveReport())
                    {
                        //Open a new window on the report.
                        frmCaller = ExecutionContext.Current.NewReport(ccNew);
                    }
                    else
                    {
                        //Apply to the current window
                        frmCaller.Report_New(ccNew);
                        // Styles are refreshed only when the existing window is reused; a new
                        // window is set up by NewReport.
                        frmCaller.UpdateReportStyles();
                    }
                    //if required add the number of blank rows.
                    if (_intRows > 0)
                    {
                        // frmCaller may now be the new window, so the rows go into whichever
                        // window received the schema.
                        frmCaller.BeginLargeUpdate();
                        frmCaller.GetCurrentView().CurrentSource.RowsInsertBlank(_intRows);
                        frmCaller.EndLargeUpdate();
                    }
                }
            }
            frmCaller.Activate();
            return true;
        }
        #endregion
    }
}
