/*
 * Finds amounts booked directly between the query's compensation or nominal accounts and any other
 * contra account. GetDirectBooked builds date queries with CreateQueries and fetches circles
 * through ReceiveAccountingCircles, which must be assigned first. It then turns the matching row
 * accounts into ReconciliationRow entries, one per circle, side, main account and contra account
 * whose total is not zero.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class DirectBookedAnalyzer
    {
        #region ' fields '

        public Func<QueryByDateFieldParameter[], Task<List<AccountingCircle>>> ReceiveAccountingCircles;

        #endregion
        #region ' methods '

        public Task<List<ReconciliationRow>> GetDirectBooked(ReconciliationQuery query)
        {
            Condition.ArgumentIsNotNull(query, "query");

            return Task.Factory.StartNew(() =>
            {
                // Each circle's AccountDegree.Double row accounts are paired with their circle. A
                // row stays only if its main account is a compensation or nominal account, its
                // contra account is neither, and that contra account does not use open items.
                return ReceiveAccountingCircles(CreateQueries(query).ToArray()).Result
                    .SelectMany(c => c.GetAccountingRowAccounts(AccountDegree.Double)
                        .Select(r => new { AccountingCircle = c, AccountingRowAccount = r }))
                    .Select(t => new { t, rowAccount = t.AccountingRowAccount })
                    .Select(bo => new { bo, contraAccount = bo.rowAccount.ContraAccount })
                    .Select(br => new { br, mainAccount = br.bo.rowAccount.Account })
                    .Where(a => query.CompensationAccounts.Contains(a.mainAccount)
                        || query.NominalAccounts.Contains(a.mainAccount))
                    .Where(a => !query.NominalAccounts.Contains(a.br.contraAccount))
                    .Where(a => !query.CompensationAccounts.Contains(a.br.contraAccount))
                    .Where(a => !a.br.contraAccount.UseOpenItems)
                    .GroupBy(
                        a => new
                        {
                            AccountingCircle = a.br.bo.t.AccountingCircle,
                            Side = a.br.bo.rowAccount.Side,
                            MainAccount = (IMainAccount)a.mainAccount,
                            ContraAccount = a.br.contraAccount,
                        },
                        a => a.br.bo.t)
                    .Select(row => new
                    {
                        row,
                        sum = row.Sum(a => a.AccountingRowAccount.Amount)
                    })
                    .Where(a => a.sum != 0)
                    .Select(a => new ReconciliationRow()
                    {
                        MainAccount = a.row.Key.MainAccount,
                        AccountingSide = a.row.Key.Side,
                        Amount = a.sum,
                        ContraAccount = a.row.Key.ContraAccount,
                        AccountingCircle = a.row.Key.AccountingCircle
                    })
                    .ToList();
            });
        }

        /// <summary>
        /// Queries cover the client, transaction data and the Begin to End range for the union of
        /// both account sets, so an account listed in both sets is passed only once. The second
        /// argument is always null.
        /// </summary>
        private static IEnumerable<QueryByDateFieldParameter> CreateQueries(ReconciliationQuery query)
            => QueryByDateFieldParameter.Create(
                query.MandatoryClient,
                null,
                query.TransactionData,
                query.Begin,
                query.End,
                query.CompensationAccounts.Union(query.NominalAccounts));

        #endregion
    }
}
