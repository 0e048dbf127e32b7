/*
 * Plugin that serves the model facade's default accounting unit, fetched once on first use, and
 * subscribes to form and control creation events.
 */
using System;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.DefaultAccountingUnitResolver
{
    public sealed partial class PluginDefaultAccountingUnitResolver : Plugin, IPluginDefaultAccountingUnitResolver
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; } = null;

        private Lazy<IAccountingUnit> _defaultAccountingUnit;

        public override void Init()
        {
            // The facade is queried only on the first AccountingUnit read, so Init must run and
            // PluginModelFacade must be set before that read.
            _defaultAccountingUnit = new Lazy<IAccountingUnit>(() => ((IPluginModelFacadeBase)PluginModelFacade).Default<IAccountingUnit>());
            FormStandard.FormCreated += FormStandard_FormCreated;
            ControlStandard.ControlStandardCreated += ControlStandard_Created;
        }

        public override void Stop()
        {
            ControlStandard.ControlStandardCreated -= ControlStandard_Created;
        }

        /// <summary>
        /// Later reads return the first fetched instance.
        /// </summary>
        public IAccountingUnit AccountingUnit => _defaultAccountingUnit.Value;
    }
}
