using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.ZennoVel.CreateReminder
{
    /// <summary>
    /// Writes a reminder for open items of a debtor (context command of an account that uses open
    /// items): the dialog offers the report templates and the account's open items that are not
    /// settled, all ticked; the reminder is the chosen template filled with the ticked items,
    /// shown as a preview.
    /// </summary>
    public sealed class PluginCreateReminder : TemplatePluginContextFunction<IMainAccount>
    {
        public PluginCreateReminder()
        {
            CaptionSingular = Properties.Resources.Caption;
            RestrictToSingleObject = true;
            Rank = "reminder";
        }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override void Call(IMainAccount account)
        {
            using (var form = new FormCreateReminder())
            {
                form.AddRange(PluginModelFacade.GetAvailable<IReportTemplate>().Where(t => t.HasTemplate));
                form.AddRange(GetOpenItemBalances(account));
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    var reportCreator = new ReportCreatorReminder(account, form.GetSelectedBalances());
                    reportCreator.InitReport(form.SelectedReportTemplate);
                    reportCreator.Prepare();
                    reportCreator.ShowPreview();
                }
            }
        }

        protected override bool Handle(IMainAccount account)
        {
            return !account.IsDeleted && account.UseOpenItems && account.GetAvailableOpenItems().Any();
        }

        /// <summary>
        /// The balances of the account's open items (booked data), leaving out settled ones.
        /// </summary>
        private IEnumerable<SimpleBalance> GetOpenItemBalances(IMainAccount account)
        {
            var parameter = new QueryByDateParameter(account.MandatoryClient, null, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.MaxValue);
            parameter.Add(new AccountFilter(account.GetAvailableOpenItems()));
            return PluginTransactionDataFacade
                .GetSimpleBalances(new[] { parameter })
                .Where(balance => balance.Amount != 0)
                .ToList();
        }
    }
}
