/*
 * Shows a saved cancelation next to the accounting circle it cancels, in one accounting-circle
 * report. Execute starts the work on a thread-pool task without waiting for it. The data source
 * loads the linked circle, and the report plugin displays the pair; both come from the two
 * required properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.MelnoFen.Lib.Attributes;

using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Base.ReportCancelationDetails
{
    [ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources), Caption = nameof(Properties.Resources.Caption), Category = MelnoFen.Lib.ContextFunctionCategory.ReportTransactionsData, Rank = "base-61_show_10_cancelation_details")]
    public class PluginReportCancelationDetails : Plugin
    {
        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

        /// <summary>
        /// The IdCancelation lookup below relies on this check.
        /// </summary>
        public bool CanExecute(AccountingCircle accountingCircle) => accountingCircle.IsPersisted && accountingCircle.IsCancelation;

        public void Execute(AccountingCircle accountingCircle)
        {
            ShowCancelationDetailsAsync(accountingCircle);
        }

        /// <summary>
        /// Execute returns before the lookup and report run.
        /// </summary>
        private async void ShowCancelationDetailsAsync(AccountingCircle accountingCircle)
        {
            await Task.Run(() => ShowCancelationDetails(accountingCircle));
        }

        private void ShowCancelationDetails(AccountingCircle accountingCircle)
        {
            // A null IdCancelation is looked up as id 0. Single throws unless exactly one circle
            // comes back.
            AccountingCircle accountingCircleCancelation = PluginTransactionDataSourceRealData.GetAccountingCircles(new[] { accountingCircle.IdCancelation ?? 0 }).Single();

            // Sorting by Id lists the lower id first: circle 42 with cancelation 17 shows 17, then
            // 42.
            PluginReportAccountingCircles.Show(new[] { accountingCircle, accountingCircleCancelation }.OrderBy(c => c.Id), 
                                               Properties.Resources.CaptionText, 
                                               accountingCircle.Journal
                                               ,new SettingsReportAccountingCircle(true, true, true, true, true, false));
        }


    }
}
