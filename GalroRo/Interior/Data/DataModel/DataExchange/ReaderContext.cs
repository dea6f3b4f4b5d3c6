/*
 * Wraps the reader of an IDbCommand and copies each row's values into a reused buffer, so GetValue
 * reads from memory rather than from the reader. Callers run ExecuteRead, then call NextRow until
 * it returns false, reading values with GetValue, and finish with EndRead. RowIndex counts the
 * rows read since the last ExecuteRead.
 */
using System;
using System.Data;
using GalroRo.Interior.Data.DataModel.Record;

namespace GalroRo.Interior.Data.DataModel.DataExchange
    {
    class ReaderContext
        {
        private readonly IDbCommand _cmdExecute;

        private IDataReader _drSource = null;
        private int _intColumns = -1;
        /// <summary>
        /// Allocated once, sized by the column count of the first ExecuteRead. Later reads reuse
        /// it.
        /// </summary>
        private object[] _aobjData = null;
        private int _intRow = -1;

        internal ReaderContext(IDbCommand cmdExecute)
            {
            _cmdExecute = cmdExecute;
            }

        public int RowIndex
            {
            get{ return _intRow;}
            }

        public int ColumnCount
            {
            get { return _intColumns; }
            }

        public void ExecuteRead(bool bSingleRow)
            {
            if(bSingleRow)
                {
                _drSource = _cmdExecute.ExecuteReader(CommandBehavior.SingleRow);
                }
            else
                {
                _drSource = _cmdExecute.ExecuteReader();
                }
            _intColumns = _drSource.FieldCount;
            // -1 means no row has been read yet. The first successful NextRow sets it to 0.
            _intRow = -1;
            if(_aobjData == null )
                {
                _aobjData = new object[_intColumns];
                }
            }
        public Boolean NextRow()
            {
            if(_drSource.Read())
                {
                _drSource.GetValues(_aobjData);
                _intRow++;
                return true;
                }
            else
                return false;
            }
        public void EndRead()
            {
            if(_drSource != null )
                {
                _drSource.Dispose();
                _drSource = null;
                }
            // Disposing the reader here lets the command run again with a new ExecuteRead.
            _intRow = -1;
            }

        public int GetOrdinal(string columnName)
            {
            try
                {
                return _drSource.GetOrdinal(columnName);
                }
            catch(Exception)
                {
                    
                // Any failure, including a missing column, is reported as -1.
                return -1;
                }
            }

        public object GetValue(int intColumn)
            {
            var objValue = _aobjData[intColumn];
            // Database nulls are returned as null, so callers never see DBNull.Value.
            return objValue == DBNull.Value ? null : objValue;
            }
        }
    }
