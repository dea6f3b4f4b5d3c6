namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Excel's constants (the values its type library gives).
    /// </summary>
    public enum XlHAlign
    {
        xlCenter = -4108,
        xlLeft = -4131,
        xlRight = -4152
    }
}
