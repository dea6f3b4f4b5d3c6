/*
 * Holds a two-dimensional block of cell values, with its own row collection, column collection and
 * a cell store keyed by column and row objects. The integer indexers turn row and column positions
 * into those objects before reading or writing the cell store. A block can be filled in several
 * ways: tab-separated text through FromTabbedText, single cells copied from another ICellSource
 * through AddCell, or direct writes through the indexers. Once Dispose runs, the collection
 * references are dropped, and the guarded accessors then throw ObjectDisposedException.
 */
using System;
using System.Runtime.Serialization;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Interior.Text.Parser;
using System.IO;

namespace GalroRo.Products.TabularTextEditor.Reporting.CellOperation
{
	[Serializable]
	public class CellBlock : IDisposable, ICellStore, ICellSource
	{
		// Public Methods *************************************************

		public CellBlock() {
			// Each collection gets this block as its owner, so rows and columns can refer back to
			// the block that holds them.
			_rcRows = new RowCollection(this);
			_ccColumns = new ColumnCollection(this);
			_ccCells = new CellCollection();
		}
		private CellBlock(CellBlock tblCopy) {
			// Columns and rows are rebuilt from the source block's collections but owned by the
			// new block; the block shape is not taken from the source, so it stays at None.
			_ccColumns = new ColumnCollection(this, tblCopy.Columns);
			_rcRows = new RowCollection(this, tblCopy.Rows);
			_ccCells = new CellCollection(tblCopy.Cells);
		}

		// IDisposable Members

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The references are released only on an explicit Dispose; the finalizer path just marks
		/// the block disposed, because the collections are managed objects.
		/// </summary>
		protected virtual void Dispose(bool bDisposing) {
			if (!_bDisposed) {
				if (bDisposing) {
					_ccColumns = null;
					_rcRows = null;
					_ccCells = null;
				}
			}
			_bDisposed = true;
		}

		protected bool _Disposed {
			get { return _bDisposed; }
		}

		protected void _CheckDisposed() {
			if (_bDisposed)
				throw new ObjectDisposedException(GetType().Name);
		}

		~CellBlock() {
			Dispose(false);
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context) {
			// The owner back-references are restored here so that rows and columns deserialized
			// with the block point at this instance again.
			_rcRows.UpdateOwner(this);
			_ccColumns.UpdateOwner(this);
		}

		public Shape BlockShape {
			// Masking with Random (0x03) keeps only the kind bits and drops the Rows and Columns
			// flags; for example, Block|Rows (0x1002) yields Block (0x02).
			get { return _cbsBlockShape & Shape.Random; }
		}

		public bool IsRows() {
			// Tests the Rows flag bit (0x1000), whichever kind bits are also set.
			return !(0 == ( _cbsBlockShape & Shape.Rows ));
		}

		public bool IsColumns() {
			return !(0 == ( _cbsBlockShape & Shape.Columns ));
		}

		public int CellCount {
			get { return _ccCells.Count; }
		}

		public ColumnCollection Columns {
			get {
				_CheckDisposed();
				return _ccColumns;
			}
		}
		IColumnCollection ICellSource.Columns {
			get {
				_CheckDisposed();
				return _ccColumns;
			}
		}

		public RowCollection Rows {
			get {
				_CheckDisposed();
				return _rcRows;
			}
		}
		IRowCollection ICellSource.Rows {
			get {
				_CheckDisposed();
				return _rcRows;
			}
		}

		internal CellCollection Cells {
			get {
				_CheckDisposed();
				return _ccCells;
			}
		}

		CellCollection ICellStore.Cells {
			get { return Cells; }
		}

		public object this[int nRow, int nColumn] {
			get {
				_CheckDisposed();
				// Position nColumn is resolved to a Column and nRow to a Row, and the cell store
				// is then looked up by that pair of objects.
				return _ccCells[ _ccColumns[nColumn], _rcRows[ nRow ] ];
			}
			set {
				_CheckDisposed();
				_ccCells[ _ccColumns[ nColumn ], _rcRows[ nRow ] ] = value;
			}
		}

		public object this[ int nRow, Column column ]
		{
			get {
				_CheckDisposed();
				return _ccCells[ column, _rcRows[ nRow ] ];
			}
			set {
				_CheckDisposed();
				_ccCells[ column, _rcRows[ nRow ] ] = value;
			}
		}

		public object this[ Row row, Column column ]
		{
			get {
				_CheckDisposed();
				return _ccCells[ column, row ];
			}
			set {
				_CheckDisposed();
				_ccCells[ column, row ] = value;
			}
		}

		public void BeginLoad() {
			// BeginLoad and EndLoad toggle the cell store's Loading flag and are meant to be
			// called as a pair around bulk writes.
			_ccCells.Loading = true;
		}

		public void EndLoad() {
			_ccCells.Loading = false;
		}

		public void AddCell( ICellSource rsFrom, int nRow, int nColumn ) {
			Column cColumn = rsFrom.Columns[ nColumn ];
			Row rRow = rsFrom.Rows[ nRow ];

			// The value is stored under the source's own Column and Row objects, so the Contains
			// checks below find them and no duplicate is added when several cells share a row or
			// column.
			_ccCells[ cColumn, rRow ] = rsFrom[ rRow, cColumn ];
			if (false == _rcRows.Contains( rRow )) {
				// Rows are wrapped in a new Row bound to this block, while columns are added as
				// the same object.
				_rcRows.Add( new Row(this, rRow ) );
			}
			if (false == _ccColumns.Contains( cColumn )) {
				_ccColumns.Add( cColumn );
			}
		}

		public void AlignContent(ICellSource rsFrom) {
			// Only alignn if the source is an editable block.
			IIdenifiableCollection<Column> icColumns = rsFrom.Columns as IIdenifiableCollection<Column>;
			// Column order is aligned only when the source's columns implement
			// IIdenifiableCollection<Column>; row order is always aligned.
			if (null != icColumns) {
				_ccColumns.AlignOrder( icColumns );
			}

			_rcRows.AlignOrder( rsFrom.Rows );
		}

		public void Clear() {
			_ccCells.Clear();
			_rcRows.Clear();
			_ccColumns.Clear();
			// The shape is reset together with the data, so an empty block reports None.
			_cbsBlockShape = Shape.None;
		}

		public static CellBlock FromTabbedText(string strSource) {
			CellBlock rblResult = new CellBlock();
			TabularFileParser tfpParser = null;
			TokenArray taTABArray = TokenArray.CreateTABArray();
			// Load the data, constructing and populating the Block.

			try {
				// Init the Loader
				rblResult.Columns.BeginEdit();

				// The Columns.EndEdit call in the finally block runs even if parsing throws, so
				// the column collection is never left in edit mode.
				using (StringReader srInput = new StringReader(strSource)) {
					using (tfpParser = new TabularFileParser(srInput, taTABArray)) {
						while (tfpParser.ReadLine()) {
							// Create a row only if the current collection countains data
							if (IsLineValid(tfpParser.Values)) {
								// Lines whose fields are all null or empty produce no row. A
								// shorter line leaves its trailing cells unset.
								Row rNew = new Row(rblResult);
								rblResult.Rows.Add(rNew);
								for (int i = 0; i < tfpParser.Values.Length; i++) {
									Column cColumn;
									if (i >= rblResult.Columns.Count) {
										// Columns are created on demand with 1-based names; for
										// example, a line of three fields after two columns
										// already exist adds "Column 3" at index 2.
										cColumn = rblResult.Columns.Add(String.Format("Column {0}", i + 1));
									}
									else {
										cColumn = rblResult.Columns[i];
									}
									rblResult.Cells[cColumn, rNew] = tfpParser.Values[i];
								}
							}
						}
					}
				}
			}
			finally {
				// Flush the Columns Collection
				rblResult.Columns.EndEdit();
			}
			// Return the new block
			return rblResult;
		}

		/// <summary>
		/// Returns true as soon as any field is non-null and non-empty, so an empty array gives
		/// false.
		/// </summary>
		private static bool IsLineValid(string[] astrFields) {
			for (int nColumn = 0; nColumn < astrFields.Length; nColumn++) {
				if (null != astrFields[nColumn]) {
					if (astrFields[nColumn].Length > 0) {
						return true;
					}
				}
			}
			return false;
		}

		public CellBlock Clone() {
			return new CellBlock( this );
		}

		public Row CreateRow() {
			_CheckDisposed();
			// The row is bound to this block but not added to Rows; the caller must add it.
			return new Row(this);
		}

		public void GetRowData(int nRow, object[] aobjDest) {
			_CheckDisposed();

			// Copies the values of the row at position nRow into the array that the caller
			// supplies.
			_rcRows[ nRow ].GetValues( aobjDest );
		}

		public void UpdateShape(Shape shpNew) {
			// The whole value is stored, including the Rows and Columns flags that BlockShape
			// masks off.
			_cbsBlockShape = shpNew;
		}

		// Sub-Types *****************************************************

		[Flags]
			public enum Shape
		{
			/// <summary>
			/// The low bits (within Mask, 0x0FFF) give the block kind, and Random equals
			/// Single|Block numerically. The Rows and Columns flags above Mask are tested
			/// separately by IsRows and IsColumns.
			/// </summary>
			None = 0,
			Single = 0x01,
			Block = 0x02,
			Random = 0x03,
			Mask = 0x0FFF,

			Rows = 0x1000,
			Columns = 0x2000
		};

		// Private Data Members ********************************************

		private bool _bDisposed = false;

		private Shape _cbsBlockShape = Shape.None;
		private ColumnCollection _ccColumns = null;
		private RowCollection _rcRows = null;

		private CellCollection _ccCells = null;
	}
}
