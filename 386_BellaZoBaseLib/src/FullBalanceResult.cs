using System.Collections.Generic;

namespace BellaZo.Base.Lib
{
    public sealed class FullBalanceResult : BalanceResult<FullBalance, FullBalanceAccumulator>
    {
        public FullBalanceResult(IEnumerable<QueryByDateParameter> queries) : base(queries)
        {
        }

        /// <summary>
        /// Übernimmt die Salden eines anderen Ergebnisses, etwa einer weiteren Datenquelle.
        /// </summary>
        public void Add(FullBalanceResult result)
        {
            base.Add(result);
        }
    }
}
