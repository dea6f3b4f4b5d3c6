using System;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Text.Parser;
using GalroRo.Interior.Settings;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Forms.CommandStructure.Interfaces.Forms;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
	/// <summary>
	/// Command that builds a report with randomly typed columns and, when Rows is above zero, fills
	/// it with random rows.
	/// </summary>
	public class CmdNewReportRandom : ICommand
	{
		#region Members


		private int _intRows;
        /// <summary>
        /// Defaults to five columns; zero or a negative count makes an empty column collection,
        /// since the loop never runs.
        /// </summary>
        private int _intColumns = 5;


        #endregion


        #region Constructors

        /// <summary>
		/// Initializes a new instance of the CmdNewReportRandom class.
		/// </summary>
		/// <remarks></remarks>
		private CmdNewReportRandom()
		{
		}


		#endregion


		#region Properties
		
		
        public int Columns
        {
            get
            {
                return _intColumns;
            }
            set
            {
                _intColumns = value;
            }
        }

		/// <summary>
		/// Zero by default, so only the columns are created unless a caller sets a positive row
		/// count.
		/// </summary>
		public int Rows
		{
			get
			{
				return _intRows;
			}
			set
			{
				_intRows = value;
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
			Form_Main frmParent;
            ColumnCollection colColumns;

  
			
			frmParent = (Form_Main)(target.Control.FindForm());

            //Create some columns
            colColumns = CreateRandomColumns(_intColumns);

            //if there is already a report, add a new data view
            if (frmParent.HaveReport())
            {
                // The new report gets its own form, so frmParent is swapped and the row insert and
                // Activate below act on that form, not the original one.
                frmParent = ExecutionContext.Current.NewReport(colColumns);
            }
            //If there is not a report, use this one
            else
            {
                // The styles are updated only on this path; the path above leaves styling to
                // NewReport.
                frmParent.Report_New(colColumns);
                frmParent.UpdateReportStyles();
            }

            //Insert rows if needed
            if (_intRows > 0)
            {
                //Suspend updates so this runs fast
                frmParent.BeginLargeUpdate();

                //Do insert
                frmParent.GetCurrentView().CurrentSource.RowsInsertRandom(_intRows);

                //Resume updates and refresh
                frmParent.EndLargeUpdate();
            }
			
            //Activate the view and exit
			frmParent.Activate();
			// Always reports success; there is no failure path that returns false.
			return true;
		}




        private ColumnCollection CreateRandomColumns(int intCount)
        {
            ColumnCollection colColumns = new ColumnCollection();
            int i = 0;
            string strColumnName;
            Column.ColumnType CurrentColumnType;
            // Seeded from the clock ticks cast to int, so two calls within the same tick give the
            // same column types.
            Random objRandomGenerator = new Random((int)DateTime.Now.Ticks);


            //Go through all the columns
            for (i = 0; i < intCount; i++)
            {
                //Get a column type
                try
                {
                    // NextDouble is in [0, 1), so the product is below 9 and the cast gives 0 to
                    // 8, e.g. 0.73 * 9 = 6.57 becomes 6.
                    CurrentColumnType = (Column.ColumnType)(int)(objRandomGenerator.NextDouble() * 9);
                }
                catch(Exception er)
                {
                    CurrentColumnType = Column.ColumnType.Text;
                }

                // The index is one-based and padded to two digits, e.g. the third column of type
                // Text is named "Text Column 03".
                strColumnName = string.Format("{0} Column {1:00}", CurrentColumnType, i+1);

                //Add a new column
                colColumns.Add(strColumnName, CurrentColumnType);
            }



            //Exit
            return colColumns;
        }





		#endregion
	}
}
