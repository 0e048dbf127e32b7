using System.Linq;
using BellaZo.IO.Datev.CreateDatevAccount.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.CreateDatevAccount
{
    /// <summary>
    /// The DATEV account to create: type, number and name. It can be accepted when the number is
    /// a DATEV account number of the length the client's base settings give for its type, no
    /// account of this number and type exists for the client yet and the name is given.
    /// </summary>
    public class ViewModelCreateDatevAccount : TemplateModel
    {
        private readonly IBaseSettings _baseSettings;
        private readonly IDatevAccount[] _datevAccounts;

        public ViewModelCreateDatevAccount(IBaseSettings baseSettings, IDatevAccount[] datevAccounts, DatevAccountType accountType, string accountName)
        {
            Condition.ArgumentIsNotNull(baseSettings, nameof(baseSettings));
            Condition.ArgumentIsNotNull(datevAccounts, nameof(datevAccounts));
            _baseSettings = baseSettings;
            _datevAccounts = datevAccounts;
            AccountType = accountType;
            AccountName = accountName ?? string.Empty;
            RawAccountNumber = string.Empty;
        }

        public string AccountName
        {
            get { return Get(() => AccountName); }
            set { if (Set(value, () => AccountName)) Validate(); }
        }

        public DatevAccountType AccountType
        {
            get { return Get(() => AccountType); }
            set { if (Set(value, () => AccountType)) Validate(); }
        }

        public bool CanAccept
        {
            get { return Get(() => CanAccept); }
            private set { Set(value, () => CanAccept); }
        }

        public string RawAccountNumber
        {
            get { return Get(() => RawAccountNumber); }
            set { if (Set(value, () => RawAccountNumber)) Validate(); }
        }

        public string Status
        {
            get { return Get(() => Status); }
            private set { Set(value, () => Status); }
        }

        public IDatevAccountNumber AccountNumber => new DatevAccountNumber(int.Parse(RawAccountNumber));

        private void Validate()
        {
            string status = null;
            var raw = RawAccountNumber ?? string.Empty;
            if (!DatevAccountNumber.Validate(raw))
            {
                status = Resources.StatusInvalidAccountNumber;
            }
            else if (RequiredLength > 0 && raw.Length != RequiredLength)
            {
                status = string.Format(Resources.StatusInvalidLength, RequiredLength);
            }
            else if (_datevAccounts.Any(a => a.Equals(AccountNumber, AccountType, _baseSettings.BellaZoMandatoryClient)))
            {
                status = Resources.StatusAccountExists;
            }
            else if (string.IsNullOrWhiteSpace(AccountName))
            {
                status = Resources.StatusMissingName;
            }
            Status = status ?? Resources.StatusReady;
            CanAccept = status == null;
        }

        /// <summary>
        /// Impersonal accounts have the length of the base settings, personal accounts one more;
        /// cost accounts any length.
        /// </summary>
        private int RequiredLength
        {
            get
            {
                switch (AccountType)
                {
                    case DatevAccountType.ImpersonalAccount:
                        return _baseSettings.LengthImpersonalAccounts;
                    case DatevAccountType.PersonalAccount:
                        return _baseSettings.LengthPersonalAccounts;
                }
                return 0;
            }
        }
    }
}
