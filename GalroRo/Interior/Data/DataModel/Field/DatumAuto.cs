namespace GalroRo.Interior.Data.DataModel.Field
{
    /// <summary>
    /// An immutable datum numbered by the data source (an identity). Until it is saved a collection
    /// gives it a temporary number (-1, -2, ...); the identity read back after the insert replaces
    /// it. It may be part of a key.
    /// </summary>
    public class DatumAuto<T> : DatumBase<T>, IDatumAuto, IDatumImutable
    {
        #region Members

        private bool _bInitialised = false;

        #endregion

        #region Constructor(s)

        public DatumAuto()
        {
        }

        /// <summary>
        /// A datum with a known number, e.g. to look a record up by key.
        /// </summary>
        public DatumAuto(T tValue)
            : base(tValue)
        {
            _bInitialised = true;
        }

        #endregion

        #region Properties

        public T Value
        {
            get { return Current; }
        }

        #endregion

        #region Protected members

        protected override void ValueSet(T tValue)
        {
            base.ValueSet(tValue);
            _bInitialised = true;
        }

        protected override void ValueLoad(T tValue)
        {
            base.ValueLoad(tValue);
            _bInitialised = true;
        }

        #endregion

        #region IDatumAuto Members

        bool IDatumAuto.IsInitialised()
        {
            return _bInitialised;
        }

        void IDatumAuto.Initialise(decimal decValue)
        {
            ValueSet(ValueConvert(decValue));
        }

        #endregion
    }
}
