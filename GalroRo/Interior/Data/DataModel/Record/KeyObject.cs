/*
 * Abstract base for key types, adding nothing beyond DatumContainer.
 */
namespace GalroRo.Interior.Data.DataModel.Record
{
    public abstract class KeyObject : DatumContainer
    {
        protected KeyObject()
        {
        }
    }
}
