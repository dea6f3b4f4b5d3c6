/*
 * Describes one list query (data source name, query text, command type, and the names of the code
 * and name columns) and runs it the first time Data is read. The data source is found by name
 * through the owning DataListCollection and its DataManager. A DataList therefore has to be added
 * to a collection before Data is read. The converted ListSource is then kept and returned on every
 * later read.
 */
using System;
using System.Data;
using GalroRo.Interior.Data.DataHelper;
using GalroRo.Interior.Data.DataHelper.Specialised;

namespace GalroRo.Interior.Data.DataConnectionManager
{
    public class DataList
    {
        /// <summary>
        /// Set by DataListCollection.Add and cleared by Remove; Data follows it to the DataManager
        /// whose Sources hold the named data source.
        /// </summary>
        private DataListCollection _dlcOwner = null;

        private readonly String _strDataSource = String.Empty;
        private readonly String _strQuery = String.Empty;
        private CommandType _ctQueryType = CommandType.Text;
        private readonly String _strCodeColumn = String.Empty;
        private readonly String _strNameColumn = String.Empty;

        /// <summary>
        /// Defaults to a text command that reads columns named Code and Name.
        /// </summary>
        public DataList(String strDataSource, string strQuery)
            : this(strDataSource, strQuery, CommandType.Text, "Code", "Name")
        {

        }
        public DataList(String strDataSource, string strQuery, CommandType ctQueryType)
             : this(strDataSource, strQuery, ctQueryType, "Code", "Name")
        {

        }

        public DataList(String strDataSource, string strQuery, CommandType ctQueryType, string strCodeColumn, string strNameColumn)
        {
            _strDataSource = strDataSource;
            _strQuery = strQuery;
            _ctQueryType = ctQueryType;
            _strCodeColumn = strCodeColumn;
            _strNameColumn = strNameColumn;

        }

        // Access to the raw data
        private ListSource _lsData = null;
        public ListSource Data
        {
            get
            {
                // Loads once: after the first successful read, the cached ListSource is returned
                // without querying again.
                if (_lsData == null)
                {
                    if (_dlcOwner == null)
                        throw new NullReferenceException("The DataList has not been added to a Collection.");

                    // The source name is resolved only here, when Data is first read, not when the
                    // DataList is constructed.
                    CommandExecutor ceExecutor = new CommandExecutor(_dlcOwner.Owner.Sources[_strDataSource], _strQuery, _ctQueryType);
                    CommandToListSource ctlsConvert = new CommandToListSource(_strCodeColumn, _strNameColumn);

                    _lsData = ctlsConvert.ToListSource(ceExecutor);

                    ceExecutor.FinishExecution();
                }

                return _lsData;
            }
        }

        #region Internal members

        internal DataListCollection Owner
        {
            get { return _dlcOwner; }
            set { _dlcOwner = value; }
        }
        #endregion
    }
}
