/*
 * Fetches accounting circles through the ReceiveAccountingCircles delegate on a pool task and
 * keeps one circle per Id. The delegate must be assigned before GetAccountingCircles is called.
 * Its result is enumerated as accounting circles and filtered through IdEqualityComparer.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class AccountingCircleResultJoiner
    {
        #region ' classes '

        /// <summary>
        /// Two circles count as equal when their Id values match, so Distinct keeps only the first
        /// circle seen for each Id. The hash is taken from Id via GetIfNotNull, with 0 as the
        /// fallback.
        /// </summary>
        private class IdEqualityComparer : EqualityComparer<AccountingCircle>
        {
            public override bool Equals(AccountingCircle x, AccountingCircle y)
                => x.Id == y.Id;

            public override int GetHashCode(AccountingCircle obj)
                => obj.GetIfNotNull(o => o.Id, 0);
        }

        #endregion
        #region ' fields '

        public Func<QueryByDateFieldParameter[], Task<AccountingCircleResult>> ReceiveAccountingCircles;

        #endregion
        #region ' methods '

        public Task<List<AccountingCircle>> GetAccountingCircles(params QueryByDateFieldParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");

            return Task.Factory.StartNew(() =>
            {
                // Result blocks the pool thread until the delegate's task completes.
                return ReceiveAccountingCircles(queries).Result
                    .Distinct(new IdEqualityComparer()).ToList();
            });
        }

        #endregion
    }
}
