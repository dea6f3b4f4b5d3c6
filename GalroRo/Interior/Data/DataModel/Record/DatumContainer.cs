namespace GalroRo.Interior.Data.DataModel.Record
{
    /// <summary>
    /// The base of every class whose datum fields are mapped to data: records, and the keys of
    /// records. The mapping reads the instance fields of a subclass whose type implements IDatum,
    /// base classes first, so this class holds no datum of its own.
    /// </summary>
    public abstract class DatumContainer
    {
        #region Constructor(s)

        protected DatumContainer()
        {
        }

        #endregion
    }
}
