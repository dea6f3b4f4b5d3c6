using System;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;


namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
	/// <summary>
	/// Summary description for ImportData.
	/// </summary>
	public abstract class ImportData : DataOperation
	{
		#region Members

		// Target destinatuion of our import source
		private Table _tblTarget = null;

		// Data source for the data we are importing
		private IDataSource _dsSource = null;

		// Setup a field mapping array from the schema of the target table (destination) to fields in the source schema
		// dest[0] = source[a], dest[1] = source[b]
		private int[] _anMappings = null;

		// New colimn templates for type and propert overrides for new schema
		private Column _colNewColumnTemplate = null;

		// Load here, before transfering to the target table
		private Table _tblLoad = null;

		private bool _bChangeShcema = false;

		#endregion

		protected ImportData(Table tblTarget, IDataSource dsSource)
		{
			_tblTarget = tblTarget;
			_dsSource = dsSource;
		}

		protected ImportData(Table tblTarget, IDataSource dsSource, int[] anMappings)
		{
			_tblTarget = tblTarget;
			_dsSource = dsSource;
			_anMappings = anMappings;
		}

		#region Properties

		protected Table Target
		{
			get
			{
				return _tblTarget;
			}
		}

		protected IDataSource Source
		{
			get
			{
				return _dsSource;
			}
		}

		public Column NewColumnTemplate
		{
			get
			{
				return _colNewColumnTemplate;
			}
			set
			{
				_colNewColumnTemplate = value;
			}
		}

		#endregion

		public override void Initialise()
		{
			// The schema is replaced only when the target has no columns yet. Otherwise the data
			// is loaded into a clone of the target's schema.
			_bChangeShcema = Target.Columns.Count == 0;

			if (_colNewColumnTemplate == null)
			{
				_colNewColumnTemplate = Column.CreateTemplate("Template", Column.ColumnType.Text);
			}

			ColumnCollection ccSource = GetSourceSchema(_colNewColumnTemplate);

			/*	Setup the table that we intend to load the data into	*/
			// If we are changing the schema, then use the default algorythem
			if (_bChangeShcema)
			{
				/*	Create the table with the new schema	*/
				_tblLoad = new Table(ccSource);

				// Create default mappings
				CreateDefaultMappings(_tblLoad);
			}
			else
			{
				/*	Create a table with the destinations schema	*/
				_tblLoad = Target.SchemaClone();
			}


			// Create field mapping if we need one. Otherwise we will assume it has been provided
			if (_anMappings == null)
			{
				// With more than one source field, fields are matched by column name. A single
				// field maps by position.
				if (ccSource.Count > 1)
				{
					CreateNameMappings(ccSource, _tblLoad);
				}
				else
				{
					CreateDefaultMappings(_tblLoad);
				}
			}
			else
			{
				// Supplied mappings must cover every destination column. Extra entries are never
				// read.
				if (_anMappings.Length < _tblLoad.Columns.Count) throw new ArgumentException("The mappings array is smaller than the destination table.");
			}
			// Loading stays on until Finalise, which turns it off before any transfer.
			_tblLoad.Cells.Loading = true;
		}

		public override void Process(GalroRo.Interior.Threading.Managment.IMonitor monProgress)
		{
			object[] aobjFields;
			// Countdown that triggers a garbage collection every 5000 records.
			int i = 5000;

			aobjFields = _dsSource.FetchNext();

			// If next returns null, then we have loaded all the available data
			while (aobjFields != null)
			{
				monProgress.UpdateProgress("Reading record " + (_tblLoad.Rows.Count + 1));

				// A cancelled run returns early. The partial table is still handled by Finalise.
				if (!monProgress.IsExecuting()) return;

				ProcessDataRecord(aobjFields, _tblLoad);

				// Force the GC to clean up plenty often, every 5000 rows
				i--; if (i <= 0) { GC.Collect(); i = 5000;}

				aobjFields = _dsSource.FetchNext();
			}
		}

		public override void Finalise(bool bSucessful)
		{
			if (_tblLoad != null)
			{
				_tblLoad.Cells.Loading = false;

				if (bSucessful)
				{
					// Data reaches the target only on success. The staging table is disposed
					// either way.
					_tblTarget.TransferDataFrom(_tblLoad);
				}

				_tblLoad.Dispose();
				_tblLoad = null;
			}

			GC.Collect();
		}

		public abstract ColumnCollection GetSourceSchema(Column colNewTemplate);

		private void CreateDefaultMappings(Table tblDest)
		{
			_anMappings = new int[tblDest.Columns.Count];
			for(int x=0; x<_anMappings.Length; x++)
			{
				_anMappings[x] = x;
			}
		}

		private void CreateNameMappings(ColumnCollection ccSource, Table tblDest)
		{
			_anMappings = new int[tblDest.Columns.Count];
			for(int x=0; x<_anMappings.Length; x++)
			{
				// IndexOf gives a negative result for a name not in the source, so that column is
				// left empty on every row.
				_anMappings[x] = ccSource.IndexOf(tblDest.Columns[x].Name);
			}
		}

		private void ProcessDataRecord(object[] aobjFields, Table tblDest)
		{
			/* Create and setup a new row for our use	*/
			Row rowDest = tblDest.CreateRow();
					
			// Walk the array using our lookup table to determine which source to allocate which destination field
			for(int x=0; x<_anMappings.Length; x++)
			{
				int nIndex = _anMappings[x];
				
				// If there we no source field for this destination, then leave it as null
				if (nIndex >= 0 && nIndex < aobjFields.Length)
				{
					Column colFrom = tblDest.Columns[x];
					object objSource = aobjFields[nIndex];
					object objFinal;

					if (ColumnExtensions.TryConvertType(colFrom, objSource, out objFinal))
					{
						rowDest[colFrom] = objFinal;
					}
					else
					{
						// Default to string
						rowDest[colFrom] = objSource.ToString();
					}
				}
			}

			tblDest.Rows.Add(rowDest);
		}
	}
}
