using System.Threading;
using GalroRo.Interior.Threading.Executor;
using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Interior.Threading
{
    /// <summary>
    /// A queue of tasks worked through in order on one background thread of its own. The thread is
    /// STA, so a task may drive COM servers such as Excel.
    /// </summary>
    public class ThreadQueue<TTask, TExecutor>
        where TTask : TaskMonitored
        where TExecutor : ExecutorThread<TTask>, new()
    {
        #region Members
        private readonly object _objThreadLock = new object();
        private readonly TaskList<TTask> _tlTasks = new TaskList<TTask>();
        private ThreadPriority _tpPriority = ThreadPriority.Normal;
        private Thread _thWorker = null;
        private bool _bStopRequested = false;
        #endregion

        #region Properties
        /// <summary>
        /// The priority the thread gets when it next starts.
        /// </summary>
        protected ThreadPriority Thread_Priority
        {
            get { return _tpPriority; }
            set { _tpPriority = value; }
        }

        protected TaskList<TTask> Task_List { get { return _tlTasks; } }

        protected int TasksQueued { get { return _tlTasks.Count; } }
        #endregion

        #region Thread
        /// <summary>
        /// Starts the thread, or keeps it running when it is already running or stopping.
        /// </summary>
        public void Thread_Start()
        {
            lock (_objThreadLock)
            {
                _bStopRequested = false;
                if (_thWorker != null) return;

                _thWorker = new Thread(Thread_Run);
                _thWorker.IsBackground = true;
                _thWorker.Priority = _tpPriority;
                _thWorker.SetApartmentState(ApartmentState.STA);
                _thWorker.Name = GetType().Name;
                _thWorker.Start(new TExecutor());
            }
        }

        /// <summary>
        /// Asks the thread to end once its current task is done. It does not wait, so the thread
        /// itself may call it.
        /// </summary>
        public void Thread_Stop()
        {
            lock (_objThreadLock) _bStopRequested = true;
            _tlTasks.Wake();
        }

        /// <summary>
        /// Called on the thread whenever no task is queued; returns how many milliseconds to wait for
        /// a new task before it is called again.
        /// </summary>
        protected virtual int OnIdle()
        {
            return 100;
        }

        private void Thread_Run(object objExecutor)
        {
            TExecutor exeTasks = (TExecutor)objExecutor;

            while (!Thread_Ending())
            {
                TTask tskNext = _tlTasks.Pop();

                if (tskNext != null)
                    exeTasks.Execute(tskNext);
                else
                    _tlTasks.WaitForChange(OnIdle());
            }
        }

        /// <summary>
        /// True when a stop was asked for; the thread is then given up under the lock, so a
        /// Thread_Start from now on starts a new one.
        /// </summary>
        private bool Thread_Ending()
        {
            lock (_objThreadLock)
            {
                if (!_bStopRequested) return false;
                _thWorker = null;
                return true;
            }
        }
        #endregion
    }
}
