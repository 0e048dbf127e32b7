using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payroll.ShowPayrollAccountingCircle
{
    public partial class PluginShowPayrollAccountingCircle
    {
        /// <summary>
        /// Shows the booked circles of the payrolls in the list of accounting circles.
        /// </summary>
        protected override void Call(IEnumerable<BellaZo.Payroll.Lib.Payroll> payrolls)
        {
            var circles = payrolls.Select(PluginGetCircle.GetAccountingCircle).Where(c => c != null).Distinct().ToList();
            if (circles.Any())
            {
                PluginReportAccountingCircles.Show(circles);
            }
        }
    }
}
