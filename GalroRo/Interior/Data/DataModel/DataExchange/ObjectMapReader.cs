/*
 * Copies one reader row into a DatumContainer, going field by field through the accessor. The
 * first call builds a table from the reader's column names, mapping each field index to a column
 * ordinal. That table is kept for every later call, so one instance assumes every reader it sees
 * has the same column layout. Fields with no matching column map to -1 and are skipped.
 */
using System.Collections.Generic;
using GalroRo.Interior.Data.DataModel.Record;

namespace GalroRo.Interior.Data.DataModel.DataExchange
    {
    class ObjectMapReader
        {
        private DatumContainerAccessor _dofmObjAccess;
        /// <summary>
        /// Indexed by field position. Each entry is a reader ordinal, or -1 when the reader has no
        /// column with that field's name.
        /// </summary>
        private int[] _aintObjectToReader = null;

        public ObjectMapReader(DatumContainerAccessor dofmObjAccess )
            {
            _dofmObjAccess = dofmObjAccess;
            }

        public bool ReaderToDataObject(ReaderContext rdrSource, DatumContainer doDest)
            {
            var bResult = false;
            int i = 0;

            EnsureReaderMappings( rdrSource );

            for(; i < _aintObjectToReader.Length; i++ )
                {
                var intReaderPosition = _aintObjectToReader[i];
                if(intReaderPosition != -1)
                    {
                    _dofmObjAccess[doDest, i].DataLoad(rdrSource.GetValue(intReaderPosition));
                    bResult = true;
                    } 
                }
            // True if at least one field was loaded. False when no field name matched a column.
            return bResult;
            }

        private void EnsureReaderMappings(ReaderContext rdrSource)
            {
            if(_aintObjectToReader == null)
                {
                var lstMappings = new List<int>();
                foreach(var fldMap in _dofmObjAccess.Fields())
                    {
                    // ReaderContext.GetOrdinal returns -1 instead of throwing when the column is
                    // missing.
                    lstMappings.Add( rdrSource.GetOrdinal( fldMap.Name ) );
                    }
                _aintObjectToReader = lstMappings.ToArray();
                }

            }
        }
    }
