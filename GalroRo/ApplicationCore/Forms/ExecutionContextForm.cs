using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Forms
{
    /// <summary>
    /// The context of a Windows Forms program: its main windows and its life from start to close
    /// (<see cref="Embedded_Main"/>).
    /// </summary>
    public abstract class ExecutionContextForm : ExecutionContextCommon
    {
        #region Fields

        private FormList _flForms = new FormList();
        private ApplicationContext _acLoop = new ApplicationContext();

        #endregion

        #region Constructors

        protected ExecutionContextForm()
        {
            _flForms.Emptied += delegate { _acLoop.ExitThread(); };
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context of the running program.
        /// </summary>
        public static new ExecutionContextForm Current
        {
            get { return (ExecutionContextForm)ExecutionContextCommon.Current; }
        }

        /// <summary>
        /// The program's open main windows; the program runs while one is open.
        /// </summary>
        public FormList Forms
        {
            get { return _flForms; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the program whose entry point calls this: with
        /// <see cref="InstanceMode.UseActiveWindow"/> a later launch hands its arguments to the
        /// running instance and returns. Otherwise it creates the program's context (the class that
        /// declares the entry point), runs ApplicationInitialise, the message loop while a window is
        /// open, and ApplicationClosing.
        /// </summary>
        public static void Embedded_Main(InstanceMode imMode, string[] astrArgs)
        {
            Type tContext = Context_Find(Assembly.GetEntryAssembly());
            CommandLine clArgs = new CommandLine(astrArgs);
            InstanceChannel icChannel = null;

            if (imMode == InstanceMode.UseActiveWindow)
            {
                string strFolder = DataFolder(tContext.Assembly, Environment.SpecialFolder.LocalApplicationData);
                string strName = tContext.Assembly.GetName().Name;

                icChannel = InstanceChannel.Claim(strFolder, strName);
                if (icChannel == null && InstanceChannel.Forward(strFolder, strName, clArgs.Entries.ToArray()))
                {
                    return;
                }
            }

            Application.EnableVisualStyles();
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += Domain_UnhandledException;
            try
            {
                if (icChannel != null)
                {
                    // Launches that arrive during start-up wait in the queue for the message loop.
                    SynchronizationContext scUI = SynchronizationContext.Current;

                    icChannel.Listen(delegate (string[] astrReceived)
                    {
                        scUI.Post(delegate { Current.Instance_Received(astrReceived); }, null);
                    });
                }

                ExecutionContextForm ecfContext = (ExecutionContextForm)Activator.CreateInstance(tContext);

                ecfContext.CommandLine = clArgs;
                ecfContext.ApplicationInitialise();
                if (ecfContext._flForms.Count > 0)
                {
                    Application.Run(ecfContext._acLoop);
                }
                ecfContext.ApplicationClosing();
            }
            catch (Exception exError)
            {
                Error_Report("Running the program", exError, true);
            }
            finally
            {
                Application.ThreadException -= Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException -= Domain_UnhandledException;
                if (icChannel != null)
                {
                    icChannel.Dispose();
                }
            }
        }

        /// <summary>
        /// With no handlers registered yet, an error is logged and shown in a message box.
        /// </summary>
        internal override void Error_Default(ErrorReport erReport)
        {
            base.Error_Default(erReport);
            MessageBox.Show(erReport.Context + ":\n" + (erReport.Error != null ? erReport.Error.Message : string.Empty), ProductName + " - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// A later launch: brings the active window forward, then passes on the arguments.
        /// </summary>
        private void Instance_Received(string[] astrArgs)
        {
            Form frmActive = _flForms.LastActive;

            if (frmActive != null)
            {
                if (frmActive.WindowState == FormWindowState.Minimized)
                {
                    frmActive.WindowState = FormWindowState.Normal;
                }
                frmActive.Activate();
            }
            ApplicationStartInstance(astrArgs);
        }

        private static Type Context_Find(Assembly asmEntry)
        {
            Type tEntry = asmEntry != null && asmEntry.EntryPoint != null ? asmEntry.EntryPoint.DeclaringType : null;

            if (tEntry == null || tEntry.IsAbstract || !typeof(ExecutionContextForm).IsAssignableFrom(tEntry))
            {
                throw new InvalidOperationException("Embedded_Main must be called from the Main of a concrete ExecutionContextForm class.");
            }
            return tEntry;
        }

        private static void Error_Report(string strContext, Exception exError, bool bTerminating)
        {
            if (ExecutionContextCommon.Current != null)
            {
                ExecutionContextCommon.Current.Error_Handle(strContext, exError, bTerminating);
            }
            else
            {
                Logging.WriteError(strContext, exError);
                MessageBox.Show(strContext + ":\n" + exError.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Error_Report("Unhandled error in the user interface", e.Exception, false);
        }

        private static void Domain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exError = e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject));

            Error_Report("Unhandled error", exError, e.IsTerminating);
        }

        #endregion
    }
}
