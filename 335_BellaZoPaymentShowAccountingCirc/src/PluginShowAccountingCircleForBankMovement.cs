/*
 * Shows the accounting circles of selected bank movements through a report plugin. Single and
 * multiple selection follow the same path: each movement's CircleId becomes an id, the real-data
 * source fetches circles for those ids, and the report plugin shows them. Handle offers the action
 * only for booked movements. Both required plugins must be set before Call runs, as neither call
 * checks them for null.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ShowAccountingCircleForBankMovement.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.ShowAccountingCircleForBankMovement
{
    public sealed class PluginShowAccountingCircleForBankMovement : TemplatePluginContextFunction<BankMovement>
    {
        public PluginShowAccountingCircleForBankMovement()
        {
            CaptionSingular = Resources.MenuCaption;
            CaptionPlural = Resources.MenuCaption;
            Rank = "payment-show_accounting_circle_for_bank_movement";
        }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

        protected override void Call(BankMovement movement)
        {
            // A movement without a CircleId sends id 0 to the lookup rather than being skipped.
            IEnumerable<AccountingCircle> accountingCircles = PluginTransactionDataSourceRealData.GetAccountingCircles(new int[] { movement.CircleId.GetValueOrDefault() });
            PluginReportAccountingCircles.Show(accountingCircles);
        }

        protected override void Call(IEnumerable<BankMovement> movements)
        {
            // Ids are not deduplicated, so two movements in one circle send that id twice.
            int[] circleIds = movements.Select(m => m.CircleId.GetValueOrDefault()).ToArray();
            IEnumerable<AccountingCircle> accountingCircles = PluginTransactionDataSourceRealData.GetAccountingCircles(circleIds);
            PluginReportAccountingCircles.Show(accountingCircles);
        }

        protected override bool Handle(BankMovement movement) => movement.Booked;
    }
}
