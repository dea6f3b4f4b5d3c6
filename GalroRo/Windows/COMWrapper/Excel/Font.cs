/*
 * Font of a Range, its properties forwarded by name.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Font : Common, IDisposable
    {
        string Name { get; set; }
        object Size { get; set; }
        bool Bold { get; set; }
    }
}
