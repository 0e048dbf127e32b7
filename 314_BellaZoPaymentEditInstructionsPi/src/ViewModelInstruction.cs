using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.Payment.EditInstructionsPipe
{
    /// <summary>
    /// Represents a view model for an open item that can be checked for payment.
    /// </summary>
    public class ViewModelInstruction : TemplateModel
    {
        #region Fields

        /// <summary>
        /// The text separator.
        /// </summary>
        public const string SEPARATOR_OPENT_ITEM_TEXT = @" / ";

        private readonly ObservableCollection<BankingAccount> _clientBankContacts =
            new ObservableCollection<BankingAccount>();

        private readonly ObservableCollection<BankContact> _correspondentBankContacts =
            new ObservableCollection<BankContact>();

        private readonly ObservableCollection<TermOfPayment> _termsOfPayment =
            new ObservableCollection<TermOfPayment>();

        private bool _accepted;
        private AccountingSide _accountingSide;
        private IAccountingUnit _accountingUnit;
        private bool _allocated;
        private bool _canAccept;
        private bool _canAllocate;
        private decimal _clearing;
        private BankingAccount _clientBankContact;
        private BankContact _correspondentBankContact;
        private DateTime _date;
        private decimal _discount;
        private bool _hasRightToAccept;
        private bool _isAmountInverted;
        private string _openItemName;
        private string _openItemNumber;
        private string _openItemText;
        private decimal _paying;
        private decimal _percent;
        private string _purpose;
        private decimal _remaining;
        private decimal _subtotal;
        private TermOfPayment _termOfPayment;
        private DateTime _termStart;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelInstruction" /> class.
        /// </summary>
        public ViewModelInstruction()
        {
            _clientBankContacts.CollectionChanged += _clientBankContacts_CollectionChanged;
            _correspondentBankContacts.CollectionChanged += _correspondentBankContacts_CollectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ViewModelInstruction" /> is accepted.
        /// </summary>
        /// <value>
        /// <c>true</c> if accepted; otherwise, <c>false</c>.
        /// </value>
        public bool Accepted
        {
            get { return _accepted; }
            set
            {
                if (_accepted != value)
                {
                    _accepted = value;
                    OnPropertyChanged(nameof(Accepted));
                }
            }
        }

        /// <summary>
        /// Gets or sets the accounting side.
        /// </summary>
        /// <value>
        /// The accounting side.
        /// </value>
        public AccountingSide AccountingSide
        {
            get { return _accountingSide; }
            set
            {
                if (_accountingSide != value)
                {
                    _accountingSide = value;
                    OnPropertyChanged(nameof(AccountingSide));
                }
            }
        }

        /// <summary>
        /// Gets or sets the accounting unit.
        /// </summary>
        /// <value>
        /// The accounting unit.
        /// </value>
        public IAccountingUnit AccountingUnit
        {
            get { return _accountingUnit; }
            set
            {
                if (_accountingUnit != value)
                {
                    _accountingUnit = value;
                    OnPropertyChanged(nameof(AccountingUnit));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ViewModelInstruction" /> is allocated.
        /// </summary>
        /// <value>
        /// <c>true</c> if allocated; otherwise, <c>false</c>.
        /// </value>
        public bool Allocated
        {
            get { return _allocated; }
            set
            {
                if (_allocated != value)
                {
                    _allocated = value;
                    OnPropertyChanged(nameof(Allocated));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can accept.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can accept; otherwise, <c>false</c>.
        /// </value>
        public bool CanAccept
        {
            get { return _canAccept; }
            set
            {
                if (_canAccept != value)
                {
                    _canAccept = value;
                    OnPropertyChanged(nameof(CanAccept));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can allocate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can allocate; otherwise, <c>false</c>.
        /// </value>
        public bool CanAllocate
        {
            get { return _canAllocate; }
            set
            {
                if (_canAllocate != value)
                {
                    _canAllocate = value;
                    OnPropertyChanged(nameof(CanAllocate));
                    UpdateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the clearing.
        /// </summary>
        /// <value>
        /// The clearing.
        /// </value>
        public decimal Clearing
        {
            get { return _clearing; }
            set
            {
                if (_clearing != value)
                {
                    _clearing = value;
                    UpdateClearingDependencies();
                    OnPropertyChanged(nameof(Clearing));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the clearing signed.
        /// </summary>
        /// <value>
        /// The clearing signed.
        /// </value>
        public decimal ClearingSigned
        {
            get { return GetAmountEvaluateSign(Clearing); }
        }

        /// <summary>
        /// Gets or sets the client bank contact.
        /// </summary>
        /// <value>
        /// The client bank contact.
        /// </value>
        public BankingAccount ClientBankContact
        {
            get { return _clientBankContact; }
            set
            {
                if (_clientBankContact != value)
                {
                    _clientBankContact = value;
                    OnPropertyChanged(nameof(ClientBankContact));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the client bank contacts.
        /// </summary>
        /// <value>
        /// The client bank contacts.
        /// </value>
        public ObservableCollection<BankingAccount> ClientBankContacts
        {
            get { return _clientBankContacts; }
        }

        /// <summary>
        /// Gets or sets the correspondent bank contact.
        /// </summary>
        /// <value>
        /// The correspondent bank contact.
        /// </value>
        public BankContact CorrespondentBankContact
        {
            get { return _correspondentBankContact; }
            set
            {
                if (_correspondentBankContact != value)
                {
                    _correspondentBankContact = value;
                    OnPropertyChanged(nameof(CorrespondentBankContact));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the correspondent bank contacts.
        /// </summary>
        /// <value>
        /// The correspondent bank contacts.
        /// </value>
        public ObservableCollection<BankContact> CorrespondentBankContacts
        {
            get { return _correspondentBankContacts; }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(nameof(Date));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the discount.
        /// </summary>
        /// <value>
        /// The discount.
        /// </value>
        public decimal Discount
        {
            get { return _discount; }
            set
            {
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged(nameof(Discount));
                    UpdateDiscountDependencies();
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the discount signed.
        /// </summary>
        /// <value>
        /// The discount signed.
        /// </value>
        public decimal DiscountSigned
        {
            get { return GetAmountEvaluateSign(Discount); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has terms of payment.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has terms of payment; otherwise, <c>false</c>.
        /// </value>
        public bool HasTermsOfPayment
        {
            get { return TermsOfPayment.Any(); }
        }

        /// <summary>
        /// Gets or sets the name of the open item.
        /// </summary>
        /// <value>
        /// The name of the open item.
        /// </value>
        public string OpenItemName
        {
            get { return _openItemName; }
            set
            {
                if (_openItemName != value)
                {
                    _openItemName = value;
                    OnPropertyChanged(nameof(OpenItemName));
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of the open item.
        /// </summary>
        /// <value>
        /// The number of the open item.
        /// </value>
        public string OpenItemNumber
        {
            get { return _openItemNumber; }
            set
            {
                if (_openItemNumber != value)
                {
                    _openItemNumber = value;
                    OnPropertyChanged(nameof(OpenItemNumber));
                }
            }
        }

        /// <summary>
        /// Gets or sets the open item text.
        /// </summary>
        /// <value>
        /// The open item text.
        /// </value>
        public string OpenItemText
        {
            get { return _openItemText; }
            set
            {
                if (_openItemText != value)
                {
                    _openItemText = value;
                    OnPropertyChanged(nameof(OpenItemText));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the paying.
        /// </summary>
        /// <value>
        /// The paying.
        /// </value>
        public decimal Paying
        {
            get { return _paying; }
            set
            {
                if (_paying != value)
                {
                    _paying = value;
                    UpdatePayingDependencies();
                    OnPropertyChanged(nameof(Paying));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the paying signed.
        /// </summary>
        /// <value>
        /// The paying signed.
        /// </value>
        public decimal PayingSigned
        {
            get { return GetAmountEvaluateSign(Paying); }
        }

        /// <summary>
        /// Gets or sets the percent.
        /// </summary>
        /// <value>
        /// The percent.
        /// </value>
        public decimal Percent
        {
            get { return _percent; }
            set
            {
                if (_percent != value)
                {
                    _percent = value;
                    UpdatePercentDependencies();
                    OnPropertyChanged(nameof(Percent));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the purpose.
        /// </summary>
        /// <value>
        /// The purpose.
        /// </value>
        public string Purpose
        {
            get { return _purpose; }
            set
            {
                if (_purpose != value)
                {
                    _purpose = value;
                    OnPropertyChanged(nameof(Purpose));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the remaining.
        /// </summary>
        /// <value>
        /// The remaining.
        /// </value>
        public decimal Remaining
        {
            get { return _remaining; }
            set
            {
                if (_remaining != value)
                {
                    _remaining = value;
                    UpdateRemainingDependencies();
                    OnPropertyChanged(nameof(Remaining));
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets or sets the subtotal.
        /// </summary>
        /// <value>
        /// The subtotal.
        /// </value>
        public decimal Subtotal
        {
            get { return _subtotal; }
            set
            {
                if (_subtotal != value)
                {
                    _subtotal = value;
                    OnPropertyChanged(nameof(Subtotal));
                }
            }
        }

        /// <summary>
        /// Gets or sets the term of payment.
        /// </summary>
        /// <value>
        /// The term of payment.
        /// </value>
        public TermOfPayment TermOfPayment
        {
            get { return _termOfPayment; }
            set
            {
                if (_termOfPayment != value)
                {
                    _termOfPayment = value;
                    OnPropertyChanged(nameof(TermOfPayment));
                    UpdateTermOfPaymentDependencies();
                    UpdateCanAllocateCanAccept();
                }
            }
        }

        /// <summary>
        /// Gets the terms of payment.
        /// </summary>
        /// <value>
        /// The terms of payment.
        /// </value>
        public IEnumerable<TermOfPayment> TermsOfPayment
        {
            get { return _termsOfPayment; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Initializes the specified instruction.
        /// </summary>
        /// <param name="instruction">The instruction.</param>
        /// <param name="subtotal">The subtotal.</param>
        /// <param name="bankingAccountInstruction">The banking account of the instruction.</param>
        /// <param name="hasRightToAccept">if set to <c>true</c> [has right to accept].</param>
        public void Initialize(Instruction instruction, decimal subtotal, BankingAccount bankingAccountInstruction, bool hasRightToAccept = false)
        {
            // Condition            
            Condition.ArgumentIsNotNull(instruction, nameof(instruction));
            Condition.ArgumentIsNotNull(bankingAccountInstruction, nameof(bankingAccountInstruction));
            _hasRightToAccept = hasRightToAccept;

            // Open Item Properties
            InitializeOpenItemProperties(instruction.OpenItem);

            // Subtotal
            InitializeSubtotal(subtotal);

            // Fields
            Clearing = GetAmountEvaluateSign(instruction.Clearing);
            // Paying, discount and percent are written to their fields, not through the setters,
            // so their dependency logic does not overwrite the stored amounts; the property
            // changes are raised at the end instead. Clearing goes through its setter first and
            // sets remaining and paying, and the paying value it sets is replaced here.
            _paying = GetAmountEvaluateSign(instruction.Paying);
            _discount = GetAmountEvaluateSign(instruction.Difference);
            // Needs Clearing and Discount to be set already. A clearing of zero gives a
            // percent of zero.
            _percent = CalculatePercent();
            // Must come after _paying is set, because the side is worked out from PayingSigned.
            SetAccountingSide();
            _termStart = instruction.OpenItem.TermsStart;
            Date = instruction.Date;

            // Terms
            InitializeTermsOfPayment(instruction.OpenItem.GetAvailableTerms());

            // Banking Account
            ClientBankContact = bankingAccountInstruction;

            // Correspondent Bank Contact
            CorrespondentBankContact = instruction.Target;

            // Update
            OnPropertyChanged(nameof(Paying));
            // These raises are needed because the fields above were set without notification.
            OnPropertyChanged(nameof(Discount));
            OnPropertyChanged(nameof(Percent));
            UpdateCanAllocateCanAccept();
        }

        /// <summary>
        /// Initializes the view model for the specified open item.
        /// </summary>
        /// <param name="openItem">The open item.</param>
        /// <param name="subtotal">The subtotal.</param>
        /// <param name="clientBankContact">The client bank contact.</param>
        /// <param name="hasRightToAccept">if set to <c>true</c> [has right to accept].</param>
        public void Initialize(IOpenItemAccount openItem, decimal subtotal, BankingAccount clientBankContact,
            bool hasRightToAccept = false)
        {
            // Condition            
            Condition.ArgumentIsNotNull(openItem, nameof(openItem));
            // A zero subtotal is rejected because the sign of the subtotal decides whether amounts
            // are inverted, and percent calculations divide by clearing.
            Condition.ArgumentIs(subtotal, n => n != 0, nameof(subtotal));

            // Open Item Properties
            InitializeOpenItemProperties(openItem);

            // Subtotal
            InitializeSubtotal(subtotal);

            // Set Clearing
            Clearing = Subtotal;

            // Set Accounting Side
            SetAccountingSide();

            // Fields
            _termStart = openItem.TermsStart;
            // The date starts at the term start and is moved later when a term of payment is
            // chosen.
            Date = _termStart;

            // Terms
            InitializeTermsOfPayment(openItem.GetAvailableTerms());

            // Set First Term
            TermOfPayment = TermsOfPayment.FirstOrDefault();

            // Set Bank Contacts
            if (clientBankContact.IsNotNull())
            {
                // Add Bank Contact
                ClientBankContact = clientBankContact;
            }

            // Sets whether a user has right to accept
            _hasRightToAccept = hasRightToAccept;
            UpdateCanAccept();
        }

        // Set Accounting Side
        private void SetAccountingSide()
        {
            // A positive signed paying amount gives Debit; zero or negative gives Credit. The
            // field is set directly, so no change is raised.
            _accountingSide = PayingSigned > 0 ? AccountingSide.Debit : AccountingSide.Credit;
        }

        /// <summary>
        /// Resets the purpose.
        /// </summary>
        public void ResetPurpose()
        {
            // Trim removes the extra space when the number or the name is null or empty.
            Purpose = (OpenItemNumber + " " + OpenItemName).Trim();
        }

        // Calculate Discount
        private decimal CalculateDiscount()
        {
            // Rounded to 2 decimals. Example: clearing 1234.50 at 2 percent gives 24.69.
            return Math.Round(Clearing * Percent / 100, 2);
        }

        // Calculate Percent
        private decimal CalculatePercent()
        {
            // Example: clearing 200 with discount 5 gives 100 - 195*100/200 = 2.5. A clearing of
            // 0 gives 0.
            return Clearing == 0 ? 0 : 100 - (Clearing - Discount) * 100 / Clearing;
        }

        // Evaluate the sign of the specified amount
        private decimal GetAmountEvaluateSign(decimal value)
        {
            // Amounts are kept positive inside the view model. The sign from a negative subtotal
            // is restored only at the edges.
            return _isAmountInverted ? -value : value;
        }

        // Initialize Open Item Properties
        private void InitializeOpenItemProperties(IOpenItemAccount openItem)
        {
            // Open Item Properties
            OpenItemNumber = openItem.Number;
            OpenItemName = openItem.Name;
            // Relies on the ToString of the open item, followed by " / " and its main account.
            OpenItemText = openItem + SEPARATOR_OPENT_ITEM_TEXT + openItem.MainAccount;

            // Reset Purpose
            ResetPurpose();
        }

        // Initialize Subtotal
        private void InitializeSubtotal(decimal subtotal)
        {
            _isAmountInverted = subtotal < 0;
            // Example: a subtotal of -150 is stored as 150 with _isAmountInverted set, so later
            // amounts are entered as positives.
            Subtotal = _isAmountInverted ? -subtotal : subtotal;
        }

        // Initialize Terms Of Payment
        private void InitializeTermsOfPayment(IEnumerable<TermOfPayment> termsOfPayment)
        {
            // Clears first so that calling Initialize again replaces the list instead of adding to
            // it.
            _termsOfPayment.Clear();
            _termsOfPayment.AddRange(termsOfPayment);
        }

        // Reset Term Of Payment
        private void ResetTermOfPayment()
        {
            TermOfPayment = null;
        }

        // Clears the term of payment and keeps the current amounts
        private void ClearTermOfPayment()
        {
            if (_termOfPayment != null)
            {
                _termOfPayment = null;
                OnPropertyChanged(nameof(TermOfPayment));
                Date = _termStart;
            }
        }

        // Sets Paying
        private void SetPaying()
        {
            // Both branches give clearing minus discount. Paying is set as a field, so the caller
            // must raise the change itself.
            if (Subtotal == Clearing)
            {
                _paying = Subtotal - Discount;
            }
            else
            {
                _paying = _clearing - Discount;
            }
        }

        // Updates whether this instance can accept.
        private void UpdateCanAccept()
        {
            // Without the right to accept, an instruction can be allocated but never accepted. The
            // right is set by the Initialize overloads.
            CanAccept = _hasRightToAccept && CanAllocate;
        }

        // Updates whether this instance can allocate.
        private void UpdateCanAllocate()
        {
            // Allocation needs 0 < Paying <= Clearing <= Subtotal, both bank contacts, and a
            // non-empty purpose. Example: subtotal 100, clearing 80, paying 78 passes; paying 0
            // fails.
            CanAllocate = Clearing <= Subtotal && Paying > 0 && Paying <= Clearing && ClientBankContact != null &&
                          CorrespondentBankContact != null && !string.IsNullOrEmpty(Purpose);
        }

        // Update CanAllocate And CanAccept
        private void UpdateCanAllocateCanAccept()
        {
            // The order matters because CanAccept is computed from the freshly set CanAllocate.
            UpdateCanAllocate();
            UpdateCanAccept();
        }

        // Update Clearing
        private void UpdateClearingDependencies()
        {
            // Example: subtotal 100 and clearing 60 give remaining 40. Paying is reset to the full
            // clearing, and the discount is left unchanged.
            _remaining = Subtotal - Clearing;
            _paying = Clearing;

            // Terms of payment only apply to full clearing, so a partial clearing drops the chosen
            // term. Its setter then sets Percent back to 0 and moves Date to the term start.
            if (Clearing != Subtotal)
            {
                ResetTermOfPayment();
            }

            OnPropertyChanged(nameof(Remaining));
            OnPropertyChanged(nameof(Paying));
        }

        // Update Discount
        private void UpdateDiscountDependencies()
        {
            // Percent is set as a field, so UpdatePercentDependencies does not run and recompute
            // the discount in a loop.
            _percent = CalculatePercent();
            SetPaying();
            // A manually typed discount no longer matches any term, so the term is cleared. The
            // discount, percent and paying are kept.
            ClearTermOfPayment();

            OnPropertyChanged(nameof(Percent));
            OnPropertyChanged(nameof(Paying));
        }

        // Update Paying
        private void UpdatePayingDependencies()
        {
            // On full clearing the difference between clearing and paying counts as discount.
            // Example: clearing 100 and paying 97 give discount 3, which is 3 percent.
            if (Clearing == Subtotal)
            {
                // Discount
                _discount = Clearing - Paying;

                // Percent
                _percent = CalculatePercent();

                // Reset
                ClearTermOfPayment();

                // Update
                OnPropertyChanged(nameof(Discount));
                OnPropertyChanged(nameof(Percent));
            }
            else
            {
                // On partial clearing no discount is allowed. The setter recomputes paying as
                // clearing minus 0.
                Discount = 0;
                OnPropertyChanged(nameof(Clearing));
            }
        }

        // Update Percent
        private void UpdatePercentDependencies()
        {
            // Discount
            _discount = CalculateDiscount();

            // Paying
            SetPaying();

            // Reset
            if (TermOfPayment.IsNotNull() && TermOfPayment.Percent != Percent)
            {
                // The term is kept only while the percent equals its own rate. Any other rate
                // typed in clears it.
                ClearTermOfPayment();
            }

            // Update
            OnPropertyChanged(nameof(Discount));
            OnPropertyChanged(nameof(Paying));
        }

        // Update Remaining
        private void UpdateRemainingDependencies()
        {
            // This is the reverse of the clearing update: subtotal 100 and remaining 25 give
            // clearing 75, which is also the new paying.
            _clearing = Subtotal - Remaining;
            _paying = Clearing;

            if (Clearing != Subtotal)
            {
                ResetTermOfPayment();
            }

            OnPropertyChanged(nameof(Clearing));
            OnPropertyChanged(nameof(Paying));
        }

        // Update Term Of Payment
        private void UpdateTermOfPaymentDependencies()
        {
            // Setting Percent recomputes the discount and paying. Date is then moved by the term's
            // days, for example term start plus 10 days.
            Percent = TermOfPayment.IsNull() ? 0 : TermOfPayment.Percent;
            Date = TermOfPayment.IsNull() ? _termStart : _termStart.AddDays(TermOfPayment.Days);
        }

        #endregion

        #region Handlers

        // A collection changed
        private void _clientBankContacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The first entry added becomes the default only while nothing is selected, so an
            // existing choice is never replaced.
            if (ClientBankContact.IsNull())
            {
                // Default Bank Contact
                ClientBankContact = ClientBankContacts.FirstOrDefault();
            }


        }

        // A collection changed
        private void _correspondentBankContacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same rule as for client contacts: fill the selection only when it is empty.
            if (CorrespondentBankContact.IsNull())
            {
                // Default Bank Contact
                CorrespondentBankContact = CorrespondentBankContacts.FirstOrDefault();
            }

        }

        #endregion
    }
}
