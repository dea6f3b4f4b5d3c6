/*
 * Workbook collection whose Add returns the new workbook wrapped.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Workbooks : Common, IDisposable
    {
        Workbook Add();
    }
}
