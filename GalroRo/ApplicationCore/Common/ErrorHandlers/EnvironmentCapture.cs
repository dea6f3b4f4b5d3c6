using System;
using System.Globalization;
using System.Text;

using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Common.ErrorHandlers
{
    /// <summary>
    /// Adds the program's environment (product, versions, system, memory, command line) to an
    /// error report and writes the report to the log. It runs after the handlers added later have
    /// done their part before calling next (a screen capture is then already attached).
    /// </summary>
    public class EnvironmentCapture : IErrorHandler
    {
        #region IErrorHandler

        public void Handle(ErrorReport erReport, Action actNext)
        {
            ExecutionContextCommon eccCurrent = ExecutionContextCommon.Current;
            StringBuilder sbDetails = erReport.Details;
            StringBuilder sbLog = new StringBuilder();

            if (eccCurrent != null)
            {
                sbDetails.AppendLine("Product: " + eccCurrent.ProductName + " " + eccCurrent.GetType().Assembly.GetName().Version);
            }
            sbDetails.AppendLine("Time: " + erReport.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            sbDetails.AppendLine("Operating system: " + Environment.OSVersion + (Environment.Is64BitProcess ? " (64-bit process)" : " (32-bit process)"));
            sbDetails.AppendLine("Runtime: " + Runtime_Describe());
            sbDetails.AppendLine("Culture: " + CultureInfo.CurrentCulture.Name + " / " + CultureInfo.CurrentUICulture.Name);
            sbDetails.AppendLine("Memory: working set " + (System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024) + " KB, managed " + (GC.GetTotalMemory(false) / 1024) + " KB");
            sbDetails.AppendLine("Command line: " + Environment.CommandLine);
            sbDetails.AppendLine("Thread: " + System.Threading.Thread.CurrentThread.ManagedThreadId + (erReport.IsTerminating ? " (terminating)" : string.Empty));

            if (erReport.Error != null)
            {
                sbLog.AppendLine(erReport.Error.ToString());
            }
            sbLog.Append(sbDetails.ToString());
            foreach (string strFile in erReport.Attachments)
            {
                sbLog.AppendLine("Attached: " + strFile);
            }
            Logging.WriteError(erReport.Context, sbLog.ToString());

            actNext();
        }

        #endregion

        #region Methods

        private static string Runtime_Describe()
        {
            // Mono names itself through its private DisplayName; the CLR version is given either way.
            Type tMono = Type.GetType("Mono.Runtime");
            string strRuntime = "CLR " + Environment.Version;

            if (tMono != null)
            {
                System.Reflection.MethodInfo miName = tMono.GetMethod("GetDisplayName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

                if (miName != null)
                {
                    strRuntime += ", Mono " + miName.Invoke(null, null);
                }
            }
            return strRuntime;
        }

        #endregion
    }
}
