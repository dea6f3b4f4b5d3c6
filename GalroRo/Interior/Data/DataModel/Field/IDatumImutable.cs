namespace GalroRo.Interior.Data.DataModel.Field
{
    /// <summary>
    /// A datum whose value is not changed by the user once it is made, so it can be part of a key:
    /// keys compare and hash on their datums' values.
    /// </summary>
    internal interface IDatumImutable : IDatum
    {
    }
}
