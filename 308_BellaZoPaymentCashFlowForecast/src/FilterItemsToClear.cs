/*
 * Builds the list of open items a client is expected to clear, with amounts, sides and dates. It
 * fetches every nonzero open-item balance through ReceiveSimpleBalances and groups the balances by
 * main account. Each balance is then classed by its terms and how recent it is. In each group,
 * balances no longer expected to clear are summed and offset against the clearable ones, earliest
 * terms start first. Payment practices from ReceivePaymentPractice shift the expected dates.
 * ReceiveSimpleBalances must be set before GetItemsToClear is called, while ReceivePaymentPractice
 * may be left null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class FilterItemsToClear
    {

        /// <summary>
        /// How a balance is treated per main account: Ignore drops it entirely, Lost adds its
        /// amount to the offset pool, and Clear makes it a candidate for an ItemToClear.
        /// </summary>
        private enum ItemToClearHandling
        {
            Ignore,
            Lost,
            Clear
        }

        /// <summary>
        /// Grace period in days, used both for the recent-change test and for the days past the due
        /// date in IsCurrent.
        /// </summary>
        private const int _MAX_DAYS_OVERDUE = 20;

        /// <summary>
        /// Optional; when null, GetPractices yields an empty dictionary and every lookup falls back
        /// to a default PaymentPractice with zero offsets.
        /// </summary>
        public Func<IMandatoryClient, Dictionary<IMainAccount, PaymentPractice>> ReceivePaymentPractice;

        /// <summary>
        /// Required: GetOpenItemBalances invokes it without a null check.
        /// </summary>
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        public List<ItemToClear> GetItemsToClear(IMandatoryClient mandatoryClient)
        {
            var practices = GetPractices(mandatoryClient);
            // Every returned balance's Account must be an IOpenItemAccount or the cast throws;
            // groups are keyed by main account and hold the raw balances.
            var groupedByMainAccount = GetOpenItemBalances(mandatoryClient).Select(balance => new { balance, openItem = (IOpenItemAccount)balance.Account }).Select(a => new { a, mainAccount = a.openItem.MainAccount }).GroupBy(a => a.mainAccount, a => a.a.balance);
            var result = new List<ItemToClear>();
            foreach (var balances in groupedByMainAccount)
            {
                // The lazy grouping is enumerated once per SingleOrDefault below; each handling
                // key occurs at most once, so SingleOrDefault cannot throw.
                var groupedByHandling = balances.GroupBy(b => CanExpectClearing(b, practices));
                var canIgnoreBalances = groupedByHandling.SingleOrDefault(b => b.Key == ItemToClearHandling.Lost);
                // Signed net of the lost balances, consumed step by step against the clearable
                // balances below.
                decimal moveableAmount = 0.0M;
                if (canIgnoreBalances != null)
                {
                    moveableAmount = canIgnoreBalances.Sum(b => b.Amount);
                }

                var canClearBalance = groupedByHandling.SingleOrDefault(b => b.Key == ItemToClearHandling.Clear);
                if (canClearBalance == null)
                {
                    continue;
                }

                // Oldest terms start first, so the offset pool is absorbed by the earliest items.
                foreach (var balance in canClearBalance.OrderBy(b1 => ((IOpenItemAccount)b1.Account).TermsStart))
                {
                    // The pool has the same sign as the balance or is zero, so the item clears in
                    // full and the pool stays untouched; balances are never zero here because zero
                    // amounts were filtered out.
                    var canClearComplete = ((moveableAmount >= 0.0M && balance.Amount > 0.0M) || (moveableAmount <= 0.0M && balance.Amount < 0.0M));
                    if (canClearComplete)
                    {
                        var itemToClear = CreateItemToClear(balance, practices);
                        result.Add(itemToClear);
                        continue;
                    }

                    // The pool outweighs this opposite-signed item, which is absorbed entirely,
                    // e.g. pool -150 and balance 100 leave a pool of -50 and no item.
                    if (moveableAmount < 0.0M && balance.Amount > 0.0M && moveableAmount < -balance.Amount)
                    {
                        moveableAmount += balance.Amount;
                        continue;
                    }

                    // Mirror case: pool 150 and balance -100 leave a pool of 50 and no item.
                    if (moveableAmount > 0.0M && balance.Amount < 0.0M && moveableAmount > -balance.Amount)
                    {
                        moveableAmount += balance.Amount;
                        continue;
                    }

                    // Opposite signs with a pool no larger than the balance reduce the item, e.g.
                    // balance 100 (Credit) and pool -30 give 100 + -30 = 70, and balance -100
                    // (Debit) and pool 30 give 100 - 30 = 70.
                    var otherItemToClear = CreateItemToClear(balance, practices);
                    if (otherItemToClear.ClearingSide == AccountingSide.Debit)
                    {
                        otherItemToClear.ClearingAmount -= moveableAmount;
                    }
                    else
                    {
                        otherItemToClear.ClearingAmount += moveableAmount;
                    }

                    // The pool is used up, so later items in this group take the full-clear
                    // branch.
                    moveableAmount = 0.0M;
                    // Equal magnitudes cancel to zero and produce no item.
                    if (otherItemToClear.ClearingAmount != 0.0M)
                    {
                        result.Add(otherItemToClear);
                    }
                    
                }
            }

            return result;
        }

        /// <summary>
        /// Checks terms before currency, so an account without terms is ignored even when it is
        /// stale.
        /// </summary>
        private static ItemToClearHandling CanExpectClearing(SimpleBalance balance, Dictionary<IMainAccount, PaymentPractice> practices)
        {
            if (!HasTermsOfPayment((IOpenItemAccount)balance.Account))
            {
                return ItemToClearHandling.Ignore;
            }

            if (!IsCurrent(balance, practices))
            {
                return ItemToClearHandling.Lost;
            }

            return ItemToClearHandling.Clear;
        }

        private static ItemToClear CreateItemToClear(SimpleBalance balance, Dictionary<IMainAccount, PaymentPractice> practices)
        {
            var openItem = (IOpenItemAccount)balance.Account;
            var paymentPractice = GetPaymentPractice(practices, openItem);
            return new ItemToClear { ClearingDate = GetClearingDate(openItem), ClearingAmount = GetClearingAmount(balance), ClearingSide = GetClearingSide(balance), ExpectedDate = GetExpectedDate(practices, balance), IsOverdue = GetIsOverdue(openItem), OpenItem = openItem, Memo = paymentPractice.Memo };
        }

        /// <summary>
        /// The magnitude only; the sign is carried by ClearingSide.
        /// </summary>
        private static decimal GetClearingAmount(SimpleBalance balance)
        {
            return Math.Abs(balance.Amount);
        }

        private static DateTime GetClearingDate(IOpenItemAccount openItemAccount)
        {
            // A terms start of DateTime.MaxValue.Date is returned unchanged, because adding days
            // to it would throw ArgumentOutOfRangeException.
            if (openItemAccount.TermsStart == DateTime.MaxValue.Date)
            {
                return openItemAccount.TermsStart;
            }

            return openItemAccount.TermsStart.AddDays(openItemAccount.GetCurrentTerm().GetIfNotNull(t => t.Days));
        }

        private static AccountingSide GetClearingSide(SimpleBalance balance)
        {
            // Positive balances clear on the credit side, all others on the debit side.
            if (balance.Amount > 0.0M)
            {
                return AccountingSide.Credit;
            }

            return AccountingSide.Debit;
        }

        private static DateTime GetExpectedDate(Dictionary<IMainAccount, PaymentPractice> practices, SimpleBalance balance)
        {
            var openItem = (IOpenItemAccount)balance.Account;
            var clearingDate = GetClearingDate(openItem);
            // Only positive balances with a real terms start use the practice. They take the
            // average of (term days + PracticeByTerms) and PracticeByTermStart, e.g. term 30, by
            // terms 5 and by start 20 give (35 + 20) / 2 = 27 days after the terms start,
            // truncated by integer division, then combined with the clearing date through Minimal.
            if (openItem.TermsStart != DateTime.MaxValue.Date && balance.Amount > 0)
            {
                var practice = GetPaymentPractice(practices, openItem);
                var expectedMaxWaitingDays = openItem.GetCurrentTerm().GetIfNotNull(t => t.Days) + practice.PracticeByTerms;
                var expectedMinWaitingDays = practice.PracticeByTermStart;
                var expectedWaitingDays = expectedMaxWaitingDays + expectedMinWaitingDays;
                var expectedDays = expectedWaitingDays / 2;
                return openItem.TermsStart.AddDays(expectedDays).Minimal(clearingDate);
            }

            return clearingDate;
        }

        private static bool GetIsOverdue(IOpenItemAccount openItem)
        {
            // A future terms start is never overdue; otherwise the item is overdue once the terms
            // start plus the current term's days lies before today.
            if (openItem.TermsStart <= DateTime.Today)
            {
                return openItem.TermsStart.AddDays(openItem.GetCurrentTerm().GetIfNotNull(t => t.Days)) < DateTime.Today;
            }

            return false;
        }

        private IEnumerable<SimpleBalance> GetOpenItemBalances(IMandatoryClient mandatoryClient)
        {
            var queries = new List<QueryByDateParameter>();
            // One real-data query per open-item account type is sent in a single call; zero
            // balances are dropped, so settled items never reach the grouping.
            foreach (var openItemAccountType in mandatoryClient.GetAvailableOpenItemTypes())
            {
                var newQuery = new QueryByDateParameter(mandatoryClient) { TransactionData = TransactionDataEnum.RealData };
                newQuery.Add(new AccountFilter(openItemAccountType, false));
                queries.Add(newQuery);
            }

            var balances = ReceiveSimpleBalances(queries.ToArray());
            return balances.Where(b => b.Amount != 0.0M);
        }

        private static PaymentPractice GetPaymentPractice(Dictionary<IMainAccount, PaymentPractice> practices, IOpenItemAccount openItemAccount)
        {
            PaymentPractice paymentPractice;
            practices.TryGetValue(openItemAccount.MainAccount, out paymentPractice);
            // Missing keys or null values give a fresh default, so callers can read Memo and the
            // offsets without null checks.
            return paymentPractice ?? new PaymentPractice();
        }

        private Dictionary<IMainAccount, PaymentPractice> GetPractices(IMandatoryClient mandatoryClient)
        {
            if (ReceivePaymentPractice == null)
            {
                return new Dictionary<IMainAccount, PaymentPractice>();
            }

            return ReceivePaymentPractice(mandatoryClient);
        }

        private static bool HasTermsOfPayment(IOpenItemAccount openItemAccount)
        {
            return openItemAccount.GetAvailableTerms().Any();
        }

        private static bool IsCurrent(SimpleBalance balance, Dictionary<IMainAccount, PaymentPractice> practices)
        {
            // Anything changed within the last 20 days counts as current.
            if (balance.LastChange > DateTime.Today.AddDays(-_MAX_DAYS_OVERDUE))
            {
                return true;
            }

            var openItem = (IOpenItemAccount)balance.Account;
            var dueDate = openItem.TermsStart;
            // The due date uses the last available term. For example, terms start at day 0 with a
            // 30-day term gives due day 30, grace up to day 50, and a PracticeByTerms of 10 for a
            // positive balance extends it to day 60; the balance is current while that day is
            // after today.
            if (openItem.GetAvailableTerms().Any() && dueDate < DateTime.MaxValue.Date)
            {
                dueDate = dueDate.AddDays(openItem.GetAvailableTerms().Last().Days);
            }

            // A DateTime.MaxValue.Date due date maps to DateTime.MaxValue, which is always after
            // today, so such items stay current and no days are added past the range.
            var maxDueDate = dueDate == DateTime.MaxValue.Date ? DateTime.MaxValue : dueDate.AddDays(_MAX_DAYS_OVERDUE);
            if (balance.Amount > 0.0M && maxDueDate < DateTime.MaxValue.Date && practices.ContainsKey(openItem.MainAccount))
            {
                maxDueDate = maxDueDate.AddDays(practices[openItem.MainAccount].PracticeByTerms);
            }

            return maxDueDate > DateTime.Today;
        }
    }
}
