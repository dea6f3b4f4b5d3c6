using System;
using System.Threading;
using GalroRo.Interior.Threading.Progress;

namespace GalroRo.Interior.Threading.Managment
{
    /// <summary>
    /// A unit of work run on an executor thread. The work reports through a monitor proxy created by
    /// the task; whoever queued the task reads the progress back, cancels it and waits for it here.
    /// </summary>
    public abstract class TaskMonitored
    {
        #region Members
        private readonly object _objLock = new object();
        private string _strStatus = string.Empty;
        private int _iCurrent = 0;
        private int _iTotal = 0;
        private volatile bool _bCancelled = false;
        private bool _bCompleted = false;
        private Exception _expError = null;
        #endregion

        protected TaskMonitored()
        {
        }

        #region Properties
        /// <summary>
        /// The status text reported last.
        /// </summary>
        public string Status { get { lock (_objLock) return _strStatus; } }

        /// <summary>
        /// The position reported last, out of Total; Total is 0 while no position was reported.
        /// </summary>
        public int Current { get { lock (_objLock) return _iCurrent; } }
        public int Total { get { lock (_objLock) return _iTotal; } }

        public bool IsCancelled { get { return _bCancelled; } }
        public bool IsCompleted { get { lock (_objLock) return _bCompleted; } }

        /// <summary>
        /// True once the task has run to its end without an exception and without being cancelled.
        /// </summary>
        public bool Succeeded { get { lock (_objLock) return _bCompleted && _expError == null && !_bCancelled; } }

        /// <summary>
        /// The exception that ended the task, or null.
        /// </summary>
        public Exception Error { get { lock (_objLock) return _expError; } }
        #endregion

        #region Task
        /// <summary>
        /// The work itself, run on the executor thread.
        /// </summary>
        protected abstract void Execute(ITaskManager tmManager);

        /// <summary>
        /// A monitor for the work: progress goes to this task, and IsExecuting turns false once the
        /// task is cancelled.
        /// </summary>
        protected IMonitor CreateProxy()
        {
            return new MonitorProxy(this);
        }

        /// <summary>
        /// Asks the work to stop at its next IsExecuting check; a task not yet started never runs.
        /// </summary>
        public void Cancel()
        {
            _bCancelled = true;
        }

        /// <summary>
        /// Waits up to iMilliseconds (-1 for ever) for the task to end; true once it has ended.
        /// </summary>
        public bool WaitForCompletion(int iMilliseconds)
        {
            lock (_objLock)
            {
                if (!_bCompleted) Monitor.Wait(_objLock, iMilliseconds);
                return _bCompleted;
            }
        }

        /// <summary>
        /// Runs the work once, keeping any exception instead of letting it end the executor thread.
        /// </summary>
        internal void Run(ITaskManager tmManager)
        {
            Exception expError = null;
            try
            {
                if (!_bCancelled) Execute(tmManager);
            }
            catch (Exception expCaught)
            {
                expError = expCaught;
            }
            finally
            {
                lock (_objLock)
                {
                    _expError = expError;
                    _bCompleted = true;
                    Monitor.PulseAll(_objLock);
                }
            }
        }

        internal void ReportProgress(string strStatus, int iCurrent, int iTotal, bool bPosition)
        {
            lock (_objLock)
            {
                _strStatus = strStatus ?? string.Empty;
                if (bPosition)
                {
                    _iCurrent = iCurrent;
                    _iTotal = iTotal;
                }
            }
        }
        #endregion
    }
}
