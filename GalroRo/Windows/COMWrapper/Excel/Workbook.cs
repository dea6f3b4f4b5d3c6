/*
 * Workbook wrapper giving only its Worksheets, wrapped when read.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Workbook : Common, IDisposable
    {
        Worksheets Worksheets { get; }
    }
}
