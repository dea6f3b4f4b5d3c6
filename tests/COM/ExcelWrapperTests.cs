using System;
using System.Runtime.InteropServices;
using GalroRo.Windows.COMWrapper.Excel;
using Xunit;

namespace Tests.COM
{
    /// <summary>
    /// The Excel wrapper over the class registered as "Excel.Application": without COM (Mono) that is
    /// the stand-in in ExcelStub.dll beside the tests.
    /// </summary>
    public class ExcelWrapperTests
    {
        [Fact]
        public void Create_ForwardsCallsByNameToTheProgIdClass()
        {
            Assert.True(Instance.IsAvailable());

            using (Application appExcel = Instance.Create())
            using (Workbook wbBook = appExcel.Workbooks.Add())
            using (Worksheet wsSheet = wbBook.Worksheets[1])
            using (Range rngCell = wsSheet.Cells[2, 3])
            {
                rngCell.Value = "a";
                rngCell.HorizontalAlignment = XlHAlign.xlRight;

                // Read again through the indexer: an enum goes over as int and comes back as the enum.
                Assert.Equal("a", wsSheet.Cells[2, 3].Value);
                Assert.Equal(XlHAlign.xlRight, wsSheet.Cells[2, 3].HorizontalAlignment);
            }
        }

        [Fact]
        public void ServerError_ReachesTheCallerUnwrapped()
        {
            using (Application appExcel = Instance.Create())
            using (Workbook wbBook = appExcel.Workbooks.Add())
            using (Range rngCell = wbBook.Worksheets[1].Cells[1, 1])
            {
                Assert.Throws<COMException>(() => rngCell.Value = new object[] { new object() });
            }
        }

        [Fact]
        public void Dispose_EndsTheWrapperOnly()
        {
            Application appExcel = Instance.Create();
            Workbook wbBook = appExcel.Workbooks.Add();
            appExcel.Dispose();

            Assert.Throws<ObjectDisposedException>(() => appExcel.Visible = true);
            Assert.NotNull(wbBook.Worksheets[1]);
        }
    }
}
