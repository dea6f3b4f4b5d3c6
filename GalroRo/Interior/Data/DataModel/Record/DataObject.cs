namespace GalroRo.Interior.Data.DataModel.Record
{
    /// <summary>
    /// A record: a datum container that belongs to at most one collection. The owner is set when the
    /// collection adds or loads the record and cleared when it removes it, clears, or has written
    /// its delete.
    /// </summary>
    public abstract class DataObject : DatumContainer
    {
        #region Members

        private IDataObjectCollection _docOwner = null;

        #endregion

        #region Constructor(s)

        protected DataObject()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The collection holding this record, or null.
        /// </summary>
        public IDataObjectCollection Collection
        {
            get { return _docOwner; }
        }

        #endregion

        #region Internal members

        internal void SetCollection(IDataObjectCollection docOwner)
        {
            _docOwner = docOwner;
        }

        #endregion
    }
}
