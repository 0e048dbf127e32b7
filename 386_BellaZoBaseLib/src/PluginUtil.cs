/*
 * Reports whether the current user may view accounting circle reports. That is true when
 * PluginAuth grants the accounting, cancelation or book-clear path, or the report path with an
 * extra true argument.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class PluginUtil : Plugin, IPluginUtil
    {
        public bool AccessReportAccountingCircle => GetAccessReportAccountingCircle();

        [Requirement] public IPluginAuth PluginAuth { get; set; }

        private bool GetAccessReportAccountingCircle()
        {
            return PluginAuth.Access(@"accounting/accounting") || PluginAuth.Access(@"accounting/cancelation")
                   || PluginAuth.Access(@"accounting/book-clear") || PluginAuth.Access(@"report", true);
        }
    }
}
