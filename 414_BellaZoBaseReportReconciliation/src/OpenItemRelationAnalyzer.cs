/*
 * Groups open-item accounts into connected sets. Accounts with a balance of an available open-item
 * type in the query period seed the sets. Balances over the whole history that filter on two
 * open-item types each link two accounts and merge their sets. ReceiveSimpleBalances must be
 * assigned before GetOpenItemRelations runs, because both query batches go through it on a worker
 * task. Only sets that hold at least one account from the period query are returned.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class OpenItemRelationAnalyzer
    {
        /// <summary>
        /// Invoked on the task's thread. The Account and Accounts entries in its results must be
        /// IOpenItemAccount instances, or the casts below throw.
        /// </summary>
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        public Task<List<List<IOpenItemAccount>>> GetOpenItemRelations(ReconciliationQuery query)
        {
            Condition.ArgumentIsNotNull(query, "query");

            return Task<List<List<IOpenItemAccount>>>.Factory.StartNew(delegate
            {
                var openItems = ReceiveSimpleBalances(GetQueries(query).ToArray()).Select(b => b.Account).Cast<IOpenItemAccount>().ToList();


                if (openItems.None())
                {
                    return new List<List<IOpenItemAccount>>();
                }

                // Each account starts in a one-element group. An account that occurs twice in the
                // period results makes ToDictionary throw.
                var dict = openItems.ToDictionary(op => op, op => new List<IOpenItemAccount> { op });

                var crossBalances = ReceiveSimpleBalances(GetCrossQueries(query).ToArray());

                foreach (var b in crossBalances)
                {
                    var op1 = (IOpenItemAccount)b.Accounts[0];
                    var op2 = (IOpenItemAccount)b.Accounts[1];


                    if (!dict.ContainsKey(op1))
                    {
                        dict.Add(op1, new List<IOpenItemAccount> { op1 });
                    }
                    if (!dict.ContainsKey(op2))
                    {
                        dict.Add(op2, new List<IOpenItemAccount> { op2 });
                    }
                    var list1 = dict[op1];
                    var list2 = dict[op2];

                    // Accounts already in one group share the same list instance, so nothing is
                    // moved.
                    if (list1 != list2)
                    {
                        // The smaller list is merged into the larger, and each moved account is
                        // repointed to it. For example, linking {A,B} with {C} appends C to the
                        // first list and maps C to it.
                        var bigList = list1.Count >= list2.Count ? list1 : list2;
                        var smallList = list1.Count < list2.Count ? list1 : list2;
                        foreach (var o in smallList)
                        {
                            bigList.Add(o);
                            dict[o] = bigList;
                        }
                    }

                }

                // Distinct compares lists by reference, so each group appears once. Groups made
                // only of accounts found through the history links are dropped.
                var relais = from list in dict.Values.Distinct()
                             where list.Any(openItems.Contains)
                             select list;

                return relais.ToList();
            });
        }

        /// <summary>
        /// Every ordered pair of types, including a type paired with itself, gives one query over
        /// all dates, so three types give nine queries.
        /// </summary>
        private IEnumerable<QueryByDateParameter> GetCrossQueries(ReconciliationQuery query)
        {
            var openItemTypes = query.MandatoryClient.GetAvailableOpenItemTypes().ToList();
            foreach (var oiType1 in openItemTypes)
            {
                foreach (var oiType2 in openItemTypes)
                {
                    var parameter = new QueryByDateParameter(query.MandatoryClient, null, query.TransactionData, DateTime.MinValue.Date, DateTime.MaxValue.Date);
                    parameter.Add(new AccountFilter(oiType1, false));
                    parameter.Add(new AccountFilter(oiType2, false));
                    yield return parameter;
                }
            }
        }

        private IEnumerable<QueryByDateParameter> GetQueries(ReconciliationQuery query)
        {
            var openItemTypes = query.MandatoryClient.GetAvailableOpenItemTypes().ToList();
            foreach (var oiType in openItemTypes)
            {
                var parameter = new QueryByDateParameter(query.MandatoryClient, null, query.TransactionData, query.Begin, query.End);
                parameter.Add(new AccountFilter(oiType, false));
                yield return parameter;
            }
        }
    }

}
