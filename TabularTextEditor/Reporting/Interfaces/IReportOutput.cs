/*
 * Produces a report, given an IMonitor for the running job.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using Interior.Threading.Managment;

  public interface IReportOutput {
    void OutputReport (IMonitor jobExecute);
  }
}
