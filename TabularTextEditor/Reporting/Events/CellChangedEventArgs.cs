namespace GalroRo.Products.TabularTextEditor.Reporting.Events
{
	/// <summary>
	/// Provide information about a CellChanged event by a CellCollection.
	/// </summary>
	public class CellChangedEventArgs
	{
		/// <summary>
		/// Fields are mutable through Update, so one instance can be reused for successive cell
		/// changes; handlers should not keep it.
		/// </summary>
		private CellChangedType _ctChange;
		private ulong _lnCellID;
		private object _objOldValue;

		/// <summary>
		/// Gets the type of change that occured to the cell.
		/// </summary>
		public CellChangedType Change
		{
			get
			{
				return (_ctChange);
			}
		}

		/// <summary>
		/// Gets the ID of the cell in a CellCollection.
		/// 
		/// Note: The ID can be split into Row and Column seperatly using the following static methods: CellCollection.ExtColumnID(ulong) and CellCollection.ExtRowID(ulong).
		/// </summary>
		public ulong CellID
		{
			get
			{
				return (_lnCellID);
			}
		}

		/// <summary>
		/// Gets the Column ID of the cell.
		/// </summary>
		public uint ColumnID
		{
			get
			{
				// Both IDs are packed into one 64-bit cell ID and split by CellCollection.
				return (ReportSource.CellCollection.ExtColumnID(_lnCellID));
			}
		}

		/// <summary>
		/// Gets the Row ID of the cell.
		/// </summary>
		public uint RowID
		{
			get
			{
				return (ReportSource.CellCollection.ExtRowID(_lnCellID));
			}
		}

		/// <summary>
		/// Gets the value the cell had before being changed.
		/// 
		/// Note: The old value may be null.
		/// </summary>
		public object OldValue
		{
			get
			{
				return (_objOldValue);
			}
		}

		/// <summary>
		/// Overwrites all three values at once so no field is left over from a previous change.
		/// </summary>
		internal void Update(CellChangedType ctChange, ulong lnCellID, object objOldValue)
		{
			_ctChange = ctChange;
			_lnCellID = lnCellID;
			_objOldValue = objOldValue;
		}
	}
}
