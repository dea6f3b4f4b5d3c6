/*
 * Caches reflection-based accessors and fetch and update macros per type, so each is built once
 * and then shared. A lazily created single instance holds three dictionaries: accessors keyed by
 * data object type, fetch macros keyed by adaptor, data object and key type, and update macros
 * keyed by adaptor and data object type. MacroFetch calls back into GetObjectAccessor, so every
 * macro reuses the same accessor instances.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Data.DataModel.Record;


namespace GalroRo.Interior.Data.DataModel.DataExchange
{
    internal class DataExchangeManager
    {
        #region Inner Machines

        /// <summary>
        /// Used as a dictionary key. Default struct equality compares all three Type fields, so two
        /// entries match only when the adaptor, data object and key types are all the same.
        /// </summary>
        internal struct EntryFetch
        {
            public Type AdaptorType;
            public Type DataObjectType;
            public Type KeyType;
        }

        internal struct EntryUpdate
        {
            public Type AdaptorType;
            public Type DataObjectType;
        }

        #endregion Inner Machines

        #region Members

        static private DataExchangeManager s_demInstance   = null;

        private Dictionary<Type, DatumContainerAccessor> _dictDataObjects = new Dictionary<Type, DatumContainerAccessor>();

        Dictionary<EntryFetch,   MacroFetch>  _dictMacroFetch  = new Dictionary<EntryFetch,   MacroFetch>();
        Dictionary<EntryUpdate,  MacroUpdate> _dictMacroUpdate = new Dictionary<EntryUpdate,  MacroUpdate>();

        #endregion Members

        private DataExchangeManager()
        {
        }

        static public DataExchangeManager Instance
        {
            get
            {
                if (s_demInstance == null)
                {
                    s_demInstance = new DataExchangeManager();
                }
                return s_demInstance;
            }
        }

        

        public DatumContainerAccessor GetObjectAccessor(Type typDataObject)
        {
            DatumContainerAccessor doaEntry = null;

            // A miss builds the accessor and stores it, so later calls for the same Type return
            // the identical instance.
            if (!_dictDataObjects.TryGetValue(typDataObject, out doaEntry))
            {
                doaEntry = new DatumContainerAccessor(typDataObject);
                _dictDataObjects.Add(typDataObject, doaEntry);
            }

            return doaEntry;
        }

        public MacroFetch GetFetchMacro(Type typAdaptor, Type typeDataObject, Type typeKeySelect)
        {
            MacroFetch mcvOutput = null;
            EntryFetch efKey     = new EntryFetch() { AdaptorType = typAdaptor, DataObjectType = typeDataObject, KeyType = typeKeySelect };

            // The adaptor type is part of the key but is not passed to the macro, so two adaptors
            // for the same data and key types get separate macros built the same way.
            if (!_dictMacroFetch.TryGetValue(efKey, out mcvOutput))
            {
                mcvOutput = new MacroFetch(typeKeySelect, typeDataObject);
                _dictMacroFetch.Add(efKey, mcvOutput);
            }

            return mcvOutput;
        }

        public MacroUpdate GetUpdateMacro(Type typAdaptor, Type typeDataObject)
        {
            MacroUpdate mcvOutput = null;
            EntryUpdate eupKey     = new EntryUpdate() { AdaptorType = typAdaptor, DataObjectType = typeDataObject };

            if (!_dictMacroUpdate.TryGetValue(eupKey, out mcvOutput))
            {
                mcvOutput = new MacroUpdate(typeDataObject);
                _dictMacroUpdate.Add(eupKey, mcvOutput);
            }

            return mcvOutput;
        }
    }
}
