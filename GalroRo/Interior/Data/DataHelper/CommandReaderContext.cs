namespace GalroRo.Interior.Data.DataHelper { //Data helpers
	using System;
	using System.Data;
	using System.Data.Common;

	public class CommandReaderContext {


		//Member
		private readonly DbDataReader _drSource;
		/// <summary>
		/// Starts at -1 so the first successful NextRow makes RowIndex 0.
		/// </summary>
		private int _intRow = -1;

		//Constructors
		internal CommandReaderContext(DbDataReader drSource) {

			_drSource = drSource;
		}

		//Properties
		public int RowIndex { //Read index

			get { return _intRow; }
		}

		//Methods
		public int ColumnCount { //Number of columns returned

			get { return _drSource.FieldCount; } 
		}

		public string GetName(int intColumn) { //Get column name

			return _drSource.GetName(intColumn);
		}

		public int GetOrdinal(string columnName) { //Get column from name

			return _drSource.GetOrdinal(columnName);
		}

		public object GetValue(int intColumn) { //Get column value by index

			return _drSource.GetValue(intColumn);
		}

		public object GetValue(string columnName) { //Get column value by name

			return GetValue(_drSource.GetOrdinal(columnName));
		}

		public string GetValueString(int intColumn, string strNullValue) { //Get column as string to use or string supplied if Null

			if(_drSource.IsDBNull(intColumn)) {

				return strNullValue;
			} else {

				// Converts with the current culture, so numbers and dates format by the thread's
				// locale.
				return Convert.ToString(_drSource.GetValue(intColumn));
			}
		}

		public string GetValueString(string columnName, string strNullValue) { //Get column as string to use or string supplied if Null

			return GetValueString(_drSource.GetOrdinal(columnName), strNullValue);
		}

		public T GetValue<T>(int intColumn, T tNullValue) { //Get column as type to use or string supplied if Null

			if(_drSource.IsDBNull(intColumn)) {

				return tNullValue;
			} else {

				// A direct unboxing cast: the stored type must match T exactly, so an Int32 column
				// read as long throws InvalidCastException.
				return (T)_drSource.GetValue(intColumn);
			}
		}

		public T GetValue<T>(string columnName, T tNullValue) { //Get column as type to use or string supplied if Null

			return this.GetValue<T>(_drSource.GetOrdinal(columnName), tNullValue);
		}

		internal bool NextRow() {

			bool bNext = _drSource.Read();

			// The row index only advances on a successful read, so it stays at the last row once
			// the reader ends.
			if(bNext) _intRow++;

			return bNext;
		}
	}
}
