using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Interior.Threading.Progress
{
    /// <summary>
    /// The monitor a task hands to its work: progress is stored on the task for its watcher to
    /// read, and cancellation is read from the task.
    /// </summary>
    internal sealed class MonitorProxy : IMonitor
    {
        private readonly TaskMonitored _tmTask;

        internal MonitorProxy(TaskMonitored tmTask)
        {
            _tmTask = tmTask;
        }

        public void UpdateProgress(string status)
        {
            _tmTask.ReportProgress(status, 0, 0, false);
        }

        public void UpdateProgress(string status, int current, int total)
        {
            _tmTask.ReportProgress(status, current, total, true);
        }

        public bool IsExecuting()
        {
            return !_tmTask.IsCancelled;
        }
    }
}
