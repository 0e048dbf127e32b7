/*
 * Hooks ControlStandard_Created to the static ControlStandardCreated event between Init and Stop,
 * and looks up kernel plugins implementing IPluginDragDropToAccountingCircleSolver.
 */
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ControlStandardInitializationHelper
{
    public partial class PluginControlStandardInitializationHelper : Plugin
    {
        public override void Init()
        {
            BellaZo.MelnoFen.Lib.ControlStandard.ControlStandardCreated += ControlStandard_Created;

        }

        public override void Stop()
        {
            // Unsubscribing is needed because the static event would otherwise keep referencing
            // this plugin after Stop.
            BellaZo.MelnoFen.Lib.ControlStandard.ControlStandardCreated -= ControlStandard_Created;
        }


        /// <summary>
        /// Asks the kernel afresh on each call, so no list is cached here.
        /// </summary>
        IEnumerable<IPluginDragDropToAccountingCircleSolver> GetPluginsDragDropToAccountingCircleSolvers()
        {
            return Kernel.GetPlugins <IPluginDragDropToAccountingCircleSolver>();
        }

    }
}
