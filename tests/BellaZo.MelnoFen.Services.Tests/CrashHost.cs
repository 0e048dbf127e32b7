using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.CatchUnhandledException;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// Started as a process of its own by ServiceTests: the unhandled-exception service, joined
    /// with the program's error report as the kernel joins them, watches this process, whose
    /// thread then fails.
    /// </summary>
    public static class CrashHost
    {
        public const string Message = "Absichtlicher Fehler des Tests";

        public static int Main(string[] args)
        {
            ProgramFolder.Register();
            return Run();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run()
        {
            new JoinedPlugins(new PluginReportException(), new PluginCatchUnhandledException());

            var thread = new Thread(() => throw new InvalidOperationException(Message));
            thread.Start();

            // Without a mail program the report asks to send its file; the user confirms.
            var until = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < until)
            {
                var box = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.Text == "Fehlerbericht" && f.IsHandleCreated);
                box?.Invoke(new MethodInvoker(box.Close));
                Thread.Sleep(200);
            }
            return 0;
        }
    }
}
