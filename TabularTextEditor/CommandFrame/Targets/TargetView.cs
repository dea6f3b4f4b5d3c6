/*
 * Builds the command sets offered for view controls: TargetView hands each view command type to
 * the base Target's Add in its constructor, and TargetViewReport extends that set with editing
 * commands. Because a derived constructor body runs only after base(cntTarget) and the TargetView
 * body, a TargetViewReport target holds every TargetView command plus its own.
 */
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
    using GalroRo.Interior.Forms.CommandStructure;
    using GalroRo.Interior.Forms.CommandStructure.Interfaces;

	using GalroRo.Products.TabularTextEditor.CommandFrame.Commands;
	using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
    using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
    using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;

    public class TargetView : Target
    {
        public TargetView(System.Windows.Forms.Control cntTarget)
            : base(cntTarget)
        {
            // Commands are added as types, not instances; blank lines split the list into view
            // tools, panels and sorting, filters, and columns.
            this.Add(typeof(CmdRefreshReport));
            this.Add(typeof(CmdCloseReport));
            this.Add(typeof(CmdSaveReport));
            this.Add(typeof(CmdSaveReportAs));
            this.Add(typeof(CmdExportExcel));
            this.Add(typeof(CmdExportHTML));
            this.Add(typeof(CmdExportText));
            this.Add(typeof(CmdPrintPreview));
            this.Add(typeof(CmdPrintSetup));
            this.Add(typeof(CmdPrint));
            this.Add(typeof(CmdGoto));
            this.Add(typeof(CmdZoom));
            this.Add(typeof(CmdZoomIn));
            this.Add(typeof(CmdZoomOut));
            this.Add(typeof(CmdAutoWidth));
            // Listing CmdAutoHeight here does not make it always usable; its CanExecute still
            // blocks it on sources of 30000 rows or more.
            this.Add(typeof(CmdAutoHeight));
            this.Add(typeof(CmdSelect));
            this.Add(typeof(CmdSelectAll));
            this.Add(typeof(CmdSelectColumn));
            this.Add(typeof(CmdClearErrors));
            this.Add(typeof(CmdClearAllErrors));
            this.Add(typeof(CmdCopy));
            this.Add(typeof(CmdCopyHTML));
            this.Add(typeof(CmdFind));
            this.Add(typeof(CmdFindNext));
            this.Add(typeof(CmdQuickFind));

            this.Add(typeof(CmdEditPanel));
            this.Add(typeof(CmdSummary));
            this.Add(typeof(CmdRowPerPage));
            this.Add(typeof(CmdEditSort));

            this.Add(typeof(CmdFilterAdd));
            this.Add(typeof(CmdFilterRemove));

            this.Add(typeof(CmdColumns));

        }
    }
    /// <summary>
    /// Target for report views that also allow editing; it gets all TargetView commands through its
    /// base constructor and only adds more.
    /// </summary>
    public class TargetViewReport : TargetView
    {
        public TargetViewReport(System.Windows.Forms.Control cntTarget)
            : base(cntTarget)
        {
            this.Add(typeof(CmdReplace));
            this.Add(typeof(CmdCut));
            this.Add(typeof(CmdPaste));
            this.Add(typeof(CmdDelete));
            this.Add(typeof(CmdAddRow));
            this.Add(typeof(CmdAddRowEnd));
            this.Add(typeof(CmdFillUp));
            this.Add(typeof(CmdFillDown));
            this.Add(typeof(CmdMakeRowHeader));
            this.Add(typeof(CmdMakeHeaderRow));
            this.Add(typeof(CmdEditSchema));
            this.Add(typeof(CmdColumnMerge));
            this.Add(typeof(CmdColumnSplit));
            // Undo and redo are added only here, so plain TargetView targets do not list them.
            this.Add(typeof(CmdUndo));
            this.Add(typeof(CmdRedo));
            this.Add(typeof(CmdEditCapture));
        }
    }
}
