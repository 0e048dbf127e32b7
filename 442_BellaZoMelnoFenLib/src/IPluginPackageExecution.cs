using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Works through a long list in packages, with progress and cancellation.
    /// </summary>
    public interface IPluginPackageExecution : IPlugin
    {
        bool ExecuteInPackages(IEnumerable<IPackageExecutionObject> list, int packageSize,
            Action<IEnumerable<IPackageExecutionObject>> executePart, string message);

        bool ExecuteInPackages(IEnumerable<IPackageExecutionObject> list, int packageSize,
            Action<IEnumerable<IPackageExecutionObject>> executePart, IPluginTransactionRepeater repeater, string message);
    }
}
