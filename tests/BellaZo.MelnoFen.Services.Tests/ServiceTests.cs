using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The date periods (285), the connection's name in the title (287) and the report of an
    /// unhandled exception (134).
    /// </summary>
    [TestClass]
    public class ServiceTests
    {
        /// <summary>
        /// The date periods of the running program name the periods around today.
        /// </summary>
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

        /// <summary>
        /// After the start the main window's title names the connection chosen in the start
        /// dialog.
        /// </summary>
        [TestMethod]
        public void ChosenConnection_ShowsItsNameInTheMainWindowsTitle()
        {
            var name = ProgramWithDatabase.Database.Backend.Name;

            Assert.AreEqual(name, ProgramWithDatabase.Offered);
            StringAssert.Contains(Ui.Run(() => ProgramWithDatabase.Main.Text), " " + name + " ");
        }

        /// <summary>
        /// An unhandled exception is reported in a report file and ends the program with -1
        /// (CrashHost, a process of its own).
        /// </summary>
        [TestMethod]
        public void UnhandledException_IsReportedAndEndsTheProgram()
        {
            var temp = Path.Combine(Path.GetTempPath(), "bellazo-crash-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            var mono = Process.GetCurrentProcess().MainModule.FileName;
            var info = new ProcessStartInfo(mono, "\"" + typeof(CrashHost).Assembly.Location + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = ProgramFolder.Path,
            };
            // The report goes to the temporary folder of the process.
            info.EnvironmentVariables["TMPDIR"] = temp;

            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(60000));
                Assert.AreEqual(255, process.ExitCode, error);
            }

            var report = Directory.GetFiles(temp, "BellaZo-Fehlerbericht-*.txt").Single();
            StringAssert.Contains(File.ReadAllText(report), CrashHost.Message);
            Directory.Delete(temp, true);
        }
    }
}
