/*
 * Edit model for one bank connection. It mirrors a BankContact in bindable properties and builds a
 * new BankContact from the edited values. It validates owner, account number, bank code, IBAN and
 * BIC per field through the indexer and as a whole through GetIsValid. Account number, IBAN and
 * BIC checks go to validators chosen by property name, while the bank code check only applies to
 * IBANs that start with "DE".
 */
using System.Collections.Generic;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelBankContact : ViewModelBase<BankContact>
    {
        #region Fields

        private string _bank;
        private string _bankCodeNumber;
        private string _bic;
        /// <summary>
        /// Unlike the other fields, this one starts as an empty string, which the "DE" checks below
        /// treat as not German.
        /// </summary>
        private string _iban = string.Empty;
        private string _name;
        private string _number;
        private string _owner;

        #endregion Fields

        #region Constructors

        public ViewModelBankContact(int position, BankContact bankContact)
            : base(position, bankContact)
        {
        }

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        /// <remarks>
        /// Public empty constructor required in order to use this class in lists.
        /// </remarks>
        public ViewModelBankContact()
        {
        }

        #endregion Constructors

        #region Properties

        public string Bank
        {
            get { return _bank; }
            set
            {
                if (_bank != value)
                {
                    _bank = value;
                    OnPropertyChanged(nameof(Bank));
                }
            }
        }

        public string BankCodeNumber
        {
            get { return _bankCodeNumber; }
            set
            {
                if (_bankCodeNumber != value)
                {
                    _bankCodeNumber = value;
                    OnPropertyChanged(nameof(BankCodeNumber));
                }
            }
        }

        public string Bic
        {
            get { return _bic; }
            set
            {
                if (_bic != value)
                {
                    _bic = value;
                    OnPropertyChanged(nameof(Bic));
                }
            }
        }

        public string Iban
        {
            get { return _iban; }
            set
            {
                if (_iban != value)
                {
                    _iban = value;
                    OnPropertyChanged(nameof(Iban));
                }
            }
        }

        /// <summary>
        /// Per-property error text for data binding, where null means no error. Name and Bank are
        /// never flagged.
        /// </summary>
        public override string this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case nameof(Owner):
                        if (string.IsNullOrWhiteSpace(this.Owner))
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingBankContactOwner;
                        }
                        break;

                    // The property name itself selects the validator, here the account-number one,
                    // and its message is returned as is, including null.
                    case nameof(Number):
                        return Validator.GetValidator(propertyName).GetError(Number);

                    // Flagged only when the IBAN starts with "DE" and the bank code is blank or
                    // not a known German bank code.
                    case nameof(BankCodeNumber):
                        if (!IsValidBankCodeNumber())
                        {
                            return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingBankContactBankCodeNumber;
                        }
                        break;

                    case nameof(Iban):
                        return Validator.GetValidator(propertyName).GetError(Iban);

                    // A blank BIC is reported with the missing-entry message, because the BIC
                    // validator falls back to the base check.
                    case nameof(Bic):
                        return Validator.GetValidator(propertyName).GetError(Bic);
                }
                return null;
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public string Number
        {
            get { return _number; }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged(nameof(Number));
                }
            }
        }

        public string Owner
        {
            get { return _owner; }
            set
            {
                if (_owner != value)
                {
                    _owner = value;
                    OnPropertyChanged(nameof(Owner));
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies all seven fields into a new BankContact; the original record is not changed.
        /// </summary>
        public override BankContact Create()
        {
            return new BankContact()
            {
                Bank = this.Bank,
                BankCodeNumber = this.BankCodeNumber,
                Bic = this.Bic,
                Iban = this.Iban,
                Number = this.Number,
                Name = Name,
                Owner = this.Owner,
            };
        }

        /// <summary>
        /// Searches every field except Name by substring, ignoring case; a blank filter matches.
        /// </summary>
        public override bool IsMatch(string filter)
        {
            return HaveAnyMatchIn(filter, new List<string>() { Owner, Number, Bank, Bic, this.Iban, BankCodeNumber });
        }

        /// <summary>
        /// Resets every field, IBAN included, to an empty string.
        /// </summary>
        protected override void Clear()
        {
            Owner = string.Empty;
            Number = string.Empty;
            Name = string.Empty;
            Bank = string.Empty;
            Bic = string.Empty;
            Iban = string.Empty;
            BankCodeNumber = string.Empty;
        }

        protected override void Fill()
        {
            Owner = Original.Owner;
            Number = Original.Number;
            Name = Original.Name;
            Bank = Original.Bank;
            Bic = Original.Bic;
            Iban = Original.Iban;
            BankCodeNumber = Original.BankCodeNumber;
        }

        /// <summary>
        /// Needs an owner and at least one complete pair, either bank code with account number or
        /// IBAN with BIC. Every filled-in field must then pass its own check, while blank ones are
        /// skipped. Example: owner set, valid IBAN and BIC, and no bank code or number gives true.
        /// </summary>
        protected override bool GetIsValid()
        {
            if (!string.IsNullOrWhiteSpace(Owner))
            {
                if ((!string.IsNullOrWhiteSpace(BankCodeNumber) && !string.IsNullOrWhiteSpace(Number)) ||
                    (!string.IsNullOrWhiteSpace(Iban) && !string.IsNullOrWhiteSpace(Bic)))
                {
                    // The account number must pass both the German-IBAN rule and the
                    // account-number validator.
                    if (string.IsNullOrWhiteSpace(Number) || (IsValidNumber() && Validator.GetValidator("Number").IsValid(Number)))
                    {
                        if (string.IsNullOrWhiteSpace(BankCodeNumber) || IsValidBankCodeNumber())
                        {
                            if (string.IsNullOrWhiteSpace(Iban) || Validator.GetValidator("Iban").IsValid(Iban))
                            {
                                if (string.IsNullOrWhiteSpace(Bic) || Validator.GetValidator("Bic").IsValid(Bic))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for a null, empty or any IBAN not starting with "DE" (case-sensitive). For
        /// a German IBAN, the bank code must be non-blank and known to the German bank table.
        /// Example: an "AT" IBAN accepts any bank code, while a "DE" IBAN with an empty bank code
        /// fails.
        /// </summary>
        private bool IsValidBankCodeNumber()
        {
            return this.Iban == null || !this.Iban.StartsWith("DE") ||
                (!string.IsNullOrWhiteSpace(this.BankCodeNumber) && GermanBank.IsKnownBankCodeNumber(this.BankCodeNumber));
        }

        /// <summary>
        /// For an IBAN starting with "DE", the account number must be non-blank; otherwise any
        /// value passes.
        /// </summary>
        private bool IsValidNumber()
        {
            return this.Iban == null || !this.Iban.StartsWith("DE") ||
                !string.IsNullOrWhiteSpace(this.Number);
        }

        #endregion Methods
    }
}
