/*
 * Holds the filters set on one column of a FilterGroup, kept sorted by Filter's ordering. Adding
 * or removing a filter updates that filter's owner and notifies the parent group. The collection
 * attaches itself to the group when a filter is added, and Remove or Clear detach it once it is
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	/// <summary>
	/// Summary description for FilterCollection.
	/// </summary>
	public class FilterCollection
	{
		private FilterGroup			_fgParent = null;
		private Column				_colOwner = null;
		private List<Filter>		_lstEntries = new List<Filter>();

		internal FilterCollection(FilterGroup fgParent, Column colOwner)
		{
			_fgParent = fgParent;
			_colOwner = colOwner;
		}

		public Column Column
		{
			get
			{
				return _colOwner;
			}
		}

		public int Count
		{
			get
			{
				return _lstEntries.Count;
			}
		}

		public Filter this[int index]
		{
			get
			{
				return _lstEntries[index];
			}
		}

		public Filter Add(Filter.Comparison cmpType, object objValueOne, object objValueTwo)
		{
			return Add(new Filter(cmpType, objValueOne, objValueTwo));
		}

		public Filter Add(Filter.Comparison cmpType, object objValueOne)
		{
			return Add(new Filter(cmpType, objValueOne));
		}

		public Filter Add(Filter.Comparison cmpType, object objValueOne, object objValueTwo, bool bInvert)
		{
			return Add(new Filter(cmpType, objValueOne, objValueTwo, bInvert));
		}

		/// <summary>
		/// A filter equal to one already held is not inserted and its owner stays unset; the
		/// argument is returned either way.
		/// </summary>
		public Filter Add(Filter value)
		{
			int index = _lstEntries.BinarySearch(value);
			if (index < 0)
			{
				index = ~index;

				value._UpdateOwner(this);
				_lstEntries.Insert(index, value);
				// A collection that was dropped from the group when it emptied joins it again.
				_fgParent.Attach(this);

				_fgParent.OnFilterChanged();
			}

			return value;
		}

		public void RemoveAt(int index)
		{
			_lstEntries[index]._UpdateOwner(null);
			_lstEntries.RemoveAt(index);

			_fgParent.OnFilterChanged();
		}

		public void Remove(Filter value)
		{
			value._UpdateOwner(null);
			if (_lstEntries.Contains(value))
			{
				_lstEntries.Remove(value);
				// Removing the last filter also removes this column's entry from the parent group,
				// which raises the change itself.
				if (_lstEntries.Count == 0)
				{
					_fgParent.Remove(_colOwner);
				}
				else
				{
					_fgParent.OnFilterChanged();
				}
			}
		}

		/// <summary>
		/// Uses Filter.Equals, so a different filter object with the same kind and values counts as
		/// contained.
		/// </summary>
		public bool Contains(Filter value)
		{
			return _lstEntries.Contains(value);
		}

		/// <summary>
		/// Clears each filter's owner before emptying the list, then drops this column from the
		/// group and raises the change.
		/// </summary>
		public void Clear()
		{
			for (int x=0; x<_lstEntries.Count; x++)
			{
				_lstEntries[x]._UpdateOwner(null);
			}
			_lstEntries.Clear();

			_fgParent.Remove(_colOwner);
			_fgParent.OnFilterChanged();
		}

		public int IndexOf(Filter value)
		{
			return _lstEntries.IndexOf(value);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _lstEntries.GetEnumerator();
		}
	}
}
