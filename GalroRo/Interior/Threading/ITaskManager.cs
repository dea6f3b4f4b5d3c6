namespace GalroRo.Interior.Threading
{
    /// <summary>
    /// Whatever runs a task hands itself to the task as its manager; ExecutorThread is the one in
    /// this library.
    /// </summary>
    public interface ITaskManager
    {
    }
}
