// Stand-in for Excel (stubs/ExcelStub, see Application.cs): the worksheets of a workbook.
using System;
using System.Collections.Generic;

namespace ExcelStub
{
    public class Sheets
    {
        private readonly Application _appOwner;
        private readonly Workbook _wbOwner;
        private int _iSheetsMade = 0;
        internal readonly List<Worksheet> Items = new List<Worksheet>();

        internal Sheets(Application appOwner, Workbook wbOwner)
        {
            _appOwner = appOwner;
            _wbOwner = wbOwner;
        }

        public int Count { get { return Items.Count; } }

        /// <summary>
        /// 1-based.
        /// </summary>
        public Worksheet this[int Index]
        {
            get
            {
                if (Index < 1 || Index > Items.Count) throw new ArgumentOutOfRangeException("Index", Index, "Subscript out of range.");
                return Items[Index - 1];
            }
        }

        /// <summary>
        /// A new sheet before the active one, as Excel adds it; it becomes active.
        /// </summary>
        public Worksheet Add()
        {
            return Insert(Items.IndexOf(_wbOwner.ActiveSheet));
        }

        /// <summary>
        /// A new active sheet at iAt, or last when iAt is negative.
        /// </summary>
        internal Worksheet Insert(int iAt)
        {
            Worksheet wsNew = new Worksheet(_appOwner, _wbOwner, "Sheet" + (++_iSheetsMade));
            Items.Insert(iAt < 0 ? Items.Count : iAt, wsNew);
            _wbOwner.ActiveSheet = wsNew;
            return wsNew;
        }
    }
}
