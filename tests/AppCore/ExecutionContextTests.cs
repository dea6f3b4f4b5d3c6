/*
 * Tests the application context through TestContext, a subclass that records each version offered
 * and runs start-up without a synchronisation context, so an update check ends before the asserts.
 * RecordingHandler logs its entry before calling the next handler and its exit after that call
 * returns, which exposes the order of the chain. Each test gets its own TestSession. Folders,
 * version documents and the instance channel all sit under that session's Root, and the session is
 * disposed after the test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.ApplicationCore.Forms;
using GalroRo.Interior.Logging;
using Tests.Shared;
using Xunit;

namespace Tests.AppCore
{
    /// <summary>
    /// The application context: its folders and settings files, the update check and its
    /// postponement, the error handler chain and the hand-over of a later launch. The data folders
    /// are redirected to a temporary folder through the XDG variables that Mono reads.
    /// </summary>
    public class ExecutionContextTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance for every test, so each test has its own session root.
        /// </summary>
        private readonly TestSession _tsSession = new TestSession(false);

        private class TestContext : ExecutionContextCommon
        {
            /// <summary>
            /// Every offered version is appended here, in the order offered.
            /// </summary>
            public List<string> Versions = new List<string>();

            public override void NewVersionAvailable(string strVersion)
            {
                Versions.Add(strVersion);
            }

            /// <summary>
            /// Runs the start-up hook without a user-interface thread to post to (xunit's own
            /// context would run the report later), so the check reports on its thread.
            /// </summary>
            public void Initialise()
            {
                // The current context is saved and then restored in finally, so the test thread
                // keeps xunit's context even when start-up throws.
                System.Threading.SynchronizationContext scTest = System.Threading.SynchronizationContext.Current;

                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    ApplicationInitialise();
                    // Null means no check thread was started. Otherwise the join makes Versions
                    // complete before Initialise returns.
                    if (_thVersionCheck != null)
                    {
                        _thVersionCheck.Join();
                    }
                }
                finally
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(scTest);
                }
            }
        }

        private class RecordingHandler : IErrorHandler
        {
            private readonly string _strName;
            private readonly List<string> _lstLog;
            private readonly bool _bThrow;

            public RecordingHandler(string strName, List<string> lstLog, bool bThrow = false)
            {
                _strName = strName;
                _lstLog = lstLog;
                _bThrow = bThrow;
            }

            /// <summary>
            /// A throwing handler logs only its entry and never calls next. A normal one logs entry
            /// and exit around the rest of the chain.
            /// </summary>
            public void Handle(ErrorReport erReport, Action actNext)
            {
                _lstLog.Add(_strName + ">");
                if (_bThrow)
                {
                    throw new InvalidOperationException("handler fault");
                }
                actNext();
                _lstLog.Add("<" + _strName);
            }
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        /// <summary>
        /// A comment line is written ahead of the version text. VersionURL points to this local
        /// file, so the check reads it instead of any online address.
        /// </summary>
        private TestContext Context_WithVersionDocument(string strDocument)
        {
            TestContext tcContext = new TestContext();
            string strFile = Path.Combine(_tsSession.Root, "latest.txt");

            File.WriteAllText(strFile, "# version stand-in\n" + strDocument);
            tcContext.AppSettings.AddPath("Online")["VersionURL"] = strFile;
            return tcContext;
        }

        [Fact]
        public void SettingsLiveInTheProductFoldersAndOnlyChangedStoresAreSaved()
        {
            // The asserts below pin the app folder under config and the user folder under data,
            // both in the session root.
            TestContext tcFirst = new TestContext();

            Assert.Equal(Path.Combine(_tsSession.Root, "config", "GalroRo", "Tabular Text Editor"), tcFirst.AppDataPath);
            Assert.Equal(Path.Combine(_tsSession.Root, "data", "GalroRo", "Tabular Text Editor"), tcFirst.UserDataPath);

            // A read through AddPath (as the editor's associations list does) is no change.
            tcFirst.AppSettings.AddPath("Associations");
            // Only the user store changes. After SaveSettings the app folder holds no file, and a
            // fresh context reads a.csv back from disk.
            tcFirst.UserSettings.AddPath("MainWindow")["MRUList"] = "a.csv";
            tcFirst.SaveSettings();

            Assert.Empty(Directory.GetFiles(tcFirst.AppDataPath));
            Assert.True(File.Exists(Path.Combine(tcFirst.UserDataPath, "Tests.user.settings")));
            Assert.Equal("a.csv", new TestContext().UserSettings.GotoPath("MainWindow").GetValue<string>("MRUList", null));
        }

        [Fact]
        public void NewerVersionIsOfferedAndTheSameVersionIsNot()
        {
            // The test assembly is version 1.0.0.0.
            TestContext tcNewer = Context_WithVersionDocument("1.0.0.1\n");
            tcNewer.Initialise();
            Assert.Equal(new[] { "1.0.0.1" }, tcNewer.Versions);

            TestContext tcSame = Context_WithVersionDocument("1.0\n");
            tcSame.Initialise();
            Assert.Empty(tcSame.Versions);
        }

        [Fact]
        public void PostponedCheckWaitsUntilItsDate()
        {
            TestContext tcContext = Context_WithVersionDocument("2.0");

            // Postponing by 7 days stores NextCheck as today plus 7, in invariant yyyy-MM-dd, and
            // that start-up offers nothing. Scheduling 0 makes the date today, and the next
            // start-up offers 2.0.
            tcContext.NewVersionScheduleCheck(7);
            tcContext.Initialise();

            Assert.Empty(tcContext.Versions);
            Assert.Equal(DateTime.Today.AddDays(7).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                tcContext.UserSettings.GotoPath("VersionCheck").GetValue<string>("NextCheck", null));

            tcContext.NewVersionScheduleCheck(0);
            tcContext.Initialise();
            Assert.Equal(new[] { "2.0" }, tcContext.Versions);
        }

        [Fact]
        public void UnreadableVersionDocumentIsOnlyLogged()
        {
            TestContext tcContext = new TestContext();

            // A missing version file offers nothing and only leaves a log entry.
            tcContext.AppSettings.AddPath("Online")["VersionURL"] = Path.Combine(_tsSession.Root, "missing.txt");
            tcContext.Initialise();

            Assert.Empty(tcContext.Versions);
            Assert.Contains("Checking for a new version", File.ReadAllText(Logging.LogFile));
        }

        [Fact]
        public void OnlineLocationComesFromTheSettings()
        {
            TestContext tcContext = new TestContext();

            // With no ProductURL the location is invalid, and the company anchor is just the
            // escaped text: & becomes &amp;. Setting ProductURL makes it valid and gives a link,
            // while no contribute URL is set.
            Assert.False(tcContext.GetOnlineLocation().IsValid());
            Assert.Equal("Example &amp; Co", tcContext.GetOnlineLocation().MakeCompanyAnchor("Example & Co"));

            tcContext.AppSettings.AddPath("Online")["ProductURL"] = "http://localhost/product";
            Assert.True(tcContext.GetOnlineLocation().IsValid());
            Assert.Equal("<a href=\"http://localhost/product\">Editor</a>", tcContext.GetOnlineLocation().MakeProductAnchor("Editor"));
            Assert.False(tcContext.GetOnlineLocation().HaveContributeURL());
        }

        [Fact]
        public void HandlersRunLastAddedFirstAndAFaultyOneDoesNotStopTheOthers()
        {
            TestContext tcContext = new TestContext();
            List<string> lstLog = new List<string>();

            // Dialog, added last, runs first. Screen throws before calling next, yet Environment
            // still runs. Screen's exit is never logged but Dialog's is, and the fault is written
            // to the log.
            tcContext.ErrorHandlers.Add(new RecordingHandler("Environment", lstLog));
            tcContext.ErrorHandlers.Add(new RecordingHandler("Screen", lstLog, true));
            tcContext.ErrorHandlers.Add(new RecordingHandler("Dialog", lstLog));
            tcContext.Error_Handle("Running a command", new ApplicationException("x"), false);

            Assert.Equal(new[] { "Dialog>", "Screen>", "Environment>", "<Environment", "<Dialog" }, lstLog);
            Assert.Contains("Handling an error in RecordingHandler", File.ReadAllText(Logging.LogFile));
        }

        [Fact]
        public void ErrorWithoutHandlersIsLogged()
        {
            TestContext tcContext = new TestContext();

            // With no handlers added, the error text is still written to the log.
            tcContext.Error_Handle("Starting", new ApplicationException("no handlers yet"), false);

            Assert.Contains("no handlers yet", File.ReadAllText(Logging.LogFile));
        }

        [Fact]
        public void LaterLaunchHandsItsAbsolutePathsToTheRunningInstance()
        {
            string strFolder = Path.Combine(_tsSession.Root, "instance");
            string[] astrReceived = null;

            using (System.Threading.ManualResetEvent mreReceived = new System.Threading.ManualResetEvent(false))
            using (InstanceChannel icFirst = InstanceChannel.Claim(strFolder, "Tests"))
            {
                // The callback stores the arguments and signals. The wait below is bounded at 5
                // seconds.
                icFirst.Listen(delegate (string[] astrArgs) { astrReceived = astrArgs; mreReceived.Set(); });

                // Of the two arguments, the empty one yields no entry. report.csv is given as an
                // absolute path resolved against the current directory.
                string[] astrEntries = new List<string>(new CommandLine(new[] { "report.csv", "" }).Entries).ToArray();

                // True here means a running instance received the forwarded entries.
                Assert.True(InstanceChannel.Forward(strFolder, "Tests", astrEntries));
                Assert.True(mreReceived.WaitOne(5000));
            }
            Assert.Equal(new[] { Path.GetFullPath("report.csv") }, astrReceived);
        }
    }
}
