namespace GalroRo.Interior.Data.DataModel.Record
{
    /// <summary>
    /// The collection that owns a <see cref="DataObject"/>; a marker that lets a record know its
    /// owner without knowing the owner's record type.
    /// </summary>
    public interface IDataObjectCollection
    {
    }
}
