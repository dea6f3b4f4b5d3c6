/*
 * Pairs a cell's text value with a message and orders such pairs by that value alone, using
 * culture-sensitive string.Compare, so two entries with equal values compare equal whatever their
 * messages.
 */
using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.CellOperation
{
	/// <summary>
	/// Summary description for CellMessage.
	/// </summary>
	public class CellMessage : IComparable
	{
		private string m_cellValue;
		private string m_strMessage = null;

		internal CellMessage(string cellValue, string strMessage)
		{
			m_cellValue = cellValue;
			m_strMessage = strMessage;
		}

		public string Value
		{
			get
			{
				return m_cellValue;
			}
		}

		public string Message
		{
			get
			{
				return m_strMessage;
			}
		}

		public int CompareTo(CellMessage obj)
		{
			return string.Compare(m_cellValue, obj.m_cellValue);
		}

		/// <summary>
		/// This is the non-generic path used by sorting collections; it casts with as, so the
		/// argument must be a CellMessage.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			CellMessage objCellMessage = obj as CellMessage;

			return string.Compare(m_cellValue, objCellMessage.m_cellValue);
		}

		
	}
}
