/*
 * Equality comparer for key objects that hands all work to the DatumContainerAccessor registered
 * for TKey. Two keys are equal when ObjectCompare returns zero, and hash codes come from
 * ObjectHashCode. The accessor is fetched once, when the comparer is constructed, from
 * DataExchangeManager.Instance.
 */
using System;
using System.Collections.Generic;
using GalroRo.Interior.Data.DataModel.DataExchange;

namespace GalroRo.Interior.Data.DataModel.Record
{
    // Just used for comparisons
    internal class DataObjectEqualityComparer<TKey> : IEqualityComparer<TKey> where TKey:KeyObject
    {
        // Accessor for the key object
        private readonly DatumContainerAccessor _doaKeyAccessor = null;

        public DataObjectEqualityComparer()
        {
            _doaKeyAccessor = DataExchangeManager.Instance.GetObjectAccessor(typeof(TKey));
        }

        #region IEqualityComparer<KeyObject> Members
        // Is x equal to y
        public Boolean Equals(TKey x, TKey y)
        {
            return _doaKeyAccessor.ObjectCompare(x,y) == 0;
        }

        public int GetHashCode(TKey obj)
        {
            return _doaKeyAccessor.ObjectHashCode(obj);
        }
        
        #endregion
    }
}
