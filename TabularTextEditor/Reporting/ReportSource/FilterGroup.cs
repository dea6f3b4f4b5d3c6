using System;
using System.Collections.Generic;
using System.Collections;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	/// <summary>
	/// Defines a group of filters that can be applied to rows and columns to filter unwanted data.
	/// </summary>
	public class FilterGroup : IEnumerable<KeyValuePair<Column, FilterCollection>>
	{
		#region -=- Fields -=-

		//Fields
		private event EventHandler _eventFilterChanged;
		/// <summary>
		/// Keys are compared by the Column's own equality, so a recreated column object is not the
		/// same key unless Column defines equality that way.
		/// </summary>
		private Dictionary<Column, FilterCollection> _htEntries = new Dictionary<Column, FilterCollection>();
		/// <summary>
		/// Defaults mean a row must pass every filtered column, while any one filter inside a
		/// column is enough.
		/// </summary>
		private Relation _relField = Relation.And;
		private Relation _relData = Relation.Or;
		/// <summary>
		/// Bumped only by Add, Attach and Remove; relation changes, SyncColumns and Clear raise or
		/// skip events without touching it.
		/// </summary>
		private int _nVersion = 0;
		private bool _bHoldEvents = false;
		/// <summary>
		/// Counts changes raised while events were held, so releasing the hold can fire a single
		/// catch-up event.
		/// </summary>
		private int _nEventsOutstanding = 0;
		#endregion

		#region -=- Constructors & Destructors -=-

		/// <summary>
		/// Creates a new instance of FilterGroup.
		/// </summary>
		public FilterGroup()
		{
		}

		#endregion

		#region -=- Public Interface -=-

		/// <summary>
		/// Gets and sets whether filter change events should be held until the property is set back to false.
		/// </summary>
		public bool HoldEvents
		{
			get
			{
				return (_bHoldEvents);
			}
			set
			{
				_bHoldEvents = value;

				// Releasing the hold fires at most one event however many changes were queued;
				// setting false with nothing queued fires none.
				if (!_bHoldEvents)
				{
					if (_nEventsOutstanding > 0)
						this.OnFilterChanged();
				}
			}
		}

		/// <summary>
		/// Gets and sets whether the filters between different fields are anded or ored together.
		/// </summary>
		public Relation FieldRelation
		{
			get
			{
				return (_relField);
			}
			set
			{
				if (_relField != value)
				{
					_relField = value;
					this.OnFilterChanged();
				}
			}
		}

		/// <summary>
		/// Gets and sets whether the filters in any single field are anded or ored together.
		/// </summary>
		public Relation DataRelation
		{
			get
			{
				return (_relData);
			}
			set
			{
				if (_relData != value)
				{
					_relData = value;
					this.OnFilterChanged();
				}
			}
		}

		/// <summary>
		/// Gets the counter used to track how many times the filter has been changed.
		/// 
		/// Note: This may or may not increment with every change.
		/// </summary>
		public int Version
		{
			get
			{
				return (_nVersion);
			}
		}


		/// <summary>
		/// Gets the number of filters in the group.
		/// </summary>
		public int Count
		{
			get
			{
				return (_htEntries.Count);
			}
		}

		/// <summary>
		/// Occurs when filter settings are changed.
		/// </summary>
		public event EventHandler FilterChanged
		{
			add
			{
				_eventFilterChanged += value;
			}
			remove
			{
				_eventFilterChanged -= value;
			}
		}

		/// <summary>
		/// Raises the FilterChanged event.
		/// </summary>
		protected internal virtual void OnFilterChanged()
		{
			// While held, handlers are never called; only the counter grows.
			if (_bHoldEvents)
				_nEventsOutstanding++;
			else
			{
				// Reset before invoking handlers so a handler that changes filters again starts a
				// fresh count.
				_nEventsOutstanding = 0;
				if (_eventFilterChanged != null)
					_eventFilterChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns whether the given table row matches the filters.
		/// </summary>
		/// <param name="rowTest">Row of the table that is being tested.</param>
		/// <returns>True if the row matches the filter(s), otherwise false.</returns>
		public bool IsMatch(Row rowTest)
		{
			// With no columns in the group, an And field relation matches every row and an Or
			// field relation matches none.
			int nTrueFields = 0;
			int nTrueData = 0;

			foreach (KeyValuePair<Column, FilterCollection> kvpEntry in _htEntries)
			{
				// A column with an empty filter collection counts as matched under And (0 of 0)
				// and unmatched under Or.
				nTrueData = 0;
				int nFilterCount = 0;

				foreach (Filter fData in kvpEntry.Value)
				{
					nFilterCount++;

					if (fData.IsMatch(rowTest))
					{
						nTrueData++;

						if (_relData == Relation.Or)
							//No need for further filter tests in a field, because result is already established from the Or-relation
							break;
					}
				}

				if (_relData == Relation.And)
				{
					//And-relation require all filters of a field to match together
					if (nTrueData == nFilterCount)
						nTrueFields++;
				}
				else
				{
					//Or-relation require at least one filter of a field to match for matching that field
					if (nTrueData > 0)
					{
						nTrueFields++;

						// Early exit is only taken under an Or data relation; under And every
						// column is always tested.
						if (_relField == Relation.Or)
							//No need for further filter tests in a row, because result is already established from the Or-relation
							break;
					}
				}
			}

			if (_relField == Relation.And)
			{
				//With And-relation all fields must have a matching filter pass
				return nTrueFields == _htEntries.Count;
			}
			else
			{
				//With a Or-relation one field pass is sufficient for passing 
				return nTrueFields > 0;
			}
		}

		/// <summary>
		/// Adds a new filter collection to the group for the given column.
		/// 
		/// If the column is already represented in the filters then the existing collection is returned instead.
		/// </summary>
		/// <param name="colValue">Column for the filter collection.</param>
		/// <returns>New or already existing FilterCollection for the given column.</returns>
		public FilterCollection Add(Column colValue)
		{
			FilterCollection fcNew = null;

			// Adding a new collection raises no FilterChanged event; only the version moves.
			if (!_htEntries.TryGetValue(colValue, out fcNew))
			{
				fcNew = new FilterCollection(this, colValue);
				_htEntries.Add(colValue, fcNew);
				_nVersion++;
			}

			return fcNew;
		}

		/// <summary>
		/// Puts back a column's collection that was dropped when it was emptied or cleared, unless
		/// the column has another collection by now.
		/// </summary>
		internal void Attach(FilterCollection fcEntry)
		{
			if (!_htEntries.ContainsKey(fcEntry.Column))
			{
				_htEntries.Add(fcEntry.Column, fcEntry);
				_nVersion++;
			}
		}

		/// <summary>
		/// Removes all filters for the given column.
		/// </summary>
		/// <param name="colValue">Column to remove all filters for.</param>
		public void Remove(Column colValue)
		{
			// Removing an absent column is a no-op with no event and no version change.
			if (_htEntries.ContainsKey(colValue))
			{
				_htEntries.Remove(colValue);
				this.OnFilterChanged();
				_nVersion++;
			}
		}

		/// <summary>
		/// Syncs the filter columns against the given column collection.
		/// 
		/// Note: Should be called whenever the linked columns change.
		/// </summary>
		/// <param name="ccSource">Columns to be synced the filter's columns towards.</param>
		/// <returns>A boolean value indicating whether the filter actually changed.</returns>
		public bool SyncColumns(Interfaces.IColumnCollection ccSource)
		{
			// Entries cannot be removed from the dictionary while it is being enumerated, so keys
			// are gathered first and removed afterwards.
			Queue<Column> qcKeysToDelete = new Queue<Column>();
			bool bChanged = false;

			//Remove any columns that no longer exist, we use extra queue because we are concurrently iterating, but we want to enumerate as quickly as possible.
			foreach (KeyValuePair<Column, FilterCollection> fSync in _htEntries)
			{
				// Columns are matched by name, so a renamed column is dropped along with its
				// filters.
				Column colNewSearch = ccSource[fSync.Key.Name];

				if (colNewSearch == null)
				{
					qcKeysToDelete.Enqueue(fSync.Key);
					bChanged = true;
				}
				else
				{
					// An entry is also dropped when the source column of the same name now has a
					// different output type.
					if (fSync.Value.Column.OutputType != colNewSearch.OutputType)
					{
						//remove if the vital characteristic has changed
						qcKeysToDelete.Enqueue(fSync.Key);
						bChanged = true;
					}
				}
			}
			//now delete any missing columns
			while (qcKeysToDelete.Count > 0)
			{
				_htEntries.Remove(qcKeysToDelete.Dequeue());
			}

			// The result is true only for removals; a source column with no filters never makes it
			// true.
			if (bChanged)
				this.OnFilterChanged();

			return bChanged;
		}

		/// <summary>
		/// Clears the filter of all column filters.
		/// </summary>
		public void Clear()
		{
			// Clears without raising FilterChanged or bumping the version.
			_htEntries.Clear();
		}

		/// <summary>
		/// Returns whether there is any filter for the given column.
		/// </summary>
		/// <param name="colValue">Column to test for filter.</param>
		/// <returns>True if there is a filter for the given column, otherwise false.</returns>
		public bool Contains(Column colValue)
		{
			return (_htEntries.ContainsKey(colValue));
		}

		/// <summary>
		/// Adds (or returns existing) column filter collection to the collection.
		/// </summary>
		/// <param name="colValue">Column to get collection of filter for.</param>
		/// <returns>New or already existing FilterCollection for the given column.</returns>
		public FilterCollection this[Column colValue]
		{
			get
			{
				// Reading the indexer inserts an empty collection for an unknown column, so a
				// lookup alone can change Count and Version.
				return (this.Add(colValue));
			}
		}

		#region IEnumerable<KeyValuePair<Column,FilterCollection>> Members

		/// <summary>
		/// Returns an enumerator for the filter collection.
		/// </summary>
		/// <returns>Enumerator for collection.</returns>
		public IEnumerator<KeyValuePair<Column, FilterCollection>> GetEnumerator()
		{
			return (_htEntries.GetEnumerator());
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator for the filter collection.
		/// </summary>
		/// <returns>Enumerator for collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (_htEntries.GetEnumerator());
		}

		#endregion

		/// <summary>
		/// Enable a simple setup of auto query filtering on the given report.
		/// </summary>
		/// <param name="rsSource">Report that will be used with this filter.</param>
		/// <param name="strFilter">Contents to query.</param>
		public void SetAutoQuery(Interfaces.ICellSource rsSource, string strFilter)
		{
			// Fields are written directly, so switching to auto query raises no event for the
			// relation change.
			_relField = Relation.Or;
			_relData = Relation.Or;
			this.Clear();
			foreach (Column colSearch in rsSource.Columns)
			{
				Column.ColumnType ctOutput = colSearch.OutputType;
				if (ctOutput != Column.ColumnType.Text)
					continue;	//skip search in none text output, because they are not represented well as text.

				// Each text column gets one Contain filter on the same text; with both relations
				// Or, a row matches if any text column contains it.
				this.Add(colSearch).Add(Filter.Comparison.Contain, strFilter);
			}
		}

		#endregion

		#region FilterGroup.Relation Enumeratopn Definition

		/// <summary>
		/// Defines a relation which can applied to a filter.
		/// </summary>
		public enum Relation : int
		{
			/// <summary>
			/// Both sides of the relation are and'ed together.
			/// </summary>
			And = 0,
			/// <summary>
			/// Both sides of the relation are or'ed together.
			/// </summary>
			Or,
		}

		#endregion

	}
}
