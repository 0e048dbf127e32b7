/*
 * Adds a help menu command: Init places it under a menu path, and Call opens the configured help
 * file through the shell.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowHelp.Properties;
using System;
using System.Diagnostics;

namespace BellaZo.MelnoFen.ShowHelp
{
    public sealed class PluginShowHelp : PluginFunction
    {
        public PluginShowHelp()
        {
            Caption = Resources.Caption;
            Image = Resources.Help;
        }

        [Requirement]
        public IPluginHelpFile PluginHelpFile { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        /// <summary>
        /// The context list is ignored. A blank or whitespace path does nothing, and any exception
        /// from reading the path or starting the process is only traced, never rethrown.
        /// </summary>
        public override void Call(System.Collections.ArrayList context)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PluginHelpFile.PathHelpFile))
                {
                    Process.Start(PluginHelpFile.PathHelpFile);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        public override void Init()
        {
            // Defines the parent entry before registering the child path beneath it.
            PluginMenu.Define("/y_help", Resources.MenuCaption);
            PluginMenu.Register("/y_help/online-help", this);
        }
    }
}
