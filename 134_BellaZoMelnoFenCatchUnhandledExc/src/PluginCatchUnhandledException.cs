/*
 * Reports any exception left unhandled in the current application domain through the required
 * reporting plugin and then ends the process, with the handler attached in Init and detached in
 * Stop.
 */
using System;
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.CatchUnhandledException
{
    public sealed class PluginCatchUnhandledException : global::MelnoFen.Kernel.Classes.Plugin
    {
        private static bool _createdPlugin = false;

        public PluginCatchUnhandledException()
        {
            // The static flag is never reset, so only one instance can be constructed per process,
            // even after Stop.
            if (_createdPlugin)
                throw new InvalidOperationException("Das Plugin wurde bereits instanziiert.");
            _createdPlugin = true;
        }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginReportException PluginReportException { get; set; }

        public override void Init()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        public override void Stop()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (Exception)e.ExceptionObject;
            PluginReportException.Report(ex);

            // Exits with code -1 once the report call returns.
            Environment.Exit(-1);
        }
    }
}
