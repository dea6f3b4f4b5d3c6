using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Reached only through ChartObject; no member of it is used.
    /// </summary>
    public interface Interior : Common, IDisposable
    {
    }
}
