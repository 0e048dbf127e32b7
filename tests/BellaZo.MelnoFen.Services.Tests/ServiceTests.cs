using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SetConnectionNameInTitle;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using static BellaZo.MelnoFen.Services.Tests.ProgramRun;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The date periods (285), the connection's name in the title (287) and the report of an
    /// unhandled exception (134).
    /// </summary>
    [TestClass]
    public class ServiceTests
    {
        [TestMethod]
        public void DatePeriods_NameThePeriodsAroundToday()
        {
            var periods = MicroKernel.Singleton.GetPlugin<IPluginDatePeriods>().GetDatePeriods().ToList();

            var today = DateTime.Today;
            Assert.AreEqual(new DatePeriod(new DateTime(today.Year, 1, 1), new DateTime(today.Year, 12, 31)), periods[0]);
            Assert.AreEqual("Ten rok", periods[0].Name);
            var previousYear = periods.Single(p => p.Name == "Poprzedni rok");
            Assert.AreEqual(new DateTime(today.Year - 1, 1, 1), previousYear.Begin);
            Assert.AreEqual(today.AddDays(-1), periods.Single(p => p.Name == "Poprzedni dzień").Begin);
        }

        [TestMethod]
        public void ActiveConnection_ShowsItsNameInTheMainWindowsTitle()
        {
            var connection = new Mock<IPluginDbConnection>();
            connection.Setup(c => c.Active).Returns(new DatabaseConnectionInfo("Mandant Süd", "bellazo", "localhost", 3306, "user", "secret"));
            var plugin = new PluginSetConnectionNameInTitle
            {
                PluginDbConnection = connection.Object,
                PluginMenu = MicroKernel.Singleton.GetPlugin<IPluginMenu>(),
            };
            plugin.Init();

            Ui(() => connection.Raise(c => c.ActiveChanged += null, EventArgs.Empty));

            StringAssert.EndsWith(Ui(() => Main.Text), " Mandant Süd");
        }

        [TestMethod]
        public void UnhandledException_IsReportedAndEndsTheProgram()
        {
            var report = Path.GetTempFileName();
            var mono = Process.GetCurrentProcess().MainModule.FileName;
            var info = new ProcessStartInfo(mono, "\"" + typeof(CrashHost).Assembly.Location + "\" \"" + report + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = BellaZo.Tests.Shared.ProgramFolder.Path,
            };

            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(30000));
                Assert.AreNotEqual(0, process.ExitCode, error);
            }

            StringAssert.Contains(File.ReadAllText(report), CrashHost.Message);
            File.Delete(report);
        }
    }
}
