using System;

namespace GalroRo.Interior.Data.DataModel.Record
{
    // Stores the last allocated value
    // Used to generate temporary values for a DataObject
    internal class AutoValue
    {
        public Decimal Value { get { return _decNextValue; } }

        private Decimal _decNextValue = -1;

        public void MoveNext()
        {
            _decNextValue--;
        }
    }
}
