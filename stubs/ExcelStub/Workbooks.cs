// Stand-in for Excel (stubs/ExcelStub, see Application.cs): the open workbooks.
using System.Collections.Generic;

namespace ExcelStub
{
    public class Workbooks
    {
        private static int _iBooksMade = 0;
        private readonly Application _appOwner;
        internal readonly List<Workbook> Items = new List<Workbook>();

        internal Workbooks(Application appOwner)
        {
            _appOwner = appOwner;
        }

        internal Workbook Active { get; private set; }

        /// <summary>
        /// A new workbook "Book&lt;n&gt;" with three sheets, as Excel's classic default; it becomes active.
        /// </summary>
        public Workbook Add()
        {
            Active = new Workbook(_appOwner, "Book" + System.Threading.Interlocked.Increment(ref _iBooksMade), 3);
            Items.Add(Active);
            return Active;
        }
    }
}
