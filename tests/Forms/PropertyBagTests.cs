/*
 * Shows a PropertyBag's specs to TypeDescriptor the way a PropertyGrid asks for them. Reading and
 * writing a descriptor goes through the bag's GetValue and SetValue events, which here share one
 * captured local for Width. The test checks category, description, read-only state, nullable
 * conversion and the enum drop-down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Windows;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// A PropertyBag as a PropertyGrid sees it, through TypeDescriptor.
    /// </summary>
    public class PropertyBagTests
    {
        [Fact]
        public void SpecsAreGridPropertiesBackedByTheEvents()
        {
            PropertyBag pbField = new PropertyBag();
            PropertySpec psName = new PropertySpec("Name", typeof(string), "Data", "The name.");
            // Captured by both handlers, so a value set through the grid is what the next get
            // returns.
            object objWidth = 3;

            psName.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            pbField.Properties.Add(new PropertySpec("Width", typeof(int?), "Display", "The width."));
            pbField.Properties.Add(psName);
            pbField.Properties.Add(new PropertySpec("Dock", typeof(DockStyle), "Display", ""));
            pbField.GetValue += new PropertySpecEventHandler(delegate(object sender, PropertySpecEventArgs e)
            {
                // Each request is answered by the spec's name: Width gives the captured value,
                // Dock gives Fill and anything else gives "n".
                e.Value = e.Property.Name == "Width" ? objWidth : e.Property.Name == "Dock" ? (object)DockStyle.Fill : "n";
            });
            pbField.SetValue += new PropertySpecEventHandler(delegate(object sender, PropertySpecEventArgs e)
            {
                objWidth = e.Value;
            });

            // The grid asks with a Browsable filter.
            PropertyDescriptorCollection pdcGrid = TypeDescriptor.GetProperties(pbField, new Attribute[] { BrowsableAttribute.Yes });
            // All three specs pass the Browsable filter, and Width, added first, comes first.
            Assert.Equal(3, pdcGrid.Count);
            Assert.Equal("Width", pdcGrid[0].Name);

            PropertyDescriptor pdWidth = pdcGrid["Width"];
            Assert.Equal("Display", pdWidth.Category);
            Assert.Equal("The width.", pdWidth.Description);
            Assert.False(pdWidth.IsReadOnly);
            // The ReadOnlyAttribute set on the spec turns up as the descriptor's IsReadOnly.
            Assert.True(pdcGrid["Name"].IsReadOnly);
            Assert.Equal(3, pdWidth.GetValue(pbField));

            // The int? converter turns "42" into 42, and SetValue raises the bag's SetValue event,
            // which stores it.
            pdWidth.SetValue(pbField, pdWidth.Converter.ConvertFromInvariantString("42"));
            Assert.Equal(42, objWidth);
            // An empty string converts to null for a nullable type, so the stored width becomes
            // null.
            pdWidth.SetValue(pbField, pdWidth.Converter.ConvertFromInvariantString(""));
            Assert.Null(objWidth);

            // An enum property offers its members as the drop-down.
            Assert.Equal(DockStyle.Fill, pdcGrid["Dock"].GetValue(pbField));
            // The enum converter's standard values are what a grid offers as its drop-down, and
            // they include DockStyle.Top.
            Assert.Contains((object)DockStyle.Top, System.Linq.Enumerable.Cast<object>(pdcGrid["Dock"].Converter.GetStandardValues()));
        }
    }
}
