/*
 * Collects accounting circle rows for groups of open-item accounts using two delegates that
 * callers must assign before calling. The code takes the account groups from
 * ReceiveOpenItemRelations and flattens them into one account list, builds date parameters
 * spanning every date, and passes them to ReceiveAccountingCircles. It indexes each returned row
 * under every open-item account it books on. Each group then becomes the rows of its accounts
 * placed end to end.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class Matcher
    {
        public Task<List<List<AccountingCircleRow>>> GetAccountingCircleRowLists(ReconciliationQuery query)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));

            return Task<List<List<AccountingCircleRow>>>.Factory.StartNew(() =>
            {
                // Blocks inside the started task until the account groups arrive.
                var opRelationLists = ReceiveOpenItemRelations(query).Result;

                var openItemAccounts = opRelationLists.SelectMany(opList => opList).ToList();

                var clientParameter = query.MandatoryClient;

                var reportTransactionData = query.TransactionData;

                // The date range is fixed to the widest possible span, so query.Begin and
                // query.End do not filter here.
                var dateParameters = QueryByDateFieldParameter.Create(clientParameter, (Assessment)null, reportTransactionData, DateTime.MinValue.Date, DateTime.MaxValue.Date, openItemAccounts);

                // With no parameters, the result is an empty outer list rather than one empty list
                // per group.
                if (dateParameters.None())
                    return new List<List<AccountingCircleRow>>();

                var circlesFromCursor = ReceiveAccountingCircles(dateParameters.ToArray())
                    .Result;

                var acRows = circlesFromCursor.SelectMany(c => c.GetAccountingRows())
                    .ToList();

                // A row booking on two accounts is stored under both.
                var dict = new Dictionary<IOpenItemAccount, List<AccountingCircleRow>>();
                foreach (var r in acRows)
                {
                    foreach (var op in r.GetOpenItemAccountingRowAccounts().Select(a => a.Account).Cast<IOpenItemAccount>())
                    {
                        if (dict.TryGetValue(op, out List<AccountingCircleRow> list))
                            list.Add(r);
                        else
                            dict.Add(op, new List<AccountingCircleRow>() { r });
                    }
                }

                // A row shared by two accounts of one group appears twice in that group's list,
                // and accounts with no rows add nothing.
                return opRelationLists.AsParallel().Select(list =>
                    list.SelectMany(op =>
                    {
                        if (dict.TryGetValue(op, out List<AccountingCircleRow> rows))
                            return rows;
                        return new List<AccountingCircleRow>();
                    })
                        .ToList())
                    .ToList();
            });
        }


        public Func<QueryByDateFieldParameter[], Task<List<AccountingCircle>>> ReceiveAccountingCircles;
        public Func<ReconciliationQuery, Task<List<List<IOpenItemAccount>>>> ReceiveOpenItemRelations;
    }
}
