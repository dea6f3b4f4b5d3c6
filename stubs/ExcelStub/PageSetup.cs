// Stand-in for Excel (stubs/ExcelStub, see Application.cs): the page setup of a sheet; it keeps what
// it is given, and the sheet writes every setting given out with its formats.
namespace ExcelStub
{
    public class PageSetup
    {
        public object PrintTitleRows { get; set; }
        public object PrintTitleColumns { get; set; }
        public object PrintArea { get; set; }
        public object LeftHeader { get; set; }
        public object CenterHeader { get; set; }
        public object RightHeader { get; set; }
        public object LeftFooter { get; set; }
        public object CenterFooter { get; set; }
        public object RightFooter { get; set; }
        public object PrintHeadings { get; set; }
        public object PrintGridlines { get; set; }
        public object PrintComments { get; set; }
        public object LeftMargin { get; set; }
        public object RightMargin { get; set; }
        public object TopMargin { get; set; }
        public object BottomMargin { get; set; }
        public object HeaderMargin { get; set; }
        public object FooterMargin { get; set; }
        public object CenterHorizontally { get; set; }
        public object CenterVertically { get; set; }
        public object Orientation { get; set; }
        public object Draft { get; set; }
        public object FirstPageNumber { get; set; }
        public object Order { get; set; }
        public object Zoom { get; set; }
        public object FitToPagesWide { get; set; }
        public object FitToPagesTall { get; set; }
    }
}
