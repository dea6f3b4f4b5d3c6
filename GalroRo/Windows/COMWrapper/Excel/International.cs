namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// The locale settings of Excel's Application.International(Index).
    /// </summary>
    [IndexedProperty]
    public interface International
    {
        string this[XlApplicationInternational Index] { get; }
    }
}
