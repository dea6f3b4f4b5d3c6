namespace GalroRo.Interior.Forms.CommandStructure.Interfaces.Forms
{
    /// <summary>
    /// Keeps this namespace in the library, which otherwise has no type in it: CmdNewReportRandom
    /// imports it.
    /// </summary>
    public static class CommandFormsNamespace
    {
    }
}
