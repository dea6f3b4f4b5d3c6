/*
 * Checks that a combo box bound to a ListEntryCollection can be selected by the bare item it
 * wraps, and how GetParameterAt picks an argument or its fallback.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Forms.CommandStructure.Extension;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// List entries in a bound combo box (Form_Filter, Control_ViewSummary) and command argument
    /// reading.
    /// </summary>
    public class ListEntryTests
    {
        private class Item
        {
            public string Name { get; set; }
        }

        [Fact]
        public void BoundBoxSelectsAnEntryByItsValue()
        {
            Item itmFirst = new Item { Name = "First" }, itmSecond = new Item { Name = "Second" };

            using (Form frmHost = new Form())
            {
                ComboBox cbField = new ComboBox();
                frmHost.Controls.Add(cbField);
                // The collection wraps each item, taking its display text from the Name property;
                // the box's ValueMember "Value" is the wrapped item.
                cbField.DataSource = new ListEntryCollection(new[] { itmFirst, itmSecond }, "Name");
                cbField.DisplayMember = "Name";
                cbField.ValueMember = "Value";

                // Form_Filter.Column sets the selection with the bare column.
                cbField.SelectedItem = itmSecond;

                // Setting SelectedItem to the bare item, rather than its entry, still selects
                // index 1, so the entry must compare equal to the item it wraps.
                Assert.Equal(1, cbField.SelectedIndex);
                Assert.Same(itmSecond, ((ListEntry)cbField.SelectedItem).Value);
                Assert.Equal("Second", cbField.Text);
            }
        }

        [Fact]
        public void ParameterFallsBackUnlessPresentAndOfTheType()
        {
            object[] aobjParams = { "path", null, 3 };

            // An element is returned only if its index is in range, it is not null and it has the
            // fallback's type; otherwise the fallback is returned.
            Assert.Equal("path", aobjParams.GetParameterAt(0, "x"));
            Assert.Equal("x", aobjParams.GetParameterAt(1, "x"));
            // Index 0 holds a string, so asking for an int returns -1.
            Assert.Equal(-1, aobjParams.GetParameterAt(0, -1));
            Assert.Equal(3, aobjParams.GetParameterAt(2, -1));
            // Index 3 lies past the end of the three elements.
            Assert.Equal(-1, aobjParams.GetParameterAt(3, -1));
            // A null array also returns the fallback.
            Assert.Equal("x", Parameters.GetParameterAt<string>(null, 0, "x"));
        }
    }
}
