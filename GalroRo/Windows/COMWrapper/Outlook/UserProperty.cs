namespace GalroRo.Windows.COMWrapper.Outlook
{
    /// <summary>
    /// One item of UserProperties; no member of it is used.
    /// </summary>
    public interface UserProperty : Common
    {
    }
}
