using System;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ControlStandardInitializationHelper
{
    public partial class PluginControlStandardInitializationHelper
    {
        /// <summary>
        /// Every new control that takes accounting circles by drag and drop gets the plugins that
        /// solve such drops.
        /// </summary>
        private void ControlStandard_Created(object sender, EventArgs e)
        {
            if (sender is IControlDragDropToAccountingCircle control)
            {
                control.Set(GetPluginsDragDropToAccountingCircleSolvers().ToArray());
            }
        }
    }
}
