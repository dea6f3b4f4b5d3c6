/*
 * Bundles what a fetch needs for one data object type. It holds accessors for the optional
 * parameters type, for the data object, and for its key type when the object has a key, all taken
 * from the shared DataExchangeManager cache. The command and reader mappers are created on first
 * use and then reused for every later call on this macro.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Data.DataModel.Record;
using GalroRo.Interior.Data.DataModel;


namespace GalroRo.Interior.Data.DataModel.DataExchange
{
    internal class MacroFetch
    {
        private DatumContainerAccessor _doaParams    = null;
        private DatumContainerAccessor _doaKeyObject = null;
        private DatumContainerAccessor _doaObject    = null;
        private ObjectMapCommand       _omcCommandObject = null;
        private ObjectMapReader        _omrReaderKey     = null;
        private ObjectMapReader        _omrReaderObject  = null;

        public MacroFetch(Type typeParamsObject, Type typeDataObject)
        {
            // A null parameters type is allowed, in which case ObjectToParameters does nothing.
            if (typeParamsObject != null)
            {
                _doaParams    = DataExchangeManager.Instance.GetObjectAccessor(typeParamsObject);
            }
            _doaObject    = DataExchangeManager.Instance.GetObjectAccessor(typeDataObject);
            // For an object without a key, CreateKey returns null and ReaderToKey does nothing.
            if (_doaObject.HaveKey())
            {
                _doaKeyObject = DataExchangeManager.Instance.GetObjectAccessor(_doaObject.KeyType);
            }
        }

        public KeyObject CreateKey()
        {
            if (_doaKeyObject != null)
            {
                return ((KeyObject)_doaKeyObject.CreateInstance());
            }
            return null;
        }

        public DatumContainer CreateDataObject()
        {
            return _doaObject.CreateInstance();
        }

        public DatumContainer CreateDataObject(KeyObject objKey)
        {
            return _doaObject.CreateInstance(objKey);
        }

        public void ObjectToParameters(DatumContainer dcParams, IDbCommand cmdDest)
        {
            if (_doaParams != null)
            {
                // ObjectMapCommand fixes its parameter-to-field mapping from the first command it
                // sees, so every later command passed here needs the same parameters in the same
                // order.
                if (_omcCommandObject == null)
                {
                    _omcCommandObject = new ObjectMapCommand(_doaParams);
                }

                _omcCommandObject.DataObjectToParameters(cmdDest, dcParams);
            }
        }

        public void ReaderToKey(ReaderContext rdrSource, KeyObject koKey)
        {
            if (_doaKeyObject != null)
            {
                if (_omrReaderKey == null)
                {
                    _omrReaderKey = new ObjectMapReader(_doaKeyObject);
                }

                _omrReaderKey.ReaderToDataObject(rdrSource, koKey);
            }
        }

        /// <summary>
        /// Unlike the key and parameter paths, this always runs, because every macro has a data
        /// object accessor.
        /// </summary>
        public void ReaderToObject(ReaderContext rdrSource, DataObject doObject)
        {
            if (_omrReaderObject == null)
            {
                _omrReaderObject = new ObjectMapReader(_doaObject);
            }

            _omrReaderObject.ReaderToDataObject(rdrSource, doObject);
        }
    }
}
