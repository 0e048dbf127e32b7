using System;
using BellaZo.Base.Lib;

namespace BellaZo.Base.DefaultAccountingUnitResolver
{
    public sealed partial class PluginDefaultAccountingUnitResolver
    {
        /// <summary>
        /// Every new form and control that shows amounts gets the default accounting unit.
        /// </summary>
        private void FormStandard_FormCreated(object sender, EventArgs e)
        {
            SetDefaultAccountingUnit(sender);
        }

        private void ControlStandard_Created(object sender, EventArgs e)
        {
            SetDefaultAccountingUnit(sender);
        }

        private void SetDefaultAccountingUnit(object sender)
        {
            if (sender is IControlDefaultAccountingUnit control)
            {
                control.DefaultAccountingUnit = AccountingUnit;
            }
        }
    }
}
