/*
 * Builds a schema from the item table and shows it in the dialog, then selects the third field and
 * sets Type, Size and Column Name through the property descriptors of the grid's selected object.
 * It checks that the edits reach both the Field in the schema and the row in the field list. It
 * then drives the toolbar's Remove button to see how many fields it takes, both while the schema
 * is set and after it is let go.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using GalroRo.Interior.Data.DataHelper;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Data.SchemaModel;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// The data GUI's schema dialog on the described test table, edited through its property grid. Needs
    /// a display (Xvfb) and the dialog's embedded images.
    /// </summary>
    [Collection("Database")]
    public class EditSchemaDialogTests
    {
        public EditSchemaDialogTests(DataFixture dfData)
        {
            // Every test in the collection starts from the fixture's reset data, so the item table
            // has the same fields each time.
            dfData.Reset();
        }

        [Fact]
        public void EditSchemaDialog_EditsTheSelectedFieldThroughItsGrid()
        {
            DataTable dtItem = new CommandExecutor(DataFixture.SOURCE, "SELECT * FROM item", CommandType.Text).ExecuteToTable();
            Table tblItem = dtItem.ToTableDef();

            using (EditSchemaDialog esdItem = new EditSchemaDialog())
            {
                esdItem.Schema = tblItem;
                esdItem.Show();
                ListView lvFields = (ListView)esdItem.Controls.Find("lvFields", true)[0];
                PropertyGrid pgField = (PropertyGrid)esdItem.Controls.Find("pgEditField", true)[0];

                // DoEvents lets the queued selection handling run before the grid's SelectedObject
                // is read; without it the descriptors could belong to a different object.
                lvFields.Items[2].Selected = true;
                Application.DoEvents();
                PropertyDescriptorCollection pdcField = TypeDescriptor.GetProperties(pgField.SelectedObject);
                foreach (string[] astrEdit in new[] { new[] { "Type", "NText" }, new[] { "Size", "150" }, new[] { "Column Name", "title" } })
                {
                    PropertyDescriptor pdEdit = pdcField.Find(astrEdit[0], false);
                    // Each value goes through the property's own converter from invariant text, so
                    // "NText" becomes the enum member and "150" becomes the Size's type, as typing
                    // into the grid would do.
                    pdEdit.SetValue(pgField.SelectedObject, pdEdit.Converter.ConvertFromInvariantString(astrEdit[1]));
                }

                Field fldEdited = tblItem.Fields[2];
                Assert.Equal(new object[] { "title", FieldType.NText, 150 }, new object[] { fldEdited.Name, fldEdited.FieldType, fldEdited.Size });
                // The list row shows the type as "String" for a field whose FieldType is NText.
                Assert.Equal(new[] { "title", "String", "150" }, new[] { lvFields.Items[2].SubItems[0].Text, lvFields.Items[2].SubItems[1].Text, lvFields.Items[2].SubItems[2].Text });

                // Remove takes the selected field once: a second click, or one after the schema is
                // let go, removes nothing more.
                int iFields = tblItem.Fields.Count;
                ToolStripItem tsiRemove = ((ToolStrip)esdItem.Controls.Find("tbMain", true)[0]).Items["tbbRemove"];
                tsiRemove.PerformClick();
                tsiRemove.PerformClick();
                Assert.Equal(iFields - 1, tblItem.Fields.Count);
                // A row is selected again so that the click after Schema is set to null has a
                // selected field it could act on.
                lvFields.Items[0].Selected = true;
                Application.DoEvents();
                esdItem.Schema = null;
                tsiRemove.PerformClick();
                Assert.Equal(iFields - 1, tblItem.Fields.Count);
            }
        }
    }
}
