using System;
using System.Collections.Specialized;
using System.IO;
using BellaZo.MelnoFen.ExportToMicrosoftWordTemplate;
using BellaZo.Tests.Shared;
using Microsoft.Office.Interop.Word;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// Runs the Word export in a process of its own, started as the program is (LD_LIBRARY_PATH
    /// naming bin/, where Mono finds the ole32 stand-in): the test host has tried ole32 before
    /// any test runs, and Mono keeps that failure for the process.
    /// Arguments: the template, then name=value for each bookmark's value. Writes the captions of
    /// the dialogs shown, then what Word showed.
    /// </summary>
    public static class WordHost
    {
        public static int Main(string[] args)
        {
            ProgramFolder.Register();
            return Export(args);
        }

        private static int Export(string[] args)
        {
            var dictionary = new StringDictionary();
            for (var i = 1; i < args.Length; i++)
            {
                var pair = args[i].Split(new[] { '=' }, 2);
                dictionary.Add(pair[0], pair[1]);
            }

            var plugin = new PluginExportToMicrosoftWordTemplate();
            foreach (var caption in Dialogs.Run(() => plugin.Export(dictionary, new FileInfo(args[0])), Dialogs.No))
            {
                Console.WriteLine("Dialog: " + caption);
            }

            foreach (var shown in WordStandIn.Shown)
            {
                Console.WriteLine("Word: " + shown);
            }

            return 0;
        }
    }
}
