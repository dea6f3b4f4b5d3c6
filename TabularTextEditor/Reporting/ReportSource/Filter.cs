/*
 * Tests table rows against one condition on a column (equal, starts with, ends with, contains,
 * less than, greater than or between), optionally inverted. Text conditions are turned into a
 * wildcard pattern at construction, while ordered conditions compare through IComparable. A filter
 * only works once a FilterCollection has set its owner, since matching and descriptions read the
 * column from there. Filters order by comparison kind and then by their values, which lets
 * FilterCollection keep them sorted and skip duplicates.
 */
using System;
using System.Collections;
using System.Text;
using GalroRo.Interior.Text;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	/// <summary>
	/// Summary description for Filter.
	/// </summary>
	public class Filter : IComparable
	{
		public enum Comparison
		{
			Equal,
			Start_With,
			End_With,
			Contain,
			Less_than,
			Greater_than,
			Between,
			Unknown
			};

		public Filter(Comparison cmpType, object objValueOne)
			:this(cmpType, objValueOne, null, false)
		{
		}

		public Filter(Comparison cmpType, object objValueOne, object objValueTwo)
			:this(cmpType, objValueOne, objValueTwo, false)
		{
		}


		private FilterCollection			_colOwner = null;
		private readonly Comparison			_cmpType = Comparison.Equal;
		/// <summary>
		/// Empty strings and values that are not IComparable are stored as null (see NullCheck).
		/// </summary>
		private readonly IComparable		_objValueOne;
		private readonly IComparable		_objValueTwo;
		private readonly bool				_bInvert = false;
		/// <summary>
		/// Null unless the comparison is a text kind and the first value was a string; when set, it
		/// takes precedence in IsMatch.
		/// </summary>
		private string						_strWildCard = string.Empty;

		public Filter(Comparison cmpType, object objValueOne, object objValueTwo, bool bInvert)
		{
			_cmpType = cmpType;
			_objValueOne = NullCheck(objValueOne);
			_objValueTwo = NullCheck(objValueTwo);
			_bInvert = bInvert;

			_strWildCard = StringCheck(objValueOne);
		}

		public FilterCollection Owner
		{
			get
			{
				return _colOwner;
			}
		}

		public Comparison Type
		{
			get
			{
				return _cmpType;
			}
		}

		public bool Invert
		{
			get
			{
				return _bInvert;
			}
		}

		public object ValueOne
		{
			get
			{
				return _objValueOne;
			}
		}

		public object ValueTwo
		{
			get
			{
				return _objValueTwo;
			}
		}

		/// <summary>
		/// The cell is converted to the column's typed value first; if a wildcard pattern exists
		/// and the cell is a string, the pattern alone decides. Otherwise the starts-with,
		/// ends-with, contains and unknown kinds fall through to false before inversion.
		/// </summary>
		public bool IsMatch(Row rowTest)
		{
			object objValue  = _colOwner.Column.GetTypedValue(rowTest[_colOwner.Column]);
			bool bResult = false;

			// Handle Wild card comparisons
			if (_strWildCard != null)
			{
				string strResult = objValue as string;
				if (strResult != null)
				{
					return ApplyInvert(strResult.IsWildcardMatch(_strWildCard, true));
				}					
			}

			switch (_cmpType)
			{
				case Comparison.Equal:
					if (_objValueOne == null)
					{
						bResult = objValue == null;
					}
					else
					{
						bResult = _objValueOne.CompareTo(objValue) == 0;
					}
					break;

				case Comparison.Less_than:
					if (_objValueOne != null)
					{
						// This means value one is greater than the cell: with value one 10, a cell
						// of 5 gives 10.CompareTo(5) > 0 and matches.
						bResult = _objValueOne.CompareTo(objValue) > 0;
					}
					break;
					
				case Comparison.Greater_than:
					if (_objValueOne != null)
					{
						bResult = _objValueOne.CompareTo(objValue) < 0;
					}
					break;

				case Comparison.Between:
					// Inclusive at both ends: value one 1 and value two 5 match cells 1 through 5.
					if (_objValueOne != null && _objValueTwo != null)
					{
						bResult = _objValueOne.CompareTo(objValue) <= 0 && 
							_objValueTwo.CompareTo(objValue) >= 0;
					}
					break;
			}

			return ApplyInvert(bResult);
		}

		/// <summary>
		/// Checks that the values suit the comparison, throwing InvalidCastException otherwise,
		/// then writes text of the form 'Name' Not Less than 'value'. The underscore in the kind's
		/// name becomes a space, each value is formatted by the column, and a null first value is
		/// written as Nothing.
		/// </summary>
		public string MakeDescription()
		{
			Column colCheck = _colOwner.Column;

			switch (_cmpType)
			{
				case Comparison.Equal:
					break;
				case Comparison.Start_With:
				case Comparison.End_With:
				case Comparison.Contain:
				{
					if(_objValueOne == null) throw new System.InvalidCastException();
					if(_objValueOne.GetType() != typeof(string)) throw new System.InvalidCastException();
					break;
				}
				case Comparison.Less_than:
				case Comparison.Greater_than:
					if(_objValueOne == null) throw new System.InvalidCastException();
					break;
				case Comparison.Between:
					if(_objValueOne == null) throw new System.InvalidCastException();
					if(_objValueTwo == null) throw new System.InvalidCastException();
					break;
			}

			System.Text.StringBuilder sbOutput = new System.Text.StringBuilder();

			// Handle Column Name
			sbOutput.Append("'");
			sbOutput.Append(colCheck.Name);
			sbOutput.Append("' ");

			// Handle Invert
			if (_bInvert) 
			{
				sbOutput.Append("Not");
				sbOutput.Append(" ");
			}
			
			// Handle Comparison
			sbOutput.Append(_cmpType.ToString().Replace("_", " "));
			sbOutput.Append(" ");

			if (_objValueOne == null)
			{
				sbOutput.Append("Nothing");
			}
			else
			{
				sbOutput.Append("'");
				sbOutput.Append(colCheck.FormatValue(_objValueOne));
				sbOutput.Append("'");
			}

			if (_cmpType == Filter.Comparison.Between)
			{
				sbOutput.Append(" and ");
				sbOutput.Append("'");
				sbOutput.Append(colCheck.FormatValue(_objValueTwo));
				sbOutput.Append("'");
			}

			return sbOutput.ToString();
		}

		#region IComparable Members

		public override bool Equals(object obj)
		{
			return this.CompareTo((Filter)obj) == 0;
		}

		public override int GetHashCode()
		{
			if (_objValueOne == null)
				return _cmpType.GetHashCode();
			else
				if (_objValueTwo == null)
					return _cmpType.GetHashCode() ^ _objValueOne.GetHashCode();
				else
					return _cmpType.GetHashCode() ^ _objValueOne.GetHashCode() ^ _objValueTwo.GetHashCode();
		}

		/// <summary>
		/// Orders by the comparison kind's enum position, then value one, then value two, via
		/// Comparer.Default, where null sorts first; Invert takes no part, so a filter and its
		/// inverted form compare equal.
		/// </summary>
		public int CompareTo(Filter obj)
		{
			int nResult = (int)_cmpType - (int)obj._cmpType;
			if (nResult == 0)
			{
				nResult = System.Collections.Comparer.Default.Compare(_objValueOne, obj._objValueOne);
				if (nResult == 0)
				{
					nResult = System.Collections.Comparer.Default.Compare(_objValueTwo, obj._objValueTwo);
				}
			}
			return nResult;
		}

		/// <summary>
		/// Compares two filters together
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return this.CompareTo((Filter)obj);
		}

		#endregion

		internal void _UpdateOwner(FilterCollection colOwner)
		{
			_colOwner = colOwner;
		}

		private bool ApplyInvert(bool bResult)
		{
			if (_bInvert) return !bResult;
			return bResult;
		}

		private bool IsString(Comparison compTest)
		{
			switch (compTest)
			{
				case Comparison.Equal:
				case Comparison.Start_With:
				case Comparison.End_With:
				case Comparison.Contain:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Builds the wildcard pattern: Equal uses the text as is, Start_With appends *, End_With
		/// prepends it and Contain wraps it, so Contain "ab" gives *ab*.
		/// </summary>
		private string StringCheck(object objSource)
		{
			if (IsString(_cmpType))
			{
				string strValue = objSource as string;
				if (strValue != null)
				{
					switch (_cmpType)
					{	
						case Comparison.Equal:
							return strValue;
						case Comparison.Start_With:
							return strValue + "*";
						case Comparison.End_With:
							return "*" + strValue;
						case Comparison.Contain:
							return "*" + strValue + "*";
					}
				}
			}
			return null;
		}

		private IComparable NullCheck(object objSource)
		{
			if (objSource is string)
			{
				if (((string)objSource).Length == 0)
				{
					return null;
				}
			}

			return ( objSource as IComparable );
		}
	}
}
