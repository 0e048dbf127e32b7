/*
 * Models one accounting transaction: a versioned record whose latest data entry supplies the
 * dates, document number, text and memo, plus a list of rows that each book an amount between
 * accounts on debit and credit sides. Most queries flatten the rows into their row accounts and
 * filter them by side, account, degree, type or journal. Balances are gathered per row into an
 * accumulator and merged. Equality and hashing use the Id once persisted and the Source plus
 * accounting date before that. Private helpers walk each row's main account type sets to find
 * internal account types that are not yet booked and check whether branch rules still leave a free
 * account for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib {
    /// <summary>
    /// Rows are owned here and get a back-reference to this circle when added; every derived value
    /// (client, journal, balances) is computed from this list at call time.
    /// </summary>
    public class AccountingCircle : VersionedDataObject<AccountingCircleData>, IPackageExecutionObject {
        readonly List<AccountingCircleRow> _accountingRows = new List<AccountingCircleRow>();

        /// <summary>
        /// Used for a circle that already has an Id; the default unit must be flagged IsDefault,
        /// and Source.Reference copies the Id given here.
        /// </summary>
        public AccountingCircle(int id, IAccountingUnit defAccountingUnit, Assessment assessment, IDocumentType documentType, User userCreation, DateTime timeCreation) : base(id, userCreation, timeCreation) {
            Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, "defAccountingUnit");
            Condition.ArgumentIsNotNull(documentType, "documentType", "Die Belegnummernart muss definiert sein.");

            this.DefaultAccountingUnit = defAccountingUnit;
            this.Assessment = assessment;
            this.DocumentType = documentType;
            this.Source.Reference = this.Id;
        }

        /// <summary>
        /// Used for a new circle; Source.Reference copies whatever Id the base constructor assigns
        /// at this point.
        /// </summary>
        public AccountingCircle(IAccountingUnit defAccountingUnit, Assessment assessment, IDocumentType documentType, User userCreation) : base(userCreation) {
            Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, "defAccountingUnit");
            Condition.ArgumentIsNotNull(documentType, "documentType", "Die Belegnummernart muss definiert sein.");

            this.DefaultAccountingUnit = defAccountingUnit;
            this.Assessment = assessment;
            this.DocumentType = documentType;
            this.Source.Reference = this.Id;
        }

        public AccountingCircleAdditionalInformation AdditionalInformation { get; set; }

        public string AccountingHint { get; set; } = String.Empty;

        public AccountingCircleSource Source { get; } = new AccountingCircleSource();

        /// <summary>
        /// DateTime.MinValue when there is no data entry yet, which also feeds Equals, GetHashCode
        /// and the locking checks.
        /// </summary>
        public DateTime AccountingDate { get { return HasData ? this.GetLast().AccountingDate : DateTime.MinValue; } }

        /// <summary>
        /// Balances are queried for the single day of AccountingDate over both transaction data
        /// kinds, and the largest absolute amount wins; e.g. balances of +100 and -250 give 250,
        /// and no balances give zero.
        /// </summary>
        public decimal Amount {
            get {
                QueryByDateParameter query = new QueryByDateParameter(MandatoryClient, Assessment, TransactionDataEnum.Both, AccountingDate, AccountingDate);
                List<SimpleBalance> balances = GetSimpleBalances(query).ToList();

                return balances.Any() ? balances.Max(b => Math.Abs(b.Amount)) : Decimal.Zero;
            }
        }

        public Assessment Assessment { get; }

        public bool BooksAnyLockedMainAccount {
            get { return GetMainAccounts().Any(a => a.IsLocked); }
        }

        public bool BooksAnyLockedOpenItem {
            get { return GetOpenItems().Any(a => a.IsLocked); }
        }

        public bool BooksAnyLockedAccount {
            get { return GetLockedAccounts().Any(); }
        }

        public IAccountingUnit DefaultAccountingUnit { get; }

        public DateTime DocumentDate {
            get { return FromLastData(c => c.DocumentDate); }
        }

        public string DocumentNumber {
            get { return FromLastData(d => d.DocumentNumber, string.Empty); }
        }

        public IDocumentType DocumentType { get; }
        
        /// <summary>
        /// A canceling id takes precedence over a canceled id when both are set.
        /// </summary>
        public int? IdCancelation {
            get { return IdCanceling ?? IdCanceled; }
        }

        public int? IdCanceled { get; set; }

        public int? IdCanceling { get; set; }

        public bool IsCancelation {
            get { return IdCancelation.HasValue; }
        }

        /// <summary>
        /// Only persisted circles can be finished; the comparison uses the date parts only, so an
        /// accounting date on the client's finish day counts as finished.
        /// </summary>
        public bool IsFinished {
            get { return (IsPersisted) && (AccountingDate.Date <= MandatoryClient.DateFinish.Date); }
        }

        public bool IsLocked {
            get { return (IsPersisted) && (AccountingDate.Date <= MandatoryClient.DateLock.Date); }
        }

        /// <summary>
        /// A circle with no assessment applies to all assessments.
        /// </summary>
        public bool IsUniversal {
            get { return Assessment == null; }
        }

        public string Journal {
            get { return _accountingRows.Journal(); }
        }

        public int? JournalMin {
            get { return _accountingRows.JournalMin(); }
        }

        
        /// <summary>
        /// Taken from the first row account that has one; null when the circle has no rows.
        /// </summary>
        public IMandatoryClient MandatoryClient {
            get { return GetAccountingRowAccounts().Select(a => a.MandatoryClient).FirstOrDefault(); }
        }

        public string Memo {
            get { return FromLastData(d => d.Memo, string.Empty); }
        }

        public string OrderNumberDraft => AdditionalInformation?.OrderNumberDraft ?? string.Empty;

        public string Text {
            get { return FromLastData(d => d.Text, string.Empty); }
        }


        /// <summary>
        /// Sets the row's back-reference so that row-level code can reach this circle.
        /// </summary>
        public void Add(AccountingCircleRow accountingCircleRow) {
            Condition.ArgumentIsNotNull(accountingCircleRow, "accountingCircleRow");

            this._accountingRows.Add(accountingCircleRow);
            accountingCircleRow.AccountingCircle = this;
        }

        /// <summary>
        /// Books on the default unit with the quantity equal to the amount.
        /// </summary>
        public AccountingCircleRow Add(AccountingSide side, IMainAccount account, IMainAccount contra, decimal amount) {
            return Add(side, account, contra, amount, DefaultAccountingUnit, amount);
        }

        /// <summary>
        /// The account gets the given side and the contra account gets the opposite side, so a
        /// Debit call books account on debit and contra on credit in one new row.
        /// </summary>
        public AccountingCircleRow Add(AccountingSide side, IMainAccount account, IMainAccount contra, decimal amount, IAccountingUnit accountingUnit, decimal quantity) {
            Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "side", "Die Buchseite muss entweder Soll oder Haben sein.");
            Condition.ArgumentIsNotNull(account, "account");
            Condition.ArgumentIsNotNull(contra, "contra");
            Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");

            AccountingCircleRow accountingCircleRow = new AccountingCircleRow(this, amount, accountingUnit, quantity);
            accountingCircleRow.Add(side, account);
            accountingCircleRow.Add(side.Switch(), contra);

            this.Add(accountingCircleRow);

            return accountingCircleRow;
        }


        /// <summary>
        /// The sequence is checked for null, null elements and emptiness before any row is added,
        /// so a failing check leaves the list unchanged.
        /// </summary>
        public void AddRange(IEnumerable<AccountingCircleRow> accountingRows) {
            Condition.ArgumentIsNotNull(accountingRows, "accountingRows");
            Condition.ArgumentsAreNotNull(accountingRows, "accountingRows");
            Condition.ArgumentsAreNotEmpty(accountingRows, "accountingRows");

            foreach (AccountingCircleRow accountingRow in accountingRows) {
                Add(accountingRow);
            }
        }

        /// <summary>
        /// Adds a new data version that copies the current dates, number and text and prefixes the
        /// memo; e.g. text "A" with memo "B" gives "A / B", and an empty memo gives "A / ".
        /// </summary>
        public void AddToMemoAtBeginning(string text, User userCreation) {
            this.Add(new AccountingCircleData(this.AccountingDate, this.DocumentDate, this.DocumentNumber, this.Text,
                text + " / " + this.Memo, userCreation));
        }

        public bool Books(IAccount account) {
            Condition.ArgumentIsNotNull(account, "account");

            return this._accountingRows.Any(r => r.Books(account));
        }

        public bool Books(IAccount account, AccountingSide accountingSide) {
            Condition.ArgumentIsNotNull(account, "account");
            Condition.ArgumentIs(accountingSide, side => side.IsAssigned(), "accountingSide");

            return this._accountingRows.Any(r => r.Books(account, accountingSide));
        }

        public bool Books(IAccountType accountType) {
            Condition.ArgumentIsNotNull(accountType, "accountType");

            return this._accountingRows.Any(r => r.Books(accountType));
        }

        public bool Books(IAccountType accountType, AccountingSide accountingSide) {
            Condition.ArgumentIsNotNull(accountType, "accountType");
            Condition.ArgumentIs(accountingSide, side => side.IsAssigned(), "accountingSide");

            return this._accountingRows.Any(r => r.Books(accountType, accountingSide));
        }

        /// <summary>
        /// Every given journal must appear on some row; with no journal numbers All returns true.
        /// </summary>
        public bool Books(params int[] journalNumbers) {
            return journalNumbers.All(journal => _accountingRows.Any(r => r.Journal == journal));
        }

        public bool Books(AccountDegree degree) {
            return this.GetAccountingRowAccounts(degree).Any();
        }

        public bool Books(IAccountingUnit accountingUnit) {
            Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");

            return _accountingRows.Any(r => r.AccountingUnit == accountingUnit);
        }

        /// <summary>
        /// With no rows All returns true.
        /// </summary>
        public bool BooksOnlyOpenItemClearing() {
            return this._accountingRows.All(r => r.BooksOpenItemClearing());
        }

        /// <summary>
        /// True when some row has a main account type whose set contains an internal type not
        /// booked on that side.
        /// </summary>
        public bool CanCompleteInternalAccounts() {
            return GetAccountTypesForMissingInternalAccounts().Any();
        }

        /// <summary>
        /// Without permission to create branch rules, a type counts only if it has no rules and an
        /// unlocked account, or if its branch rules still leave an available account on some row.
        /// </summary>
        public bool CanCompleteInternalAccountsNotAssignedAccountsAvaiable(bool allowCreateMissingBranchRules) {
            List<IInternalAccountType> accountTypes = GetAccountTypesForMissingInternalAccounts().ToList();

            if (accountTypes.None()) {
                return false;
            }

            if (allowCreateMissingBranchRules) {
                return accountTypes.Any(at => at.AnyNotLockedAccountAvailable);
            }

            if (accountTypes.Any(at => at.GetRuleAccountTypes().None() && at.AnyNotLockedAccountAvailable)) {
                return true; // if AccountTypes with no rules
            }

            foreach (IInternalAccountType accountType in accountTypes.Where(at => at.GetRuleAccountTypes().Any())) {
                if (HasAnyNotBookedAccountEvaluateBranchRules(accountType)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only exact AccountingCircle instances compare equal, so a subclass is never equal to a
        /// base instance.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != typeof(AccountingCircle)) {
                return false;
            }

            return Equals((AccountingCircle) obj);
        }

        /// <summary>
        /// A persisted circle never equals an unpersisted one; two unpersisted circles match by
        /// value of Source and accounting date.
        /// </summary>
        public bool Equals(AccountingCircle accountingCircle) {
            if (this.IsPersisted && accountingCircle.IsPersisted) {
                return Id.Equals(accountingCircle.Id);
            }

            if (this.IsPersisted || accountingCircle.IsPersisted) {
                return false;
            }


            return Source == accountingCircle.Source && AccountingDate == accountingCircle.AccountingDate;
        }

        public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts() {
            return _accountingRows.SelectMany(r => r.GetAccountingRowAccounts());
        }

        public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts(AccountingSide side) {
            return _accountingRows.SelectMany(r => r.GetAccountingRowAccountsBySide(side));
        }

        /// <summary>
        /// Unlike the parameterless overload this compares each row account's Account by reference
        /// to the given one.
        /// </summary>
        public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts(IAccount account) {
            return GetAccountingRows().SelectMany(r => r.GetAccountingRowAccounts()).Where(a => a.Account == account);
        }

        public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts(AccountDegree degree) {
            return GetAccountingRowAccounts().Where(a => a.AccountDegree == degree);
        }

        public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts(IAccount account, AccountingSide side) {
            return GetAccountingRows().SelectMany(r => r.GetAccountingRowAccounts()).Where(a => a.Account == account && a.Side == side);
        }

        /// <summary>
        /// Returns the live list without copying, so adding or removing rows while the result is
        /// enumerated makes the list enumerator throw.
        /// </summary>
        public IEnumerable<AccountingCircleRow> GetAccountingRows() {
            return _accountingRows.AsEnumerable(); ;
        }

        public IEnumerable<IAccount> GetAccounts() {
            return GetAccountingRowAccounts().Select(a => a.Account).Distinct();
        }

        public IEnumerable<IAccount> GetAccounts(AccountingSide side) {
            return GetAccountingRowAccounts(side).Select(a => a.Account).Distinct();
        }

        public IEnumerable<IInternalAccountType> GetAccountTypesForMissingInternalAccounts() {
            // Duplicates across rows are removed, so each internal type appears once.
            return this.GetAccountingRows().SelectMany(GetAccountTypesForMissingInternalAccounts).Distinct();
        }


        public IEnumerable<string> GetAnnotations() {
            return GetAccountingRowAccounts()
                .Where(ra => !ra.Text.IsNullOrWhiteSpace())
                .Select(ra => ra.Text);
        }

        /// <summary>
        /// Selects rows that book every non-null account of the balance with the same amount, and
        /// yields one entry per matching row account, using an empty string where it has no text so
        /// the count follows the matches.
        /// </summary>
        public IEnumerable<string> GetAnnotations(SimpleBalance balance) {
            return GetAccountingRows()
                .Where(accountingRow => accountingRow.BooksAll(balance.Accounts.Where(a => a != null).ToArray())
                                        && accountingRow.Amount == balance.Amount)
                .SelectMany(accountingRow =>
                    accountingRow.GetAccountingRowAccounts().Where(ra => balance.Accounts.Contains(ra.Account)),
                    (accountingRow, rowAccount) => !rowAccount.Text.IsNullOrWhiteSpace() ? rowAccount.Text : string.Empty);
        }

        /// <summary>
        /// Clears text on row accounts of every row, including text read by both GetAnnotations
        /// overloads.
        /// </summary>
        public void ClearAnnotations() {
            foreach (AccountingRowAccount accountingRowAccount in this._accountingRows.SelectMany(accountingRow =>
                accountingRow.GetAccountingRowAccounts())) {
                accountingRowAccount.Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns null when no data entry has the given id.
        /// </summary>
        public AccountingCircleData GetData(int id) {
            return this.Data.FirstOrDefault(d => d.Id == id);
        }

        public enum DateEnum {
            CreationDate,
            AccountingDate,
            DocumentDate
        }

        /// <summary>
        /// Values outside the enum fall back to the accounting date.
        /// </summary>
        public DateTime GetDate(DateEnum dateType) {
            switch (dateType) {
                case DateEnum.CreationDate:
                    return this.TimeCreation;
                case DateEnum.AccountingDate:
                    return AccountingDate;
                case DateEnum.DocumentDate:
                    return DocumentDate;
                default:
                    return AccountingDate;
            }
        }

        /// <summary>
        /// Yields nothing when the query targets another client; otherwise each row contributes
        /// full balances relative to this circle's accounting date.
        /// </summary>
        public IEnumerable<FullBalance> GetFullBalances(QueryByDateParameter query) {
            FullBalanceAccumulator accumulator = new FullBalanceAccumulator();

            if (query.MandatoryClient == this.MandatoryClient) {
                foreach (AccountingCircleRow row in _accountingRows) {
                    accumulator.AddRange(row.GetFullBalances(query, this.AccountingDate));
                }
            }

            return accumulator.GetBalances();
        }
        
        /// <summary>
        /// An unpersisted circle combines Source and accounting date, and the hash changes once it
        /// is persisted, so it should not sit in a hash set across saving.
        /// </summary>
        public override int GetHashCode() {
            // Persisted circles hash by Id, matching their equality.
            if (IsPersisted) {
                return Id.GetHashCode();
            }

            return (this.Source.GetHashCode()*397) ^ this.AccountingDate.GetHashCode();
        }

        public IEnumerable<IInternalAccount> GetInternalAccounts() {
            // Filters on degree before the cast, so only internal-degree accounts are cast to
            // IInternalAccount.
            return GetAccounts().Where(a => a.Degree == AccountDegree.Internal).Cast<IInternalAccount>();
        }

        public IEnumerable<int> GetJournalNumbers() {
            return _accountingRows.Select(r => r.Journal).Distinct();
        }

        public IEnumerable<IAccount> GetLockedAccounts() {
            return GetAccounts().Where(a => a.IsLocked);
        }

        public IEnumerable<IMainAccount> GetMainAccounts() {
            // Only double-degree accounts are treated as main accounts.
            return GetAccounts().Where(a => a.Degree == AccountDegree.Double).Cast<IMainAccount>();
        }

        public IEnumerable<IMainAccount> GetMainAccounts(AccountingSide side) {
            return GetAccounts(side).Where(a => a.Degree == AccountDegree.Double).Cast<IMainAccount>();
        }

        
        /// <summary>
        /// Uses OfType, so accounts that do not implement IOpenItemAccount are skipped rather than
        /// failing a cast.
        /// </summary>
        public IEnumerable<IOpenItemAccount> GetOpenItems() {
            return GetAccounts().OfType<IOpenItemAccount>();
        }

        public IEnumerable<IOpenItemAccount> GetOpenItems(AccountingSide accountingSide) {
            Condition.ArgumentIs(accountingSide, side => side.IsAssigned(), "accountingSide");

            return GetAccounts(accountingSide).OfType<IOpenItemAccount>();
        }

        /// <summary>
        /// Row balances are merged in one accumulator and materialised into an array before sources
        /// are attached to each balance.
        /// </summary>
        public IEnumerable<SimpleBalance> GetSimpleBalances(QueryByDateParameter query) {
            SimpleBalanceAccumulator balanceAccumulator = new SimpleBalanceAccumulator();

            foreach (AccountingCircleRow row in _accountingRows) {
                balanceAccumulator.AddRange(row.GetSimpleBalances(query));
            }

            SimpleBalance[] ret = balanceAccumulator.GetBalances().ToArray();

            // The source id is attached only when it parses as a Guid; other ids, including the
            // empty default, leave the balances without a source.
            if (Guid.TryParse(this.Source.Id, out Guid id)) {
                foreach (SimpleBalance balance in ret) {
                    balance.AddSourceIfNotContains(this.Source.Id);
                }
            }

            return ret;
        }
        
        public static bool operator ==(AccountingCircle left, AccountingCircle right) {
            return Equals(left, right);
        }

        public static bool operator !=(AccountingCircle left, AccountingCircle right) {
            return !Equals(left, right);
        }

        /// <summary>
        /// Checks that the row is not null, belongs to this circle and passes the IsDynamic
        /// condition before removing it.
        /// </summary>
        public void Remove(AccountingCircleRow accountingCircleRow) {
            Condition.ArgumentIsNotNull(accountingCircleRow, "accountingCircleRow");
            Condition.ArgumentIs(accountingCircleRow, r => this._accountingRows.Contains(accountingCircleRow),
                "accountingCircleRow");
            Condition.IsValidOperationIf(accountingCircleRow.IsDynamic, "! accountingCircleRow.IsDynamic");

            this._accountingRows.Remove(accountingCircleRow);
        }

        public void RemoveVolatileData() {
            // ToList copies the matching data first, so removing entries does not disturb the
            // enumeration over Data.
            this.Data.Where(d => d.IsDynamic).ToList().ForEach(this.Remove);
        }

        /// <summary>
        /// Same layout as ToString but uses the last data entry's text without the memo, followed
        /// by a tab and the creating user.
        /// </summary>
        public string ToStringMemoExcluded() {
            if (!HasData) {
                return base.ToString();
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(this.GetLast().ToStringMemoExluded() + "\t");

            if (this.UserCreation != null) {
                builder.Append(this.UserCreation);
            }

            return builder.ToString();
        }

        public override string ToString() {
            if (!HasData) {
                return base.ToString();
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(this.GetLast() + "\t");

            if (this.UserCreation != null) {
                builder.Append(this.UserCreation);
            }

            return builder.ToString();
        }


        /// <summary>
        /// Debit and credit results are joined and de-duplicated, so a type missing on both sides
        /// is reported once.
        /// </summary>
        private IEnumerable<IInternalAccountType> GetAccountTypesForMissingInternalAccounts(AccountingRow accountingRow) {
            return GetAccountTypesForMissingInternalAccounts(accountingRow, AccountingSide.Debit)
                .Concat(GetAccountTypesForMissingInternalAccounts(accountingRow, AccountingSide.Credit))
                .Distinct();
        }

        /// <summary>
        /// Looks at the set of the main account type booked on the given side and keeps the
        /// internal types that the row does not yet book on that side.
        /// </summary>
        private IEnumerable<IInternalAccountType> GetAccountTypesForMissingInternalAccounts(AccountingRow accountingRow,
            AccountingSide accountingSide) {
            IInternalAccountType[] accountTypes = accountingRow.GetMainAccountingRowAccount(accountingSide).AccountType
                .GetSet().OfType<IInternalAccountType>().ToArray();

            if (accountTypes.None()) {
                return new IInternalAccountType[] {};
            }

            return accountTypes.WhereNot(at => accountingRow.Books(at, accountingSide)).ToList();
        }

        /// <summary>
        /// True as soon as one row leaves an available account for the type.
        /// </summary>
        private bool HasAnyNotBookedAccountEvaluateBranchRules(IAccountType accountType) {
            return this.GetAccountingRows().Any(row => HasAnyNotBookedAccountEvaluateBranchRules(accountType, row));
        }

        private bool HasAnyNotBookedAccountEvaluateBranchRules(IAccountType accountType, AccountingCircleRow row) {
            return HasAnyNotBookedAccountEvaluateBranchRules(accountType, row, AccountingSide.Debit) ||
                   HasAnyNotBookedAccountEvaluateBranchRules(accountType, row, AccountingSide.Credit);
        }

        /// <summary>
        /// Stops early when the row already books the type on this side or when the type is outside
        /// the set of that side's main type.
        /// </summary>
        private bool HasAnyNotBookedAccountEvaluateBranchRules(IAccountType accountType, AccountingCircleRow row,
            AccountingSide accountingSide) {
            if (row.Books(accountType, accountingSide)) {
                return false;
            }

            if (!row.GetMainType(accountingSide).GetSet().Contains(accountType)) {
                return false;
            }

            // Open item types are ignored as rule types, and a type whose only rules are of that
            // kind yields false.
            IAccountType[] ruleTypes = accountType.GetRuleAccountTypes().WhereNot(at => at.IsOpenItemType()).ToArray();

            if (ruleTypes.Any()) {
                IEnumerable<IAccount> accounts = row.GetBookedAccounts(ruleTypes, accountingSide);
                // Starts from every unlocked available account of the type and narrows it by each
                // booked rule account; e.g. candidates {A, B, C}, one booked account whose set
                // holds B and C, and another holding only C, leave {C}, so the result is true.
                IAccount[] results = accountType.GetAvailableAccounts().Where(a=>!a.IsLocked).ToArray();

                foreach (IAccount account in accounts) {
                    List<IAccount> sets = account.GetSet().Where(a => a.Type == accountType).ToList();
                    results = results.Intersect(sets).ToArray();
                }

                return results.Any();
            }

            return false;
        }

        /// <summary>
        /// Holds the draft order number, which the constructor checks is not null.
        /// </summary>
        public class AccountingCircleAdditionalInformation {
            public AccountingCircleAdditionalInformation(string orderNumberDraft) {
                Condition.ArgumentIsNotNull(orderNumberDraft, "orderNumberDraft");

                this.OrderNumberDraft = orderNumberDraft;
            }
            
            public string OrderNumberDraft { get; private set; }
        } 

        /// <summary>
        /// Identifies where a circle came from; the fields are public and mutable, and changing
        /// them changes its hash code.
        /// </summary>
        public class AccountingCircleSource {
            public string Caption = string.Empty;
            public string Id = string.Empty;
            public int Reference;

            /// <summary>
            /// Only exact AccountingCircleSource instances can be equal.
            /// </summary>
            public override bool Equals(object obj) {
                if (ReferenceEquals(null, obj)) {
                    return false;
                }

                if (ReferenceEquals(this, obj)) {
                    return true;
                }

                if (obj.GetType() != typeof(AccountingCircleSource)) {
                    return false;
                }

                return Equals((AccountingCircleSource) obj);
            }

            /// <summary>
            /// Caption and Id compare as string values and Reference as a number, so two separate
            /// instances with the same three values are equal.
            /// </summary>
            public bool Equals(AccountingCircleSource other) {
                if (ReferenceEquals(null, other)) {
                    return false;
                }

                if (ReferenceEquals(this, other)) {
                    return true;
                }

                return Equals(other.Caption, this.Caption) && Equals(other.Id, this.Id) && other.Reference == this.Reference;
            }

            /// <summary>
            /// Combines the three fields with the factor 397 inside unchecked, so overflow wraps
            /// instead of throwing.
            /// </summary>
            public override int GetHashCode() {
                unchecked {
                    int result = (this.Caption.GetHashCode()*397) ^ this.Id.GetHashCode();
                    result = (result*397) ^ this.Reference;
                    return result;
                }
            }

            /// <summary>
            /// Goes through object.Equals, which treats two nulls as equal and one null as unequal
            /// before calling the override.
            /// </summary>
            public static bool operator ==(AccountingCircleSource left, AccountingCircleSource right) {
                return Equals(left, right);
            }

            public static bool operator !=(AccountingCircleSource left, AccountingCircleSource right) {
                return !Equals(left, right);
            }
        }
    }
}
