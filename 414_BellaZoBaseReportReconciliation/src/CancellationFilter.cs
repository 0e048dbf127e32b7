/*
 * Drops matching pairs of canceled and canceling entries from the circles that
 * ReceiveAccountingCircles delivers, working query by query. Whatever is left is returned in a new
 * AccountingCircleResult built from the same queries. The delegate must be assigned before
 * GetAccountingCircles is called.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class CancellationFilter
    {
        #region ' fields '

        public Func<QueryByDateFieldParameter[], Task<AccountingCircleResult>> ReceiveAccountingCircles;

        #endregion
        #region ' methods '

        public Task<AccountingCircleResult> GetAccountingCircles(params QueryByDateFieldParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");

            return Task.Factory.StartNew(() =>
            {
                var accountingCircleResult = ReceiveAccountingCircles(queries).Result;
                var filteredResult = new AccountingCircleResult(queries);

                foreach (var query in queries)
                {
                    var allResults = accountingCircleResult.GetResults(query).ToList();

                    // Indexes the canceling entries by their own Id; ToDictionary throws if two of
                    // them share an Id.
                    var canceling = allResults
                        .Where(c => c.IdCanceling.HasValue)
                        .ToDictionary(c => c.Id);

                    // ToList takes a snapshot of the canceled entries, because allResults is
                    // changed inside this loop.
                    foreach (var canceled in allResults.Where(c => c.IdCanceled.HasValue).ToList())
                    {
                        // A pair is removed only when the canceling entry's Id equals IdCanceled
                        // and both accounting dates match. For example, canceled Id 5 with
                        // IdCanceled 9 and canceling Id 9 on the same date are both dropped; if
                        // the dates differ, both stay.
                        if (canceling.TryGetValue(canceled.IdCanceled.GetValueOrDefault(), out var canceling_)
                            && (canceling_.AccountingDate == canceled.AccountingDate))
                        {
                            allResults.Remove(canceled);
                            allResults.Remove(canceling_);
                        }
                    }

                    filteredResult.AddRange(query, allResults);
                }

                return filteredResult;
            });
        }

        #endregion
    }
}
