namespace GalroRo.Windows.COMWrapper.Outlook
{
    /// <summary>
    /// Base of the Outlook collections; each declares its own indexer.
    /// </summary>
    public interface Collection : Common
    {
    }
}
