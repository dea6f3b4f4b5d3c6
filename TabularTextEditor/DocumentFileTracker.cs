using System;
using System.IO;

namespace GalroRo.Products.TabularTextEditor
{
	/// <summary>
	/// DocumentFileTracker is the class that act as a passive observer of the
	/// file state.  It also manages all communication between the open methods
	/// to keep the file state in sync.
	/// </summary>
	public class DocumentFileTracker
	{
		/// <summary>
		/// MinValue marks that no file is open; it is set again by Close.
		/// </summary>
		DateTime	_dtLastModified	= DateTime.MinValue;
		long		_lnLastSize		= long.MinValue;
		FileInfo	_fiCurrent		= null;
		bool		_bHoldChangeCheck;

		public DocumentFileTracker()
		{} // DocumentFileTracker

		public string FilePath
		{ get{return _fiCurrent!= null ? _fiCurrent.FullName : string.Empty;} }

		public string Name
		{ get{return _fiCurrent != null ? _fiCurrent.Name : string.Empty;} }

		public bool FileExists
		{ get{return _fiCurrent != null ? _fiCurrent.Exists : false;} }
 
		public string Extension
		{ get{return _fiCurrent != null ? _fiCurrent.Extension.Trim('.') : string.Empty;} }

		/// <summary>
		/// While set, HasCHanged reports no change, so the program's own saves are not taken for
		/// outside edits.
		/// </summary>
		public bool HoldChangeCheck
		{
			get{return _bHoldChangeCheck;}
			set{_bHoldChangeCheck = value;}
		} // HoldChangeCheck

		/// <summary>
		/// A path that does not exist closes the current file instead of opening one.
		/// </summary>
		public void Open(string strFileName)
		{
			if (System.IO.File.Exists(strFileName))
			{
				// Open new file
				_fiCurrent = new System.IO.FileInfo(strFileName);
				_fiCurrent.Refresh();
				_dtLastModified = _fiCurrent.LastWriteTime;
				_lnLastSize		= _fiCurrent.Length;
			}
			else
				// Close old file
				Close();
		} // Open
		/// <summary>
		/// Takes the file's current time and size as the new baseline, as is needed after the
		/// program writes the file itself.
		/// </summary>
		public void ReSync()
		{
			// Synchronize with CurrentFileInfo
			if(_fiCurrent != null)
			{
				_fiCurrent.Refresh();
				_dtLastModified = _fiCurrent.LastWriteTime;
				_lnLastSize		= _fiCurrent.Length;
			} // if
		} // ReSync
		public void Close()
		{
			_fiCurrent		= null;
			_dtLastModified	= DateTime.MinValue;
			_lnLastSize		= long.MinValue;
		} // Close
		/// <summary>
		/// A change is reported when the write time or the size differs from the baseline; with no
		/// open file, none is.
		/// </summary>
		public bool HasCHanged()
		{
			// No file or save in progress reports no change
			if (_bHoldChangeCheck)
				return false;

			// Determine last modified times
			if(_fiCurrent != null)
			{
				_fiCurrent.Refresh();
				// Refresh is needed because FileInfo caches its values.
				return _dtLastModified != _fiCurrent.LastWriteTime ||
					   _lnLastSize != _fiCurrent.Length;
			}
			else
				return false;

		}
		/// <summary>
		/// The comparison ignores case, since Windows paths do.
		/// </summary>
		public bool IsCurrent(string strPathCompare)
		{
			return _fiCurrent != null ? string.Compare(_fiCurrent.FullName, strPathCompare, true) == 0 : false;
		}
	} // DocumentFileTracker
} // namespace
