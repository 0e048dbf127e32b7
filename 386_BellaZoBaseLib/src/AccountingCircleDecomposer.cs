/*
 * Splits one accounting circle into several new circles, one per row that is not itself a split
 * row. Each new circle copies the source circle's accounting unit, assessment, document type and
 * header data, with the constructor's user as creator. Decompose maps every new circle to the
 * source rows it was built from. Split rows are not decomposed on their own; they are copied
 * together with the row that carries them, and the Split/Source links between their main accounts
 * are rebuilt on the copies.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class AccountingCircleDecomposer
    {
        /// <summary>
        /// Set as the creating user on every new circle and every new AccountingCircleData.
        /// </summary>
        private readonly User _userCreation;

        public AccountingCircleDecomposer(User user)
        {
            Condition.ArgumentIsNotNull(user, "user");

            _userCreation = user;
        }

        /// <summary>
        /// Keys are newly created circles, so they never collide in ToDictionary. A circle
        /// containing only split rows, or none at all, yields an empty dictionary.
        /// </summary>
        public Dictionary<AccountingCircle, AccountingCircleRow[]> Decompose(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

            return
                accountingCircle.GetAccountingRows()
                                .WhereNot(r => r.IsSplit)
                                .Select(r => CreateAccountingCircle(r, accountingCircle))
                                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Copies the header fields into a fresh circle with no rows yet.
        /// </summary>
        private AccountingCircle CreateAccountingCircle(AccountingCircle source)
        {
            var circle = new AccountingCircle(source.DefaultAccountingUnit, source.Assessment, source.DocumentType,
                                              _userCreation);
            circle.Add(new AccountingCircleData(source.AccountingDate, source.DocumentDate, source.DocumentNumber,
                                                source.Text, source.Memo, _userCreation));

            return circle;
        }

        /// <summary>
        /// The returned array holds the original source rows, not the copies, in this order: main
        /// row, debit split, credit split.
        /// </summary>
        private KeyValuePair<AccountingCircle, AccountingCircleRow[]> CreateAccountingCircle(
            AccountingCircleRow sourceRow, AccountingCircle sourceCircle)
        {
            var accountingCircle =
                new KeyValuePair<AccountingCircle, List<AccountingCircleRow>>(
                    CreateAccountingCircle(sourceCircle),
                    new List<AccountingCircleRow>());

            // The main row is copied first because the split copies must link their main accounts
            // to this new row.
            var newActiveRow = CreateAccountingCircleRow(accountingCircle.Key, sourceRow);
            accountingCircle.Value.Add(sourceRow);

            if (sourceRow.HasSplit(AccountingSide.Debit))
            {
                CreateAccountingCircleSplitRow(accountingCircle.Key, sourceRow, AccountingSide.Debit, newActiveRow);
                // The cast requires the split row to be an AccountingCircleRow; any other
                // AccountingRow throws InvalidCastException.
                accountingCircle.Value.Add((AccountingCircleRow) sourceRow.GetSplit(AccountingSide.Debit));
            }

            if (sourceRow.HasSplit(AccountingSide.Credit))
            {
                CreateAccountingCircleSplitRow(accountingCircle.Key, sourceRow, AccountingSide.Credit, newActiveRow);
                accountingCircle.Value.Add((AccountingCircleRow) sourceRow.GetSplit(AccountingSide.Credit));
            }

            return new KeyValuePair<AccountingCircle, AccountingCircleRow[]>(accountingCircle.Key,
                                                                             accountingCircle.Value.ToArray());
        }

        /// <summary>
        /// The copy keeps amount, accounting unit and quantity, and is added to the new circle
        /// before its accounts are copied.
        /// </summary>
        private static AccountingCircleRow CreateAccountingCircleRow(AccountingCircle accountingCircle,
                                                                     AccountingCircleRow sourceRow)
        {
            var accountingCircleRow = new AccountingCircleRow(accountingCircle, sourceRow.Amount, sourceRow.AccountingUnit, sourceRow.Quantity);

            accountingCircle.Add(accountingCircleRow);
            CreateAccountingRowAccounts(accountingCircleRow, sourceRow);

            return accountingCircleRow;
        }

        /// <summary>
        /// After copying the split row, the main accounts of the new row and the new split on this
        /// side are linked both ways, mirroring the source pair.
        /// </summary>
        private static AccountingCircleRow CreateAccountingCircleSplitRow(AccountingCircle accountingCircle,
                                                                          AccountingRow sourceRow,
                                                                          AccountingSide accountingSide,
                                                                          AccountingRow newSource)
        {
            AccountingRow sourceSplit = sourceRow.GetSplit(accountingSide);
            AccountingCircleRow newSplit = CreateAccountingCircleRow(accountingCircle, (AccountingCircleRow) sourceSplit);

            newSource.GetMainAccountingRowAccount(accountingSide).Split =
                newSplit.GetMainAccountingRowAccount(accountingSide);
            newSplit.GetMainAccountingRowAccount(accountingSide).Source =
                newSource.GetMainAccountingRowAccount(accountingSide);

            return newSplit;
        }

        private static void CreateAccountingRowAccounts(AccountingCircleRow destinationRow,
                                                        AccountingCircleRow sourceRow)
        {
            CreateAccountingRowAccounts(destinationRow, AccountingSide.Debit, sourceRow);
            CreateAccountingRowAccounts(destinationRow, AccountingSide.Credit, sourceRow);
        }

        /// <summary>
        /// Only the Account and Text of each row account are carried over to the destination row.
        /// </summary>
        private static void CreateAccountingRowAccounts(AccountingRow destinationRow, AccountingSide accountingSide,
                                                        AccountingRow sourceRow)
        {
            foreach (AccountingRowAccount accountingRowAccount in sourceRow.GetAccountingRowAccountsBySide(accountingSide))
            {
                AccountingRowAccount rowAccount = destinationRow.Add(accountingSide, accountingRowAccount.Account);
                rowAccount.Text = accountingRowAccount.Text;
            }
        }
    }
}
