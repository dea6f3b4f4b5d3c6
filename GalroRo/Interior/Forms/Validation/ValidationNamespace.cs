namespace GalroRo.Interior.Forms.Validation
{
    /// <summary>
    /// Keeps this namespace in the library, which otherwise has no type in it: CmdComitEdit imports it.
    /// </summary>
    public static class ValidationNamespace
    {
    }
}
