using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Eine Komponente, die das wiederholte Lesen der Daten der aktuellen Buchung für die Ermittlung von
    /// Buchungskreisen und Salden überflüssig macht.
    /// </summary>
    public sealed class TransactionDataCache
    {
        /// <summary>
        /// Eine globale Einstellung für diese Klasse, ob die Daten der aktuellen Buchung unbedingt anhand der
        /// Kontenfilter (false) oder deren Kontentyp (true) bezogen werden sollen. Im zweiten Fall
        /// entfällt in der Regel die Notwendigkeit weitere Daten zu lesen, was die Anwendung beschleunigt,
        /// allerdings nur funktioniert, wenn die konstellationsbestimmenden Beziehungen innerhalb einer Klasse gleichartig
        /// liegen.
        /// </summary>
        public bool GeneralizeToAccountType;

        /// <summary>
        /// Wird ein leerer Cache-Eintrag gefunden, muss diese Funktion die Ergebnisse bereitstellen.
        /// </summary>
        public Func<QueryByDateFieldParameter[], AccountingCircleResult> ReceiveCurrentAccountingCircles;

        /// <summary>
        /// Wird ein leerer Cache-Eintrag gefunden, muss diese Funktion die Ergebnisse bereitstellen.
        /// </summary>
        public Func<QueryByDateParameter[], FullBalanceResult> ReceiveCurrentFullBalances;

        /// <summary>
        /// Wird ein leerer Cache-Eintrag gefunden, muss diese Funktion die Ergebnisse bereitstellen.
        /// </summary>
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveCurrentSimpleBalances;
        
        /// <summary>
        /// Enthält die gespeicherten Anfragen und die Ergebnisse.
        /// </summary>
        private readonly List<AccountingCircleCacheEntry> _accountingCircleCache = new List<AccountingCircleCacheEntry>();

        /// <summary>
        /// Enthält die gespeicherten Anfragen und die Ergebnisse.
        /// </summary>
        private readonly List<FullBalanceCacheEntry> _fullBalanceCache = new List<FullBalanceCacheEntry>();

        /// <summary>
        /// Die Lebenszeit eines Cache-Eintrag in Sekunden.
        /// </summary>
        private readonly int _lifetime = 60;

        /// <summary>
        /// Enthält die gespeicherten Anfragen und die Ergebnisse.
        /// </summary>
        private readonly List<SimpleBalanceCacheEntry> _simpleBalanceCache = new List<SimpleBalanceCacheEntry>();

        /// <summary>
        /// Erzeugt einen neuen Datenzwischenspeicher.
        /// </summary>
        /// <param name="lifetime">Die Lebenszeit eines Cache-Eintrags in Sekunden.</param>
        public TransactionDataCache(int lifetime)
        {
            // The lifetime is in seconds and replaces the default of 60; a value of 0 or less
            // makes every entry older than the current time, so each later query goes back to the
            // source.
            _lifetime = lifetime;
        }

        /// <summary>
        /// Leert den Zwischenspeicher.
        /// </summary>
        public void Clear()
        {
            // Each list has its own lock, matching the lock taken by its query method, so clearing
            // one kind of cache never waits on a query of another kind.
            lock (_accountingCircleCache)
            {
                _accountingCircleCache.Clear();
            }
            lock (_simpleBalanceCache)
            {
                _simpleBalanceCache.Clear();
            }
            lock (_fullBalanceCache)
            {
                _fullBalanceCache.Clear();
            }
        }

        /// <summary>
        /// Ermittelt die Buchungskreise zu den Anfragen.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        public AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] queries)
        {
            // A call with no arguments arrives as an empty array rather than null and passes this
            // check.
            Condition.ArgumentIsNotNull(queries, "queries");

            // Expiry, lookup and the source call all run under the same lock, so two threads
            // asking for the same query do not both miss and both add an entry. The source
            // delegate is called while the lock is held, so other callers of this kind wait for
            // it.
            lock (_accountingCircleCache)
            {
                // Expired entries are removed before the lookup, so the Any and First checks below
                // never return an entry older than the lifetime.
                InvalidateAccountingCircleCache();

                // The setting is read once per call inside the lock; changing it between calls
                // switches the mode without clearing entries already stored.
                return GeneralizeToAccountType
                    ? GetAccountingCirclesGeneralizedQuery(queries)
                    : GetAccountingCirclesExactQuery(queries);
            }
        }

        /// <summary>
        /// Ermittelt die Saldenzeilen zu den Anfragen.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        public FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");

            lock (_fullBalanceCache)
            {
                InvalidateFullBalanceCache();

                return GeneralizeToAccountType
                    ? GetFullBalancesGeneralizedQuery(queries)
                    : GetFullBalancesExactQuery(queries);
            }
        }

        /// <summary>
        /// Ermittelt die Brutto-Sumen zu den Anfragen.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        public SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");

            lock (_simpleBalanceCache)
            {
                InvalidateSimpleBalanceCache();

                return GeneralizeToAccountType
                    ? GetSimpleBalancesGeneralizedQuery(queries)
                    : GetSimpleBalancesExactQuery(queries);
            }
        }

        /// <summary>
        /// Erzeugt weniger eschränkte Duplikate der Anfragen.
        /// </summary>
        /// <param name="queries">Die zu lockernden Anfragen</param>
        /// <returns></returns>
        private static Dictionary<QueryByDateParameter, QueryByDateParameter> CreateGeneralizedQueries(
            IEnumerable<QueryByDateParameter> queries)
        {
            // ToDictionary throws on duplicate keys, so passing the same query object twice, or
            // two queries that compare equal, fails here; two different originals may map to the
            // same generalized query.
            return queries.ToDictionary(query => query, CreateGeneralizedQuery);
        }

        /// <summary>
        /// Erzeugt weniger eschränkte Duplikate der Anfragen.
        /// </summary>
        /// <param name="queries">Die zu lockernden Anfragen</param>
        /// <returns></returns>
        private static Dictionary<QueryByDateFieldParameter, QueryByDateFieldParameter> CreateGeneralizedQueries(
            IEnumerable<QueryByDateFieldParameter> queries)
        {
            return queries.ToDictionary(query => query, CreateGeneralizedQuery);
        }

        /// <summary>
        /// Erzeugt ein weniger eschränktes Duplikat der Anfrage.
        /// </summary>
        /// <param name="query">Die zu lockernde Anfrage</param>
        /// <returns></returns>
        private static QueryByDateParameter CreateGeneralizedQuery(QueryByDateParameter query)
        {
            // A query without account filters, or with only type-level filters, is already as wide
            // as it can get and is returned unchanged, so it maps to itself.
            if (query.GetAccountFilter().None() ||
                query.GetAccountFilter().All(f => !f.IsLimitedToAccounts))
            {
                return query;
            }

            // The copy keeps client, assessment, data and date range and only replaces each
            // account filter with one on its account type, so results for all accounts of that
            // type are fetched and can later be narrowed per original query.
            var generalized = new QueryByDateParameter(query.MandatoryClient, query.Assessment, query.TransactionData,
                                                       query.Begin, query.End);
            foreach (var filter in query.GetAccountFilter())
            {
                generalized.Add(new AccountFilter(filter.AccountType, filter.IncludeNullAccount));
            }
            return generalized;
        }

        /// <summary>
        /// Erzeugt ein weniger eschränktes Duplikat der Anfrage.
        /// </summary>
        /// <param name="query">Die zu lockernde Anfrage</param>
        /// <returns></returns>
        private static QueryByDateFieldParameter CreateGeneralizedQuery(QueryByDateFieldParameter query)
        {
            // Same widening rule as for QueryByDateParameter; the date field query keeps its own
            // type so the accounting circle cache is keyed consistently.
            if (query.GetAccountFilter().None() ||
                query.GetAccountFilter().All(f => !f.IsLimitedToAccounts))
            {
                return query;
            }

            var generalized = new QueryByDateFieldParameter(query.MandatoryClient, query.Assessment,
                                                            query.TransactionData, query.Begin, query.End);
            foreach (var filter in query.GetAccountFilter())
            {
                generalized.Add(new AccountFilter(filter.AccountType, filter.IncludeNullAccount));
            }
            return generalized;
        }

        /// <summary>
        /// Ermittelt die Buchungskreise zu den Anfragen ohne die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private AccountingCircleResult GetAccountingCirclesExactQuery(QueryByDateFieldParameter[] queries)
        {
            var results = new AccountingCircleResult(queries);
            // Queries are split into hits and misses; all misses of one call go to the source
            // together in a single request instead of one request per query.
            foreach (var queryStatus in queries.GroupBy(HasAccountingCircles))
            {
                if (queryStatus.Key)
                {
                    foreach (var query in queryStatus)
                    {
                        // Cached circle lists are passed on as stored, without cloning, unlike the
                        // balance caches.
                        results.AddRange(query, GetAccountingCirclesFromCache(query));
                    }
                }
                else
                {
                    results.Add(GetAccountingCirclesFromSourceAndCache(queryStatus.ToArray()));
                }
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Buchungskreise zu der Anfrage aus dem Cache.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private IEnumerable<AccountingCircle> GetAccountingCirclesFromCache(QueryByDateFieldParameter query)
        {
            // First cannot fail here because HasAccountingCircles found the entry under the same
            // lock and nothing was removed since.
            return _accountingCircleCache.First(e => e.Query.Equals(query)).AccountingCircles;
        }

        /// <summary>
        /// Ermittelt die Buchungskreise zu den Anfragen direkt aus der Quelle und speichert sie im Cache.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private AccountingCircleResult GetAccountingCirclesFromSourceAndCache(QueryByDateFieldParameter[] queries)
        {
            // One cache entry is added per query; if the delegate throws, nothing is cached and
            // the exception reaches the caller.
            var results = ReceiveCurrentAccountingCircles(queries);
            foreach (var queryByDateParameter in queries)
            {
                // ToList materializes the results now, so the entry does not depend on the result
                // object staying unchanged.
                _accountingCircleCache.Add(new AccountingCircleCacheEntry
                                           {
                                               Query = queryByDateParameter,
                                               AccountingCircles = results.GetResults(queryByDateParameter).ToList()
                                           });
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Buchungskreise zu den Anfragen, indem die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private AccountingCircleResult GetAccountingCirclesGeneralizedQuery(QueryByDateFieldParameter[] queries)
        {
            var queryMapping = CreateGeneralizedQueries(queries);
            // The widened queries go through the exact path, so they are cached and reused under
            // their widened form; the result is then filtered back down.
            var queryResult = GetAccountingCirclesExactQuery(queryMapping.Values.ToArray());
            var result = new AccountingCircleResult(queries);
            foreach (var mapping in queryMapping)
            {
                // Match narrows the type-level result to what the original query asks for; a query
                // returned unchanged by widening simply matches its own results.
                result.AddRange(mapping.Key, queryResult.GetResults(mapping.Value).Where(mapping.Key.Match));
            }
            return result;
        }

        /// <summary>
        /// Ermittelt die Saldenzeilen zu den Anfragen ohne die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private FullBalanceResult GetFullBalancesExactQuery(QueryByDateParameter[] queries)
        {
            var results = new FullBalanceResult(queries);
            foreach (var queryStatus in queries.GroupBy(HasFullBalances))
            {
                if (queryStatus.Key)
                {
                    foreach (var query in queryStatus)
                    {
                        results.AddBalances(query, GetFullBalancesFromCache(query));
                    }
                }
                else
                {
                    results.Add(GetFullBalancesFromSourceAndCache(queryStatus.ToArray()));
                }
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Saldenzeilen zu der Anfrage aus dem Cache.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private IEnumerable<FullBalance> GetFullBalancesFromCache(QueryByDateParameter query)
        {
            // Balances are cloned when read out of the cache, so a caller changing a returned
            // balance cannot alter the stored copy; AsParallel does not keep the order of the
            // stored list.
            return _fullBalanceCache.First(e => e.Query.Equals(query)).FullBalances.AsParallel().Select(b => b.Clone());
        }

        /// <summary>
        /// Ermittelt die Saldenzeilen zu den Anfragen direkt aus der Quelle und speichert sie im Cache.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private FullBalanceResult GetFullBalancesFromSourceAndCache(QueryByDateParameter[] queries)
        {
            var results = ReceiveCurrentFullBalances(queries);
            foreach (var queryByDateParameter in queries)
            {
                // Cloning on the way in keeps the stored copy apart from the objects returned to
                // the caller in the same call.
                _fullBalanceCache.Add(new FullBalanceCacheEntry
                                      {
                                          Query = queryByDateParameter,
                                          FullBalances =
                                              results.GetBalances(queryByDateParameter).AsParallel().Select(
                                                  b => b.Clone()).ToList()
                                      });
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Saldenzeilen zu den Anfragen, indem die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private FullBalanceResult GetFullBalancesGeneralizedQuery(QueryByDateParameter[] queries)
        {
            var queryMapping = CreateGeneralizedQueries(queries);
            var queryResult = GetFullBalancesExactQuery(queryMapping.Values.ToArray());
            var result = new FullBalanceResult(queries);
            foreach (var mapping in queryMapping)
            {
                result.AddBalances(mapping.Key, queryResult.GetBalances(mapping.Value).Where(mapping.Key.Match));
            }
            return result;
        }

        /// <summary>
        /// Ermittelt die Brutto-Sumen zu den Anfragen ohne die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private SimpleBalanceResult GetSimpleBalancesExactQuery(QueryByDateParameter[] queries)
        {
            var results = new SimpleBalanceResult(queries);
            foreach (var queryStatus in queries.GroupBy(HasSimpleBalances))
            {
                if (queryStatus.Key)
                {
                    foreach (var query in queryStatus)
                    {
                        results.AddBalances(query, GetSimpleBalancesFromCache(query));
                    }
                }
                else
                {
                    results.Add(GetSimpleBalancesFromSourceAndCache(queryStatus.ToArray()));
                }
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Brutto-Sumen zu der Anfrage aus dem Cache.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private IEnumerable<SimpleBalance> GetSimpleBalancesFromCache(QueryByDateParameter query)
        {
            // Cloned on read for the same reason as the full balances; order is not kept because
            // of AsParallel.
            return _simpleBalanceCache.First(e => e.Query.Equals(query)).SimpleBalances.AsParallel().Select(
                b => b.Clone());
        }

        /// <summary>
        /// Ermittelt die Brutto-Sumen zu den Anfragen  direkt aus der Quelle und speichert sie im Cache.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private SimpleBalanceResult GetSimpleBalancesFromSourceAndCache(QueryByDateParameter[] queries)
        {
            var results = ReceiveCurrentSimpleBalances(queries);
            foreach (var queryByDateParameter in queries)
            {
                _simpleBalanceCache.Add(new SimpleBalanceCacheEntry
                                        {
                                            Query = queryByDateParameter,
                                            SimpleBalances =
                                                results.GetBalances(queryByDateParameter).AsParallel().Select(
                                                    b => b.Clone()).ToList()
                                        });
            }
            return results;
        }

        /// <summary>
        /// Ermittelt die Brutto-Sumen zu den Anfragen, indem die Anfragen zu lockern.
        /// </summary>
        /// <param name="queries">Die Anfragen.</param>
        /// <returns></returns>
        private SimpleBalanceResult GetSimpleBalancesGeneralizedQuery(QueryByDateParameter[] queries)
        {
            var queryMapping = CreateGeneralizedQueries(queries);
            var queryResult = GetSimpleBalancesExactQuery(queryMapping.Values.ToArray());
            var result = new SimpleBalanceResult(queries);
            foreach (var mapping in queryMapping)
            {
                result.AddBalances(mapping.Key, queryResult.GetBalances(mapping.Value).Where(mapping.Key.Match));
            }
            return result;
        }

        /// <summary>
        /// Prüft ob, Buchungskreise für die Anfrage im Zwischenspeicher abgelegt sind.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private bool HasAccountingCircles(QueryByDateFieldParameter query)
        {
            return _accountingCircleCache.Any(e => e.Query.Equals(query));
        }

        /// <summary>
        /// Prüft ob, Saldenzeilen für die Anfrage im Zwischenspeicher abgelegt sind.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private bool HasFullBalances(QueryByDateParameter query)
        {
            return _fullBalanceCache.Any(e => e.Query.Equals(query));
        }

        /// <summary>
        /// Prüft ob, Brutto-Sumen für die Anfrage im Zwischenspeicher abgelegt sind.
        /// </summary>
        /// <param name="query">Die Anfrage.</param>
        /// <returns></returns>
        private bool HasSimpleBalances(QueryByDateParameter query)
        {
            return _simpleBalanceCache.Any(e => e.Query.Equals(query));
        }

        /// <summary>
        /// Bereinigt den Cache.
        /// </summary>
        private void InvalidateAccountingCircleCache()
        {
            // Uses local time; an entry exactly at the limit stays. With a lifetime of 60, an
            // entry made at 10:00:00 is removed by a call at 10:01:01 but not by one at 10:01:00.
            var minExecution = DateTime.Now.AddSeconds(-_lifetime);
            _accountingCircleCache.RemoveAll(e => e.Execution < minExecution);
        }

        /// <summary>
        /// Bereinigt den Cache.
        /// </summary>
        private void InvalidateFullBalanceCache()
        {
            var minExecution = DateTime.Now.AddSeconds(-_lifetime);
            _fullBalanceCache.RemoveAll(e => e.Execution < minExecution);
        }

        /// <summary>
        /// Bereinigt den Cache.
        /// </summary>
        private void InvalidateSimpleBalanceCache()
        {
            var minExecution = DateTime.Now.AddSeconds(-_lifetime);
            _simpleBalanceCache.RemoveAll(e => e.Execution < minExecution);
        }

        /// <summary>
        /// Repräsentiert einen Eintrag im Cache.
        /// </summary>
        private class AccountingCircleCacheEntry
        {
            /// <summary>
            /// Set when the entry object is created, which is after the source call returned, so
            /// the lifetime counts from storing rather than from the request.
            /// </summary>
            public readonly DateTime Execution = DateTime.Now;
            public List<AccountingCircle> AccountingCircles;
            public QueryByDateFieldParameter Query;
        }

        /// <summary>
        /// Repräsentiert einen Eintrag im Cache.
        /// </summary>
        private class FullBalanceCacheEntry
        {
            public readonly DateTime Execution = DateTime.Now;
            public List<FullBalance> FullBalances;
            public QueryByDateParameter Query;
        }

        /// <summary>
        /// Repräsentiert einen Eintrag im Cache.
        /// </summary>
        private class SimpleBalanceCacheEntry
        {
            public readonly DateTime Execution = DateTime.Now;
            public QueryByDateParameter Query;
            public List<SimpleBalance> SimpleBalances;
        }
    }
}
