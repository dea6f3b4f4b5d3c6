/*
 * Describes a named report parameter: its data type, its empty and multi-value flags, a sorted
 * list of named options and an array of current values. A parameter can be built from a name alone
 * or read from an XML "parameter" element, whose attributes set the properties and whose "item"
 * children become options. OptionList keeps entries ordered case-insensitively by name, and
 * ValueArray stores DBNull and empty strings as null. Parameters compare by case-insensitive name,
 * then by their value arrays.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataSource
{
	/// <summary>
	/// Summary description for Parameter.
	/// </summary>
	public class Parameter: IComparable
	{
		public class OptionList
		{
			public class Option : IComparable
			{
				/// <summary>
				/// Accepts either a string or another Option so that ArrayList.BinarySearch with a
				/// plain name string can locate entries; both cases compare case-insensitively, and
				/// any other argument compares equal.
				/// </summary>
				public int CompareTo(object obj)
				{
					string strObj = obj as string;

					if (strObj != null)
						return string.Compare(m_strName, strObj, true);
					else
					{
						Option optObj = obj as Option;

						if (optObj != null)
							return string.Compare(m_strName, optObj.m_strName, true);
					}
				
					return 0;
				}

				private string m_strName;
				private object m_objValue;

				internal Option(string strName, object objValue)
				{
					m_strName = strName;
					m_objValue = objValue;
				}

				public string Name
				{
					get
					{
						return m_strName;
					}
				}

				public object Value
				{
					get
					{
						return m_objValue;
					}
				}

				internal void _UpdateValue(object objNew)
				{
					m_objValue = objNew;
				}
			}

			private System.Collections.ArrayList m_alOptions = new System.Collections.ArrayList();

			internal OptionList()
			{
			}

			public int Count
			{
				get
				{
					return m_alOptions.Count;
				}
			}

			public Option this[int nIndex]
			{
				get
				{
					return (Option)m_alOptions[nIndex];
				}
			}

			/// <summary>
			/// Keeps the list sorted: a missing name is inserted at the complement of the
			/// BinarySearch result, so with "b" and "d" stored, adding "c" gets ~1 and lands at
			/// index 1; a name already present, in any case, only has its value replaced.
			/// </summary>
			public void	Add(string strName, object objValue)
			{
				int nIndex = m_alOptions.BinarySearch(strName);

				if (nIndex < 0)
				{
					m_alOptions.Insert(~nIndex, new Option(strName, objValue));
				}
				else
				{
					this[nIndex]._UpdateValue(objValue);
				}
			}

			public void	Remove(string strName)
			{
				int nIndex = m_alOptions.BinarySearch(strName);

				if (nIndex >= 0)
				{
					m_alOptions.RemoveAt(nIndex);
				}

			}
		}

		public class ValueArray
		{
			private object[] m_aobjValues;

			internal ValueArray(int nSize)
			{
				m_aobjValues = new object[nSize];
			}

			public int Length
			{
				get
				{
					return m_aobjValues.Length;
				}
			}

			public object this[int nIndex]
			{
				get
				{
					return m_aobjValues[nIndex];
				}
				set
				{
					m_aobjValues[nIndex] = NullCheck(value);
				}
			}

			/// <summary>
			/// Stores DBNull and empty strings as null, so callers see a single empty marker.
			/// </summary>
			private object NullCheck(object objSource)
			{
				if (objSource == System.DBNull.Value) return null;

				if (objSource is string)
				{
					if (((string)objSource).Length == 0)
					{
						return null;
					}
				}

				return objSource;
			}
		}

		private string m_strName		= string.Empty;
		private Column.ColumnType m_ctDataType	= Column.ColumnType.Text;
		private bool m_bAllowEmpty		= false;
		private OptionList m_olOptions	= null;
		private bool m_bAllowMulti		= false;
		private ValueArray m_vaValues	= null;

		public Parameter(string strName)
		{
			m_strName = strName;
		}

		/// <summary>
		/// Reads the attributes first while the reader sits on the element, then walks the
		/// following nodes; each "item" element adds or updates an option from its name and value
		/// attributes, and reading stops at the first "parameter" end element, leaving the reader
		/// on it.
		/// </summary>
		internal Parameter(XmlTextReader xtrInput)
		{
			bool bContinue;

			// Read in the attributes
			bContinue = xtrInput.MoveToFirstAttribute();
			while (bContinue)
			{
				_SetNamedValue(xtrInput.Name, xtrInput.Value, false);

				bContinue = xtrInput.MoveToNextAttribute();
			}

			bContinue = true;

			// Read through the subnodes until we reach the end of our parent
			while (xtrInput.Read())
			{
				switch (xtrInput.NodeType)
				{
					case XmlNodeType.Element:
						if (xtrInput.Name == "item")
						{
							_EnsureOptions();
							m_olOptions.Add(xtrInput.GetAttribute("name"), xtrInput.GetAttribute("value"));
						}
						break;

					case XmlNodeType.EndElement:
						bContinue = xtrInput.Name != "parameter";
						break;
				}

				// If we have hit our end element, the finish
				if (!bContinue) return;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		public Column.ColumnType DataType
		{
			get
			{
				return m_ctDataType;
			}
		}

		public bool AllowEmpty
		{
			get
			{
				return m_bAllowEmpty;
			}
		}

		public bool AllowMulti
		{
			get
			{
				return m_bAllowMulti;
			}
		}

		/// <summary>
		/// Returns the first stored value, or null when there is no array or it has zero length.
		/// </summary>
		public object Value
		{
			get
			{
				if (!HaveValues) return null;

				return m_vaValues[0];
			}
		}

		public object Values
		{
			get
			{
				return m_vaValues;
			}
		}

		public bool HaveValues
		{
			get
			{
				if (m_vaValues != null)
				{
					if (m_vaValues.Length > 0)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Creates the option list on first access, so this never returns null.
		/// </summary>
		public OptionList Options
		{
			get
			{
				_EnsureOptions();
				return m_olOptions;
			}
		}

		#region IComparable Members

		public override bool Equals(object obj)
		{
			return CompareTo((Parameter)obj) == 0;
		}

		public override int GetHashCode()
		{
			return m_strName.GetHashCode();
		}

		/// <summary>
		/// Orders by name ignoring case, and only on a tie falls back to Comparer.Default over the
		/// two value arrays.
		/// </summary>
		public int CompareTo(Parameter obj)
		{
			int nResult = string.Compare(m_strName, obj.m_strName, true);

			if (nResult == 0)
			{
				nResult = System.Collections.Comparer.Default.Compare(m_vaValues, obj.m_vaValues);
			}
			return nResult;
		}

		/// <summary>
		/// Compares two parameters together
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return CompareTo((Parameter)obj);
		}

		#endregion

		/// <summary>
		/// Maps an attribute name, case-insensitively, onto a property: the type is parsed as a
		/// Column.ColumnType name ignoring case, and the flags are parsed with bool.Parse. An
		/// ArgumentException, as Enum.Parse raises for an unmatched type name, is rethrown only
		/// when bThrow is set; other exceptions, including the FormatException for an unknown name,
		/// always propagate.
		/// </summary>
		private void _SetNamedValue(string strName, string strValue, bool bThrow)
		{
			try
			{
				switch (strName.ToLower())
				{
					case "name":
						m_strName = strValue;
						break;
				
					case "type":
						m_ctDataType = (Column.ColumnType)Enum.Parse(typeof(Column.ColumnType), strValue, true);
						break;

					case "allowempty":
						m_bAllowEmpty = bool.Parse(strValue);
						break;
				
					case "allowmulti":
						m_bAllowMulti = bool.Parse(strValue);
						break;
				
					default:
						throw new FormatException("The parameter '" + strName + "' is unknown.");
				}
			}
			catch (ArgumentException)
			{
				if (bThrow) throw;
			}
		}

		private void _EnsureOptions()
		{
			if (m_olOptions == null)
			{
				m_olOptions = new OptionList();
			}
		}

		/// <summary>
		/// Resizes the value array only when the length differs; with bPreserve, the first min(old,
		/// new) values are moved and their old slots cleared, so shrinking from 3 to 2 keeps values
		/// 0 and 1. A missing array is created at nCount with every slot null.
		/// </summary>
		private void _EnsureValues(int nCount, bool bPreserve)
		{
			if (m_vaValues != null) /*	Check to see if we need to realloc the values array to the new length	*/
			{
				if (m_vaValues.Length != nCount)
				{
					ValueArray vaTemp = new ValueArray(nCount);

					if (bPreserve) /*	Move the values from the old array into the array 	*/
					{
						for (int x=0; x<vaTemp.Length && x<m_vaValues.Length; x++)
						{
							vaTemp[x] = m_vaValues[x];
							m_vaValues[x] = null;
						}
					}

					m_vaValues = vaTemp;
				}
			}
			else /* we have no arry, so create one of the necessary size	 */
			{
				m_vaValues = new ValueArray(nCount);
			}
		}

		private void _KillValues()
		{
			if (m_vaValues != null)
			{				
				m_vaValues = null;
			}
		}
	}
}
