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
            {
                Assert.Equal(3, wbBook.Worksheets.Count);
                wbBook.Worksheets[2].Delete();
                Assert.Equal(2, wbBook.Worksheets.Count);

                using (Worksheet wsSheet = wbBook.Worksheets[1])
                using (Range rngCell = wsSheet.Cells[2, 3])
                using (Range rngRow = rngCell.Resize(1, 2))
                {
                    rngRow.Value = new object[] { "a", 1.5m };
                    rngRow.HorizontalAlignment = XlHAlign.xlRight;

                    Assert.Equal("$C$2:$D$2", rngRow.Address);
                    Assert.Equal(1.5m, wsSheet.Cells[2, 4].Value);
                    Assert.Equal(XlHAlign.xlRight, wsSheet.Cells[2, 3].HorizontalAlignment);
                    Assert.Equal("$4:$4", wsSheet.Rows[4].Address);
                }

                Assert.Equal("h", appExcel.International[XlApplicationInternational.xlHourCode]);
            }
        }

        [Fact]
        public void ServerError_ReachesTheCallerUnwrapped()
        {
            using (Application appExcel = Instance.Create())
            using (Workbook wbBook = appExcel.Workbooks.Add())
            using (Range rngCell = wbBook.Worksheets[1].Cells[1, 1])
            {
                COMException comError = Assert.Throws<COMException>(() => rngCell.Value = new object[] { new object() });
                Assert.Equal("Type mismatch.", comError.Message);
            }
        }

        [Fact]
        public void Dispose_EndsTheWrapperOnly()
        {
            Application appExcel = Instance.Create();
            Workbook wbBook = appExcel.Workbooks.Add();
            appExcel.Dispose();

            Assert.Throws<ObjectDisposedException>(() => appExcel.Visible = true);
            Assert.Equal(3, wbBook.Worksheets.Count);
        }
    }
}
