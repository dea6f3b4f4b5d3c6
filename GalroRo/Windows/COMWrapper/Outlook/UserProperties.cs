/*
 * Declares a user-property collection read by index, with Add creating a named, typed property.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Outlook
{
    public interface UserProperties : Collection
    {
        UserProperty this[object index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat);
    }
}
