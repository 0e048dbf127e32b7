/*
 * Turns the amounts, accounts and texts for booking an activation against an open item into
 * accounting circles, one per assessment schema, and checks them together with an
 * AccountingCircleBookingValidator. The constructor validates and stores the inputs.
 * CreateAccountingCircles walks the requested schemas and sets AssessmentSchema for each one
 * before building its circle. Each circle gets an activation row, a difference row, or both. The
 * sign of the deciding amount puts the item's main and internal accounts on one side and the
 * contra and open item accounts on the other. AssessmentItem and OpenItemAccountDifference are
 * settable and are dereferenced by the row builders.
 */
namespace BellaZo.GARVALIA.Lib {
    using Base.Lib;
    using MelnoFen.Lib;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    public class BookingValuesActivation {
        /// <summary>
        /// Enforces that the open item, schema and function configuration are non-null and that the
        /// two amounts are not both zero, which guarantees at least one row later. A non-null
        /// assessment item must have its last change-in-value date strictly before the accounting
        /// date. A null assessment item passes here, but CreateAccountingCircles refuses it.
        /// </summary>
        public BookingValuesActivation(IOpenItemAccount openItem, decimal amountBase, IAssessmentItemBase assessmentItem,
            Assessment assessmentSchema, IFunctionConfiguration functionConfiguration, DateTime accountingDate,
            decimal amount, decimal amountDifference, string text, string memo, bool performForAllAssessmentSchemes) {

            Condition.ArgumentIsNotNull(openItem, nameof(openItem));
            Condition.ArgumentIsNotNull(assessmentSchema, nameof(assessmentSchema));
            Condition.ArgumentIsNotNull(functionConfiguration, nameof(functionConfiguration));
            if (assessmentItem != null) {
                Condition.ArgumentIs<IAssessmentItemBase>(assessmentItem, (ai) => ai.GetChangeInValueLastDate(assessmentSchema) < accountingDate,
                    "assessmentItem.GetChangeInValueLastDate(assessmentSchema) >= accoutingDate");
            }
            if (decimal.Compare(amount, decimal.Zero) == 0 && decimal.Compare(amountDifference, decimal.Zero) == 0) {
                throw new ArgumentException("amount, amountDifference == 0");
            }

            this.OpenItemAccount = openItem;
            this.AmountBase = amountBase;
            this.AssessmentItem = assessmentItem;
            this.AssessmentSchema = assessmentSchema;
            this.FunctionConfiguration = functionConfiguration;
            this.AccountingDate = accountingDate;
            this.AmountActivation = amount;
            this.AmountDifference = amountDifference;
            this.AccountingText = text;
            this.AccountingMemo = memo;
            this.PerformForAllAssessmentSchemes = performForAllAssessmentSchemes;
        }

        public IMainAccount AccountContraDifference {
            get {
                return this.FunctionConfiguration.AccountConfiguration.AccountContraDifference;
            }
        }

        public IInternalAccount AccountDegreeInternal {
            get {
                return this.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal;
            }
        }

        public DateTime AccountingDate {
            get;
        }

        public string AccountingMemo {
            get;
        }

        public string AccountingText {
            get;
        }

        public IAccountingUnit AccountingUnit {
            get {
                return this.Proceeding.AccountingUnit;
            }
        }

        /// <summary>
        /// Credit side of the activation row, the mirror of AccountsDebitActivation: with a
        /// positive deciding amount the contra account and open item are credited, otherwise the
        /// item's main account and the internal degree account.
        /// </summary>
        public IEnumerable<IAccount> AccountsCreditActivation {
            get {
                List<IAccount> accounts = new List<IAccount>();
                if (this.IsAmountDebit) {
                    accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContra);
                    accounts.Add(this.OpenItemAccount);
                }
                else {
                    accounts.Add(this.AssessmentItem.MainAccount);
                    accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal);
                }
                return accounts;
            }
        }

        /// <summary>
        /// Credit side of the difference row, chosen by sign and by whether the absolute activation
        /// amount is below or above the absolute base. With a positive deciding amount, activation
        /// 80 against base 100 credits contra and open item, and 120 against 100 credits the
        /// difference contra account and OpenItemAccountDifference. With equal absolutes neither
        /// branch adds an account, which the assertion guards.
        /// </summary>
        public IEnumerable<IAccount> AccountsCreditDifference {
            get {
                Trace.Assert(this.AmountActivationAbsolute != this.AmountBaseAbsolute);

                List<IAccount> accounts = new List<IAccount>();
                if (this.IsAmountDebit) {
                    if (this.AmountActivationAbsolute < this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContra);
                        accounts.Add(this.OpenItemAccount);
                    }
                    else if (this.AmountActivationAbsolute > this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContraDifference);
                        accounts.Add(this.OpenItemAccountDifference);
                    }
                }
                else {
                    if (this.AmountActivationAbsolute < this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContraDifference);
                        accounts.Add(this.OpenItemAccountDifference);
                    }
                    else if (this.AmountActivationAbsolute > this.AmountBaseAbsolute) {
                        accounts.Add(this.AssessmentItem.MainAccount);
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal);
                    }
                }
                return accounts;
            }
        }

        /// <summary>
        /// Debit side of the activation row: a positive deciding amount debits the item's main
        /// account and the internal degree account, a negative one the contra account and open
        /// item.
        /// </summary>
        public IEnumerable<IAccount> AccountsDebitActivation {
            get {
                List<IAccount> accounts = new List<IAccount>();
                if (this.IsAmountDebit) {
                    accounts.Add(this.AssessmentItem.MainAccount);
                    accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal);
                }
                else {
                    accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContra);
                    accounts.Add(this.OpenItemAccount);
                }
                return accounts;
            }
        }

        /// <summary>
        /// Counterpart of AccountsCreditDifference: with a positive deciding amount, activation 80
        /// against base 100 debits the difference contra account and OpenItemAccountDifference, and
        /// 120 against 100 debits the main account and internal degree account. With a negative
        /// amount the pairs move, for example 80 against 100 debits contra and open item.
        /// </summary>
        private IEnumerable<IAccount> AccountsDebitDifference {
            get {
                Trace.Assert(this.AmountActivationAbsolute != this.AmountBaseAbsolute);

                List<IAccount> accounts = new List<IAccount>();
                if (this.IsAmountDebit) {
                    if (this.AmountActivationAbsolute < this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContraDifference);
                        accounts.Add(this.OpenItemAccountDifference);
                    }
                    else if (this.AmountActivationAbsolute > this.AmountBaseAbsolute) {
                        accounts.Add(this.AssessmentItem.MainAccount);
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal);
                    }
                }
                else {
                    if (this.AmountActivationAbsolute < this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContra);
                        accounts.Add(this.OpenItemAccount);
                    }
                    else if (this.AmountActivationAbsolute > this.AmountBaseAbsolute) {
                        accounts.Add(this.FunctionConfiguration.AccountConfiguration.AccountContraDifference);
                        accounts.Add(this.OpenItemAccountDifference);
                    }
                }
                return accounts;
            }
        }

        /// <summary>
        /// Passed to the validator in CreateAccountingCircles, so it must be set before that call.
        /// </summary>
        public bool AllowBookInLockedPeriod {
            get;
            set;
        }

        /// <summary>
        /// Gets the amount active.
        /// </summary>
        public decimal AmountActivation {
            get;
        }

        /// <summary>
        /// Gets the amount active absolute.
        /// </summary>
        public decimal AmountActivationAbsolute {
            get {
                return Math.Abs(this.AmountActivation);
            }
        }

        /// <summary>
        /// Gets the base amount (this argument can be zero)
        /// </summary>
        public decimal AmountBase {
            get;
        }

        public decimal AmountBaseAbsolute {
            get {
                return Math.Abs(this.AmountBase);
            }
        }

        /// <summary>
        /// Gets the difference amount (this argument can be zero)
        /// </summary>
        public decimal AmountDifference {
            get;
        }

        public decimal AmountDifferenceAbsolute {
            get {
                return Math.Abs(this.AmountDifference);
            }
        }

        public IAssessmentItemBase AssessmentItem {
            get;
            set;
        }

        public Assessment AssessmentSchema {
            get;  
            private set;
        }

        public IDocumentType DocumentType {
            get {
                return this.Proceeding.DocumentType;
            }
        }

        public IFunctionConfiguration FunctionConfiguration {
            get;
        }

        public bool HasActivationAmount {
            get {
                return decimal.Compare(this.AmountActivation, decimal.Zero) != 0;
            }
        }

        public bool HasDifferenceAmount {
            get {
                return decimal.Compare(this.AmountDifference, decimal.Zero) != 0;
            }
        }

        /// <summary>
        /// Sets the booking direction for both rows: strictly positive debits the item side, and
        /// zero counts as credit.
        /// </summary>
        public bool IsAmountDebit {
            get {
                return decimal.Compare(this.ValueDecisionAccountingSide, decimal.Zero) > 0;
            }
        }

        public IMandatoryClient MandatoryClient {
            get {
                return this.Proceeding.MandatoryClient;
            }
        }

        public IOpenItemAccount OpenItemAccount {
            get;
        }

        /// <summary>
        /// The constructor does not set this, yet the difference account lists add it as is, so it
        /// must be assigned before building circles that carry a difference.
        /// </summary>
        public IOpenItemAccount OpenItemAccountDifference {
            get;
            set;
        }

        public bool PerformForAllAssessmentSchemes {
            get;
        }

        /// <summary>
        /// AccountingUnit, DocumentType and MandatoryClient all read through this property, which
        /// dereferences AssessmentItem.
        /// </summary>
        public IProceeding Proceeding {
            get {
                return this.AssessmentItem.Proceeding;
            }
        }

        /// <summary>
        /// Uses the activation amount when it is non-zero, else the difference. Activation -50 with
        /// difference 10 gives -50, a credit booking. Activation 0 with difference 10 gives 10, a
        /// debit booking.
        /// </summary>
        private decimal ValueDecisionAccountingSide {
            get {
                if (decimal.Compare(this.AmountActivation, decimal.Zero) == 0) {
                    return this.AmountDifference;
                }

                return this.AmountActivation;
            }
        }

        /// <summary>
        /// Builds a circle for every schema when PerformForAllAssessmentSchemes is set, otherwise
        /// only for the schema equal to the current AssessmentSchema. The loop overwrites
        /// AssessmentSchema before each circle because CreateAccountingCircle reads it, so
        /// afterwards the property holds the last processed schema. All circles are validated in
        /// one call and that result is returned.
        /// </summary>
        public AccountingCircleBookingValidatorResult CreateAccountingCircles(Assessment[] assessmentSchemes, User currentUser) {
            Condition.ArgumentIsNotNull(assessmentSchemes, nameof(assessmentSchemes));
            Condition.ArgumentsAre(assessmentSchemes, (schema) => schema.IsNotNull(), nameof(assessmentSchemes), "AssessmentSchemas contains null element.");
            Condition.ArgumentIsNotNull(currentUser, nameof(currentUser));
            Condition.IsValidOperationIf(this.AssessmentItem != null, "AssessmentItem is null.");

            List<AccountingCircle> accountingCircles = new List<AccountingCircle>(assessmentSchemes.Length);
            foreach (Assessment assessmentSchema in assessmentSchemes.Where((schema) => this.PerformForAllAssessmentSchemes || schema == this.AssessmentSchema)) {
                this.AssessmentSchema = assessmentSchema;
                accountingCircles.Add(CreateAccountingCircle(currentUser));
            }

            AccountingCircleBookingValidator validator = new AccountingCircleBookingValidator(true, this.AllowBookInLockedPeriod);
            return validator.Validate(accountingCircles);
        }

        /// <summary>
        /// Books the smaller of the two absolutes: activation 120 against base 100 gives 100, and a
        /// zero base gives a zero-amount row.
        /// </summary>
        private decimal AssignAmount() {
            if (this.AmountActivationAbsolute <= this.AmountBaseAbsolute) {
                return this.AmountActivationAbsolute;
            }

            return this.AmountBaseAbsolute;
        }

        /// <summary>
        /// Uses the accounting date for both dates of the circle data and an empty string as the
        /// third argument, then appends the rows.
        /// </summary>
        private AccountingCircle CreateAccountingCircle(User currentUser) {
            AccountingCircle accountingCircle = new AccountingCircle(this.AssessmentItem.AccountingUnit, this.AssessmentSchema, this.DocumentType, currentUser);

            AccountingCircleData accountingCircleData = new AccountingCircleData(this.AccountingDate, this.AccountingDate, string.Empty, this.AccountingText, this.AccountingMemo, currentUser);
            accountingCircle.Add(accountingCircleData);
            this.CreateAccountingRows(accountingCircle);

            return accountingCircle;
        }

        private void CreateAccountingRowAssessmentDifference(AccountingCircle accountingCircle) {
            // Books the absolute difference amount, with accounts taken from the two difference
            // lists.
            AccountingCircleRow accountingCircleRow = new AccountingCircleRow(accountingCircle, this.AmountDifferenceAbsolute, this.AssessmentItem.AccountingUnit, this.AmountDifferenceAbsolute);
            accountingCircleRow.Add(AccountingSide.Debit, this.AccountsDebitDifference.ToArray());
            accountingCircleRow.Add(AccountingSide.Credit, this.AccountsCreditDifference.ToArray());
            accountingCircle.Add(accountingCircleRow);
        }

        /// <summary>
        /// The activation row comes first when present, and the difference row follows in either
        /// branch when its amount is non-zero. Because the constructor rules out both being zero,
        /// each circle has at least one row.
        /// </summary>
        private void CreateAccountingRows(AccountingCircle accountingCircle) {
            if (this.HasActivationAmount) {
                CreateFirstAccountingRow(accountingCircle);
                if (this.HasDifferenceAmount) {
                    CreateAccountingRowAssessmentDifference(accountingCircle);
                }
            }
            else {
                if (this.HasDifferenceAmount) {
                    CreateAccountingRowAssessmentDifference(accountingCircle);
                }
            }
        }

        private void CreateFirstAccountingRow(AccountingCircle accountingCircle) {
            decimal amountActive = this.AssignAmount();
            AccountingCircleRow accountingCircleRow = new AccountingCircleRow(accountingCircle, amountActive, this.AssessmentItem.AccountingUnit, amountActive);

            accountingCircleRow.Add(AccountingSide.Debit, this.AccountsDebitActivation.ToArray());
            accountingCircleRow.Add(AccountingSide.Credit, this.AccountsCreditActivation.ToArray());
            accountingCircle.Add(accountingCircleRow);
        }
    }
}
