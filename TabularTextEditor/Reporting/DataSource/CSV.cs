/*
 * Reads delimited text rows through a TabularFileParser and serves them as a report data source.
 * FetchHeader is expected first: it reads forward to the first line with a non-empty field and
 * turns that line into uniquely named columns. FetchNext then returns each later line that has a
 * non-empty field. When the file has no header, FetchNext first returns the line that was used to
 * size the columns. Dispose closes the parser, after which both fetch methods throw
 * ObjectDisposedException.
 */
using System;

using GalroRo.Interior.Text.Parser;

using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataSource
{
	public class CSV : IDataSource, IDisposable
	{
		private bool _bDisposed = false;
		private TabularFileParser _tfpInput = null;
		private bool _bFileHasHeader = true;
		private int _intLineCount = -1;
		/// <summary>
		/// Set while the parser still holds the line consumed for the columns, so FetchNext can
		/// return it once as data when the file has no header.
		/// </summary>
		private bool _bOnHeaderLine = false;

		public CSV(string strSourceName)
		{
			_tfpInput = new TabularFileParser(strSourceName);
		}

		public CSV(string strSourceName, TokenArray taTokens, bool bFileHasHeader)
		{
			_tfpInput = new TabularFileParser(strSourceName, taTokens);
			_bFileHasHeader = bFileHasHeader;
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// When called from the finalizer, the parser is not closed. The flag is set either way, so
		/// later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!_bDisposed)
			{
				if (bDisposing)
				{
					// Release all managed resources here
					if (_tfpInput != null)
					{
						_tfpInput.Close();
						_tfpInput = null;
					}
				}
			}

			_bDisposed = true;
		}
		protected bool Disposed
		{
			get { return _bDisposed; }
		}
		~CSV()
		{
		   // Finalizer calls Dispose(false)
		   Dispose(false);
		}
		public string SourceName
		{
			get { return this._tfpInput.FileName; }
		}

		
		public TabularFileParser FileParser
		{
			get { return this._tfpInput; }
		}

		public ColumnCollection FetchHeader(ReportSource.Column colNewTemplate)
		{
			if (_bDisposed)
				throw new ObjectDisposedException(this.GetType().FullName);
			
			ColumnCollection ccReturn = new ColumnCollection();

			FillHeader(ccReturn, colNewTemplate);

			return ccReturn;
		}

		public object[] FetchNext()
		{
			if (_bDisposed)
				throw new ObjectDisposedException(this.GetType().FullName);

			string[] astrValues = null;

			// if we were on a headerline and we aren't using it as a header then return it
			if (_bOnHeaderLine && ! _bFileHasHeader)
			{
				astrValues = _tfpInput.Values;
				_bOnHeaderLine = false;
			}

			// Skips lines whose fields are all null or empty, and returns null once ReadLine
			// reports no more input.
			while (astrValues == null && _tfpInput.ReadLine())
				if (IsLineValid(_tfpInput.Values))
				{
					astrValues = _tfpInput.Values;
					_intLineCount++;
				}

			return astrValues;
		}

		public void Close()
		{
			Dispose();
		}

		private void FillHeader(ColumnCollection rccHeader, ReportSource.Column colNewTemplate)
		{
			bool bFillingDone = false;
			
			// Find a valid data line header
			while (!bFillingDone && _tfpInput.ReadLine())
				if (IsHeaderValid(_tfpInput.Values))
				{
					bFillingDone = ProcessDataHeader(_tfpInput.Values, rccHeader, colNewTemplate);
					_intLineCount++;
					_bOnHeaderLine = true;
				}
		}

		private bool ProcessDataHeader(string[] astrFields, ColumnCollection rccHeader, ReportSource.Column colNewTemplate)
		{
			// Create the fields
			string strProposed, strNew;
			int intCount;

			for (int i = 0; i < astrFields.Length; i++)
			{
				intCount = 0;
				strProposed = astrFields[i];

				// Without a header, every column starts from the base name "Field", and the loop
				// below numbers the repeats.
				if (!_bFileHasHeader || string.IsNullOrEmpty(strProposed))
					strProposed = "Field";

				strNew = strProposed;

				// Appends a counter while the name is taken. For example, fields "Name", "",
				// "Name" become "Name", "Field", "Name [1]".
				while (rccHeader.Contains(strNew))
				{
					intCount++;
					strNew = string.Format("{0} [{1}]", strProposed, intCount);
				}
					
				rccHeader.Add( strNew, colNewTemplate );
			}

			return (rccHeader.Count > 0);
		}

		/// <summary>
		/// Accepts a line when at least one field is neither null nor empty, the same test
		/// IsLineValid applies to data lines.
		/// </summary>
		private bool IsHeaderValid(string[] astrFields)
		{
			int intCount = 0;

			for (int i = 0; i < astrFields.Length; i++)
				if (! string.IsNullOrEmpty(astrFields[i]))
					intCount++;

			return (intCount > 0);
		}

		private bool IsLineValid(string[] astrFields)
		{
			for (int i = 0; i < astrFields.Length; i++)
				if (! string.IsNullOrEmpty(astrFields[i]))
					return true;

			return false;
		}

	}
}
