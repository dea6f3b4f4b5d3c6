/*
 * Runs a DataOperation as a monitored task, handing its Process method a proxy from CreateProxy
 * when the task manager executes it.
 */
using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
  public class DataOperationTask : TaskMonitored
  {
    private DataOperation _doExecute;

    public DataOperationTask(DataOperation doExecute)
    {
      _doExecute = doExecute;
    }

    protected override void Execute(GalroRo.Interior.Threading.ITaskManager tmManager)
    {
      _doExecute.Process(CreateProxy());
    }
  }
}
