namespace GalroRo.Interior.Data.DataModel.Field
{
    /// <summary>
    /// An immutable datum, for the fields of a key: its value is given when it is made or comes
    /// from data.
    /// </summary>
    public class DatumKey<T> : DatumBase<T>, IDatumImutable
    {
        #region Constructor(s)

        public DatumKey()
        {
        }

        public DatumKey(T tValue)
            : base(tValue)
        {
        }

        #endregion

        #region Properties

        public T Value
        {
            get { return Current; }
        }

        #endregion
    }
}
