/*
 * Declares a History context function over history objects; Execute and CanExecute both delegate
 * to the required plugin management service, which must be set before either runs.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.ShowHistory
{
    [ContextFunction(
        typeof(IHistoryObject),
        Resources = typeof(BellaZo.MelnoFen.ShowHistory.Properties.Resources),
        Caption = "Caption",
        Execute = "Execute",
        CanExecute = "CanExecute",
        Category = ContextFunctionCategory.History,
        Rank = "melnofen-show_history")]
    public sealed class PluginContextFunctionShowHistoryManagement : global::MelnoFen.Kernel.Classes.Plugin
    {
        public PluginContextFunctionShowHistoryManagement() : base() { }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public global::MelnoFen.History.Interfaces.IPluginManagement PluginManagement { get; set; }

        public void Execute(IEnumerable<IHistoryObject> objs)
        {
            // The sequence is copied into an array, so it is enumerated once.
            this.PluginManagement.ShowForTargets(objs.ToArray());
        }

        public bool CanExecute(IHistoryObject obj)
        {
            // Null is rejected before the service is consulted.
            return obj != null && this.PluginManagement.Handle(obj);
        }
    }
}
