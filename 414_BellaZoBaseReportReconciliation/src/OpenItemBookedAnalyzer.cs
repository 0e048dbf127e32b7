/*
 * Totals the bookings in which a compensation or nominal account is posted against a contra
 * account that uses open items and is in neither account list. The totals are kept per accounting
 * circle, side, main account, contra account and contra open item, and only the non-zero ones come
 * back as reconciliation rows. GetOpenItemBooked builds date-range queries with CreateQueries and
 * hands them to the caller-supplied ReceiveAccountingCircles delegate. That delegate must be set
 * before the call. The whole query runs inside a started task, which blocks on the delegate's
 * result.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class OpenItemBookedAnalyzer 
    {
        /// <summary>
        /// If this is unset, invoking it inside the task throws, and the returned task ends
        /// faulted.
        /// </summary>
        public Func<QueryByDateFieldParameter[], Task<List<AccountingCircle>>> ReceiveAccountingCircles;

        public Task<List<ReconciliationRow>> GetOpenItemBooked(ReconciliationQuery query)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));

            // Union merges the compensation and nominal query sets and drops any parameters that
            // compare equal, so the delegate receives one combined array.
            return (Task.Factory.StartNew(() =>
            (
                (from accountingCircle in ReceiveAccountingCircles(CreateQueries(query, query.CompensationAccounts).Union(CreateQueries(query, query.NominalAccounts)).ToArray()).Result
                 from rowAccount in accountingCircle.GetAccountingRowAccounts()

                 let contraAccount = rowAccount.ContraAccount
                 let account = rowAccount.Account

                 where query.CompensationAccounts.Contains(account) 
                     || query.NominalAccounts.Contains(account)
                 where !query.NominalAccounts.Contains(contraAccount)
                 where !query.CompensationAccounts.Contains(contraAccount)
                 where contraAccount.UseOpenItems

                 let contraOpenItem = (IOpenItemAccount)rowAccount.GetContras().SingleOrDefault(c => c.AccountDegree == AccountDegree.OpenItem).GetIfNotNull(cop => cop.Account)

                 group rowAccount by new
                 {
                     // The key is an anonymous type and compares by every member, so bookings
                     // without an open-item contra group under a null ContraOpenItem.
                     AccountingCircle = accountingCircle,
                     rowAccount.Side,
                     Account = rowAccount.MainAccount,
                     ContraAccount = contraAccount,
                     ContraOpenItem = contraOpenItem
                 }

                 into grouping

                 let subtotal = grouping.Sum(a => a.Amount)

                 where subtotal != decimal.Zero

                 select new ReconciliationRow
                 {
                     // Groups whose amounts cancel to zero were dropped above, so each row carries
                     // a non-zero Amount.
                     MainAccount = grouping.Key.Account,
                     AccountingSide = grouping.Key.Side,
                     Amount = subtotal,
                     ContraAccount = grouping.Key.ContraAccount,
                     ContraOpenItem = grouping.Key.ContraOpenItem,
                     AccountingCircle = grouping.Key.AccountingCircle
                 })
                .ToList()
            )));
        }

        /// <summary>
        /// Yields three periods that together cover every date: before Begin, Begin to End, and
        /// after End. For Begin 1 March and End 31 March they run from MinValue to the last day of
        /// February, from 1 to 31 March, and from 1 April to MaxValue.
        /// </summary>
        private static IEnumerable<QueryByDateFieldParameter> CreateQueries(ReconciliationQuery query,
            List<IMainAccount> accounts)
        {
            var client = query.MandatoryClient;
            // All three queries pass no assessment.
            const Assessment nullEvaluation = null;
            var mode = query.TransactionData;
            
            // Single requires Create to return exactly one parameter for these arguments, and it
            // throws otherwise.
            yield return QueryByDateFieldParameter.Create(client, nullEvaluation, mode, DateTime.MinValue.Date, query.Begin.AddDays(-1), accounts).Single();
            
            yield return QueryByDateFieldParameter.Create(query.MandatoryClient, nullEvaluation, query.TransactionData, query.Begin, query.End, accounts).Single();
            
            yield return QueryByDateFieldParameter.Create(query.MandatoryClient, nullEvaluation, query.TransactionData, query.End.AddDays(1), DateTime.MaxValue.Date, accounts).Single();
        }
    }
}
