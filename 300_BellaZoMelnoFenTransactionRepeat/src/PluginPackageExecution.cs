/*
 * Runs a batch of items in packages under a progress dialog, using a cloned transaction repeater
 * for retries, progress and cancellation. The first overload prepares the repeater and hands over
 * to the second, which connects the repeater's progress and cancellation to the generic package
 * runner.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.TransactionRepeater
{
    public sealed class PluginPackageExecution : Plugin, IPluginPackageExecution
    {
        public int PackageSize { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public bool ExecuteInPackages(IEnumerable<IPackageExecutionObject> list
            , int packageSize, Action<IEnumerable<IPackageExecutionObject>> executePart, string message)
        {
            // Materialising the sequence once means the progress maximum and the executed items
            // come from the same enumeration.
            var items = list.ToList();
            // The unlimited timeout and the progress maximum are set on a clone, not on the
            // injected repeater.
            var repeater = PluginTransactionRepeater.Clone();
            repeater.UnlimitedTime = true;
            repeater.ProgressMax = items.Count;
            return repeater.StartWithProgressDialog(()
                  => ExecuteInPackages(items, packageSize, executePart, repeater, message));

        }

        public bool ExecuteInPackages(IEnumerable<IPackageExecutionObject> list
                   , int packageSize, Action<IEnumerable<IPackageExecutionObject>> executePart,
                    IPluginTransactionRepeater repeater, string message)
        {
            // Each progress callback adds its step to the repeater and formats message with the
            // count it receives as {0}. The runner polls CancellationPending to find out when to
            // stop.
            return PackageExecution<IPackageExecutionObject>.ExecuteInPackages(list
                , packageSize, executePart
                , (count, step)
                       => { repeater.ReportProgress(step, string.Format(message, count)); },
                () => repeater.CancellationPending
                );
        }
    }
}
