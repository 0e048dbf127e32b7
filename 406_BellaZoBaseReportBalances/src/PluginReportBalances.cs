using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalances.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.ReportBalances
{
    /// <summary>
    /// Context function on balances (e.g. the cells of a cross table): lists them, one row per
    /// account, in a window of the main window.
    /// </summary>
    [ContextFunction(typeof(SimpleBalance), Resources = typeof(Resources), Caption = nameof(Resources.Caption), Category = ContextFunctionCategory.Report, Rank = "base-10_report_20_balances")]
    public sealed class PluginReportBalances : Plugin
    {
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public void Execute(IEnumerable<SimpleBalance> balances)
        {
            var form = new FormBalances
            {
                MdiParent = PluginMdi.MdiParent,
                DefaultAccountingUnit = PluginModelFacade.Default<IAccountingUnit>(),
                Text = Resources.CaptionText
            };
            form.Show();
            form.AddBalances(balances.ToList());
        }

        public void Execute(SimpleBalance balance)
        {
            Execute(new[] { balance });
        }
    }
}
