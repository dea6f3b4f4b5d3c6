namespace GalroRo.Interior.Forms
{
    /// <summary>
    /// Keeps this namespace in the library, which otherwise has no type in it: EditSchemaDialog,
    /// TextDataImportDialog, Control_ViewHost, Control_ViewSummary, ExecutionContext,
    /// ShowEditableRowEventHandler, Form_Filter, Form_Settings and CmdFill import it.
    /// </summary>
    public static class InteriorFormsNamespace
    {
    }
}
