namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Excel's constants (the values its type library gives).
    /// </summary>
    public enum XlCopyPictureFormat
    {
        xlBitmap = 2,
        xlPicture = -4147
    }
}
