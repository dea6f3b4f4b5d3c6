/*
 * Switches the filter currently edited in the view-filter control so that its fields are related
 * with FilterGroup.Relation.Or. The constructor is private, so other code cannot create instances
 * with new.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.CommandFrame.Commands;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
    public class CmdFilterColOr : ICommand
    {
        private CmdFilterColOr()
        {
        }


        public bool Execute(Target target, object[] aobjParams)
        {
            Control_ViewFilter oControl = (Control_ViewFilter)target.Control;
            // Only the relation value changes here; Execute triggers no redraw itself and returns
            // true every time.
            oControl.CurrentFilter.FieldRelation = FilterGroup.Relation.Or;
            return true;
        }
    }
}
