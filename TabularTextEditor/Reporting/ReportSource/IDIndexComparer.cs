/*
 * Orders identifiable items by their current position in a given collection, as reported by
 * GetIndex, so sorting with it reproduces that collection's order.
 */
using System.Collections.Generic;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
    public class IDIndexComparer<T> : System.Collections.Generic.IComparer<T> where T : IIdenifiable
    {
        private IIdenifiableCollection<T> _iiIndex;
        public IDIndexComparer(IIdenifiableCollection<T> iiIndex) { _iiIndex = iiIndex; }

        public int Compare(T x, T y)
        {
            int nIndexX = _iiIndex.GetIndex(x);
            int nIndexY = _iiIndex.GetIndex(y);
            return (nIndexX - nIndexY);
        }
    }
}
