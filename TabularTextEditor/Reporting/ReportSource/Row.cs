using System;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	/// <summary>
	/// Defines a specific set of cells that belong together. One cell in each column.
	/// 
	/// Note: Rows are not implementation specific, so the owner of a row is not certain, only that there is one.
	///		  All interaction with the row is passed to the owner for further refinement. Meaning that Row is a lightweight object.
	/// </summary>
	[Serializable]
	public class Row : IIdenifiable
	{
		private readonly uint _lngID;
		/// <summary>
		/// Not serialized, so a deserialized row has no owner until one is assigned through _Owner.
		/// </summary>
		[NonSerialized]
		private ICellStore _tblOwner = null;
		/// <summary>
		/// Shared by all rows and not reset, so IDs keep rising across tables; the uint wraps to 0
		/// after 4294967295 rows.
		/// </summary>
		private static uint s_lngRowID = 0;
		internal Row(ICellStore tblOwner)
		{
			_tblOwner = tblOwner;
			// The post-increment means the first row ever created gets ID 0.
			_lngID = s_lngRowID++;
		}
		internal Row(ICellStore tblOwner, Row rowCopy)
		{
			_tblOwner = tblOwner;
			// A copy keeps the source row's ID so it can be matched to the same cell entries in
			// another store.
			_lngID = rowCopy._lngID;
		}

		/// <summary>
		/// Gets the ID that identifies the row in the table.
		/// </summary>
		public uint ID
		{
			get
			{
				return (_lngID);
			}
		}

		/// <summary>
		/// Gets and sets the value of a cell in the row by column referring to the column.
		/// </summary>
		/// <param name="column">Column pointing to the value.</param>
		/// <returns>The value of the cell in the column with the given column.</returns>
		public object this[Column column]
		{
			get
			{
				return (_tblOwner.Cells[column, this]);
			}
			set
			{
				_tblOwner.Cells[column, this] = value;
			}
		}

		/// <summary>
		/// Gets and sets the value of a cell in the column of the given name in the table.
		/// </summary>
		/// <param name="strColumn">Name of column to return value from.</param>
		/// <returns>The value of the cell belonging to the column of the given name in the table.</returns>
		public object this[string strColumn]
		{
			get
			{
				return (_tblOwner.Cells[_tblOwner.Columns[strColumn], this]);
			}
			set
			{
				_tblOwner.Cells[_tblOwner.Columns[strColumn], this] = value;
			}
		}

		/// <summary>
		/// Specifies whether the cell for the specified column in the row is null or not.
		/// </summary>
		/// <param name="column">Column to get null state for.</param>
		/// <returns>True if the cell's value is null, otherwise false.</returns>
		public bool IsNull(Column column)
		{
			return (_tblOwner.Cells[column, this] == null);
		}

		/// <summary>
		/// Gets the cell values of all cells in the row.
		/// </summary>
		/// <param name="aobjBuffer">Array to receive the values of the row.</param>
		/// <returns>The given buffer filled with the values of the row.</returns>
		public object[] GetValues(object[] aobjBuffer)
		{
			int nGotValues = 0;

			foreach (Column ColValue in _tblOwner.Columns)
			{
				// Extra columns beyond the buffer length are skipped; extra buffer slots are left
				// untouched.
				if (nGotValues < aobjBuffer.Length)
				{
					aobjBuffer[nGotValues++] = _tblOwner.Cells[ColValue, this];
				}
			}

			return (aobjBuffer);
		}

		/// <summary>
		/// Sets the cell values of all cells in the row.
		/// 
		/// Note: Values will be converted if possible to the columns type, if not they will be converted to string.
		/// </summary>
		/// <param name="aobjSource">Values to set the cells of the table to.</param>
		/// <returns>Number of values converted to the column type and set in the row from the buffer.</returns>
		public int SetValues(object[] aobjSource)
		{
			int nSetValues = 0;
			int nSourceIndex = 0;

			foreach (Column colSet in _tblOwner.Columns)
			{
				// Fewer source values than columns leaves the remaining cells unchanged.
				if (nSourceIndex < aobjSource.Length)
				{
					object objToConvert = aobjSource[nSourceIndex];
					object objConvert;

					// Conversion uses the column at the same position, which is the same one as
					// colSet as long as indexing follows enumeration order.
					if (_tblOwner.Columns[nSourceIndex].TryConvertType(objToConvert, out objConvert))
					{
						//Converted to desired format.
						_tblOwner.Cells[colSet, this] = objConvert;

						nSetValues++;
					}
					else
					{
						//Convert to string since it was significantly incompatable with the column type.
						_tblOwner.Cells[colSet, this] = objToConvert.ToString();
					}
				}
				nSourceIndex++;
			}

			return (nSetValues);
		}

		internal ICellStore _Owner
		{
			get
			{
				return (_tblOwner);
			}
			set
			{
				if (_tblOwner != value)
				{
					// A row may be detached (set to null) or attached when detached, but never
					// moved straight from one store to another.
					if (value != null && _tblOwner != null)
						throw (new System.ApplicationException("Row already in a table."));

					_tblOwner = value;
				}
			}
		}
	}
}
