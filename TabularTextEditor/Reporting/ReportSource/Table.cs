/*
 * Table holds a grid of cell values. Its columns and rows are collections owned by the table, and
 * the values sit in a separate CellCollection keyed by (Column, Row) pairs. Every constructor
 * builds the row, column and cell stores plus two message objects: the real message store and a
 * wrapper that is handed out publicly. Most public members call _CheckDisposed first, and Dispose
 * drops the collections. Edits can be grouped by calling BeginCapture and then EndCapture, one
 * capture at a time. Dirty state comes from the column and cell change counters, and
 * ApplyColumnChanges merges a new column list into the table while rewriting the stored cells to
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
    public class Table : IDisposable, IReportSource, ICellSource, ICellStore
    {
        /// <summary>
        /// Set by either Dispose path and never cleared; _CheckDisposed reads it to refuse use
        /// after disposal.
        /// </summary>
        private bool _bDisposed=false;

        public Table(int intColumnCount)
        {
            // Rows and columns get this table as owner; the cell store is standalone and is
            // reached only through the table.
            _rcRows         = new RowCollection(this);
            _ccColumns      = new ColumnCollection(this, intColumnCount);
            _ccCells        = new CellCollection();
            _cmcMessagesActual  = new CellMessageCollection();
            // This wrapper over the table is what CellMessages exposes; the raw store above is
            // reached internally through _CellMessages.
            _cmMessagesInterface  = new CellMessagesTable(this);
        }
        /// <summary>
        /// Starts with zero columns, so a later TransferDataFrom adopts the source's columns
        /// instead of comparing formats.
        /// </summary>
        public Table():this(0)
        {
        }
        /// <summary>
        /// Backs Clone: columns, rows and cells are built from the source's collections, while cell
        /// messages start empty rather than copied.
        /// </summary>
        private Table(Table tblCopy)
        {
            //Do NOT iterate all the cells.
            _ccColumns      = new ColumnCollection(this, tblCopy._ccColumns);
            _rcRows         = new RowCollection(this, tblCopy._rcRows);
            _ccCells        = new CellCollection(tblCopy._ccCells);
            _cmcMessagesActual  = new CellMessageCollection();
            _cmMessagesInterface  = new CellMessagesTable(this);
        }
        /// <summary>
        /// Schema-only table: columns are built from ccCopy, and the rows, cells and messages start
        /// empty.
        /// </summary>
        public Table(ColumnCollection ccCopy)
        {
            //Do NOT iterate all the cells.
            _rcRows         = new RowCollection(this);
            _ccColumns      = new ColumnCollection(this, ccCopy);
            _ccCells        = new CellCollection();
            _cmcMessagesActual  = new CellMessageCollection();
            _cmMessagesInterface  = new CellMessagesTable(this);
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Managed references are released only when bDisposing is true; the finalizer passes false
        /// and only sets the flag, and the flag makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if(bDisposing)
                {
                    // After these assignments, members that call _CheckDisposed throw
                    // ObjectDisposedException, while members without that call, such as Clear or
                    // IsDirty, reach the null fields directly.
                    _strName=string.Empty;
                    _ccColumns=null;
                    _rcRows=null;
                    _ccCells=null;
                    _cmcMessagesActual=null;
                }
            }
            _bDisposed=true;
        }
        protected bool _Disposed { get { return _bDisposed; } }
        protected void _CheckDisposed()
        {
            if(_bDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }
        ~Table()
        {
            Dispose(false);
        }
        #endregion

        #region NameChanged
        /// <summary>
        /// Backing delegate for the public NameChanged add/remove accessors.
        /// </summary>
        private event EventHandler _eventNameChanged;
        #endregion

        string          _strName        = string.Empty;
        ColumnCollection _ccColumns      = null;
        RowCollection   _rcRows         = null;
        CellCollection  _ccCells        = null;
        CellMessageCollection _cmcMessagesActual = null;
        CellMessagesTable _cmMessagesInterface = null;

        #region Public Properties
        public string Name
        {
            get
            {
                _CheckDisposed();
                return _strName;
            }
            set
            {
                _CheckDisposed();
                // object.Equals copes with null on either side, and assigning an equal name raises
                // no NameChanged.
                if(!object.Equals(_strName, value))
                {
                    _strName=value;
                    OnNameChanged();
                }
            }
        }
        
        /// <summary>
        /// The table acts as its own report source.
        /// </summary>
        IReportSource IReportSource.Source
        {
            get
            {
                return this;
            }
        }

        public ColumnCollection Columns
        {
            get
            {
                _CheckDisposed();
                return _ccColumns;
            }
        }
        /// <summary>
        /// Explicit interface members forward to the public properties, so the disposed check
        /// applies to them too.
        /// </summary>
        IColumnCollection ICellSource.Columns { get { return Columns; } }

        public RowCollection Rows
        {
            get
            {
                _CheckDisposed();
                return _rcRows;
            }
        }
        IRowCollection ICellSource.Rows { get { return Rows; } }

        internal CellCollection Cells
        {
            get
            {
                _CheckDisposed();
                return _ccCells;
            }
        }
        CellCollection ICellStore.Cells { get { return Cells; } }

        public ICellMessageCollection CellMessages
        {
            get
            {
                _CheckDisposed();
                return _cmMessagesInterface;
            }
        }
        #endregion

        /// <summary>
        /// Row and column positions are first turned into Row and Column objects, then the cell
        /// store is indexed column-first, e.g. this[0, 2] reads _ccCells[_ccColumns[2],
        /// _rcRows[0]].
        /// </summary>
        public object this[int nRow, int nColumn]
        {
            get
            {
                _CheckDisposed();
                return _ccCells[_ccColumns[nColumn], _rcRows[nRow]];
            }
            set
            {
                _CheckDisposed();
                _ccCells[_ccColumns[nColumn], _rcRows[nRow]]=value;
            }
        }
        /// <summary>
        /// Takes the column object directly and resolves only the row by position.
        /// </summary>
        public object this[int nRow, Column column]
        {
            get
            {
                _CheckDisposed();
                return _ccCells[column, _rcRows[nRow]];
            }
            set
            {
                _CheckDisposed();
                _ccCells[column, _rcRows[nRow]]=value;
            }
        }
        /// <summary>
        /// Goes straight to the cell store with no lookup by position.
        /// </summary>
        public object this[Row row, Column column]
        {
            get
            {
                _CheckDisposed();
                return _ccCells[column, row];
            }
            set
            {
                _CheckDisposed();
                _ccCells[column, row]=value;
            }
        }

        #region Event OnNameChanged Helper
        public event EventHandler NameChanged
        {
            add{_eventNameChanged+=value;}
            remove{_eventNameChanged-=value;}
        }
        /// <summary>
        /// Without subscribers the delegate is null and nothing is raised; the sender is always
        /// this table.
        /// </summary>
        protected internal virtual void OnNameChanged()
        {
            if(_eventNameChanged!=null)
            {
                _eventNameChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Capture
        /// <summary>
        /// A non-null value means a capture is in progress, and at most one can be open at a time.
        /// </summary>
        EditCapture _ecUpdated=null;
        public void BeginCapture()
        {
            // Calling BeginCapture twice without an EndCapture between them throws
            // ReadOnlyException.
            if(this._ecUpdated!=null)
                throw new System.Data.ReadOnlyException("Capture already in progress.");

            _ecUpdated=new EditCapture(this);
        }
        /// <summary>
        /// Ends the open capture and clears the field before the integrity check, so even if that
        /// check throws, the table is no longer capturing and a new BeginCapture is allowed.
        /// </summary>
        public EditCapture EndCapture()
        {
            if(this._ecUpdated==null)
                throw new ArgumentNullException("No capture in progress.");

            _ecUpdated.EndCapture();

            EditCapture ecToReturn=this._ecUpdated;
            this._ecUpdated=null;

            // Throws DataMisalignedException when there are more cells than rows × columns; for
            // example, 3 rows and 2 columns allow at most 6 cells.
            _IntegrityCheck();

            return ecToReturn;
        }
        #endregion
        /// <summary>
        /// Clears the Column and Row Collections
        /// </summary>
        public void Clear()
        {
            // Messages go first, then rows, then columns; the column clear sits inside
            // BeginEdit/EndEdit.
            _CellMessages.Clear();

            _rcRows.Clear();
            _ccColumns.BeginEdit();
            _ccColumns.Clear();
            _ccColumns.EndEdit();
        }
        /// <summary>
        /// Clears the Row and Messages collections
        /// </summary>
        public void Empty()
        {
            // Unlike Clear, columns are left in place, so the schema survives.
            _CellMessages.Clear();

            _rcRows.Clear();
        }
        /// <summary>
        /// Indicates the structure of the table or any of it's cells has been modified
        /// </summary>
        /// <returns></returns>
        public bool IsDirty()
        {
            // Column changes and cell changes each make the table dirty; SetDirty raises only the
            // cell counter, and ResetDirty zeroes both.
            return _ccColumns.ChangeCount>0
                || _ccCells.ChangeCount>0;
        }
        /// <summary>
        /// Indicates the cell values of the table have changed.
        /// </summary>
        public void SetDirty()
        {
            _ccCells.ChangeCount++;
        }
        /// <summary>
        /// Reset dirty setting, so it will no longer report it's dirty.
        /// </summary>
        public void ResetDirty()
        {
            _ccColumns.ChangeCount=0;
            _ccCells.ChangeCount=0;
        }
        /// <summary>
        /// Creates a full table clone, including structure and rows.
        /// </summary>
        /// <returns></returns>
        public Table Clone()
        {
            // Goes through the private copy constructor, which does not copy cell messages.
            return new Table(this);
        }

        /// <summary>
        /// Does NOT copy row data.
        /// Does NOT copy cell messages.
        /// Copies columns
        /// </summary>
        /// <returns></returns>
        public Table SchemaClone()
        {
            // Uses the public ColumnCollection constructor, so only the columns carry over.
            return new Table(this._ccColumns);
        }
        /// <summary>
        /// Does NOT copy cell messages.
        /// </summary>
        /// <returns></returns>
        public ColumnCollection CopyColumns()
        {
            // Owner is null, so the copy is not attached to any table.
            return new ColumnCollection(null, this._ccColumns);
        }

        /// <summary>
        /// Copies and overwrites the columns, rows and cells
        /// of THIS table with the content from the source table.
        /// </summary>
        /// <param name="tblSource"></param>
        public void TransferDataFrom(Table tblSource)
        {
            // An empty target adopts the source's columns; otherwise any Visual or Structure
            // difference throws before any cells or rows are handed over.
            if(_ccColumns.Count==0)
            {
                _ccColumns.BeginEdit();
                _ccColumns.Add(tblSource._ccColumns);
                _ccColumns.EndEdit();        //Just adds it no eventing is fired.
            }
            else
            {
                if(_ccColumns.GetDifference(tblSource._ccColumns)
                    !=Column.Difference.None)
                    throw new ArgumentException("The table formats do not match.");
            }
            // Cells are handed over before rows, through each collection's MoveFrom.
            _ccCells.MoveFrom(tblSource._ccCells);
            _rcRows.MoveFrom(tblSource._rcRows);
        }

        /// <summary>
        /// Copies and overwrites the columns, rows and cells
        /// of THIS table with the content from the source table.
        /// </summary>
        /// <param name="tblSource"></param>
        public void TransferDataFrom(CellBlock tblSource)
        {
            // Same rules as the Table overload, with the columns, cells and rows taken from the
            // CellBlock.
            if(_ccColumns.Count==0)
            {
                _ccColumns.BeginEdit();
                _ccColumns.Add(tblSource.Columns);
                _ccColumns.EndEdit();        //Just adds it no eventing is fired.
            }
            else
            {
                if(_ccColumns.GetDifference(tblSource.Columns)
                    !=Column.Difference.None)
                    throw new ArgumentException("The table formats do not match.");
            }
            _ccCells.MoveFrom(tblSource.Cells);
            _rcRows.MoveFrom(tblSource.Rows);
        }
        
        /// <summary>
        /// Given a list of new columns, merge with the current columns.
        /// If columns exist in the current list, but not the list to merge,
        /// they will be removed.
        /// If columns do not exist in the current list, but does in the list
        /// to merge, they will be added.
        /// The ordinal position of the columns is set from the passed list
        /// of columns.
        /// Cell values remain in tact, cells that no longer
        /// have a column are removed.
        /// </summary>
        /// <param name="ccChanges"></param>
        public void ApplyColumnChanges(ColumnCollection ccChanges)
        {
            Column columnCurrent, columnChanges;
            int intColumnChangesOrdinal;

            List<Column> lstCurrentColumnsRemoved=new List<Column>();
            List<Column> lstConvertColumnTypes=new List<Column>();
            int intStructureChanges=0;
            int intVisualChanges=0;
            // First pass over the current columns. A column is matched in ccChanges by IndexOf. A
            // Structure difference queues it for type conversion, and a Visual difference is only
            // counted. An otherwise equal column that moved counts as visual, e.g. ordinal 2 found
            // at index 0.
            for(int i=0;i<_ccColumns.Count;i++)
            {
                columnCurrent=_ccColumns[i];
                intColumnChangesOrdinal=ccChanges.IndexOf(columnCurrent);
                if(intColumnChangesOrdinal!=-1)
                {
                    columnChanges=ccChanges[intColumnChangesOrdinal];
                    switch(columnCurrent.GetDifference(columnChanges))
                    {
                        case Column.Difference.Structure:
                            lstConvertColumnTypes.Add(columnChanges);
                            intStructureChanges++;
                            break;
                        case Column.Difference.Visual:
                            intVisualChanges++;
                            break;
                        default:
                            if(intColumnChangesOrdinal!=columnCurrent.Ordinal)
                            {
                                intVisualChanges++;
                            }
                            break;
                    }
                }
                else
                {
                    // A column absent from ccChanges is a structure change, and its cells are
                    // removed in every row below.
                    lstCurrentColumnsRemoved.Add(columnCurrent);
                    intStructureChanges++;
                }
            }
            // Second pass: columns that are new in ccChanges have no cells yet, so they count only
            // as visual changes.
            for(int i=0;i<ccChanges.Count;i++)
            {
                columnChanges=ccChanges[i];
                intColumnChangesOrdinal=_ccColumns.IndexOf(columnChanges);
                if(intColumnChangesOrdinal==-1)
                {
                    intVisualChanges++;
                }
            }
            // Cells are rewritten only for structure changes; a purely visual change leaves every
            // cell untouched.
            if(intStructureChanges>0)
            {
                object oldValue;object newValue;
                for(int i=0;i<_rcRows.Count;i++)
                {
                    Row row=_rcRows[i];
                    // Drops the cells of removed columns first, then converts the changed columns.
                    _ccCells.Remove(lstCurrentColumnsRemoved, row);
                    foreach (Column column in lstConvertColumnTypes)
                    {
                        // The lookup uses the column object from ccChanges, i.e. the new
                        // definition, and reads the value stored under the matched column.
                        oldValue=_ccCells[column, row];
                        if (ColumnExtensions.TryConvertType(column, oldValue, out newValue))
                        {
                            _ccCells[column, row] = newValue;
                        }
                        else
                        {
                            // When conversion fails, the string form of the old value is stored
                            // instead, so the cell is kept rather than dropped.
                            _ccCells[column, row] = oldValue.ToString();
                        }
                    }
                    //next Row
                }
                // Forces a garbage collection once every row has been rewritten.
                GC.Collect();
            }
            // The column list is replaced from ccChanges only when something differed; an
            // identical list leaves the collection untouched.
            if (intStructureChanges > 0 || intVisualChanges > 0)
            {
                _ccColumns.BeginEdit();
                _ccColumns.SetFrom(ccChanges);
                _ccColumns.EndEdit();
            }
        }
        
        /// <summary>
        /// Only constructs a Row bound to this table; this method does not add it to Rows.
        /// </summary>
        public Row CreateRow()
        {
            _CheckDisposed();
            return new Row(this);
        }

        /// <summary>
        /// Builds a ViewTable over this table.
        /// </summary>
        public ViewTable CreateSimpleView()
        {
            _CheckDisposed();
            return new ViewTable(this);
        }
        
        /// <summary>
        /// Internal access to the real message store; the public CellMessages returns the
        /// CellMessagesTable wrapper instead.
        /// </summary>
        internal CellMessageCollection _CellMessages
        {
            get
            {
                _CheckDisposed();
                return _cmcMessagesActual;
            }
        }

        #region Validation
        //Catch some of the nagging bugs.
        void _IntegrityCheck()
        {
            //These things are not always equal, but they are never greater than, and should NEVER be a lot smaller.
            if(_rcRows.Count*_ccColumns.Count<_ccCells.Count)
                throw new DataMisalignedException("Cell store is out of sync");
        }
        #endregion
    }
}
