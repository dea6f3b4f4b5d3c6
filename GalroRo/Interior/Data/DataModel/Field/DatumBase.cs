using System;
using System.Collections.Generic;
using System.Globalization;

namespace GalroRo.Interior.Data.DataModel.Field
{
    /// <summary>
    /// The value of one mapped field, with the value it had when last loaded or saved and a version:
    /// a datum made in code is New, one loaded from data is Origional, and changing a loaded value
    /// makes it Changed (Changed again becomes Origional when the value is set back). Saving makes
    /// the current value the original one.
    /// </summary>
    /// <typeparam name="T">The type of the value; values from data are converted to it.</typeparam>
    public abstract class DatumBase<T> : IDatum
    {
        #region Members

        private T _tCurrent;
        private T _tOrigional;
        private DataVersion _dvVersion = DataVersion.New;

        #endregion

        #region Constructor(s)

        protected DatumBase()
        {
        }

        protected DatumBase(T tValue)
        {
            _tCurrent = tValue;
        }

        #endregion

        #region Protected members

        protected T Current
        {
            get { return _tCurrent; }
        }

        /// <summary>
        /// Sets the current value; a datum that was loaded becomes Changed, or Origional again when
        /// the value equals the original one.
        /// </summary>
        protected virtual void ValueSet(T tValue)
        {
            _tCurrent = tValue;
            if (_dvVersion != DataVersion.New)
            {
                _dvVersion = EqualityComparer<T>.Default.Equals(_tCurrent, _tOrigional) ? DataVersion.Origional : DataVersion.Changed;
            }
        }

        /// <summary>
        /// Takes a value from data: current and original alike, version Origional.
        /// </summary>
        protected virtual void ValueLoad(T tValue)
        {
            _tCurrent = tValue;
            _tOrigional = tValue;
            _dvVersion = DataVersion.Origional;
        }

        /// <summary>
        /// Null and DBNull give the default of T; other values are converted with the invariant
        /// culture, e.g. a long identity read into an int datum.
        /// </summary>
        protected static T ValueConvert(object objValue)
        {
            if (objValue == null || objValue == DBNull.Value)
            {
                return default(T);
            }
            if (objValue is T)
            {
                return (T)objValue;
            }
            return (T)Convert.ChangeType(objValue, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }

        #endregion

        #region IDatum Members

        DataVersion IDatum.Version
        {
            get { return _dvVersion; }
        }

        object IDatum.CurrentValue
        {
            get { return _tCurrent; }
            set { ValueSet(ValueConvert(value)); }
        }

        object IDatum.OrigionalValue
        {
            get { return _tOrigional; }
        }

        void IDatum.DataLoad(object objValue)
        {
            ValueLoad(ValueConvert(objValue));
        }

        object IDatum.DataSave(bool bOrigional)
        {
            return bOrigional ? _tOrigional : _tCurrent;
        }

        void IDatum.DataSaved()
        {
            _tOrigional = _tCurrent;
            _dvVersion = DataVersion.Origional;
        }

        /// <summary>
        /// Orders by current value; keys compare field by field through this.
        /// </summary>
        public int CompareTo(object obj)
        {
            DatumBase<T> dbOther = obj as DatumBase<T>;

            if (dbOther == null)
            {
                throw new ArgumentException("A datum compares only with a datum of the same type.");
            }
            return Comparer<T>.Default.Compare(_tCurrent, dbOther._tCurrent);
        }

        #endregion

        #region Object Members

        /// <summary>
        /// Equal when the current values are; key hashing and lookup rely on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            DatumBase<T> dbOther = obj as DatumBase<T>;

            return dbOther != null && EqualityComparer<T>.Default.Equals(_tCurrent, dbOther._tCurrent);
        }

        public override int GetHashCode()
        {
            return _tCurrent == null ? 0 : _tCurrent.GetHashCode();
        }

        #endregion
    }
}
