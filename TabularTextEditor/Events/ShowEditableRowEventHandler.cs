/*
 * Declares the handler signature for the show-editable-row event and its arguments.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms;
using GalroRo.Interior.Forms.Controls;

namespace GalroRo.Products.TabularTextEditor.Events
{
    public delegate void ShowEditableRowEventHandler(object sender, ShowEditableRowEventArgs e);
}
