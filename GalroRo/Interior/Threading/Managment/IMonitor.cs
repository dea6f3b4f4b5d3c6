namespace GalroRo.Interior.Threading.Managment
{
    /// <summary>
    /// Progress and cancellation as seen by running work. Called from the worker thread, often once
    /// per row, so implementations must be cheap and thread-safe.
    /// </summary>
    public interface IMonitor
    {
        /// <summary>
        /// Reports a new status text; the position reported last is kept.
        /// </summary>
        void UpdateProgress(string status);

        /// <summary>
        /// Reports a status text with a position of current out of total.
        /// </summary>
        void UpdateProgress(string status, int current, int total);

        /// <summary>
        /// False once the work has been cancelled; the work should then stop at the next check.
        /// </summary>
        bool IsExecuting();
    }
}
