/*
 * Holds the fixed inputs of one reconciliation run: the client, two account lists, a transaction
 * data choice and a begin and end date. The constructor rejects a missing client or account list,
 * and IsRelevant checks whether an account is in either list.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class ReconciliationQuery
    {
        public ReconciliationQuery(IMandatoryClient mandatoryClient, List<IMainAccount> compensationAccounts, List<IMainAccount> nominalAccounts,
            TransactionDataEnum transactionData, DateTime begin, DateTime end)
        {
            // Begin and End are not checked, so begin may be later than end.
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
            Condition.ArgumentIsNotNull(compensationAccounts, nameof(compensationAccounts));
            Condition.ArgumentsAreNotNull(compensationAccounts, nameof(compensationAccounts));
            Condition.ArgumentIsNotNull(nominalAccounts, nameof(nominalAccounts));
            Condition.ArgumentsAreNotNull(nominalAccounts, nameof(nominalAccounts));

            MandatoryClient = mandatoryClient;
            // The lists are kept as given, not copied, so the caller's later changes to them
            // change what IsRelevant reports.
            CompensationAccounts = compensationAccounts;
            NominalAccounts = nominalAccounts;
            TransactionData = transactionData;
            Begin = begin;
            End = end;
        }

        public bool IsRelevant(IMainAccount account)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));

            // Each call scans both lists in turn, matching with the account type's Equals, so an
            // account in both lists counts once.
            return CompensationAccounts.Contains(account) || NominalAccounts.Contains(account);
        }

        public DateTime Begin { get; }
        public DateTime End { get; }
        public IMandatoryClient MandatoryClient { get; }
        public List<IMainAccount> CompensationAccounts { get; }
        public List<IMainAccount> NominalAccounts { get; }
        public TransactionDataEnum TransactionData { get; }
    }
}
