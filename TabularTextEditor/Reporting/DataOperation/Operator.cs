/*
 * Queues DataOperationTask items for an executor thread at above-normal priority: QueueTask pushes
 * a task and calls Thread_Start, and the idle hook calls Thread_Stop once TasksQueued reaches
 * zero.
 */
using System.Xml.Serialization;
using System.Threading;
using System.Windows;
using System.Resources;

using GalroRo.Interior.Threading;
using GalroRo.Interior.Threading.Executor;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation {
    /// <summary>
    /// Thread for running data operations
    /// </summary>
    public class Operator : ThreadQueue<DataOperationTask, ExecutorThread<DataOperationTask>> {
        /// <summary>
        /// Create a new DataOperation Thred
        /// </summary>
        public Operator() {
            Thread_Priority = ThreadPriority.AboveNormal;
        }

        public void QueueTask(DataOperationTask mtAdd) {
            // The task is pushed before Thread_Start so it is already in Task_List when the thread
            // starts.
            Task_List.Push(mtAdd);
            Thread_Start();
        }

        protected override int OnIdle() {
            // The base idle result is returned whether or not the stop was requested.
            if (TasksQueued == 0) Thread_Stop();
            return base.OnIdle();
        }
    }
}
