/*
 * Keeps the ordered columns of a cell store, with an ID index and each column's Ordinal kept in
 * step with list positions. Changes go through CheckEdit: while an owner is attached they are
 * allowed only between BeginEdit and EndEdit, and a collection with no owner can always be
 * changed. Each add, insert, remove, move or reset raises ColumnChange and increments ChangeCount.
 * LoadColumns and SaveColumns read and write a "columns" XML element of "column" children, and
 * Column reads and writes each entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	[Serializable]
	public class ColumnCollection : IColumnCollection, IEnumerable<Column>, IEnumerable
	{
		/// <summary>
		/// The owner, edit flag and change count are not serialized, so a deserialized collection
		/// has no owner and stays editable until UpdateOwner sets one.
		/// </summary>
		[NonSerialized]
		private ICellStore _csOwner = null;
		private List<Column> _lstColumns = new List<Column>();
		/// <summary>
		/// ID-keyed index over _lstColumns that FindID, IndexOf(Column) and Contains(Column) read;
		/// it must be updated or rebuilt whenever list positions change.
		/// </summary>
		private IDIndex<Column> _riIndex = null;

		[NonSerialized]
		private bool _bAllowEdit = false;
		[NonSerialized]
		private int _intChangeCount = 0;

		public ColumnCollection() { _riIndex = new IDIndex<Column>(_lstColumns); }
		/// <summary>
		/// Passes a null owner, so the default names are "Column 01", "Column 02" and so on; a
		/// count of 100 yields "Column 100", because 00 only sets a minimum width.
		/// </summary>
		public ColumnCollection(int intColumnCount) : this(null, intColumnCount) { }
		internal ColumnCollection(ICellStore tblOwner) { _csOwner = tblOwner; _riIndex = new IDIndex<Column>(_lstColumns); }
		internal ColumnCollection(ICellStore tblOwner, int intColumnCount)
		{
			_riIndex = new IDIndex<Column>(_lstColumns);
			for (int i = 0; i < intColumnCount; i++)
			{
				string strName = string.Format("Column {0:00}", i + 1);
				Add(strName);
			}
			// The owner is assigned after the loop because Add(string) calls CheckEdit, which
			// passes only while _csOwner is still null.
			_csOwner = tblOwner;
		}
		/// <summary>
		/// Copies go straight into the list and index, with no CheckEdit, no name check and no
		/// ColumnChange events.
		/// </summary>
		internal ColumnCollection(ICellStore tblOwner, ColumnCollection ccCopy)
		{
			_csOwner = tblOwner;
			_riIndex = new IDIndex<Column>(_lstColumns);
			Column cvNew;
			foreach (Column cv in ccCopy)
			{
				cvNew = new Column(this, cv);
				_lstColumns.Add(cvNew);
				_riIndex.Add(cvNew, _lstColumns.Count - 1);
			}
		}

		public int Count { get { return _lstColumns.Count; } }

		internal ICellStore Table { get { return _csOwner; } }

		public Column this[int index] { get { return _lstColumns[index]; } }
		/// <summary>
		/// Name lookup ignores case and returns null rather than throwing when no column matches.
		/// </summary>
		public Column this[string strName]
		{
			get
			{
				int nIndex = _FindByName(strName);
				if (nIndex != -1)
				{
					return _lstColumns[nIndex];
				}
				else
				{
					return null;
				}
			}
		}

		internal int ChangeCount { get { return _intChangeCount; } set { _intChangeCount = value; } }

		public void BeginEdit()
		{
			// Edits do not nest; a second BeginEdit before EndEdit throws.
			if (_bAllowEdit) throw new ArgumentException("Columns are already being edited.");

			_bAllowEdit = true;
			OnEditStarted();
		}

		public void EndEdit()
		{
			if (!_bAllowEdit) throw new ArgumentException("Columns are not being edited.");

			_bAllowEdit = false;
			OnEditCompleted();
		}

		/// <summary>
		/// Editing is allowed during a BeginEdit/EndEdit pair, or at any time when no owner store
		/// is attached.
		/// </summary>
		public bool CanEdit()
		{
			if (_bAllowEdit) return true;
			if (_csOwner == null) return true;
			return false;
		}

		public Column AddFromXML(XmlTextReader xmlRead)
		{
			CheckEdit();
			Column cvNew = Column.FromXML(this, xmlRead);
			_Add(cvNew);
			return cvNew;
		}

		/// <summary>
		/// Skips a column already in the list and returns false; otherwise it calls _Add, which
		/// skips CheckEdit but still throws on a duplicate name.
		/// </summary>
		internal bool Add(Column column)
		{
			if (!_lstColumns.Contains(column))
			{
				_Add(column);
				return true;
			}
			return false;
		}

		public Column Add(string strName)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, Column.ColumnType.Text);
			_Add(cvNew);
			return cvNew;
		}
		public Column Add(string strName, Column.ColumnType ctType)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, ctType);
			_Add(cvNew);
			return cvNew;
		}
		public Column Add(string strName, Type typeSystem)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, typeSystem);
			_Add(cvNew);
			return cvNew;
		}
		public Column Add(string strName, Column colCopy)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, colCopy);
			_Add(cvNew);
			return cvNew;
		}

		/// <summary>
		/// Copies every source column with no name check, renumbers ordinals from the old end, and
		/// raises one Reset instead of an Added event per column.
		/// </summary>
		public void Add(ColumnCollection ccSource)
		{
			CheckEdit();
			Column cvNew;
			int intIndex;

			int intStart = _lstColumns.Count;

			foreach (Column cv in ccSource)
			{
				cvNew = new Column(this, cv);
				intIndex = _lstColumns.Count;
				_lstColumns.Add(cvNew);
				_riIndex.Add(cvNew, intIndex);
			}

			_UpdateOrdinals(intStart);

			OnColumnChange(ColumnChangeType.Reset, -1);
		}

		/// <summary>
		/// With "Col1" present, AddNextName("Col") adds "Col2".
		/// </summary>
		public Column AddNextName(string strName)
		{
			CheckEdit();
			Column cvNew = new Column(this, _FindNextName(strName), Column.ColumnType.Text);
			_Add(cvNew);
			return cvNew;
		}

		public Column Insert(int index, string strName, Column.ColumnType ctType)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, ctType);
			_Insert(index, cvNew);
			return cvNew;
		}
		public Column Insert(int index, string strName, Type typeSystem)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, typeSystem);
			_Insert(index, cvNew);
			return cvNew;
		}
		public Column Insert(int index, string strName, Column colCopy)
		{
			CheckEdit();
			Column cvNew = new Column(this, strName, colCopy);
			_Insert(index, cvNew);
			return cvNew;
		}
		public Column InsertNextName(int index, string strName)
		{
			CheckEdit();
			Column cvNew = new Column(this, _FindNextName(strName), Column.ColumnType.Text);
			_Insert(index, cvNew);
			return cvNew;
		}

		public void Remove(Column value)
		{
			CheckEdit();
			int intIndex = _riIndex.GetIndex(value);
			if (intIndex != -1)
			{
				// Removing is raised before the column leaves the list, so handlers still find it
				// at intIndex.
				OnColumnChange(ColumnChangeType.Removing, intIndex);
				_riIndex.Remove(value);
				_lstColumns.RemoveAt(intIndex);
				_UpdateOrdinals(intIndex);
			}
			else
			{
				throw new IndexOutOfRangeException("Remove column: '" + value.ID + "' not found.");
			}
		}

		/// <summary>
		/// The name lookup ignores case, and the method does nothing if no column matches.
		/// </summary>
		public void Remove(string strName)
		{
			CheckEdit();
			int index = _FindByName(strName);
			if (index != -1)
			{
				Column rvRemove = _lstColumns[index];
				OnColumnChange(ColumnChangeType.Removing, index);
				_lstColumns.RemoveAt(index);
				_riIndex.Remove(rvRemove);
				_UpdateOrdinals(index);
			}
		}

		public void RemoveAt(int index)
		{
			CheckEdit();
			// An out-of-range index throws here, before any event is raised.
			Column rvRemove = _lstColumns[index];
			OnColumnChange(ColumnChangeType.Removing, index);
			_lstColumns.RemoveAt(index);
			_riIndex.Remove(rvRemove);
			_UpdateOrdinals(index);
		}

		public void Clear()
		{
			CheckEdit();
			// An empty collection raises no Reset.
			if (_lstColumns.Count > 0)
			{
				_lstColumns.Clear();
				_riIndex.Rebuild();
				OnColumnChange(ColumnChangeType.Reset, -1);
			}
		}

		public int IndexOf(Column value) { return _riIndex.GetIndex(value); }
		/// <summary>
		/// Unlike the name indexer, this comparison is case-sensitive, so Contains(string), the
		/// duplicate check in _Add and _Insert, and _FindNextName all treat "Name" and "name" as
		/// different.
		/// </summary>
		public int IndexOf(string strName)
		{
			for (int i = 0; i < _lstColumns.Count; i++)
			{
				if (string.Compare(_lstColumns[i].Name, strName) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains(string strName)
		{
			return (IndexOf(strName) != -1);
		}
		public bool Contains(Column value)
		{
			return _riIndex.Contains(value);
		}

		public Column FindID(UInt32 uintID) { return _riIndex[uintID]; }

		/// <summary>
		/// Matches each source column by its DataName through the case-insensitive indexer; source
		/// columns with no match are ignored, and CheckEdit is not called.
		/// </summary>
		public void UpdateExistingFrom(ColumnCollection ccSource)
		{
			Column cvExist;
			foreach (Column cvSource in ccSource)
			{
				cvExist = this[cvSource.DataName];
				if (cvExist != null) cvExist.UpdateFromCopy(cvSource, true);
			}
		}

		public UInt32[] GetColumnIDs()
		{
			UInt32[] auidIDs = new UInt32[_lstColumns.Count];
			for (int i = 0; i < _lstColumns.Count; i++)
			{
				auidIDs[i] = _lstColumns[i].ID;
			}
			return auidIDs;
		}

		/// <summary>
		/// Each entry is the position of this column's ID in auintSourceIDs, or -1; own IDs [7,3]
		/// against source [3,9,7] give [2,0].
		/// </summary>
		public int[] CreateColumnMappings(UInt32[] auintSourceIDs)
		{
			int[] intMapping = new int[_lstColumns.Count];
			for (int i = 0; i < _lstColumns.Count; i++)
			{
				intMapping[i] = Array.IndexOf(auintSourceIDs, _lstColumns[i].ID);
			}
			return intMapping;
		}

		public IEnumerator GetEnumerator()
		{
			return _lstColumns.GetEnumerator();
		}

		IEnumerator<Column> IEnumerable<Column>.GetEnumerator()
		{
			return _lstColumns.GetEnumerator();
		}

		/// <summary>
		/// Appends a counter starting at 1 until the name is unused; "Col" with "Col1" and "Col2"
		/// present gives "Col3".
		/// </summary>
		private string _FindNextName(string strName)
		{
			string strNext;
			int intIndex = 1;

			strNext = string.Format("{0}{1}", strName, intIndex++);
			while (Contains(strNext))
			{
				strNext = string.Format("{0}{1}", strName, intIndex++);
			}

			return strNext;
		}

		/// <summary>
		/// Appends the column, indexes it at its new position, sets its Ordinal, then raises Added;
		/// the return value is the new index.
		/// </summary>
		private int _Add(Column value)
		{
			if (Contains(value.Name)) throw new ArgumentException("A Column with name '" + value.Name + "' already exists on the ColumnCollection", "Column");

			int intIndex = _lstColumns.Count;
			_lstColumns.Add(value);
			_riIndex.Add(value, intIndex);
			_UpdateOrdinals(intIndex);
			OnColumnChange(ColumnChangeType.Added, intIndex);
			return intIndex;
		}

		private void _Insert(int index, Column value)
		{
			if (Contains(value.Name)) throw new ArgumentException("A Collumn with name '" + value.Name + "' already exists on the ColumnCollection", "Column");

			// Inserting shifts later columns, so ordinals are renumbered from index onward.
			_lstColumns.Insert(index, value);
			_riIndex.Add(value, index);
			_UpdateOrdinals(index);
			OnColumnChange(ColumnChangeType.Added, index);
		}

		/// <summary>
		/// Keeps Ordinal equal to list position; after position 1 of four is removed, the columns
		/// formerly at 2 and 3 get 1 and 2.
		/// </summary>
		private void _UpdateOrdinals(int intStart)
		{
			for (int i = intStart; i < _lstColumns.Count; i++)
			{
				_lstColumns[i].Ordinal = i;
			}
		}

		private int _FindByName(string strName)
		{
			for (int i = 0; i < _lstColumns.Count; i++)
			{
				// The true argument makes this match ignore case.
				if (string.Compare(strName, this[i].Name, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Reads strFileName plus ".columns"; if that file is absent, an empty collection is
		/// returned. The new collection has no owner, so AddFromXML passes CheckEdit.
		/// </summary>
		public static ColumnCollection LoadColumns(string strFileName)
		{
			ColumnCollection ccLoad = new ColumnCollection();
			XmlTextReader xmlRead = null;
			bool bLoading = true;

			try
			{
				string strSchemaFile = strFileName + ".columns";
				if (File.Exists(strSchemaFile))
				{
					xmlRead = new XmlTextReader(new StreamReader(strSchemaFile));
					// A null XmlResolver keeps the reader from resolving external resources.
					xmlRead.XmlResolver = null;
					while (xmlRead.Read())
					{
						switch (xmlRead.NodeType)
						{
							case XmlNodeType.Element:
								switch (xmlRead.Name)
								{
									case "columns":
										break;
									case "column":
										// Column.FromXML reads the column from the reader's
										// current position; elements other than "column" and
										// "columns" are skipped.
										ccLoad.AddFromXML(xmlRead);
										break;
								}
								break;
							case XmlNodeType.EndElement:
								switch (xmlRead.Name)
								{
									case "columns":
										bLoading = false;
										break;
								}
								break;
						}
						// Reading stops at the closing "columns" tag, so later content is not
						// read.
						if (!bLoading) break;
					}
				}
			}
			finally
			{
				if (xmlRead != null)
				{
					xmlRead.Close();
					xmlRead = null;
				}
			}

			return ccLoad;
		}

		/// <summary>
		/// Writes to strFileName exactly as given, with no ".columns" suffix added, and the false
		/// argument replaces any existing file.
		/// </summary>
		public static void SaveColumns(string strFileName, IColumnCollection ccSave)
		{
			XmlTextWriter xmlWriter = null;

			try
			{
				xmlWriter = new XmlTextWriter(new StreamWriter(strFileName, false));
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.WriteStartElement("columns");
				for (int i = 0; i < ccSave.Count; i++)
				{
					Column.ToXML(ccSave[i], xmlWriter);
				}
				xmlWriter.WriteEndElement();
			}
			finally
			{
				if (xmlWriter != null)
				{
					xmlWriter.Close();
					xmlWriter = null;
				}
			}
		}

		private event EventHandler _eventEditStarted = null;
		public event EventHandler EditStarted
		{
			add { _eventEditStarted += value; }
			remove { _eventEditStarted -= value; }
		}
		protected internal virtual void OnEditStarted()
		{
			if (_eventEditStarted != null) _eventEditStarted(this, EventArgs.Empty);
		}

		private event EventHandler _eventEditCompleted = null;
		public event EventHandler EditCompleted
		{
			add { _eventEditCompleted += value; }
			remove { _eventEditCompleted -= value; }
		}
		protected internal virtual void OnEditCompleted()
		{
			if (_eventEditCompleted != null) _eventEditCompleted(this, EventArgs.Empty);
		}

		private event ColumnChangeEventHandler _evtColumnChange = null;
		/// <summary>
		/// ChangeCount rises even with no subscribers; Reset events pass -1 as the index.
		/// </summary>
		protected internal virtual void OnColumnChange(ColumnChangeType lctChange, int nIndex)
		{
			_intChangeCount++;
			if (_evtColumnChange != null)
			{
				_evtColumnChange(this, new ColumnChangeEventArgs(lctChange, nIndex));
			}
		}
		public event ColumnChangeEventHandler ColumnChange
		{
			add { _evtColumnChange += value; }
			remove { _evtColumnChange -= value; }
		}

		/// <summary>
		/// Every position may change, so ordinals are renumbered from 0 and the ID index is
		/// rebuilt; no CheckEdit is done and no event is raised.
		/// </summary>
		internal void AlignOrder(IIdenifiableCollection<Column> idrcSource)
		{
			IDIndexComparer<Column> idrcCompare = new IDIndexComparer<Column>(idrcSource);
			_lstColumns.Sort(idrcCompare);
			_UpdateOrdinals(0);
			_riIndex.Rebuild();
		}

		/// <summary>
		/// Columns are compared position by position: a different count or any structural
		/// difference gives Structure at once; otherwise one or more visual differences give
		/// Visual.
		/// </summary>
		internal Column.Difference GetDifference(ColumnCollection ccCompare)
		{
			if (ccCompare.Count != this.Count) return Column.Difference.Structure;

			int intCount = 0;
			for (int i = 0; i < this.Count; i++)
			{
				switch (this[i].GetDifference(ccCompare[i]))
				{
					case Column.Difference.Structure:
						return Column.Difference.Structure;
					case Column.Difference.Visual:
						intCount++;
						break;
					case Column.Difference.None:
						break;
				}
			}

			return (intCount > 0) ? Column.Difference.Visual : Column.Difference.None;
		}

		/// <summary>
		/// Replaces the contents with copies of the source columns, then renumbers ordinals,
		/// rebuilds the index and raises one Reset.
		/// </summary>
		internal void SetFrom(ColumnCollection rcSource)
		{
			CheckEdit();

			_lstColumns.Clear();
			for (int i = 0; i < rcSource._lstColumns.Count; i++)
			{
				_lstColumns.Add(new Column(this, rcSource._lstColumns[i]));
			}
			_UpdateOrdinals(0);
			_riIndex.Rebuild();
			OnColumnChange(ColumnChangeType.Reset, -1);
		}

		internal void UpdateOwner(ICellStore csOwner)
		{
			_csOwner = csOwner;
			_riIndex.UpdateSource(_lstColumns, false);
		}

		/// <summary>
		/// With no owner, CanEdit returns true, so later changes need no BeginEdit.
		/// </summary>
		internal void Detatch()
		{
			_csOwner = null;
		}

		internal void CheckEdit()
		{
			// ReadOnlyException comes from System.Data.
			if (!CanEdit()) throw new System.Data.ReadOnlyException("Column collection is part of a table.");
		}

		internal void FireChanged(int intColumn)
		{
			OnColumnChange(ColumnChangeType.Changed, intColumn);
		}

		/// <summary>
		/// nAmount is a relative offset: moving index 1 by +2 among four columns puts the column at
		/// 3 and renumbers from 1. A missing column or an out-of-range target returns false with no
		/// event; a successful move raises Removing and then Added.
		/// </summary>
		internal bool MoveItem(Column cvMove, int nAmount)
		{
			CheckEdit();

			int intOldIndex = _lstColumns.IndexOf(cvMove);
			if (intOldIndex != -1)
			{
				int intNewIndex = intOldIndex + nAmount;
				if (intNewIndex >= 0 && intNewIndex < _lstColumns.Count)
				{
					OnColumnChange(ColumnChangeType.Removing, intOldIndex);
					_lstColumns.RemoveAt(intOldIndex);
					_lstColumns.Insert(intNewIndex, cvMove);
					_UpdateOrdinals(Math.Min(intOldIndex, intNewIndex));
					_riIndex.Rebuild();
					OnColumnChange(ColumnChangeType.Added, intNewIndex);
					return true;
				}
			}

			return false;
		}
	}
}
