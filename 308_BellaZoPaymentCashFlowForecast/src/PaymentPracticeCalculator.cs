/*
 * Derives each main account's payment practice from balances that have been settled to zero. It
 * queries real data for every main type flagged as open item and keeps balances with zero amount,
 * terms, and a terms start within three years. Per main account it takes the 13 latest balances
 * and picks the middle value of each sorted delay list, treating LastChange as the clearing date.
 * PaymentPreview passes GetPaymentPractices to FilterItemsToClear as its practice source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class PaymentPracticeCalculator
    {
        /// <summary>
        /// When null, GetSimpleBalances constructs a SimpleBalanceResult from the queries instead
        /// of calling out.
        /// </summary>
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        private static List<QueryByDateParameter> CreateQueries(IMandatoryClient mandatoryClient)
        {
            var queries = new List<QueryByDateParameter>();
            // Only main types flagged OpenItem are queried, each filtered by its open-item account
            // type.
            foreach (var mainAccountType in mandatoryClient.GetAvailableMainTypes().Where(t => t.OpenItem))
            {
                var newQuery = new QueryByDateParameter(mandatoryClient) { TransactionData = TransactionDataEnum.RealData };
                newQuery.Add(new AccountFilter(mainAccountType.OpenItemAccountType, false));
                queries.Add(newQuery);
            }

            return queries;
        }

        /// <summary>
        /// Fills the MemoPractice resource format with the balance count, the earliest and latest
        /// terms start, and both medians.
        /// </summary>
        private static string GetMemo(List<SimpleBalance> balances, int practiceByTerms, int practiceByTermsStart)
        { 
            var min = balances.Min(b => ((IOpenItemAccount)b.Account).TermsStart).ToShortDateString();
            var max = balances.Max(b => ((IOpenItemAccount)b.Account).TermsStart).ToShortDateString();
            return string.Format(Properties.Resources.MemoPractice, balances.Count, min, max, practiceByTerms, practiceByTermsStart);
        }

        private static IOpenItemAccount GetOpenItem(SimpleBalance balance)
        {
            return (IOpenItemAccount)balance.Account;
        }

        /// <summary>
        /// Days between the end of the last available term and the last change: positive means paid
        /// late, negative early, e.g. start day 0, term 30, change day 35 gives 5; the cast
        /// truncates toward zero.
        /// </summary>
        private static int GetPracticeByTerms(SimpleBalance balance)
        {
            var openItem = GetOpenItem(balance);
            var term = openItem.GetAvailableTerms().Last().Days;
            var dateAfterTerms = openItem.TermsStart.AddDays(term);
            var clearingDate = balance.LastChange;
            return (int)clearingDate.Subtract(dateAfterTerms).TotalDays;
        }

        /// <summary>
        /// Whole days from terms start to last change; TimeSpan.Days drops the partial day.
        /// </summary>
        private static int GetPracticeByTermsStart(SimpleBalance balance)
        {
            return (balance.LastChange - GetOpenItem(balance).TermsStart).Days;
        }

        private IEnumerable<SimpleBalance> GetSimpleBalances(List<QueryByDateParameter> queries)
        {
            if (ReceiveSimpleBalances == null)
            {
                return new SimpleBalanceResult(queries);
            }

            return ReceiveSimpleBalances(queries.ToArray());
        }

        private static DateTime GetTermsStart(SimpleBalance balance)
        {
            return GetOpenItem(balance).TermsStart;
        }

        private static bool HasPastPractice(SimpleBalance balance)
        {
            return GetOpenItem(balance).GetAvailableTerms().Any();
        }

        private static bool HasTerms(SimpleBalance balance)
        {
            return GetOpenItem(balance).GetAvailableTerms().Any();
        }

        private static bool IsClear(SimpleBalance balance)
        {
            return balance.Amount == 0.0M;
        }

        private static IMainAccount MainAccount(SimpleBalance balance)
        {
            return GetOpenItem(balance).MainAccount;
        }

        /// <summary>
        /// True when the terms start is more than three years before today.
        /// </summary>
        private static bool ToOld(SimpleBalance balance)
        {
            var termsStart = GetTermsStart(balance);
            return termsStart < DateTime.Today && termsStart.AddYears(3) < DateTime.Today;
        }

        public Dictionary<IMainAccount, PaymentPractice> GetPaymentPractices(IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
            var queries = CreateQueries(mandatoryClient);
            // Zero-amount balances count as cleared; too-old balances and balances without terms
            // are removed before grouping.
            var clearedBalances = GetSimpleBalances(queries).Where(IsClear).WhereNot(ToOld).Where(HasTerms).ToList();
            var practices = new Dictionary<IMainAccount, PaymentPractice>();
            foreach (var balancesByMainAccount in clearedBalances.GroupBy(MainAccount))
            {
                // At most the 13 latest by terms start, which keeps the sample recent and
                // odd-sized when full.
                var balancesNotTooOld = balancesByMainAccount.Where(HasPastPractice).OrderByDescending(GetTermsStart).Take(13).ToList();
                var countBalance = balancesNotTooOld.Count;
                if (countBalance <= 0)
                {
                    continue;
                }

                // Index count / 2 is the true middle for odd counts, e.g. 6 of 13; for even counts
                // it is the upper middle, e.g. 2 of 4. The two lists are sorted independently, so
                // the medians may come from different balances.
                var median = countBalance / 2;
                var practiceByTerms = balancesNotTooOld.Select(GetPracticeByTerms).OrderBy(p => p).ElementAt(median);
                var practiceByTermStart = balancesNotTooOld.Select(GetPracticeByTermsStart).OrderBy(p => p).ElementAt(median);
                var memo = GetMemo(balancesNotTooOld, practiceByTerms, practiceByTermStart);
                var newPractice = new PaymentPractice { PracticeByTerms = practiceByTerms, PracticeByTermStart = practiceByTermStart, Memo = memo };
                // GroupBy keys are distinct, so Add never meets a duplicate key.
                practices.Add(balancesByMainAccount.Key, newPractice);
            }

            return practices;
        }
    }
}
