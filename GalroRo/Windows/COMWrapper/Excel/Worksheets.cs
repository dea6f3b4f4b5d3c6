using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Worksheets : Common, IDisposable
    {
        int Count { get; }
        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        Worksheet this[int Index] { get; }

        Worksheet Add();
    }
}
