/*
 * Collects open-item balances to clear under one main account and turns them into AccountingCircle
 * bookings in the default accounting unit. Add wraps each non-zero balance in a Position: a
 * positive amount makes it a debit, a negative one a credit. GetClearingAccountingCircle books the
 * positions against each other. It goes through a delegating open item when one exists, and
 * otherwise through the single position on one side. A delegating item is required when the
 * amounts do not sum to zero, or when both sides hold several positions. It comes from the
 * constructor or from one call to CreateDelegatingOpenItem. GetClearingAccountingCircles also
 * adds, per position, a circle dated at the latest change on the opposite side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib {
    public sealed class ClearOpenItemsAccountingCircleBuilder {
        private readonly IMainAccount _account;
        private readonly IAccountingUnit _defAccountingUnit;
        private readonly List<Position> _positionsToClear = new List<Position>();
        private readonly Assessment _assessment;
        private readonly User _currentUser;
        private readonly IDocumentType _documentType;
        /// <summary>
        /// Rebuilt on every GetClearingAccountingCircle call; CreateData and the CreateRow methods
        /// write into it, so they run only after it is set there.
        /// </summary>
        private AccountingCircle _accountingCircle;

        public ClearOpenItemsAccountingCircleBuilder(IAccountingUnit defAccountingUnit, IDocumentType documentType, Assessment assessment, User current, IMainAccount account, IOpenItemAccount delegatingOpenItem = null) {
            Condition.ArgumentIsNotNull(defAccountingUnit, nameof(defAccountingUnit));
            // Every row is booked in this unit, with the same amount passed as both of its values.
            Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, nameof(defAccountingUnit));
            Condition.ArgumentIsNotNull(documentType, nameof(documentType));
            Condition.ArgumentIsNotNull(current, nameof(current));
            Condition.ArgumentIsNotNull(account, nameof(account));
            // A supplied delegating item must belong to the same main account, because its rows
            // pair it with _account.
            if (delegatingOpenItem != null && delegatingOpenItem.MainAccount != account) {
                throw new ArgumentException(Properties.Resources.ExceptionDelegatingOpenItemWithDifferentMainAccount);
            }
            _account = account;
            _defAccountingUnit = defAccountingUnit;
            _documentType = documentType;
            _assessment = assessment;
            _currentUser = current;
            DelegatingOpenItem = delegatingOpenItem;
        }

        public IOpenItemAccount DelegatingOpenItem { get; private set; }
        /// <summary>
        /// Example: debits 100 and 50 against one credit of -150 sum to zero with a single credit,
        /// so no item is needed. Debits 100 and 50 against credits -80 and -70 also sum to zero,
        /// but both sides are multiple, so one is needed.
        /// </summary>
        public bool NeedDelegatingOpenItem => HaveNonZeroSum() || HaveMultiplePositionsOnBothSides();
        public void Add(IOpenItemAccount openItem, SimpleBalance balance) {
            Condition.ArgumentIsNotNull(openItem, nameof(openItem));
            // The delegating item itself may be added only when the balance names more than one
            // non-null account.
            Condition.ArgumentIs(openItem, op => op != DelegatingOpenItem || balance.Accounts.Where(a => a != null).AreMultiple(), nameof(openItem), Properties.Resources.ExceptionCanNotAddDelegatingOpenItem);
            Condition.ArgumentIsNotNull(balance, nameof(balance));
            // Zero is refused because Position counts only positive amounts as debit and negative
            // as credit, so a zero position would fall on neither side.
            Condition.ArgumentIs(balance, b => b.Amount != decimal.Zero, nameof(balance), Properties.Resources.ExceptionAmountMustNotBeZero);
            _positionsToClear.Add(new Position(balance));
        }

        public void CreateDelegatingOpenItem(string number, string name, string description, DateTime termStart) {
            if (DelegatingOpenItem != null) {
                throw new InvalidOperationException(Properties.Resources.ExceptionMessageDelegationOpenItemAlreadyExisting);
            }
            // The new item takes the main account's open-item class and category, and a Branch
            // rule ties it to _account.
            DelegatingOpenItem = new OpenItemAccount(_account.OpenItemClass);
            var accountData = new AccountData(DelegatingOpenItem, number, name, description, termStart, _account.Category, SubtotalCondition.Normal, false, true, true);
            DelegatingOpenItem.Add(accountData);
            var rule = new Rule(RuleType.Branch, _account, DelegatingOpenItem);
            DelegatingOpenItem.Add(rule);
        }

        public AccountingCircle GetClearingAccountingCircle(DateTime accountingDate, DateTime documentDate, string documentNumber, string accountingText) {
            if (!HavePositions()) {
                throw new InvalidOperationException(Properties.Resources.ExceptionEmptyPositions);
            }
            // Checked before the circle is created, so a missing required item throws without
            // building anything.
            if (NeedDelegatingOpenItem && !HaveDelegatingOpenItem()) {
                throw new InvalidOperationException(Properties.Resources.ExceptionMissingDelegationgOpenItem);
            }
            _accountingCircle = new AccountingCircle(_defAccountingUnit, _assessment, _documentType, _currentUser);
            CreateData(accountingDate, documentDate, documentNumber, accountingText, string.Empty);
            CreateRows();
            return _accountingCircle;
        }
        public IEnumerable<AccountingCircle> GetClearingAccountingCircles(DateTime accountingDate, DateTime documentDate, string documentNumber, string accountingText) {
            if (!HavePositions()) {
                throw new InvalidOperationException(Properties.Resources.ExceptionEmptyPositions);
            }

            // Latest LastChanged per side, or null when that side has no positions.
            var lastChangedDebit = GetLastChangedDebit();
            var lastChangedCredit = GetLastChangedCredit();
            var accountingCircles = new List<AccountingCircle> { GetClearingAccountingCircle(accountingDate, documentDate, documentNumber, accountingText) };
            foreach (var position in _positionsToClear) {
                // A debit position takes the latest credit change and a credit position the latest
                // debit change; when the opposite side is empty, the position gets no extra
                // circle.
                var lastChange = position.IsDebit ? lastChangedCredit : lastChangedDebit;
                if (lastChange.HasValue) {
                    var newCircle = new AccountingCircle(_defAccountingUnit, _assessment, _documentType, _currentUser);
                    var clearingText = string.Format(Properties.Resources.AccountingTextClearing, lastChange.Value.ToShortDateString());
                    var data = new AccountingCircleData(lastChange.Value, documentDate, documentNumber, clearingText, string.Empty, _currentUser);
                    newCircle.Add(data);
                    accountingCircles.Add(newCircle);
                    if (position.IsDebit) {
                        // The same accounts go on both sides, and the amount is the position
                        // amount for a debit and its negation for a credit, so a credit of -40
                        // gives a row of 40.
                        var accountingRow = new AccountingCircleRow(newCircle, position.Amount, _defAccountingUnit, position.Amount);
                        accountingRow.Add(AccountingSide.Debit, position.GetAccounts().ToArray());
                        accountingRow.Add(AccountingSide.Credit, position.GetAccounts().ToArray());
                        newCircle.Add(accountingRow);
                    } else if (position.IsCredit) {
                        var accountingRow = new AccountingCircleRow(newCircle, -position.Amount, _defAccountingUnit, -position.Amount);
                        accountingRow.Add(AccountingSide.Debit, position.GetAccounts().ToArray());
                        accountingRow.Add(AccountingSide.Credit, position.GetAccounts().ToArray());
                        newCircle.Add(accountingRow);
                    }
                }
            }
            return accountingCircles;
        }

        private void CreateData(DateTime accountingDate, DateTime documentDate, string documentNumber, string accountingText, string memo) {
            var accountingCircleData = new AccountingCircleData(accountingDate, documentDate, documentNumber, accountingText, memo, _currentUser);
            _accountingCircle.Add(accountingCircleData);
        }

        private void CreateDelegatingOpenItemRows() {
            // Credit positions are debited against _account and the delegating item, and debit
            // positions are credited against them, each row for the positive size of the position.
            CreateRows(new List<IAccount> { _account, DelegatingOpenItem }, GetCreditPositions());
            CreateRows(GetDebitPositions(), new List<IAccount> { _account, DelegatingOpenItem });
        }

        private void CreateRow(List<IAccount> debit, decimal amount, List<IAccount> credit) {
            var row = new AccountingCircleRow(_accountingCircle, amount, _defAccountingUnit, amount);
            row.Add(AccountingSide.Debit, debit.ToArray());
            row.Add(AccountingSide.Credit, credit.ToArray());
            _accountingCircle.Add(row);
        }
        /// <summary>
        /// For each debit position, the given list goes on the debit side and the position's
        /// accounts on the credit side, booked for the position's positive amount.
        /// </summary>
        private void CreateRows(IEnumerable<Position> debits, List<IAccount> credit) {
            foreach (var debit in debits) {
                CreateRow(credit, debit.Amount, debit.GetAccounts());
            }
        }

        /// <summary>
        /// For each credit position, its accounts go on the debit side and the given list on the
        /// credit side, with the amount negated; a credit of -30 gives a row of 30.
        /// </summary>
        private void CreateRows(List<IAccount> debit, IEnumerable<Position> credits) {
            foreach (var credit in credits) {
                CreateRow(credit.GetAccounts(), -credit.Amount, debit);
            }
        }

        /// <summary>
        /// The first matching case wins, so with exactly one position on each side the single-debit
        /// case is used.
        /// </summary>
        private void CreateRows() {
            if (HaveDelegatingOpenItem()) {
                CreateDelegatingOpenItemRows();
            } else if (HaveSingleDebitPosition()) {
                CreateSingleDebitOpenItemRows();
            } else if (HaveSingleCreditPosition()) {
                CreateSingleCreditOpenItemRows();
            }
        }

        private void CreateSingleCreditOpenItemRows() {
            // Each debit position is booked against the one credit position's accounts for the
            // debit's own amount.
            CreateRows(GetDebitPositions(), GetSingleCreditOpenItem());
        }

        private void CreateSingleDebitOpenItemRows() {
            // Example: a debit of 100 with credits of -60 and -40 gives rows of 60 and 40, both
            // crediting the debit's accounts.
            CreateRows(GetSingleDebitOpenItem(), GetCreditPositions());
        }

        private IEnumerable<Position> GetCreditPositions() {
            return _positionsToClear.Where(p => p.IsCredit);
        }

        private IEnumerable<Position> GetDebitPositions() {
            return _positionsToClear.Where(p => p.IsDebit);
        }

        private DateTime? GetLastChangedCredit() {
            var creditPositions = _positionsToClear.Where(p => p.IsCredit).ToList();
            if (!creditPositions.Any()) {
                return null;
            }
            // Guarded by the empty check above, because Max over an empty DateTime sequence
            // throws.
            return creditPositions.Max(p => p.LastChanged);
        }

        private DateTime? GetLastChangedDebit() {
            var debitPositions = _positionsToClear.Where(p => p.IsDebit).ToList();
            if (!debitPositions.Any()) {
                return null;
            }
            return debitPositions.Max(p => p.LastChanged);
        }

        private List<IAccount> GetSingleCreditOpenItem() {
            // Single throws unless there is exactly one credit position; CreateRows reaches this
            // only after HaveSingleCreditPosition.
            return GetCreditPositions().Single().GetAccounts();
        }

        private List<IAccount> GetSingleDebitOpenItem() {
            return GetDebitPositions().Single().GetAccounts();
        }

        private decimal GetSum() {
            return _positionsToClear.Sum(p => p.Amount);
        }

        private bool HaveDelegatingOpenItem() {
            return DelegatingOpenItem != null;
        }

        private bool HaveMultipleCreditPositions() {
            return GetCreditPositions().AreMultiple();
        }

        private bool HaveMultipleDebitPositions() {
            return GetDebitPositions().AreMultiple();
        }

        private bool HaveMultiplePositionsOnBothSides() {
            return HaveMultipleDebitPositions() && HaveMultipleCreditPositions();
        }

        private bool HaveNonZeroSum() {
            return GetSum() != decimal.Zero;
        }

        private bool HavePositions() {
            return _positionsToClear.Any();
        }

        private bool HaveSingleCreditPosition() {
            return GetCreditPositions().IsSingle();
        }

        private bool HaveSingleDebitPosition() {
            return GetDebitPositions().IsSingle();
        }

        /// <summary>
        /// Snapshot of a balance's amount and last change, taken when it is added; the sign of
        /// Amount decides the side.
        /// </summary>
        private class Position {
            public readonly decimal Amount;
            public readonly DateTime LastChanged;
            private readonly SimpleBalance _balance;

            public Position(SimpleBalance balance) {
                _balance = balance;
                Amount = balance.Amount;
                LastChanged = balance.LastChange;
            }

            public List<IAccount> GetAccounts() {
                // The list starts with the main account of the balance's open-item account,
                // followed by its non-null accounts; the cast throws if the balance's account is
                // not an IOpenItemAccount.
                var accounts = new List<IAccount> { ((IOpenItemAccount)_balance.Account).MainAccount };
                accounts.AddRange(_balance.Accounts.Where(a => a != null));
                return accounts;
            }

            public bool IsCredit => Amount < decimal.Zero;

            public bool IsDebit => Amount > decimal.Zero;
        }
    }
}
