/*
 * Imports CSV data into a table, building the source schema from the file's header and then
 * applying columns saved under the CSV's source name.
 */
using GalroRo.Products.TabularTextEditor.Reporting.DataSource;
using GalroRo.Interior;
using GalroRo.Interior.Text;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Interior.Data;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
    public class ImportFile : ImportData
    {
        public ImportFile(Table tblTarget, CSV dsSource)
            : base(tblTarget, dsSource)
        { }

        public ImportFile(Table tblTarget, CSV dsSource, int[] anMappings)
            : base(tblTarget, dsSource, anMappings)
        { }

        protected CSV CSVSource
        {
            get
            {
                // The as cast yields null instead of throwing when Source is not a CSV.
                return Source as CSV;
            }
        }

        public override ColumnCollection GetSourceSchema(Column colNewTemplate)
        {
            var ccHeader = Source.FetchHeader(colNewTemplate);

            var ccSaved = ColumnCollection.LoadColumns(CSVSource.SourceName);

            // The header fetched from the file is the base, and the saved columns are applied onto
            // it before it is returned.
            ccHeader.UpdateExistingFrom(ccSaved);

            return ccHeader;
        }
    }
}
