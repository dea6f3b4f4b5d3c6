using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Xunit;

namespace Tests.PrintJobs
{
    /// <summary>
    /// The report printer's paging, printed to a preview controller: whole rows a page, a row that
    /// does not fit starts the next page, no empty page after the last, columns shrunk to the
    /// width on every page (never enlarged), and a second print that starts again at the top.
    /// </summary>
    public class PrinterPagingTests
    {
        /// <summary>
        /// Notes each page's scale (the transform the body was drawn with) and whether more came,
        /// and the margin width and the table's unscaled width (measured as the printer does).
        /// </summary>
        private class PageRecorder : Printer
        {
            public readonly List<float> Scales = new List<float>();
            public readonly List<bool> More = new List<bool>();
            public float MarginWidth, TableWidth;
            private readonly Table _tblSource;

            public PageRecorder(Table tblSource) : base(tblSource)
            {
                _tblSource = tblSource;
                ApplyStandardConfig();
            }

            protected override void OnPrintPage(PrintPageEventArgs ev)
            {
                MarginWidth = ev.MarginBounds.Width;
                using (Font fontRow = new Font(BodyFontName, 9.0F))
                using (Font fontHeader = new Font(BodyFontName, 9.0F, FontStyle.Bold))
                {
                    TableWidth = Utility.MeasureColumnWidths(ev.Graphics, fontHeader, fontRow, _tblSource).Sum();
                }
                base.OnPrintPage(ev);
                // Stops a printer that would never finish.
                ev.HasMorePages &= More.Count < 50;
                Scales.Add(ev.Graphics.Transform.Elements[0]);
                More.Add(ev.HasMorePages);
            }

            public int PrintPreview()
            {
                Scales.Clear();
                More.Clear();
                PreviewPrintController ppcPages = new PreviewPrintController();
                PrintController = ppcPages;
                Print();
                return ppcPages.GetPreviewPageInfo().Length;
            }
        }

        private static Table MakeTable(int iRows, int iColumns, string strCell)
        {
            StringBuilder sbText = new StringBuilder();
            for (int iRow = 0; iRow < iRows; iRow++)
            {
                sbText.Append(string.Join("\t", Enumerable.Repeat(strCell + iRow, iColumns))).Append("\r\n");
            }
            Table tblPaging = new Table();
            tblPaging.TransferDataFrom(CellBlock.FromTabbedText(sbText.ToString()));
            tblPaging.Name = "Paging";
            return tblPaging;
        }

        private static int Pages(int iRows, string strFirstCell = null)
        {
            using (Table tblPaging = MakeTable(iRows, 3, "r"))
            using (PageRecorder prPages = new PageRecorder(tblPaging))
            {
                if (strFirstCell != null)
                {
                    tblPaging[0, 1] = strFirstCell;
                }
                int iPages = prPages.PrintPreview();
                Assert.Equal(Enumerable.Range(1, iPages).Select(i => i < iPages), prPages.More);
                return iPages;
            }
        }

        [Fact]
        public void RowsThatDoNotFitStartTheNextPageAndNoEmptyPageFollows()
        {
            // The most rows that one page holds.
            int iLow = 1, iHigh = 400;
            while (iLow < iHigh)
            {
                int iMiddle = (iLow + iHigh + 1) / 2;
                if (Pages(iMiddle) == 1) iLow = iMiddle; else iHigh = iMiddle - 1;
            }
            int iPerPage = iLow;
            Assert.InRange(iPerPage, 20, 399);

            Assert.Equal(2, Pages(2 * iPerPage));
            Assert.Equal(3, Pages(2 * iPerPage + 1));
            // A first row of four lines is taller, so one page holds fewer rows.
            Assert.Equal(2, Pages(iPerPage, "a\nb\nc\nd"));
            // A first row taller than the page is printed alone on the first page.
            Assert.Equal(2, Pages(3, string.Join("\n", Enumerable.Repeat("tall", 300))));
        }

        [Fact]
        public void WideColumnsShrinkToTheWidthOnEveryPageAndNarrowOnesKeepTheirSize()
        {
            using (Table tblWide = MakeTable(150, 12, "a rather long cell value "))
            using (PageRecorder prWide = new PageRecorder(tblWide))
            {
                int iPages = prWide.PrintPreview();
                Assert.True(iPages > 1);
                Assert.True(prWide.TableWidth > prWide.MarginWidth);
                Assert.All(prWide.Scales, flScale => Assert.Equal(prWide.MarginWidth / prWide.TableWidth, flScale, 3));

                // A second print of the same document starts again at the first row.
                Assert.Equal(iPages, prWide.PrintPreview());
            }

            using (Table tblNarrow = MakeTable(5, 2, "n"))
            using (PageRecorder prNarrow = new PageRecorder(tblNarrow))
            {
                Assert.Equal(1, prNarrow.PrintPreview());
                Assert.Equal(new[] { 1.0F }, prNarrow.Scales);
            }
        }
    }
}
