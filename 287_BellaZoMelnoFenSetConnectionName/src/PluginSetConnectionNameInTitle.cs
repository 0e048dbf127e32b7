/*
 * Shows the active database connection's name in the main form's info area whenever the active
 * connection changes. Init must run after PluginDbConnection is set, since it subscribes to that
 * connection's change event.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.SetConnectionNameInTitle
{
    /// <summary>
    /// This is the entry point of your plug-in.
    /// </summary>
    /// <seealso cref="Plugin">The basic Plugin class.</seealso>
    public sealed class PluginSetConnectionNameInTitle : Plugin
    {
        [RequirementAttribute]
        public IPluginDbConnection PluginDbConnection { get; set; }
        [RequirementAttribute]
        public IPluginDirectData PluginDirectData { get; set; }
        [RequirementAttribute]
        public IPluginMenu PluginMenu { get; set; }
        
        public override void Init()
        {
            // Only changes after this subscription update the display; a connection already active
            // at Init is not shown until the next change.
            PluginDbConnection.ActiveChanged += PluginDbConnection_ActiveChanged;
        }

        private void PluginDbConnection_ActiveChanged(
            object sender, EventArgs e)
        {
            // A null active connection leaves the previously shown name in place.
            if (PluginDbConnection.Active != null)
            {
                PluginMenu.SetMainFormInfo(
                    new KeyValuePair<string, string>(
                        "info_db_connection",
                        PluginDbConnection.Active.Name));
            }
        }
    }
}
