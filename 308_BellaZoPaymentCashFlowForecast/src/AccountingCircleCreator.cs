/*
 * Turns expected settlements of open items into forecast accounting circles, one circle per item,
 * each booking the clearing amount between the item's main account and a bank account. All inputs
 * come from delegate fields that the caller assigns. GetAccountingCircles drops queries that fail
 * CanBeRelevant and groups the rest by mandatory client. For each client it resolves the bank
 * accounts and a document type, fetches the items to clear and builds a sorted list of circles.
 * BankAccountUsageInfo picks the bank account for each circle: a mapped account if there is one,
 * otherwise the client's first bank account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class AccountingCircleCreator
    {
        private class BankAccountUsageInfo
        {
            private readonly Dictionary<IMainAccount, IMainAccount> _bankAccountMapping;

            /// <summary>
            /// Null when the client has no bank accounts, which is exactly what HasBankAccount
            /// reports.
            /// </summary>
            private readonly IMainAccount _defaultBankAccount;

            public BankAccountUsageInfo(IMainAccount defaultBankAccount,
                Dictionary<IMainAccount, IMainAccount> bankAccountMapping)
            {
                _defaultBankAccount = defaultBankAccount;
                _bankAccountMapping = bankAccountMapping;
            }

            /// <summary>
            /// Looks the account up by the dictionary's key equality. An unmapped account gets the
            /// default, and so does every account when the mapping is empty; the default may be
            /// null.
            /// </summary>
            public IMainAccount GetBankAccountFor(IMainAccount mainAccount)
            {
                if (_bankAccountMapping.ContainsKey(mainAccount))
                {
                    return _bankAccountMapping[mainAccount];
                }

                return _defaultBankAccount;
            }

            public bool HasBankAccount()
            {
                return _defaultBankAccount != null;
            }
        }

        /// <summary>
        /// Invoked only when AreMultiple holds for the client's bank accounts, and then without a
        /// null check, so it must be set in that case.
        /// </summary>
        public Func<IMandatoryClient, Dictionary<IMainAccount, IMainAccount>> ReceiveBankAccountMappings;

        public Func<IMandatoryClient, List<IMainAccount>> ReceiveBankAccounts;

        /// <summary>
        /// Optional: when it is unset or returns null, the client produces no circles.
        /// </summary>
        public Func<IDocumentType> ReceiveDefaultDocumentType;

        /// <summary>
        /// Called without a null check for every circle built, so it must be set whenever there are
        /// items to clear.
        /// </summary>
        public Func<IAccountingUnit> ReceiveDefaultAccountingUnit;

        /// <summary>
        /// Must be set once a client has a bank account and a document type; a zero ClearingAmount
        /// anywhere in its list aborts with ArgumentException.
        /// </summary>
        public Func<IMandatoryClient, List<ItemToClear>> ReceiveItemsToClear;

        public AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] queries)
        {
            AccountingCircleResult result = new AccountingCircleResult(queries);
            // The equatable wrapper lets queries for the same client fall into one group, so
            // circles are built once per client rather than once per query.
            foreach (IGrouping<MandatoryClientEquatable<IMandatoryClient>, QueryByDateFieldParameter> group in queries
                .Where(CanBeRelevant)
                .GroupBy(p => new MandatoryClientEquatable<IMandatoryClient>(p.MandatoryClient)))
            {
                IEnumerable<AccountingCircle> accountingCircles = GetAccountingCircles(group.Key.MandatoryClient);
                // Tags every circle of this client with the fixed source identifier and caption
                // before they are handed out.
                accountingCircles.SetSourceInformation("7D593660-3F41-427A-9E99-F971ED44D96A",
                    Properties.Resources.Caption);
                foreach (QueryByDateFieldParameter query in queries)
                {
                    result.AddRange(query, accountingCircles.Where(query.Match).ToList());
                }
            }

            return result;
        }

        private bool CanBeRelevant(QueryByDateFieldParameter query)
        {
            IEnumerable<IMainAccount> bankAccounts = GetBankAccounts(query.MandatoryClient);
            // Without any bank account there is no cash flow to forecast, so the query is skipped
            // outright.
            if (bankAccounts.None())
            {
                return false;
            }

            // Every account filter must hit a bank account, an open-item main type or an open-item
            // type. A query with no filters passes, because All is true on an empty sequence.
            return query.GetAccountFilter()
                .All(filter =>
                {
                    if (filter.MatchAny(bankAccounts))
                    {
                        return true;
                    }

                    return filter.MatchAny(query.MandatoryClient.GetAvailableMainTypes()
                               .Where(t => t.OpenItem)) ||
                           filter.MatchAny(query.MandatoryClient.GetAvailableOpenItemTypes());
                });
        }

        private AccountingCircle CreateAccountingCircle(IDocumentType documentType,
            BankAccountUsageInfo bankInfo, ItemToClear itemToClear)
        {
            IMainAccount targetMainAccount = itemToClear.OpenItem.MainAccount;
            // The same date is set as TimeCreation on both the circle and its data below.
            DateTime accountingDate = itemToClear.ExpectedDate.Minimal(DateTime.Today);
            User user = itemToClear.OpenItem.UserCreation;
            AccountingCircle result = new AccountingCircle(ReceiveDefaultAccountingUnit(), null, documentType,
                user)
            {
                TimeCreation = accountingDate
            };

            // Cannot return null here, because GetAccountingCircles returns early when there is no
            // default bank account.
            IMainAccount bankAccount = bankInfo.GetBankAccountFor(targetMainAccount);

            // Books the clearing amount on the item's side between its main account and the bank
            // account, then links the open item itself on that same side.
            result.Add(itemToClear.ClearingSide, targetMainAccount, bankAccount, itemToClear.ClearingAmount)
                .Add(itemToClear.ClearingSide, itemToClear.OpenItem);

            string accountingText = GetAccountingText(itemToClear);

            AccountingCircleData data = new AccountingCircleData(accountingDate, itemToClear.ClearingDate,
                itemToClear.OpenItem.Number, accountingText, itemToClear.Memo, user)
            {
                TimeCreation = accountingDate
            };
            result.Add(data);
            // Stores the open item's Id so the circle can be traced back to the item it forecasts.
            result.Source.Reference = itemToClear.OpenItem.Id;

            return result;
        }

        private IEnumerable<AccountingCircle> CreateAccountingCircles(IDocumentType documentType,
            BankAccountUsageInfo bankInfo, IEnumerable<ItemToClear> clears)
        {
            return clears.Select(c => CreateAccountingCircle(documentType, bankInfo, c))
                .ToList();
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles(IMandatoryClient mandatoryClient)
        {
            BankAccountUsageInfo bankInfo = GetBankInfo(mandatoryClient);
            if (!bankInfo.HasBankAccount())
            {
                return new List<AccountingCircle>();
            }

            IDocumentType documentType = GetDocumentType();
            if (documentType == null)
            {
                return new List<AccountingCircle>();
            }

            List<ItemToClear> clears = ReceiveItemsToClear(mandatoryClient);
            // Checked before any circle is built, so a single zero amount fails the whole client
            // and leaves no partial result.
            if (clears.Any(i => i.ClearingAmount == decimal.Zero))
            {
                throw new ArgumentException();
            }

            // Circles with equal AccountingDate are ordered by DocumentDate, and OrderBy keeps
            // item order for full ties.
            return CreateAccountingCircles(documentType, bankInfo, clears)
                .OrderBy(c => c.AccountingDate)
                .ThenBy(c => c.DocumentDate)
                .ToList();
        }

        private static string GetAccountingText(ItemToClear itemToClear)
        {
            // Overdue items put their clearing date into the overdue text; all other items get the
            // plain expected text.
            string text = itemToClear.IsOverdue ?
                string.Format(Properties.Resources.AccountingTextOverdue, itemToClear.ClearingDate) :
                Properties.Resources.AccountingTextExpected;
            // Example: expected on the 10th and due on the 3rd gives a practice of 7 days. An
            // expected date before the clearing date gives a negative count. A difference of less
            // than a day gives 0, and the text is still appended.
            if (itemToClear.ExpectedDate != itemToClear.ClearingDate)
            {
                int practice = (itemToClear.ExpectedDate - itemToClear.ClearingDate).Days;
                text += " " + string.Format(Properties.Resources.AccountingTextPractice, practice);
            }

            return text;
        }

        private IEnumerable<IMainAccount> GetBankAccounts(IMandatoryClient mandatoryClient)
        {
            // An unset delegate means no bank accounts, which makes every query irrelevant and
            // every client yield no circles.
            if (ReceiveBankAccounts == null)
            {
                return new List<IMainAccount>();
            }

            return ReceiveBankAccounts(mandatoryClient);
        }

        private BankAccountUsageInfo GetBankInfo(IMandatoryClient mandatoryClient)
        {
            IEnumerable<IMainAccount> mainAccounts = GetBankAccounts(mandatoryClient);
            // The first account is the default; it is null for an empty list, which HasBankAccount
            // detects later.
            IMainAccount defaultBankAccount = mainAccounts.FirstOrDefault();
            // With a single account the mapping is skipped, so every main account books to that
            // one account.
            Dictionary<IMainAccount, IMainAccount> bankAccountMapping =
                mainAccounts.AreMultiple() ? ReceiveBankAccountMappings(mandatoryClient) : new Dictionary<IMainAccount, IMainAccount>();

            return new BankAccountUsageInfo(defaultBankAccount, bankAccountMapping);
        }

        private IDocumentType GetDocumentType()
        {
            if (ReceiveDefaultDocumentType == null)
            {
                return null;
            }

            return ReceiveDefaultDocumentType();
        }
    }
}
