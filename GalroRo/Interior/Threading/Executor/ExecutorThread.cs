using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Interior.Threading.Executor
{
    /// <summary>
    /// Runs the tasks of a ThreadQueue on its thread, one at a time, and is the manager each task is
    /// handed. A ThreadQueue makes one each time its thread starts.
    /// </summary>
    public class ExecutorThread<TTask> : ITaskManager where TTask : TaskMonitored
    {
        public void Execute(TTask tskRun)
        {
            tskRun.Run(this);
        }
    }
}
