/*
 * Runs RowOperation work through an Operator queue and checks the outcome on each
 * DataOperationTask. RowOperation records the thread and apartment it ran on, signals Started, and
 * then reports progress once per row; the tests wait on the task and assert on its Succeeded,
 * Error, IsCancelled, Status and counters. Each test builds its own Operator, so no queue is
 * shared between tests.
 */
using System;
using System.Threading;
using GalroRo.Interior.Threading.Managment;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using Xunit;

namespace Tests.Threading
{
    /// <summary>
    /// Background data operations run through the editor's Operator (ThreadQueue) and
    /// DataOperationTask (TaskMonitored), as Form_Main.ExecuteBackgroundTask runs them.
    /// </summary>
    public class OperatorTests
    {
        /// <summary>
        /// Counts rows until done, failing or cancelled, as the export loops do.
        /// </summary>
        private class RowOperation : DataOperation
        {
            /// <summary>
            /// Sets the progress total, and the row count when WaitForCancel is off.
            /// </summary>
            public int Rows = 3;
            /// <summary>
            /// When set, the second row (i == 1) throws after one row has been counted.
            /// </summary>
            public bool Fail;
            /// <summary>
            /// Keeps the loop going past Rows, so only the monitor's IsExecuting returning false
            /// ends it.
            /// </summary>
            public bool WaitForCancel;
            public int RowsDone;
            /// <summary>
            /// Stays null if Process never runs, which the cancel test uses to prove that a queued
            /// task was skipped.
            /// </summary>
            public Thread ProcessThread;
            public ApartmentState Apartment;
            /// <summary>
            /// Set once Process has begun, so a test can cancel only after the work is actually
            /// running.
            /// </summary>
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim(false);

            public override void Initialise() { }
            public override void Finalise(bool bSucessful) { }

            public override void Process(IMonitor monProgress)
            {
                ProcessThread = Thread.CurrentThread;
                Apartment = ProcessThread.GetApartmentState();
                Started.Set();
                // With WaitForCancel set the condition is always true, so the loop ends only at
                // the IsExecuting check.
                for (int i = 0; i < Rows || WaitForCancel; i++)
                {
                    // Progress is reported before the checks; with Rows = 3 the last call is
                    // ("Writing row 3", 2, 3), which the first test expects as Status, Current and
                    // Total.
                    monProgress.UpdateProgress("Writing row " + (i + 1), i, Rows);
                    if (!monProgress.IsExecuting()) return;
                    if (Fail && i == 1) throw new InvalidOperationException("row 2 is bad");
                    // The short sleep keeps the endless loop from spinning while it waits for
                    // Cancel.
                    if (WaitForCancel) Thread.Sleep(5);
                    RowsDone++;
                }
            }
        }

        /// <summary>
        /// Wraps the operation in a task and queues it, returning the task so the test can wait on
        /// it and inspect it.
        /// </summary>
        private static DataOperationTask Queue(Operator opRunner, RowOperation roWork)
        {
            DataOperationTask dotTask = new DataOperationTask(roWork);
            opRunner.QueueTask(dotTask);
            return dotTask;
        }

        [Fact]
        public void Task_RunsOnStaWorkerAndReportsProgress()
        {
            RowOperation roWork = new RowOperation();
            DataOperationTask dotTask = Queue(new Operator(), roWork);

            // The 5000 limit keeps a stuck worker from hanging the test run.
            Assert.True(dotTask.WaitForCompletion(5000));
            Assert.True(dotTask.Succeeded);
            Assert.Null(dotTask.Error);
            Assert.Equal(3, roWork.RowsDone);
            Assert.Equal("Writing row 3", dotTask.Status);
            Assert.Equal(2, dotTask.Current);
            Assert.Equal(3, dotTask.Total);
            // Process must run on a worker thread rather than the test thread, and that worker
            // must be STA.
            Assert.NotSame(Thread.CurrentThread, roWork.ProcessThread);
            Assert.Equal(ApartmentState.STA, roWork.Apartment);
        }

        [Fact]
        public void FailingTask_KeepsItsErrorAndTheQueueRunsOn()
        {
            Operator opRunner = new Operator();
            DataOperationTask dotBad = Queue(opRunner, new RowOperation { Fail = true });
            // Both tasks go to one Operator, so dotNext runs only if the queue survives the first
            // task's exception.
            DataOperationTask dotNext = Queue(opRunner, new RowOperation());

            Assert.True(dotBad.WaitForCompletion(5000));
            Assert.False(dotBad.Succeeded);
            Assert.IsType<InvalidOperationException>(dotBad.Error);
            Assert.True(dotNext.WaitForCompletion(5000));
            Assert.True(dotNext.Succeeded);
        }

        [Fact]
        public void Cancel_StopsTheRunningTaskAndSkipsAQueuedOne()
        {
            Operator opRunner = new Operator();
            RowOperation roLong = new RowOperation { WaitForCancel = true };
            RowOperation roQueued = new RowOperation();
            DataOperationTask dotLong = Queue(opRunner, roLong);
            DataOperationTask dotQueued = Queue(opRunner, roQueued);

            // Cancels only once the long task is inside Process; the queued task is cancelled
            // first, while it still waits behind it.
            Assert.True(roLong.Started.Wait(5000));
            dotQueued.Cancel();
            dotLong.Cancel();

            Assert.True(dotLong.WaitForCompletion(5000));
            Assert.True(dotLong.IsCancelled);
            Assert.False(dotLong.Succeeded);
            // A cancelled task reports no Error and is not Succeeded.
            Assert.Null(dotLong.Error);
            Assert.True(dotQueued.WaitForCompletion(5000));
            Assert.False(dotQueued.Succeeded);
            Assert.Null(roQueued.ProcessThread);
        }

        [Fact]
        public void Operator_StoppedWhenIdle_StartsAgainForNewWork()
        {
            Operator opRunner = new Operator();
            RowOperation roFirst = new RowOperation();
            Assert.True(Queue(opRunner, roFirst).WaitForCompletion(5000));

            // Long enough for the idle worker to stop itself.
            Thread.Sleep(500);
            RowOperation roLater = new RowOperation();
            DataOperationTask dotLater = Queue(opRunner, roLater);

            Assert.True(dotLater.WaitForCompletion(5000));
            Assert.True(dotLater.Succeeded);
            // Different threads show that the worker was started again rather than reused.
            Assert.NotSame(roFirst.ProcessThread, roLater.ProcessThread);
        }
    }
}
