using System.Collections.Generic;

namespace BellaZo.Base.Lib
{
    public sealed class SimpleBalanceResult : BalanceResult<SimpleBalance, SimpleBalanceAccumulator>
    {
        public SimpleBalanceResult(IEnumerable<QueryByDateParameter> queries) : base(queries)
        {
        }

        /// <summary>
        /// Übernimmt die Salden eines anderen Ergebnisses, etwa einer weiteren Datenquelle.
        /// </summary>
        public void Add(SimpleBalanceResult result)
        {
            base.Add(result);
        }
    }
}
