using System.Collections.Generic;
using System.Threading;

namespace GalroRo.Interior.Threading
{
    /// <summary>
    /// The tasks waiting for a ThreadQueue's thread: first pushed, first popped, safe to use from
    /// any thread. A push wakes the waiting thread.
    /// </summary>
    public class TaskList<T> where T : class
    {
        private readonly Queue<T> _quItems = new Queue<T>();
        private readonly AutoResetEvent _areChanged = new AutoResetEvent(false);

        public int Count { get { lock (_quItems) return _quItems.Count; } }

        public void Push(T tItem)
        {
            lock (_quItems) _quItems.Enqueue(tItem);
            _areChanged.Set();
        }

        /// <summary>
        /// The oldest task, taken off the list, or null when the list is empty.
        /// </summary>
        public T Pop()
        {
            lock (_quItems) return _quItems.Count > 0 ? _quItems.Dequeue() : null;
        }

        internal void Wake()
        {
            _areChanged.Set();
        }

        internal void WaitForChange(int iMilliseconds)
        {
            _areChanged.WaitOne(iMilliseconds);
        }
    }
}
