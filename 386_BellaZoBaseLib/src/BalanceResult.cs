/*
 * Collects balances per date query, with one accumulator for each query. Accumulators are created
 * up front for the queries given to the constructor and on demand for any other query passed to
 * AddBalances. Queries the comparer deems equal share one accumulator, so their balances end up
 * together. Enumeration and SetFilter walk all accumulators in dictionary order, and Add merges
 * another result into this one query by query.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Antwort auf Saldenabfragen: die Salden je Abfrage, Salden derselben Konten aus mehreren
    /// Quellen zusammengefasst. Die Aufzählung liefert die Salden aller Abfragen.
    /// </summary>
    public abstract class BalanceResult<TBalance, TAccumulator> : IEnumerable<TBalance>
        where TBalance : Balance
        where TAccumulator : BalanceAccumulator<TBalance>, new()
    {
        /// <summary>
        /// Keyed through the query comparer rather than by reference, so two query objects it deems
        /// equal map to the same accumulator.
        /// </summary>
        private readonly Dictionary<QueryByDateParameter, TAccumulator> _results =
            new Dictionary<QueryByDateParameter, TAccumulator>(QueryParameterComparer<QueryByDateParameter>.Instance);

        protected BalanceResult(IEnumerable<QueryByDateParameter> queries)
        {
            Condition.ArgumentIsNotNull(queries, nameof(queries));

            // Every query is registered up front, so GetBalances on it yields its accumulator's
            // balances even if none were added; a repeated query reuses the existing entry instead
            // of throwing.
            foreach (var query in queries)
            {
                GetAccumulator(query);
            }
        }

        public void AddBalances(QueryByDateParameter query, IEnumerable<TBalance> balances)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));
            Condition.ArgumentIsNotNull(balances, nameof(balances));

            GetAccumulator(query).AddRange(balances);
        }

        public IEnumerable<TBalance> GetBalances(QueryByDateParameter query)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));

            // An unknown query gives an empty sequence, not an exception.
            return _results.TryGetValue(query, out var accumulator) ? accumulator.GetBalances() : Enumerable.Empty<TBalance>();
        }

        public IEnumerator<TBalance> GetEnumerator()
        {
            return _results.Values.SelectMany(a => a.GetBalances()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Setzt den Filter auf Buchungseinheit und Menge an allen Salden.
        /// </summary>
        public void SetFilter(IAccountingUnit accountingUnit, bool quantified)
        {
            foreach (var balance in this)
            {
                balance.SetFilter(accountingUnit, quantified);
            }
        }

        protected void Add(BalanceResult<TBalance, TAccumulator> result)
        {
            Condition.ArgumentIsNotNull(result, nameof(result));

            // Goes through AddBalances: a query found only in the other result gets a new
            // accumulator here, and a matching query receives the other result's balances on top
            // of its own.
            foreach (var item in result._results)
            {
                AddBalances(item.Key, item.Value.GetBalances());
            }
        }

        private TAccumulator GetAccumulator(QueryByDateParameter query)
        {
            if (!_results.TryGetValue(query, out var accumulator))
            {
                // The new() constraint on TAccumulator lets it be built here without arguments.
                accumulator = new TAccumulator();
                _results.Add(query, accumulator);
            }

            return accumulator;
        }
    }
}
