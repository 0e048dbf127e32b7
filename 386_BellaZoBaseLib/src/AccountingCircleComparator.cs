/*
 * Decides whether two accounting circles are equivalent and collects German-language reasons for
 * any difference in Status. Each public check sets its mode flags, resets the match list and
 * status, and rejects null inputs. It then compares assessment and client and finally matches
 * booking rows. Matching pairs each row of the first circle with a not-yet-used row of the second
 * that has the same amount and the same debit and credit account sets. The second circle's rows
 * are then checked against the set of rows that were used. The mode flags are only ever set to
 * true and Initialize does not clear them, so they stay in force for later calls on the same
 * instance.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.Base.Lib
{
    public class AccountingCircleComparator
    {
        /// <summary>
        /// Rows of the second circle already paired with a row of the first; this keeps any second
        /// row from being matched twice.
        /// </summary>
        private readonly List<AccountingCircleRow> _compared = new List<AccountingCircleRow>();
        /// <summary>
        /// Accumulates the reason lines of the most recent comparison; Initialize clears it.
        /// </summary>
        private readonly StringBuilder _status = new StringBuilder();
        private AccountingCircle _first;
        /// <summary>
        /// When set, a row in the first circle matches a row in the second whose amount has the
        /// opposite sign.
        /// </summary>
        private bool _isCancellation;
        private bool _ignoreInternalAccounts;
        /// <summary>
        /// When set, GetAccountingRows drops split rows whose split account books 0 percent.
        /// </summary>
        private bool _ignoreSplitAccounts0Percent;
        private bool _ignoreOpenItems;
        private AccountingCircle _second;

        public string Status
        {
            get { return _status.ToString(); }
        }


        public bool AreEqual(AccountingCircle first, AccountingCircle second)
        {
            Initialize(first, second);

            if (CompareToNull())
            {
                return false;
            }

            // The non-short-circuit & runs the row comparison even when the base data differs, so
            // Status can list both kinds of difference.
            return CompareBase()
                & CompareAccountingRows();
        }

        /// <summary>
        /// Pairs a booking with its reversal: a row of 100 in the first circle must meet a row of
        /// -100 in the second.
        /// </summary>
        public bool AreEqualAsToCancellation(AccountingCircle first, AccountingCircle second)
        {
            _isCancellation = true;
            Initialize(first, second);

            if (CompareToNull())
            {
                return false;
            }

            return CompareBase()
                & CompareAccountingRows();
        }

        public bool AreEqualAsToCancellationIgnoreInternalAccounts(AccountingCircle first, AccountingCircle second)
        {
            _isCancellation = true;
            _ignoreInternalAccounts = true;
            Initialize(first, second);

            if (CompareToNull())
            {
                return false;
            }

            return CompareBase()
                & CompareAccountingRows();
        }

        /// <summary>
        /// Adds open-item accounts to the accounts ignored on each side, on top of the cancellation
        /// and internal-account modes.
        /// </summary>
        public bool IsPairFromOpenItemSplit(AccountingCircle first, AccountingCircle second)
        {
            _isCancellation = true;
            _ignoreInternalAccounts = true;
            _ignoreOpenItems = true;
            Initialize(first, second);

            if (CompareToNull())
            {
                return false;
            }

            return CompareBase()
                & CompareAccountingRows();
        }

        public bool AreEqualCompareExtended(AccountingCircle first, AccountingCircle second)
        {
            // The && returns false before any dereference when AreEqual fails, including for null
            // circles. A date or document-number mismatch returns false without adding a status
            // line.
            return AreEqual(first, second) &&
                first.AccountingDate == second.AccountingDate &&
                first.DocumentNumber == second.DocumentNumber;
        }

        public bool AreEqualIgnoreSplitAccounts0Percent(AccountingCircle first, AccountingCircle second)
        {
            _ignoreSplitAccounts0Percent = true;
            return AreEqual(first, second);
        }

        private IEnumerable<AccountingCircleRow> GetAccountingRows(AccountingCircle accountingCircle)
        {
            // Without the 0-percent mode every row of the circle is compared as-is.
            if (!_ignoreSplitAccounts0Percent)
            {
                return accountingCircle.GetAccountingRows();
            }

            var accountingRows = new List<AccountingCircleRow>();

            // Rows that are splits themselves are skipped here. They only come back through their
            // main row below, and only when their split account has a nonzero PercentBook, so a
            // circle with a 0 percent split compares equal to one without it.
            foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows().WhereNot(r => r.IsSplit))
            {
                accountingRows.Add(accountingRow);

                if (accountingRow.HasSplit())
                {
                    // The null-conditional yields null when there is no split on that side, which
                    // the one-sided branch relies on.
                    IMainAccount debitAccount = accountingRow.GetSplit(AccountingSide.Debit)?.DebitAccount;
                    IMainAccount creditAccount = accountingRow.GetSplit(AccountingSide.Credit)?.CreditAccount;

                    if (accountingRow.HasSplitOnBothSides())
                    {
                        AccountingRow splitRow = accountingRow.GetSplit(AccountingSide.Debit);

                        if (splitRow.DebitAccount.PercentBook != 0)
                        {
                            accountingRows.Add((AccountingCircleRow)splitRow);
                        }

                        splitRow = accountingRow.GetSplit(AccountingSide.Credit);

                        if (splitRow.CreditAccount.PercentBook != 0)
                        {
                            accountingRows.Add((AccountingCircleRow)splitRow);
                        }

                        // In the two-sided case the credit split row is added here only if it is
                        // not already in the list.
                        if (debitAccount?.PercentBook != 0 && creditAccount?.PercentBook != 0 && !accountingRows.Contains((AccountingCircleRow)splitRow))
                        {
                            accountingRows.Add((AccountingCircleRow)splitRow);
                        }
                    }
                    else
                    {
                        // With a split on one side only, the single split row is kept when
                        // whichever side account exists books a nonzero percentage.
                        AccountingRow splitRow = accountingRow.GetSplit();

                        if (debitAccount != null && debitAccount.PercentBook != 0)
                        {
                            accountingRows.Add((AccountingCircleRow)splitRow);
                        }
                        else if (creditAccount != null && creditAccount.PercentBook != 0)
                        {
                            accountingRows.Add((AccountingCircleRow)splitRow);
                        }
                    }
                }
            }


            return accountingRows;
        }

        private bool CompareAccountingRows()
        {
            // Any stops at the first row of the first circle that finds no partner; rows tested
            // before it have already been added to _compared.
            if (GetAccountingRows(_first).Any(r => !IsAccountingRowContainInSecond(r)))
            {
                _status.AppendLine("Die Buchungszeilen sind verschieden.");
                return false;
            }

            // Fails when the second circle has rows that were never paired, for example three rows
            // against two matched ones.
            var equal = GetAccountingRows(_second).SetEquals(_compared);

            if (!equal)
            {
                _status.AppendLine("Buchungskreis 2 enthält mehr Buchungszeilen als Buchungskreis 1.");
            }

            return equal;
        }

        private bool CompareAccountingRowsAccounts(AccountingCircleRow accountingRow, IEnumerable<IAccount> accountsDebit, IEnumerable<IAccount> accountsCredit)
        {
            // Both account sides are evaluated with &, and the row matches only when both sets
            // agree.
            return GetAccountsBySide(accountingRow, AccountingSide.Debit).SetEquals(accountsDebit)
                    & GetAccountsBySide(accountingRow, AccountingSide.Credit).SetEquals(accountsCredit);
        }

        private bool CompareAssessmentSchema()
        {
            var equal = _first.Assessment == _second.Assessment;

            if (!equal)
            {
                _status.AppendLine("Die Bewertungsschemata sind verschieden.");
            }

            return equal;
        }

        private bool CompareBase()
        {
            // The && skips the client check, and its status line, once the assessment schemas
            // already differ.
            return CompareAssessmentSchema()
                && CompareMandatoryClient();
        }


        private bool CompareMandatoryClient()
        {
            var equal = _first.MandatoryClient == _second.MandatoryClient;

            if (!equal)
            {
                _status.AppendLine("Die bebuchten Mandanten sind verschieden");
            }

            return equal;
        }

        private bool CompareToNull()
        {
            if (_first == null)
            {
                _status.AppendLine("Der 1. Buchungskreis ist null.");
            }

            if (_second == null)
            {
                _status.AppendLine("Der 2. Buchungskreis ist null.");
            }

            // Both null checks run first, so a call with two nulls records two status lines before
            // returning true here.
            return _first == null | _second == null;
        }

        private bool Equal(AccountingCircleRow accountingRow, IEnumerable<IAccount> accountsDebit, IEnumerable<IAccount> accountsCredit, decimal amount)
        {
            // The cheap amount test rejects most candidates before the account sets are built and
            // compared.
            if (accountingRow.Amount != amount)
            {
                return false;
            }

            return CompareAccountingRowsAccounts(accountingRow, accountsDebit, accountsCredit);
        }

        private IEnumerable<IAccount> GetAccountsBySide(AccountingCircleRow accountingRow, AccountingSide accountingSide)
        {
            // The accounts are materialised with ToArray, so each filter works on a fixed
            // snapshot; the filters only remove accounts, never add them.
            IEnumerable<IAccount> values = accountingRow.GetAccountingRowAccountsBySide(accountingSide).Select(ra => ra.Account).ToArray();

            if (_ignoreOpenItems)
            {
                values = values.WhereNot(a => a is IOpenItemAccount).ToArray();
            }

            if (_ignoreInternalAccounts)
            {
                values = values.WhereNot(a => a is IInternalAccount).ToArray();
            }

            return values;
        }

        private IEnumerable<AccountingCircleRow> GetNotComparedAccountingRowsFromSecond()
        {
            // Rebuilt on every call, so rows claimed by earlier matches in the same pass are no
            // longer offered.
            return _second.GetAccountingRows().Where(ar => !_compared.Contains(ar)).ToList();
        }

        private void Initialize(AccountingCircle first, AccountingCircle second)
        {
            // Clears the match list and status from the previous call, but not the mode flags.
            _compared.Clear();
            _status.Clear();
            _first = first;
            _second = second;
        }

        private bool IsAccountingRowContainInSecond(AccountingCircleRow accountingRow)
        {
            IEnumerable<IAccount> accountsDebit = GetAccountsBySide(accountingRow, AccountingSide.Debit);
            IEnumerable<IAccount> accountsCredit = GetAccountsBySide(accountingRow, AccountingSide.Credit);
            // In cancellation mode the sign is flipped, so a first-circle row of 250 looks for
            // -250.
            decimal amount = _isCancellation ? -1 * accountingRow.Amount : accountingRow.Amount;

            // The first unused candidate in the second circle's row order wins, even if a later
            // row would also fit.
            AccountingCircleRow accountingRowContainment = GetNotComparedAccountingRowsFromSecond().FirstOrDefault(ar => Equal(ar, accountsDebit, accountsCredit, amount));

            if (accountingRowContainment == null)
            {
                return false;
            }

            _compared.Add(accountingRowContainment);
            return true;
        }
    }
}
