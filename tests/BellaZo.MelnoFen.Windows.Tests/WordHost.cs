using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.Office.Interop.Word;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// Starts the program in a process of its own (Shared/Program) and runs the Word export of its
    /// kernel there, started as the program is (LD_LIBRARY_PATH naming bin/, where Mono finds the
    /// ole32 stand-in): the test host has tried ole32 before any test runs, and Mono keeps that
    /// failure for the process.
    /// Arguments: the template, then name=value for each bookmark's value. Writes the caption of a
    /// dialog shown, then what Word showed.
    /// </summary>
    public static class WordHost
    {
        public static int Main(string[] args)
        {
            ProgramFolder.Register();
            try
            {
                return Export(args);
            }
            finally
            {
                Stop();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int Export(string[] args)
        {
            ProgramWithDatabase.Start();
            var template = new FileInfo(args[0]);
            var dictionary = new StringDictionary();
            foreach (var pair in args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)))
            {
                dictionary.Add(pair[0], pair[1]);
            }

            // The export that the kernel hands the parts requiring one (438's invoice).
            var export = MicroKernel.Singleton.GetPlugin<IPluginOfficeExport>();
            var done = false;
            Ui.Post(() =>
            {
                export.Export(dictionary, template);
                done = true;
            });
            Ui.WaitUntil(() => done || Dialog() != null, "Export in Word");
            if (Dialog() is Form dialog)
            {
                Console.WriteLine("Dialog: " + dialog.Text);
                Ui.Run(() => dialog.DialogResult = DialogResult.OK, dialog);
            }

            foreach (var shown in WordStandIn.Shown)
            {
                Console.WriteLine("Word: " + shown);
            }

            return 0;
        }

        /// <summary>
        /// The message that the export shows instead of the document, if any.
        /// </summary>
        private static Form Dialog() => Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Stop() => ProgramWithDatabase.Stop();
    }
}
