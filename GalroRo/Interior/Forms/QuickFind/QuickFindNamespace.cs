namespace GalroRo.Interior.Forms.QuickFind
{
    /// <summary>
    /// Keeps this namespace in the library, which otherwise has no type in it: CmdExportHtml imports
    /// it.
    /// </summary>
    public static class QuickFindNamespace
    {
    }
}
