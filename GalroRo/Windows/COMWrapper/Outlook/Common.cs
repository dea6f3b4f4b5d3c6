namespace GalroRo.Windows.COMWrapper.Outlook
{
    /// <summary>
    /// Base of every Outlook wrapper interface.
    /// </summary>
    public interface Common
    {
    }
}
