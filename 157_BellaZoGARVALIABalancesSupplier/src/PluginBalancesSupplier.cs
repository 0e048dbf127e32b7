/*
 * Supplies balance figures and change-in-value dates for assessment items and proceedings by
 * building real-data queries and passing them to the injected transaction data facade. Balance
 * lookups put the relevant main accounts and the proceeding's available internal accounts as two
 * account filters on one query. The date-setting path gathers each item with its subordinates
 * keyed by main account, fetches non-cancelled accounting circles once for all of them, and writes
 * the latest accounting date back onto each item. The facade properties are set through
 * requirement injection and must be filled before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using Condition = BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.GARVALIA.BalancesSupplier
{
    public sealed class PluginBalancesSupplier : Plugin, IPluginBalancesSupplier
    {
        #region Requirements

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Every query in the shown methods goes through this facade, so a null value fails on the
        /// first call.
        /// </summary>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        #endregion

        #region IPluginBalancesSupplier Members

        public IEnumerable<FullBalance> GetFullBalances(IAssessmentItemBase assessmentItemBase,
                                                        Assessment assessment)
        {
            // The extreme DateTime values make the range span the whole calendar the type can
            // hold.
            return GetFullBalances(assessmentItemBase, assessment, DateTime.MinValue, DateTime.MaxValue);
        }

        public IEnumerable<FullBalance> GetFullBalances(IAssessmentItemBase assessmentItemBase,
                                                        Assessment assessment, DateTime begin, DateTime end)
        {
            Condition.ArgumentIsNotNull(assessmentItemBase, "assessmentItemBase");
            Condition.ArgumentIsNotNull(assessment, "assessment");

            QueryByDateParameter queryByDateParameter = new QueryByDateParameter(assessmentItemBase.MandatoryClient,
                                                                                 assessment,
                                                                                 TransactionDataEnum.RealData,
                                                                                 begin, end);
            List<IAccount> accounts;
            // A non-subordinate is treated as an IAssessmentItem so that its subordinates' main
            // accounts join the filter; a subordinate contributes only its own main account.
            if (!assessmentItemBase.IsSubordinate)
            {
                accounts = ((IAssessmentItem) assessmentItemBase).GetMainAccountsSubordinatesIncluded().Cast<IAccount>().
                    ToList();
            }
            else
            {
                accounts = new List<IAccount>();
                accounts.Add(assessmentItemBase.MainAccount);
            }

            // Montantes aplicáveis
            queryByDateParameter.Add(new AccountFilter(accounts));

            // Montantes internos aplicáveis
            IEnumerable<IInternalAccount> internalAccounts = assessmentItemBase.Proceeding.GetAvailableInternalAccounts();
            // Both filters go on the same parameter, and that parameter is sent as a one-element
            // array.
            queryByDateParameter.Add(new AccountFilter(internalAccounts));

            return PluginTransactionDataFacade.GetFullBalances(new[] {queryByDateParameter});
        }

        public Dictionary<IAccount, FullBalance[]> GetFullBalances(IProceeding proceeding,
                                                                   Assessment assessment, DateTime begin, DateTime end)
        {
            Condition.ArgumentIsNotNull(proceeding, "proceeding");
            Condition.ArgumentIsNotNull(assessment, "assessment");

            QueryByDateParameter queryByDateParameter = new QueryByDateParameter(proceeding.MandatoryClient,
                                                                                 assessment,
                                                                                 TransactionDataEnum.RealData,
                                                                                 begin, end);

            // Montantes aplicáveis
            queryByDateParameter.Add(
                new AccountFilter(
                    proceeding.GetAvailableAssessmentItems().Select(
                        ai => ai.MainAccount)));

            // Montantes internos aplicáveis
            IEnumerable<IInternalAccount> internalAccounts = proceeding.GetAvailableInternalAccounts();
            queryByDateParameter.Add(new AccountFilter(internalAccounts));

            // Grouping by account gives one array per account, so accounts with no returned
            // balances never appear as keys and callers must handle a missing key.
            return PluginTransactionDataFacade.GetFullBalances(new[] {queryByDateParameter}).
                GroupBy(b => b.Account).
                ToDictionary(gr => gr.Key, gr => gr.ToArray());
        }

        public DateTime SetChangeInValueLastDate(IAssessmentItem assessmentItem, Assessment assessment)
        {
            Condition.ArgumentIsNotNull(assessmentItem, "assessmentItem");
            Condition.ArgumentIsNotNull(assessment, "assessment");

            // Runs the batch path with a single item, then reads the stored date back from that
            // item.
            SetChangeInValueLastDate(new[] {assessmentItem}, assessment);
            return assessmentItem.GetChangeInValueLastDate(assessment);
        }

        public void SetChangeInValueLastDate(IAssessmentItem[] assessmentItems, Assessment assessment)
        {
            Condition.ArgumentIsNotNull(assessmentItems, "assessmentItems");
            // An empty array returns before the remaining checks, so a null assessment is not
            // rejected in that case.
            if (assessmentItems.None())
            {
                return;
            }

            Condition.ArgumentsAreNotNull(assessmentItems, "assessmentItems");
            // One client is required because the circle query is built from the first item's
            // proceeding and its client.
            Condition.ArgumentIs(
                assessmentItems, items => items.Select(ai => ai.MandatoryClient).Distinct().IsSingle(),
                "assessmentItems", "Multiple MandatoryClients");
            Condition.ArgumentIsNotNull(assessment, "assessment");

            // Lista de montantes
            Dictionary<IMainAccount, IAssessmentItemBase> assessmentItemBases =
                assessmentItems.SelectMany(ai => new IAssessmentItemBase[] {ai}.Concat(ai.GetAssessmentItemsSubordinate())).ToDictionary(
                    ai => ai.MainAccount);

            // The dictionary above holds each item and each subordinate under its main account;
            // ToDictionary throws if two of them share a main account. The first item's proceeding
            // also provides the periodical-commitment internal accounts used as the second filter.
            IProceeding proceeding = assessmentItems.First().Proceeding;
            // ToList runs the query once, so the loop below filters an in-memory list instead of
            // querying the facade again for every item.
            List<AccountingCircle> notCanceledAccountingCircles = GetNotCanceledAccountingCircles(proceeding, assessment,
                                                                                                  new AccountFilter(
                                                                                                      assessmentItemBases
                                                                                                          .Keys),
                                                                                                  new AccountFilter(
                                                                                                      proceeding.
                                                                                                          GetInternalAccountsPeriodicalCommitment())).
                ToList();

            // Atualização
            foreach (
                KeyValuePair<IMainAccount, IAssessmentItemBase> assessmentItemBase in
                    assessmentItemBases)
            {
                // Each item receives only the circles that book its main account; an item with no
                // such circles is still visited and gets DateTime.MinValue.
                SetChangeInValueLastDate(
                    notCanceledAccountingCircles.Where(c => c.Books(assessmentItemBase.Key)), assessmentItemBase.Value,
                    assessment);
            }
        }

        private IEnumerable<AccountingCircle> GetNotCanceledAccountingCircles(IProceeding proceeding,
                                                                              Assessment assessmentSchema,
                                                                              params AccountFilter[] accountFilters)
        {
            // No begin or end date is set here, unlike the balance queries, so the filters limit
            // circles only by client, assessment, real data and accounts.
            var queryByDateFieldParameter = new QueryByDateFieldParameter(proceeding.MandatoryClient)
                                                {
                                                    Assessment = assessmentSchema,
                                                    TransactionData = TransactionDataEnum.RealData
                                                };
            queryByDateFieldParameter.AddRange(accountFilters);
            IEnumerable<AccountingCircle> notCanceledAccountingCircles =
                PluginTransactionDataFacade.GetAccountingCircles(new[] {queryByDateFieldParameter}).
                    Where(c => !c.IsCancelation);
            return notCanceledAccountingCircles;
        }

        private static void SetChangeInValueLastDate(IEnumerable<AccountingCircle> accountingCircles,
                                                     IAssessmentItemBase assessmentItem,
                                                     Assessment assessmentSchema)
        {
            DateTime date = DateTime.MinValue;
            // Sorting ascending and taking the last element gives the latest accounting date;
            // circles dated day 5 and day 2 sort to day 2, day 5, and day 5 is kept.
            AccountingCircle[] sortedCircles = accountingCircles.OrderBy(c => c.AccountingDate).ToArray();
            AccountingCircle lastCircle = sortedCircles.LastOrDefault();
            if (lastCircle != null)
            {
                date = lastCircle.AccountingDate;
            }

            // The item is always written, with DateTime.MinValue when no circle matched, so an
            // earlier date is overwritten even when nothing is found.
            assessmentItem.Set(date, assessmentSchema);
        }

        #endregion
    }
}
