/*
 * Persists accounting circles through named database commands and removes drafts again. Booking
 * runs validation, optional document number generation, open item updates and saves inside one new
 * transaction scope. It then flips each circle's Id sign and stamps it with the same source id and
 * caption that the companion data source uses. Circles from that source carry the negated database
 * id, with the positive id kept in Source.Reference, and both CreateData and the delete command
 * rely on that convention. Deleting drafts also drops their persisted open items that no longer
 * have a balance and that the model facade allows deleting, then notifies the transaction data
 * facade.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;

namespace BellaZo.Base.TransactionDataDynamicData
{
    public sealed class PluginTransactionDataSinkDynamicData : PluginTransactionDataSink, IPluginTransactionDataSinkDynamicData
    {
        public PluginTransactionDataSinkDynamicData()
            : base()
        {
            Config = Properties.Resources.Config;
        }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginDrafts PluginDrafts { get; set; }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginTransactionDataDocumentNumberBuilder PluginTransactionDataDocumentNumberBuilder { get; set; }

        #region IPluginTransactionDataSink

        public override void Book(List<Lib.AccountingCircle> accountingCircles)
        {
            _Book(accountingCircles);
        }

        /// <summary>
        /// Books a single circle whose document type auto-generates numbers while keeping the
        /// number it already has. The check fails unless AutoGeneration is set and the number is
        /// non-blank, and false is passed so _Book skips the number builder.
        /// </summary>
        public void BookUseExistingDocumentNumberIfAutoGeneration(AccountingCircle accountingCircle)
        {
            {
                Condition.IsValidOperationIf(accountingCircle.DocumentType.AutoGeneration && !accountingCircle.DocumentNumber.IsNullOrWhiteSpace(), "accountingCircle.DocumentNumber");
            }

            _Book(new List<AccountingCircle> { accountingCircle }, false);
        }

        public void Delete(AccountingCircle accountingCircle)
        {
            {
                Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            }

            Delete(new[] { accountingCircle });
        }

        public void Delete(IEnumerable<AccountingCircle> accountingCircles)
        {
            // The null-conditional keeps a null argument as null so the following check reports
            // it, and the array lets the sequence be enumerated several times below.
            AccountingCircle[] accountingCirclesArray = accountingCircles?.ToArray();

            // Condition
            {
                Condition.ArgumentIsNotNull(accountingCirclesArray, "accountingCircle");
                // Only drafts may be deleted, so one non-draft circle fails the whole call before
                // anything is removed.
                Condition.IsValidOperationIf(accountingCirclesArray.All(c => c.IsDraft()));
            }

            // Delete from database
            {
                // Parameters are flattened as pairs of Source.Reference and the current user id
                // per circle, so two circles give four values.
                PluginDirectData.ExecuteNonQuery(Namespace, "delete_accounting_circle",
                    GetParameterDeleteAccountingCircles(accountingCirclesArray).ToArray()
                );
            }

            // Delete open items, not used anymore
            DeleteUnusedOpenItems(accountingCirclesArray);

            Kernel.GetPlugin<IPluginTransactionDataFacade>()
                .NotifyBooked(accountingCirclesArray);
        }

        public override AccountingCircleData CreateData(AccountingCircle accountingCircle, DateTime accountingDate, DateTime documentDate, string documentNumber, string text, string memo)
        {
            var userCreation = PluginAuth.Current;

            // The circle's Id is negated back to its database id, and the returned value becomes
            // the new data row's Id. The database gets LeftMax-limited strings (32, 100, 600),
            // while the in-memory item keeps the strings as they were passed.
            var idReturnValue = PluginDirectData.ExecuteNonQuery(
               Namespace,
               "insert_accounting_circle_data",
                -accountingCircle.Id,
                accountingDate,
                documentDate,
                documentNumber.LeftMax(32),
                text.LeftMax(100),
                memo.LeftMax(600),
                userCreation
                );

            var item = new AccountingCircleData(
              accountingDate,
              documentDate,
              documentNumber,
              text,
              memo,
              userCreation);

            item.Id = idReturnValue;

            accountingCircle.Add(item);

            return item;
        }

        public override void CreateText(AccountingRowAccount accountingRowAccount, string text)
        {
            {
                Condition.ArgumentIsNotNull(accountingRowAccount, nameof(accountingRowAccount));
            }

            PluginDirectData.ExecuteNonQuery(
              Namespace,
              "insert_accounting_row_account_text",
               accountingRowAccount,
               text,
               PluginAuth.Current);
        }

        #endregion

        #region Abstract implementations

        protected override IEnumerable<object> ToParameter(AccountingCircleRow accountingRow)
        {
            yield return accountingRow.AccountingCircle.Id;
            // Amount is converted with the circle's default unit, while quantity is converted with
            // the row's own unit, whose id is sent alongside it.
            yield return accountingRow.AccountingCircle.DefaultAccountingUnit.Convert(accountingRow.Amount);
            yield return accountingRow.AccountingUnit.Id;
            yield return accountingRow.AccountingUnit.Convert(accountingRow.Quantity);
        }

        #endregion

        private void _Book(List<AccountingCircle> accountingCircles, bool documentNumberGeneration = true)
        {
            // Testing
            TestAreValid(accountingCircles);

            // Open items and circles are written in one new transaction that is independent of any
            // ambient one, so a failure in any step before Complete rolls all of them back.
            using (var transactionScope = new TransactionScope(TransactionScopeOption.RequiresNew, TimeSpan.Zero))
            {
                // Generate document numbers?
                if (accountingCircles.Any(c => c.DocumentType.AutoGeneration) && documentNumberGeneration)
                {
                    // Only circles with auto-generation get numbers, and only when the caller
                    // didn't ask to keep existing ones.
                    this.PluginTransactionDataDocumentNumberBuilder.SetDocumentNumbersForDrafts(
                       accountingCircles
                       .Where(c => c.DocumentType.AutoGeneration)
                       .ToArray());
                }

                // Book open items
                UpdateOpenItems(accountingCircles);

                SaveOpenItems(accountingCircles);

                // Save accounting circles
                Save(accountingCircles);

                transactionScope.Complete();

                accountingCircles.SetSourceReferenceInformation();

                // This runs after Complete, so only circles whose save went through have their Ids
                // flipped. The source id string matches the one the data source uses, which marks
                // these circles as coming from it.
                ReverseIds(accountingCircles);

                accountingCircles.SetSourceInformation("8A13CC12-307A-4935-BAB0-5AE676B97DE3", Properties.Resources.Caption);
            }
        }

        private void DeleteUnusedOpenItems(AccountingCircle[] accountingCircles)
        {
            // Only persisted open items are considered, and they are grouped by their Type.
            var allOpenItemsByAccountType = accountingCircles
                .SelectMany(c => c.GetOpenItems())
                .Persisted()
                .GroupBy(oi => oi.Type).ToList();

            var allOpenItemsNotUsed = new List<IOpenItemAccount>();

            if (allOpenItemsByAccountType.Any())
            {
                foreach (var openItemByAccountType in allOpenItemsByAccountType)
                {
                    // Querying the balances
                    var query = new QueryByDateParameter(accountingCircles.First().MandatoryClient);

                    // Getting the balances
                    var balances = PluginDrafts.GetSimpleBalances(new[] { query });

                    // An open item counts as unused when no returned balance has it as its
                    // Account.
                    allOpenItemsNotUsed.AddRange(
                        openItemByAccountType
                        .Where(op => balances.None(b => b.Account == op))
                        .ToList());
                }
            }

            if (allOpenItemsNotUsed.Any())
            {
                // Each unused item is tested on its own against the model facade's delete
                // predicate, and only the items that pass are deleted.
                var openItemsNotUsedPossibleToDeleteByRealData = PossibleToDeleteByRealData(allOpenItemsNotUsed).ToArray();

                if (openItemsNotUsedPossibleToDeleteByRealData.Any())
                {
                    PluginModelFacade.Delete(openItemsNotUsedPossibleToDeleteByRealData);
                }
            }
        }

        private IEnumerable<object> GetParameterDeleteAccountingCircles(IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var accountingCircle in accountingCircles)
            {
                yield return accountingCircle.Source.Reference;
                yield return this.PluginAuth.Current.Id;
            }
        }

        private IEnumerable<IOpenItemAccount> PossibleToDeleteByRealData(IEnumerable<IOpenItemAccount> openItems)
        {
            return openItems.Where(openItem => PluginModelFacade.ExecuteAllowDeletePredicate(new[] { openItem }));
        }

        private static void ReverseIds(IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var ac in accountingCircles)
            {
                // Flips the sign in place, so -42 becomes 42 and 42 becomes -42.
                ac.Id = -ac.Id;
            }
        }
    }
}
