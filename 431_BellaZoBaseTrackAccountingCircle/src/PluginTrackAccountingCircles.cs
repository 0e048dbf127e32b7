using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;
using System;
using System.Linq;
using System.Collections.Generic;

namespace BellaZo.Base.TrackAccountingCircle
{
    [ContextFunction(typeof(FullBalance), Caption = nameof(Properties.Resources.CaptionTrackOpenItemBalance), Resources = typeof(Properties.Resources), Rank = "base-10_report_70_track_accounting_circle")]
    [ContextFunction(typeof(SimpleBalance), Caption = nameof(Properties.Resources.CaptionTrackOpenItemBalance), Resources = typeof(Properties.Resources), Rank = "base-10_report_70_track_accounting_circle")]
    public sealed class PluginTrackAccountingCircles : TemplatePluginContextFunction<AccountingCircle>, IPluginTrackAccountingCircle
    {
        #region Constructors
        public PluginTrackAccountingCircles()
        {
            base.CaptionSingular = Properties.Resources.CaptionSingular;
            base.CaptionPlural = Properties.Resources.CaptionPlural;
            base.Rank = "base-10_report_70_track_accounting_circle";
        }
        #endregion

        #region Requirements
        [Requirement()]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement()]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }
        [Requirement()]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Only balances of open-item accounts can be traced.
        /// </summary>
        public bool CanExecute(FullBalance balance)
        {
            return balance.Account is IOpenItemAccount;
        }
        public bool CanExecute(SimpleBalance balance)
        {
            return balance.Account is IOpenItemAccount;
        }
        public void Execute(FullBalance balance)
        {
            Execute((Balance)balance);
        }
        public void Execute(SimpleBalance balance)
        {
            Execute((Balance)balance);
        }
        public void TrackAsync(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            ShowTrackingAsync(accountingCircle.Journal, new AccountingCircle[] { accountingCircle });
        }
        public void Track(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            ShowTracking(accountingCircle.Journal, new AccountingCircle[] { accountingCircle });
        }
        protected override void Call(AccountingCircle accountingCircle)
        {
            ShowTrackingAsync(accountingCircle.Journal, new AccountingCircle[] { accountingCircle });
        }
        protected override void Call(IEnumerable<AccountingCircle> accountingCircles)
        {
            // For several selected documents there is no single journal, so the details text is
            // left empty.
            ShowTrackingAsync(string.Empty, accountingCircles.ToArray());
        }
        private void Execute(Balance balance)
        {
            // Covers everything from DateTime.MinValue up to the end of the balance period,
            // limited to the balance's account filter.
            QueryByDateFieldParameter queryByDateParameter = new QueryByDateFieldParameter(balance.MandatoryClient, balance.Assessment, balance.TransactionData, DateTime.MinValue, balance.EndProgression);
            queryByDateParameter.AddRange(balance.GetAccountFilter());
            var accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(queryByDateParameter).ToArray();
            // With no documents the report is not opened at all.
            if (accountingCircles.Any())
            {
                ShowTrackingAsync(balance.ToString(), accountingCircles);
            }
        }
        /// <summary>
        /// Follows only rows that book one of the already tracked accounts and returns the other
        /// open-item accounts on those rows. Canceled documents are skipped so a booking and its
        /// cancellation do not pull each other in.
        /// </summary>
        private static IEnumerable<IOpenItemAccount> GetCorrespondingOpenItems(IEnumerable<AccountingCircle> accountingCircles /* Buchungsbeleg */, IOpenItemAccount[] allOpenItems)
        {
            IAccount[] allAccounts = allOpenItems.Select(oi => (IAccount)oi).ToArray();
            return accountingCircles
                .Where(c => !c.IsCancelation) //Filter auf nicht stornierte Buchungsbelege, um Paare aus Buchung und Stornierung beim Traking zu vermeiden.
                .SelectMany(c => c.GetAccountingRows() /* Buchungszeilen */).Where(r => r.BooksAny(allAccounts))
                .SelectMany(r => r.GetAccountingRowAccounts())
                .Select(a => a.Account).OfType<IOpenItemAccount>().Except(allOpenItems);
        }
        /// <summary>
        /// Seeds the first round with every distinct open-item account booked by the starting
        /// documents.
        /// </summary>
        private static IEnumerable<IOpenItemAccount> GetOpenItems(IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles.SelectMany(c => c.GetAccountingRowAccounts())
                                    .Select(a => a.Account).OfType<IOpenItemAccount>().Distinct();
        }
        /// <summary>
        /// The starting documents are always part of the result, even if no linked documents are
        /// found.
        /// </summary>
        private List<AccountingCircle> GetTrackingAccountingCircles(AccountingCircle[] accountingCircles)
        {
            var trackedOpenItemAccounts = new List<IOpenItemAccount>();
            var trackingAccountingCircles = new List<AccountingCircle>();
            var nextOpenItemAccounts = GetOpenItems(accountingCircles).ToList();
            trackingAccountingCircles.AddRange(accountingCircles);
            int i = 0;
            // Hard cap of _MAX_ITERATIONS rounds (10). The loop also stops early once a round
            // finds no new open-item account, so cyclic links between accounts cannot keep it
            // running.
            while (i++ < (/*Tschüss Endlosschleife*/_MAX_ITERATIONS))
            {
                // Accounts are grouped by type so each query runs with the client of that type;
                // one query per type per round.
                foreach (var openItemAccounts in nextOpenItemAccounts.GroupBy(op => op.Type))
                {
                    var queryByDateParameter = new QueryByDateFieldParameter(openItemAccounts.Key.MandatoryClient)
                    {
                        TransactionData = TransactionDataEnum.RealData,
                    };
                    queryByDateParameter.Add(new AccountFilter(openItemAccounts));
                    accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(queryByDateParameter).ToArray();
                    trackedOpenItemAccounts.AddRange(openItemAccounts);
                    foreach (var accountingCircle in accountingCircles)
                    {
                        // Contains keeps the result free of duplicates when several accounts lead
                        // to the same document. The cost grows with the list size, since it is a
                        // List lookup.
                        if (!trackingAccountingCircles.Contains(accountingCircle))
                        {
                            trackingAccountingCircles.Add(accountingCircle);
                        }
                    }
                }
                // Only the circles from the last type group of this round reach here, because the
                // loop variable is overwritten per group. Accounts already tracked are excluded,
                // so each open-item account is queried at most once and the chain ends when no new
                // account turns up.
                nextOpenItemAccounts = GetCorrespondingOpenItems(accountingCircles, trackedOpenItemAccounts.ToArray()).ToList();
                if (!nextOpenItemAccounts.Any())
                {
                    break;
                }
            }
            return trackingAccountingCircles;
        }
        private void ShowTracking(string details, AccountingCircle[] accountingCircles)
        {
            // Report settings flags are passed as fixed values for this view.
            PluginReportAccountingCircles.Show(GetTrackingAccountingCircles(accountingCircles), Properties.Resources.CaptionText, details, new BellaZo.Base.ReportsLib.SettingsReportAccountingCircle(true, true, true, true, true, false));
        }
        /// <summary>
        /// async void: an exception thrown inside ShowTracking is not observed by the caller. The
        /// report is built and shown off the calling thread.
        /// </summary>
        private async void ShowTrackingAsync(string details, AccountingCircle[] accountingCircles)
        {
            await System.Threading.Tasks.Task.Run(() => ShowTracking(details, accountingCircles));
        }
        #endregion

        #region Constants
        private const int _MAX_ITERATIONS = 10;
        #endregion
    }
}
