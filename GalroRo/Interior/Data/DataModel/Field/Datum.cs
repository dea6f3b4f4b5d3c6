namespace GalroRo.Interior.Data.DataModel.Field
{
    /// <summary>
    /// A datum field of a record that code can change: <c>private Datum&lt;string&gt; _Name = new Datum&lt;string&gt;();</c>
    /// </summary>
    public class Datum<T> : DatumBase<T>
    {
        #region Properties

        public T Value
        {
            get { return Current; }
            set { ValueSet(value); }
        }

        #endregion
    }
}
