namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Excel's constants (the values its type library gives).
    /// </summary>
    public enum XlOrder
    {
        xlDownThenOver = 1,
        xlOverThenDown = 2
    }
}
