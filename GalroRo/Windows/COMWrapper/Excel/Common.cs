namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Base of every Excel wrapper interface.
    /// </summary>
    public interface Common
    {
    }
}
