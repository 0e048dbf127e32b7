/*
 * Base class for DATEV translators. Initialize binds a mandatory client, a format and a
 * cancellation token. It then finds that client's base settings, loads the client's account
 * mappings into a private list and caches the accounting keys that have sub keys. Derived
 * translators read and extend that list through the protected helpers. CreateDatevAccount derives
 * a DATEV number by padding the BellaZo account number to the configured length, and falls back to
 * a following number when the padded one is already mapped. Initialize must run before any helper,
 * because they all use BaseSettings, MandatoryClient and the mapping list.
 */
namespace BellaZo.IO.Datev.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.IO.Datev.Lib.Properties;

    public abstract class PluginDatevBaseTranslator : global::MelnoFen.Kernel.Classes.Plugin, IPluginDatevBaseTranslator
    {
        #region Private Fields

        /// <summary>
        /// Working set of mappings: filled by ReadAvailableAccountMappings and grown by
        /// CreateAndAddAccountMapping, so mappings created during a run take part in later
        /// duplicate checks of the same run.
        /// </summary>
        private readonly List<IDatevAccountMapping> _accountMappings = new List<IDatevAccountMapping>();

        #endregion

        #region Events
        
        public event EventHandler<TypedEventArgs<int>> ProgressNextIORow;

        #endregion

        #region Protected Properties

        protected IAccountingKey[] AccountingKeysWithSubKeys { get; private set; }

        protected IBaseSettings BaseSettings { get; private set; }

        protected CancellationToken CancellationToken { get; private set; }

        protected IDatevFormat Format { get; private set; }

        protected IMandatoryClient MandatoryClient { get; private set; }
        #endregion

        #region Requirements

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        #endregion

        #region Event 

        /// <summary>
        /// The percent value is passed on unchecked, and nothing is raised when there are no
        /// subscribers.
        /// </summary>
        protected void OnProgressNextIORow(int percent)
        {
            ProgressNextIORow?.Invoke(this, new TypedEventArgs<int>(percent));
        }

        #endregion

        #region Public Methods

        public void Initialize(IMandatoryClient mandatoryClient, IDatevFormat format, CancellationToken cancellationToken)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient),
                string.Format(Resources.ExceptionMessageBellaZoMandatoryClientIsNull, "DatevBaseTranslator"));
            Condition.ArgumentIsNotNull(format, nameof(format),
                string.Format(Resources.ExceptionMessageDatevFormatRequired, "DatevBaseTranslator"));

            MandatoryClient = mandatoryClient;
            Format = format;
            CancellationToken = cancellationToken;
            // Settings match the client by reference, not by equality; when several match, the
            // last one wins.
            BaseSettings = PluginModelFacade.GetAvailable<IBaseSettings>().LastOrDefault(setting => ReferenceEquals(setting.BellaZoMandatoryClient, MandatoryClient));
            // Without settings for the client the method throws, and the mappings and accounting
            // keys are left as they were.
            if (BaseSettings == null)
            {
                throw new ArgumentException($"mandatoryClient: {"BaseSettings"}.IsNull()");
            }
            // Must follow the assignment of MandatoryClient, because the mapping filter compares
            // against it.
            ReadAvailableAccountMappings();
            AssignAccountingKeysWithSubKeys();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The mapping is added only to the in-memory list, and the returned object is the instance
        /// that was added.
        /// </summary>
        protected IDatevAccountMapping CreateAndAddAccountMapping(IAccount bellaZoAccount, IDatevAccount datevAccount, MappingDirection direction)
        {
            var accountMapping = new DatevAccountMapping(bellaZoAccount, datevAccount, direction);
            _accountMappings.Add(accountMapping);

            return accountMapping;
        }

        protected IDatevAccount CreateDatevAccount(IAccount account, DatevAccountType datevAccountType)
        {
            // Only impersonal and personal account types can be created; any other type throws.
            if (!(datevAccountType == DatevAccountType.ImpersonalAccount || datevAccountType == DatevAccountType.PersonalAccount))
            {
                throw new ArgumentException(nameof(datevAccountType));
            }

            int length = datevAccountType == DatevAccountType.ImpersonalAccount ? BaseSettings.LengthImpersonalAccounts : BaseSettings.LengthPersonalAccounts;
            // The number is padded to the configured length, e.g. "1234" with length 6 becomes
            // "123400"; longer numbers are kept unchanged.
            string accountNumber = AdjustAccountNumber(account.Number, length);

            // The duplicate check compares the number text and the type against every mapping in
            // the list, including ones created in this run.
            if (GetAvailableAccountMappings().Any(m => m.AccountDatev.Number == accountNumber && m.AccountDatev.AccountType == datevAccountType))
            {
                // The replacement number is one above the highest number already mapped for this
                // type.
                accountNumber = GetNextAccountNumber(datevAccountType, length);
            }

            // A number that DatevAccountNumber rejects yields null instead of an exception, and
            // CreateDatevAccountAndAccountMapping passes that null on.
            if (!DatevAccountNumber.Validate(accountNumber))
            {
                return null;
            }

            var datevAccount = new DatevAccount(MandatoryClient, new DatevAccountNumber(Convert.ToInt32(accountNumber)), datevAccountType);
            // The DATEV account name is the BellaZo name cut to at most 50 characters.
            datevAccount.Add(new DatevAccountData(datevAccount, account.Name.LeftMax(50), KeyTaxRatePercentage.None));

            return datevAccount;
        }

        /// <summary>
        /// Returns null when no DATEV account could be built; otherwise the new undirected mapping,
        /// which is already in the list.
        /// </summary>
        protected IDatevAccountMapping CreateDatevAccountAndAccountMapping(IAccount account, DatevAccountType datevAccountType)
        {
            IDatevAccount datevAccount = CreateDatevAccount(account, datevAccountType);
            if (datevAccount == null)
            {
                return null;
            }

            return CreateAndAddAccountMapping(account, datevAccount, MappingDirection.Undirected);
        }

        /// <summary>
        /// The BellaZo account is matched by reference and the DATEV side by account type.
        /// </summary>
        protected bool ExistsAvailableImportMapping(IAccount account, DatevAccountType datevAccountType)
        {
            return GetAvailableImportAccountMappings().Any(m => ReferenceEquals(m.AccountBellaZo, account) &&
                                                                m.AccountDatev.AccountType == datevAccountType);
        }

        protected IEnumerable<IDatevAccountMapping> GetAvailableAccountMappings()
        {
            // Returns the live list, so the result reflects mappings added later.
            return _accountMappings;
        }

        protected IEnumerable<IDatevAccountMapping> GetAvailableExportAccountMappings()
        {
            return GetAvailableAccountMappings().Where(m => m.IsExportMapping);
        }

        protected IDatevAccountMapping GetAvailableImportAccountMapping(IAccount account, DatevAccountType datevAccountType)
        {
            // First throws when nothing matches, so callers check ExistsAvailableImportMapping
            // before calling this.
            return GetAvailableImportAccountMappings().First(m => ReferenceEquals(m.AccountBellaZo, account) 
                                                                    && m.AccountDatev.AccountType == datevAccountType);
        }

        protected IEnumerable<IDatevAccountMapping> GetAvailableImportAccountMappings()
        {
            return GetAvailableAccountMappings().Where(m => m.IsImportMapping);
        }

        #endregion

        #region Private

        /// <summary>
        /// Pads on the right with zeros and then cuts to the length, e.g. "42" with length 4 gives
        /// "420000000000" and then "4200".
        /// </summary>
        private static string AdjustAccountNumber(string accountNumber, int length)
        {
            if (accountNumber.Length >= length)
            {
                return accountNumber;
            }

            accountNumber += "0000000000";
            return accountNumber.Substring(0, length);
        }

        private string GetNextAccountNumber(DatevAccountType datevAccountType, int length)
        {
            // The mapped account of this type with the highest account number.
            var accountLast = GetAvailableAccountMappings().Where(m => m.AccountDatev.AccountType == datevAccountType)
                .OrderBy(m => m.AccountDatev.AccountNumber).LastOrDefault();

            if (accountLast == null)
            {
                // With no mapping of this type, the start number is a 1 followed by zeros, e.g.
                // length 4 gives "1000".
                return "100000000".Substring(0, length);
            }
            // One above the highest number, padded and cut like AdjustAccountNumber, e.g. last
            // 4711 with length 4 gives "4712".
            return ((accountLast.AccountDatev.AccountNumber.Value + 1).ToString() + "00000000").Substring(0, length);
        }

        private void AssignAccountingKeysWithSubKeys()
        {
            AccountingKeysWithSubKeys =
                PluginModelFacade.GetAvailable<IAccountingKey>().Where(key => key.HasSubKeys).ToArray();
        }

        private void ReadAvailableAccountMappings()
        {
            // Clearing first keeps a repeated Initialize from duplicating mappings.
            _accountMappings.Clear();
            _accountMappings.AddRange(PluginModelFacade.GetAvailable<IDatevAccountMapping>().
                Where(m => ReferenceEquals(m.BellaZoMandatoryClient, MandatoryClient)));
        }

        #endregion
    }
}
