using System.Collections.Generic;

namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// The properties of a <see cref="PropertyBag"/>, in the order the grid lists them.
    /// </summary>
    public class PropertySpecCollection : List<PropertySpec>
    {
    }
}
