/*
 * One sheet of a workbook; its ranges, PageSetup and Application come back as wrapped interfaces,
 * each disposed separately.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Worksheet : Common, IDisposable
    {
        Application Application { get; }
        string Name { get; set; }
        Range Cells { get; }
        Range Rows { get; }
        Range Columns { get; }
        PageSetup PageSetup { get; }

        void Activate();
        void Delete();
    }
}
