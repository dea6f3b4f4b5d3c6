/*
 * Keeps report parameters in a Hashtable keyed by name and exposes them through the non-generic
 * IDictionary interface. Parameters go in through Add(Parameter) or the string indexer, and the
 * object-keyed interface members cast their keys to string and forward to the typed members.
 */
using System;
using System.Collections;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataSource
{
	/// <summary>
	/// Summary description for ParameterCollection.
	/// </summary>
	public class ParameterCollection : IDictionary, ICollection, IEnumerable
	{
		/// <summary>
		/// The default Hashtable comparer is case-sensitive, so "Name" and "name" are separate
		/// entries even though Parameter equality ignores case.
		/// </summary>
		private Hashtable m_htEntries = new Hashtable();

		public ParameterCollection()
		{
		}
		
		public void Add(Parameter prmNew)
		{
			// Adding a second parameter with the same name replaces the earlier one.
			m_htEntries[prmNew.Name] = prmNew;
		}

		public void Remove(string strName)
		{
			m_htEntries.Remove(strName);
		}

		public bool Contains(string strName)
		{
			return m_htEntries.Contains(strName);
		}

		public Parameter this[string strName]
		{
			get
			{
				// A name that is not present returns null instead of throwing.
				return (Parameter)m_htEntries[strName];
			}
			set
			{
				// The value is stored under the given key, which need not match value.Name.
				m_htEntries[strName] = value;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return m_htEntries.GetEnumerator();
		}

		Object IDictionary.this[object key]
		{
			get
			{
				// A key that is not a string throws InvalidCastException.
				return this[(string)key];
			}
			set
			{
				// The object-keyed setter and Add(object, object) both refuse writes, so the key
				// always comes from Parameter.Name.
				throw new NotImplementedException("Use Add to change an entry.");
			}
		}

		void IDictionary.Remove(object key)
		{
			Remove((string)key);
		}

		bool IDictionary.Contains(object key)
		{
			return Contains((string)key);
		}

		public void Clear()
		{
			m_htEntries.Clear();
		}

		public ICollection Values
		{
			get
			{
				return m_htEntries.Values;
			}
		}

		public void Add(Object key, Object value)
		{
			throw new NotImplementedException("Use Add to change an entry.");
		}

		public ICollection Keys
		{
			get
			{
				return m_htEntries.Keys;
			}
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return m_htEntries.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return m_htEntries.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			// The array receives DictionaryEntry items, not Parameter objects.
			m_htEntries.CopyTo(array, index);
		}

		public Object SyncRoot
		{
			get
			{
				return m_htEntries.SyncRoot;
			}
		}

		public IEnumerator GetEnumerator()
		{
			// The enumerator yields DictionaryEntry items, not Parameter objects.
			return m_htEntries.GetEnumerator();
		}

	}
}
