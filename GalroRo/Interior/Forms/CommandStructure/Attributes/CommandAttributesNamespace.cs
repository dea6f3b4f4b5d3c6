namespace GalroRo.Interior.Forms.CommandStructure.Attributes
{
    /// <summary>
    /// Keeps this namespace in the library, which otherwise has no type in it: CmdOpenReport,
    /// CmdEditPanel, CmdQuickFind, CmdZoomOut and CmdFilterDataOr import it.
    /// </summary>
    public static class CommandAttributesNamespace
    {
    }
}
