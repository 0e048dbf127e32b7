/*
 * Adds a details command to the context menu of reconciliation rows and of reconciliation
 * subtotals. For a row, it opens the accounting-circle report on the circles of the row and of its
 * match. For a subtotal, it builds one detail per row, each holding a one-part balance, and shows
 * them through the details plugin. Both plugins are supplied through the Requirement properties
 * and must be present before a handler runs.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportReconciliation.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Linq;
using System.Text;

namespace BellaZo.Base.ReportReconciliation
{
    /// <summary>
    /// Each attribute ties a target type to the handler named by Execute, so a row and a subtotal
    /// open different handlers under the same caption.
    /// </summary>
    [ContextFunction(
        typeof(ReconciliationSubtotal),
        Resources = typeof(BellaZo.Base.ReportReconciliation.Properties.Resources),
        Caption = nameof(BellaZo.Base.ReportReconciliation.Properties.Resources.MenuCaptionDetails),
        Execute = nameof(ExecuteOnReconciliationSubtotal),
        Category = ContextFunctionCategory.Information,
        Rank = "reconciliation-show_details")]

    [ContextFunction
        (
        typeof(ReconciliationRow),
        Resources = typeof(BellaZo.Base.ReportReconciliation.Properties.Resources),
        Caption = nameof(BellaZo.Base.ReportReconciliation.Properties.Resources.MenuCaptionDetails),
        Execute = nameof(ExecuteOnReconciliationRow),
        Category = ContextFunctionCategory.Information,
        Rank = "reconciliation-show_details")]

    public sealed class PluginReconciliationDetails : Plugin
    {
        [Requirement]
        public IPluginDetails PluginDetails { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        /// <summary>
        /// The report can receive zero, one or two circles, depending on whether the row and its
        /// match carry one. Ordering by Id fixes the order in which they are listed.
        /// </summary>
        public void ExecuteOnReconciliationRow(ReconciliationRow row)
        {
            var accountingCircles = new System.Collections.Generic.List<AccountingCircle>();

            if (row.AccountingCircle != null)
            {
                accountingCircles.Add(row.AccountingCircle);
            }

            if (row.Match?.AccountingCircle != null)
            {
                accountingCircles.Add(row.Match.AccountingCircle);
            }

            // The menu handler returns at once; the list is shown beside the work.
            PluginReportAccountingCircles
                .ShowAsync(accountingCircles.OrderBy(c => c.Id),
                GetTextDetails(row));
        }

        /// <summary>
        /// Builds the report title: the access and details captions, followed by "OP" and the open
        /// item when one exists, or otherwise the main account and contra account joined by a
        /// slash.
        /// </summary>
        private static string GetTextDetails(ReconciliationRow row)
        {
            var result = new StringBuilder();

            result.Append(Properties.Resources.AccessCaption + " " + Properties.Resources.CaptionDetails + " ");

            if (row.ContraOpenItem != null)
            {
                result.Append("OP " + row.ContraOpenItem.ToString());
            }
            else
            {
                result.Append("Konto " + row.MainAccount + " / " + row.ContraAccount);
            }

            return result.ToString();
        }

        /// <summary>
        /// Every row needs an AccountingCircle, because its unit, assessment and date are read
        /// without a null check. An empty subtotal shows an empty details list.
        /// </summary>
        public void ExecuteOnReconciliationSubtotal(ReconciliationSubtotal subtotal)
        {
            var details = new Details();

            foreach (var row in subtotal.Rows)
            {
                var detail = new Detail
                {
                    AccountingCircle = row.AccountingCircle,
                };
                // The same accounting date is passed as both the start and the end, so the balance
                // covers just that day. It always uses real data, whatever the mode of the
                // original query was.
                var balance = new SimpleBalance(
                      row.AccountingCircle.DefaultAccountingUnit
                    , row.AccountingCircle.Assessment
                    , row.AccountingCircle.AccountingDate
                    , row.AccountingCircle.AccountingDate
                    , row.MainAccount
                    , TransactionDataEnum.RealData);

                // The signed AmountReverse fills both amount arguments of the single part.
                balance.Add
                    (
                    new SimpleBalance.Part(
                          row.AmountReverse
                        , row.AccountingCircle.DefaultAccountingUnit
                        , row.AmountReverse
                        , row.AccountingCircle.AccountingDate
                        , row.AccountingCircle.AccountingDate
                        , false
                        , false));

                detail.Balance = balance;

                details.Add(detail);
            }

            PluginDetails.Show(details);
        }
    }
}
