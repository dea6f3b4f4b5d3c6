     /*
      * A view over a table that keeps only the rows its filter group matches. Any change to the
      * filter marks the rows for refresh, and schema changes resync the group's columns with
      * HoldEvents set around the sync.
      */
     using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
    public class ViewFilter : View
    {
        FilterGroup _fgFilter = null;

        /// <summary>
        /// Builds on the given view's Source table, so the filter applies to that table rather than
        /// to the given view's rows.
        /// </summary>
        public ViewFilter(View viewSource)
            : this(viewSource.Source)
        {
        }

        public ViewFilter(Table tblOwner) : base(tblOwner)
        {
            _fgFilter = new FilterGroup();
            _fgFilter.FilterChanged += new EventHandler(_fgFilter_FilterChanged);
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                if (_fgFilter != null)
                {
                    // Unsubscribing before dropping the reference stops the group from calling
                    // back into this disposed view.
                    _fgFilter.FilterChanged -= new EventHandler(_fgFilter_FilterChanged);
                    _fgFilter = null;
                }
            }

            base.Dispose(bDisposing);
        }

        public FilterGroup Filter
        {
            get
            {
                _CheckDisposed();
                return _fgFilter;
            }
        }
        
        protected override bool AreRowsContentDependand()
        {
            return true;
        }

        protected override bool FilterRow(Row rowFilter)
        {
            return _fgFilter.IsMatch(rowFilter);
        }

        protected override bool OnSchemaChanged()
        {
            bool bReturn = false;

            // HoldEvents is cleared again right after the sync.
            _fgFilter.HoldEvents = true;

            bReturn = _fgFilter.SyncColumns(Columns);

            _fgFilter.HoldEvents = false;

            return bReturn;
        }

        void _fgFilter_FilterChanged(object sender, EventArgs e)
        {
            // Rows are only marked for refresh here, not filtered at once.
            MarkRefreshRows();
        }
    }
}
