using System;
using System.Collections.Generic;
using Events = GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using System.Collections;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
	/// <summary>
	/// Defines a collection of column views.
	/// </summary>
	public class ColumnViewCollection : IColumnViewCollection
	{
		/// <summary>
		/// Unset until _UpdateSource is called; syncing before that throws.
		/// </summary>
		private ColumnCollection _ccSource;
		private event Events.ColumnViewChangedEventHandler _evtColumnViewChanged;
		private List<ColumnView> _lstEntries = new List<ColumnView>();

		internal ColumnViewCollection()
		{
		}

		/// <summary>
		/// Gets the number of column views in the view.
		/// </summary>
		public int Count
		{
			get
			{
				return (_lstEntries.Count);
			}
		}

		/// <summary>
		/// Syncs the column views against the source columns.
		/// </summary>
		public void SyncAll()
		{
			//Remove any column views not in the source
			for (int nColumnIndex = _lstEntries.Count - 1; nColumnIndex >= 0; nColumnIndex--)
			{
				ColumnView cvScan = this[nColumnIndex];

				if (!_ccSource.Contains(cvScan.Column))
				{
					// Raised before removal so handlers still see the view at that index.
					OnColumnViewChanged(Events.ColumnViewChangeType.Removing, nColumnIndex);
					_lstEntries.RemoveAt(nColumnIndex);
				}
			}

			for (int nEntryIndex = 0; nEntryIndex < _ccSource.Count; nEntryIndex++)
			{
				Column colSearch = _ccSource[nEntryIndex];
				int nFindIndex = this.FindByValue(colSearch);

				ColumnView cvItem;
				if (nFindIndex == -1)
				{
					//insert new column view
					cvItem = new ColumnView(this, colSearch);
					// Inserting at the source index keeps positions equal to source order, since
					// all earlier positions were already aligned.
					_lstEntries.Insert(nEntryIndex, cvItem);
					OnColumnViewChanged(Events.ColumnViewChangeType.Added, nEntryIndex);
				}
				else if (nFindIndex != nEntryIndex)
				{
					//move old column view
					cvItem = this[nFindIndex];
					// A move is reported as Removing then Added so listeners need handle no
					// separate move type.
					OnColumnViewChanged(Events.ColumnViewChangeType.Removing, nFindIndex);
					_lstEntries.RemoveAt(nFindIndex);
					_lstEntries.Insert(nEntryIndex, cvItem);
					OnColumnViewChanged(Events.ColumnViewChangeType.Added, nEntryIndex);
				}
				else
				{
					//Update existing column view
					cvItem = this[nFindIndex];
					if (cvItem.HasSourceChanged(colSearch))
					{
						cvItem.UpdateColumn(colSearch);
						OnColumnViewChanged(Events.ColumnViewChangeType.Changed, nEntryIndex);
					}
				}
			}
		}

		/// <summary>
		/// Adjusts the column views to match the changes done in the source (adds/removes new column views).
		/// Non existing column views are added and removed columns are removed.
		/// </summary>
		public void SyncChanges()
		{
			//Remove any column views not in the source
			for (int nColumnIndex = _lstEntries.Count - 1; nColumnIndex >= 0; nColumnIndex--)
			{
				ColumnView cvScan = this[nColumnIndex];

				if (!_ccSource.Contains(cvScan.Column))
				{
					OnColumnViewChanged(Events.ColumnViewChangeType.Removing, nColumnIndex);
					_lstEntries.RemoveAt(nColumnIndex);
				}
			}

			// Unlike SyncAll this keeps the user's order: new columns are inserted just after the
			// last existing view found, not at their source index.
			int nPos = 0;
			for (int nEntryIndex = 0; nEntryIndex < _ccSource.Count; nEntryIndex++)
			{
				Column colSearch = _ccSource[nEntryIndex];
				int nFindIndex = this.FindByValue(_ccSource[nEntryIndex]);

				if (nFindIndex == -1)
				{
					//insert new column view
					ColumnView cvItem = new ColumnView(this, _ccSource[nEntryIndex]);
					_lstEntries.Insert(nPos, cvItem);
					OnColumnViewChanged(Events.ColumnViewChangeType.Added, nPos);
					nPos++;
				}
				else
				{
					//Update existing column view
					ColumnView cvItem = this[nFindIndex];
					if (cvItem.HasSourceChanged(colSearch))
					{
						cvItem.UpdateColumn(colSearch);
						// The index reported is the source index, which may differ from the view's
						// position after user reordering.
						OnColumnViewChanged(Events.ColumnViewChangeType.Changed, nEntryIndex);
					}
					// For example, if source column 2 is found at view position 5, the next new
					// column goes in at 6.
					nPos = nFindIndex + 1;
				}
			}
		}

		/// <summary>
		/// Moves a ColumnView in the collection by the given amount and returns whether the move was possible.
		/// </summary>
		/// <param name="cvMove">ColumnView to be moved in the series.</param>
		/// <param name="nAmount">Amount to move the column view, positive numbers move up and negative move down.</param>
		/// <returns>True if the column view could be moved the required number of spaces.</returns>
		internal bool _MoveItem(ColumnView cvMove, int nAmount)
		{
			int nIndex = _lstEntries.IndexOf(cvMove);

			if (nIndex != -1)
			{
				int nNewIndex = nIndex + nAmount;
				// For example, moving index 1 by -2 gives -1 and is refused with no event.
				if (nNewIndex >= 0 && nNewIndex < _lstEntries.Count)
				{
					OnColumnViewChanged(Events.ColumnViewChangeType.Removing, nIndex);
					_lstEntries.RemoveAt(nIndex);
					_lstEntries.Insert(nNewIndex, cvMove);
					OnColumnViewChanged(Events.ColumnViewChangeType.Added, nNewIndex);
					return (true);
				}
			}

			return (false);
		}

		/// <summary>
		/// Gets the index a ColumnView would be moved to when moved by the given amount.
		/// </summary>
		/// <param name="cvMove">ColumnView to be moved in the series.</param>
		/// <param name="nAmount">Amount to move the column view, positive numbers move up and negative move down.</param>
		/// <returns>Index the column view would be moved to, or -1 if it can not be moved the required number of spaces.</returns>
		internal int _Get_MoveItemPos(ColumnView cvMove, int nAmount)
		{
			int nIndex = _lstEntries.IndexOf(cvMove);

			if (nIndex != -1)
			{
				int nNewIndex = nIndex + nAmount;
				if (nNewIndex >= 0 && nNewIndex < _lstEntries.Count)
				{
					return (nNewIndex);
				}
			}

			return (-1);
		}

		/// <summary>
		/// Gets the ColumnView that belongs to the column of the given name in the source table.
		/// 
		/// Note: The name should not contain any seperators, only the column name as in the table.
		/// </summary>
		/// <param name="strName">Name of the column of which to get the view for.</param>
		/// <returns>A ColumnView object that matches the requested column.</returns>
		public ColumnView this[string strName]
		{
			get
			{
				int nIndex = this.FindByName(strName);
				return (nIndex == -1 ? null : _lstEntries[nIndex]);
			}
		}

		/// <summary>
		/// Gets the ColumnView that matches the given source column view.
		/// </summary>
		/// <param name="value">Column of which to get the view object for.</param>
		/// <returns>A ColumnView object that matches the requested column.</returns>
		public ColumnView this[Column value]
		{
			get
			{
				int nIndex = this.IndexOf(value);
				return (nIndex == -1 ? null : _lstEntries[nIndex]);
			}
		}

		/// <summary>
		/// Gets the ColumnView at the given index.
		/// </summary>
		/// <param name="index">Index of the ColumnView to get.</param>
		/// <returns>Column view at the given index.</returns>
		public ColumnView this[int index]
		{
			get
			{
				return (_lstEntries[index]);
			}
			set
			{
				// Replaces the entry without raising ColumnViewChanged.
				_lstEntries[index] = value;
			}
		}

		/// <summary>
		/// Clears the view of all columns.
		/// </summary>
		internal void _Clear()
		{
			_lstEntries.Clear();
		}

		#region -=- Privates -=-

		/// <summary>
		/// Finds the index of the column view that references the given column. 
		/// </summary>
		/// <param name="colFind">Column to find index, if it is referenced in this collection.</param>
		/// <returns>index of the column view that references the given column, if no column view references the gievn column then -1 is returned.</returns>
		private int FindByValue(Column colFind)
		{
			for (int nIndex = 0; nIndex < _lstEntries.Count; nIndex++)
			{
				// Matched by column ID, so a renamed or retyped column still finds its view.
				if (this[nIndex].Column.ID == colFind.ID)
				{
					return (nIndex);
				}
			}

			return (-1);
		}

		/// <summary>
		/// Finds the index of the column view that references the given column. 
		/// </summary>
		/// <param name="strName">Name of column to find index to.</param>
		/// <returns>index of the column view that references the given column, if no column view references the gievn column then -1 is returned.</returns>
		private int FindByName(string strName)
		{
			for (int nIndex = 0; nIndex < _lstEntries.Count; nIndex++)
			{
				// Case-insensitive match on DataName; the first match wins if two differ only in
				// case.
				if (String.Compare(strName, this[nIndex].Column.DataName, true) == 0)
				{
					return (nIndex);
				}
			}

			return (-1);
		}
		#endregion


		internal void _UpdateSource(ColumnCollection ccColumns)
		{
			_ccSource = ccColumns;
			// The list is emptied without events; a sync is needed to rebuild it.
			_lstEntries.Clear();
		}


		#region IColumnViewCollection Members

		/// <summary>
		/// Gets the index of the ColumnView in the collection.
		/// </summary>
		/// <param name="value">Column to get the index of the ColumnView for.</param>
		/// <returns>Index of the given ColumnView, or -1 if it is not in the collection.</returns>
		public int IndexOf(Column value)
		{
			return (FindByValue(value));
		}

		#endregion

		#region IColumnViewCollection Members

		/// <summary>
		/// Gets the index of the column view matching the column of the given name.
		/// </summary>
		/// <param name="strName">Name of the column to get index of.</param>
		/// <returns>Index of the column view representing the column of the given name. -1 if no column view for the given column name.</returns>
		public int IndexOf(string strName)
		{
			return (FindByName(strName));
		}

		#endregion

		#region IColumnViewCollection Members


		/// <summary>
		/// Finds the previous visible column from the given index.
		/// </summary>
		/// <param name="nStart">Index to start search at (include).</param>
		/// <returns>Index to first column that is visible starting at the start index and searching down the stack.</returns>
		public int PreviousVisible(int nStart)
		{
			// A start beyond the list end throws rather than clamping.
			for (int nIndex = nStart; nIndex >= 0; nIndex--)
			{
				if (this[nIndex].Visible)
				{
					return (nIndex);
				}
			}

			return (-1);	//none visible going down
		}

		/// <summary>
		/// Finds the next visible column from the given index.
		/// </summary>
		/// <param name="nStart">Index to start search at (include).</param>
		/// <returns>Index to first column that is visible starting at the start index and searching up the stack.</returns>
		public int NextVisible(int nStart)
		{
			for (int nIndex = nStart; nIndex < _lstEntries.Count; nIndex++)
			{
				if (this[nIndex].Visible)
				{
					return (nIndex);
				}
			}

			return (-1);	//none visible going up
		}

		/// <summary>
		/// Returns whether the collection contains a ColumnView for the given column.
		/// </summary>
		/// <param name="value">Column to test for in the collection.</param>
		/// <returns>True if the collection contains the ColumnView, otherwise false.</returns>
		public bool Contains(Column value)
		{
			return (FindByValue(value) != -1);
		}
		#endregion

		#region -=- Events -=-


		/// <summary>
		/// Occurs when a change has occured to a view in the collection.
		/// </summary>
		public event Events.ColumnViewChangedEventHandler ColumnViewChanged
		{
			add
			{
				_evtColumnViewChanged += value;
			}
			remove
			{
				_evtColumnViewChanged -= value;
			}
		}
		/// <summary>
		/// Raises the ColumnViewChanged event.
		/// </summary>
		/// <param name="lctChange">Type of change that occured.</param>
		/// <param name="nIndex">Index of the column view affected by the change.</param>
		protected internal virtual void OnColumnViewChanged(Events.ColumnViewChangeType lctChange, int nIndex)
		{
			if (_evtColumnViewChanged != null)
			{
				_evtColumnViewChanged(this, new Events.ColumnViewChangedEventArgs(lctChange, nIndex));
			}
		}

		#endregion


		/// <summary>
		/// Returns true if the given object is identical in contents to the view.
		/// </summary>
		/// <param name="obj">Object to test if it is identical to the view.</param>
		/// <returns>True if the objects are identical, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			ColumnViewCollection cvcTest = obj as ColumnViewCollection;

			if (cvcTest != null)
			{
				if (this.Count == cvcTest.Count)
				{
					for (int nIndex = 0; nIndex < this.Count; nIndex++)
					{
						// Two collections are equal only with the same columns in the same order
						// and the same visibility.
						if (this[nIndex].Column.CompareTo(cvcTest[nIndex].Column) != 0)
							return (false);

						if (this[nIndex].Visible != cvcTest[nIndex].Visible)
							return (false);
					}
				}
				else
				{
					return (false);
				}
			}
			else
			{
				return (false);
			}

			return (true);
		}
		/// <summary>
		/// Gets a hash code for the collection.
		/// </summary>
		/// <returns>Identifier code to identify the collection.</returns>
		public override int GetHashCode()
		{
			int nHashCode = 0x00;

			for (int nIndex = 0; nIndex < this.Count; nIndex++)
			{
				// XOR ignores order and visibility, so collections that differ only in those share
				// a hash, which agrees with Equals.
				nHashCode ^= this[nIndex].Column.GetHashCode();
			}

			return (nHashCode);
		}

		#region IEnumerable<ColumnView> Members

		/// <summary>
		/// Gets an enumerator for the collection.
		/// </summary>
		/// <returns>Enumerator for the collection.</returns>
		public IEnumerator<ColumnView> GetEnumerator()
		{
			return (_lstEntries.GetEnumerator());
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Gets an enumerator for the collection.
		/// </summary>
		/// <returns>Enumerator for the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (_lstEntries.GetEnumerator());
		}

		#endregion
	}
}
