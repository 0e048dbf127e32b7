using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using BellaZo.MelnoFen.CatchUnhandledException;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Moq;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// Started as a process of its own by ServiceTests: the unhandled-exception service watches
    /// this process, whose thread then fails; the report goes to the file named by the argument.
    /// </summary>
    public static class CrashHost
    {
        public const string Message = "Absichtlicher Fehler des Tests";

        public static int Main(string[] args)
        {
            ProgramFolder.Register();
            return Run(args[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run(string reportFile)
        {
            var report = new Mock<IPluginReportException>();
            report.Setup(r => r.Report(It.IsAny<Exception>())).Callback<Exception>(ex => File.WriteAllText(reportFile, ex.ToString()));
            new PluginCatchUnhandledException { PluginReportException = report.Object }.Init();

            var thread = new Thread(() => throw new InvalidOperationException(Message));
            thread.Start();
            thread.Join();
            Thread.Sleep(5000);
            return 0;
        }
    }
}
