/*
 * Groups accounting circles by the query that found them, comparing queries with
 * QueryParameterComparer so that equal queries share one list. The constructor creates an empty
 * list per given query, so GetResults knows every asked query even without hits. Add and AddRange
 * append to the matching list, creating it when missing. Enumeration flattens all lists and yields
 * a circle found by several queries once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Antwort auf Abfragen nach Buchungssätzen: die Buchungssätze je Abfrage. Die Aufzählung
    /// liefert jeden Buchungssatz aller Abfragen einmal.
    /// </summary>
    public sealed class AccountingCircleResult : IEnumerable<AccountingCircle>
    {
        /// <summary>
        /// Keys that the comparer treats as equal share one list, even when they are different
        /// objects.
        /// </summary>
        private readonly Dictionary<QueryByDateFieldParameter, List<AccountingCircle>> _results =
            new Dictionary<QueryByDateFieldParameter, List<AccountingCircle>>(QueryParameterComparer<QueryByDateFieldParameter>.Instance);

        public AccountingCircleResult(IEnumerable<QueryByDateFieldParameter> queries)
        {
            Condition.ArgumentIsNotNull(queries, nameof(queries));

            foreach (var query in queries)
            {
                // A query given twice maps to the same list, since GetList checks before adding.
                GetList(query);
            }
        }

        /// <summary>
        /// Übernimmt die Antworten eines anderen Ergebnisses, etwa einer weiteren Datenquelle.
        /// </summary>
        public void Add(AccountingCircleResult result)
        {
            Condition.ArgumentIsNotNull(result, nameof(result));

            foreach (var item in result._results)
            {
                // Lists are appended, not replaced; a circle present on both sides appears twice
                // in that query's list, and only enumeration removes the repeat.
                AddRange(item.Key, item.Value);
            }
        }

        public void AddRange(QueryByDateFieldParameter query, IEnumerable<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));

            GetList(query).AddRange(accountingCircles);
        }

        public IEnumerator<AccountingCircle> GetEnumerator()
        {
            // If circle X was found by queries A and B, it is yielded once, by the default
            // equality of AccountingCircle.
            return _results.Values.SelectMany(circles => circles).Distinct().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerable<AccountingCircle> GetResults(QueryByDateFieldParameter query)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));

            // An unknown query gives an empty sequence rather than throwing.
            return _results.TryGetValue(query, out var circles) ? circles.AsEnumerable() : Enumerable.Empty<AccountingCircle>();
        }

        private List<AccountingCircle> GetList(QueryByDateFieldParameter query)
        {
            if (!_results.TryGetValue(query, out var circles))
            {
                circles = new List<AccountingCircle>();
                _results.Add(query, circles);
            }

            return circles;
        }
    }
}
