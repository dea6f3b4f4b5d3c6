namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Excel's constants (the values its type library gives).
    /// </summary>
    public enum XlPictureAppearance
    {
        xlScreen = 1,
        xlPrinter = 2
    }
}
