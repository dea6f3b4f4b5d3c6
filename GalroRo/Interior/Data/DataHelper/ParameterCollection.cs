/*
 * Holds an ordered list of named Parameter objects. Names are matched case-insensitively by the
 * linear scan in IndexOf, which Find, Contains, Remove and the string indexer all build on. Add
 * never creates a duplicate: for a name already present it returns the existing Parameter.
 * ParametersChanged fires on each add of a new name, each successful remove and every Clear.
 * Subscribers attach through the public event, which forwards to the private handler field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace GalroRo.Interior.Data.DataHelper
{
    public class ParameterCollection : IEnumerable<Parameter>
    {
        #region Members
        private event EventHandler _evntParametersChanged;

        private List<Parameter> _lstParameters = new List<Parameter>();
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Only this assembly or derived classes can create a collection.
        /// </summary>
        protected internal ParameterCollection()
        {
        }
        #endregion

        #region Properties
        public int Count
        {
            get { return _lstParameters.Count; }
        }

        /// <summary>
        /// Positional access; an index outside 0..Count-1 throws from the underlying List.
        /// </summary>
        public Parameter this[int intIndex]
        {
            get { return _lstParameters[intIndex]; }
        }

        /// <summary>
        /// Unlike Find, which returns null, a missing name raises ArgumentException here.
        /// </summary>
        public Parameter this[string strIndex]
        {
            get
            {
                Parameter parTemp = this.Find(strIndex);

                if (parTemp == null)
                    throw new ArgumentException("Parameter '" + strIndex + "' is not in the list.");

                return parTemp;
            }
        }
        #endregion

        #region Events
        public event EventHandler ParametersChanged
        {
            add { _evntParametersChanged += value; }
            remove { _evntParametersChanged -= value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// For a name already present, the existing Parameter keeps its original DbType, the dbType
        /// argument is ignored, and no change event is raised.
        /// </summary>
        public Parameter Add(string strName, DbType dbType)
        {
            Parameter parTemp = null;

            parTemp = this.Find(strName);

            if (parTemp == null)
            {
                parTemp = new Parameter(strName, dbType);
                _lstParameters.Add(parTemp);

                this.OnParametersChanged();
            }

            return parTemp;
        }

        /// <summary>
        /// The value is assigned whether Add created the parameter or found an existing one, so
        /// this overload also overwrites a prior value.
        /// </summary>
        public Parameter Add(string strName, DbType dbType, object objValue)
        {
            Parameter parTemp = this.Add(strName, dbType);

            parTemp.Value = objValue;

            return parTemp;
        }

        public void Remove(string strName)
        {
            int intIndex = this.IndexOf(strName);

            if (intIndex != -1)
            {
                _lstParameters.RemoveAt(intIndex);
                this.OnParametersChanged();
            }
        }

        /// <summary>
        /// Raises the change event even when the list was already empty.
        /// </summary>
        public void Clear()
        {
            _lstParameters.Clear();
            this.OnParametersChanged();
        }

        public bool Contains(string strName)
        {
            return this.IndexOf(strName) != -1;
        }

        public Parameter Find(string strName)
        {
            int intIndex = this.IndexOf(strName);

            if (intIndex != -1)
            {
                return _lstParameters[intIndex];
            }

            return null;
        }

        public int IndexOf(string strName)
        {
            Parameter parLoop = null;
            int intIndex = 0;

            while (intIndex < _lstParameters.Count)
            {
                parLoop = _lstParameters[intIndex];

                // The ignoreCase flag makes "ID" and "id" the same name; the comparison follows
                // the current culture's rules.
                if (string.Compare(parLoop.Name, strName, true) == 0)
                {
                    return intIndex;
                }

                intIndex++;
            }

            return -1;
        }
        #endregion

        #region IEnumerable Members
        public IEnumerator<Parameter> GetEnumerator()
        {
            return _lstParameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lstParameters.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Invoked after the list has been changed, so handlers see the new contents.
        /// </summary>
        protected void OnParametersChanged()
        {
            if (_evntParametersChanged != null)
            {
                _evntParametersChanged(this, EventArgs.Empty);
            }
        }
    }
}
