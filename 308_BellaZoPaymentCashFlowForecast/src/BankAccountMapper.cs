/*
 * Derives, for each open-item main account of a client, the bank account with the latest balance
 * change in the past 13 months. GetBankAccountMapping builds one balance query per combination of
 * open-item main type and bank account type. It sends all queries through ReceiveSimpleBalances in
 * one call and reduces the results to a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class BankAccountMapper
    {
        public Func<IMandatoryClient, List<IMainAccount>> ReceiveBankAccounts;

        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        public Dictionary<IMainAccount, IMainAccount> GetBankAccountMapping(IMandatoryClient mandatoryClient)
        {
            IEnumerable<IMainAccount> bankAccounts = GetBankAccounts(mandatoryClient);
            // With no bank account or only one there is nothing to choose, so an empty mapping is
            // returned without querying balances.
            if (!bankAccounts.AreMultiple())
            {
                return new Dictionary<IMainAccount, IMainAccount>();
            }

            List<QueryByDateParameter> queries = CreateQueries(mandatoryClient, bankAccounts);

            SimpleBalanceResult result = ReceiveSimpleBalances(queries.ToArray());

            // Results are grouped by their first account, cast to IMainAccount. In each group the
            // entry with the latest LastChange wins, and its second account becomes the mapped
            // bank account. OrderBy is stable, so among equal LastChange values the entry
            // delivered last is chosen.
            return result
                .GroupBy(b => (IMainAccount) b.Accounts[0])
                .ToDictionary(g => g.Key,
                    g => (IMainAccount) g.OrderBy(b => b.LastChange)
                        .Last()
                        .Accounts[1]);
        }

        private static List<QueryByDateParameter> CreateQueries(IMandatoryClient mandatoryClient,
            IEnumerable<IMainAccount> bankAccounts)
        {
            List<QueryByDateParameter> result = new List<QueryByDateParameter>();
            // Example: two open-item main types and bank accounts of three types give six queries,
            // each over real data from 13 months before today onward.
            foreach (IMainAccountType type in mandatoryClient.GetAvailableMainTypes()
                .Where(t => t.OpenItem))
            {
                foreach (IGrouping<IAccountType, IMainAccount> grouping in bankAccounts.GroupBy(a => a.Type))
                {
                    QueryByDateParameter queryParameter = new QueryByDateParameter(mandatoryClient, null,
                        TransactionDataEnum.RealData, DateTime.Today.AddMonths(-13), DateTime.MaxValue);
                    queryParameter.Add(new AccountFilter(type, false));
                    queryParameter.Add(new AccountFilter(grouping));

                    result.Add(queryParameter);
                }
            }

            return result;
        }

        private IEnumerable<IMainAccount> GetBankAccounts(IMandatoryClient mandatoryClient)
        {
            if (ReceiveBankAccounts == null)
            {
                return new List<IMainAccount>();
            }

            return ReceiveBankAccounts(mandatoryClient);
        }
    }
}
