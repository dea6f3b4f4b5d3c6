using GalroRo.Interior.Data.DataModel.DataExchange;

namespace GalroRo.Interior.Data.DataModel.Record
{
    /// <summary>
    /// A record identified by a separate key object. Keys are immutable: a record changes its key by
    /// being given another key object, and a keyed collection that owns the record moves it to the
    /// new key first, refusing a key that is already in use.
    /// </summary>
    /// <typeparam name="TKey">The key type; its datums must be immutable.</typeparam>
    public abstract class DataObjectKeyed<TKey> : DataObject where TKey : KeyObject
    {
        #region Members

        private TKey _tKey;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Starts with an empty key of the key type.
        /// </summary>
        protected DataObjectKeyed()
            : this((TKey)DataExchangeManager.Instance.GetObjectAccessor(typeof(TKey)).CreateInstance())
        {
        }

        protected DataObjectKeyed(TKey tKey)
        {
            _tKey = tKey;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The key of this record. Setting it re-indexes the owning keyed collection before the key
        /// is stored, so a clash throws a DataException and leaves the old key in place.
        /// </summary>
        public TKey Key
        {
            get { return _tKey; }
            set
            {
                IDataObjectKeyedCollection dokOwner = Collection as IDataObjectKeyedCollection;

                if (dokOwner != null)
                {
                    dokOwner.ReindexDataObject(this, value);
                }
                _tKey = value;
            }
        }

        #endregion
    }
}
