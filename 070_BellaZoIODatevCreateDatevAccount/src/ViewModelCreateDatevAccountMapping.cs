/*
 * Holds the state for linking one BellaZo ledger account to a DATEV account in a chosen direction,
 * and checks the proposed link against the existing mappings. The constructor copies the candidate
 * DATEV accounts and the existing mappings into observable collections. After that, the
 * DatevAccount, DatevAccountType and MappingDirection setters each rerun ValidateMapping through
 * UpdateCanAccept. Validation writes a resource message into Status and its verdict into
 * CanAccept, and both raise change notifications. DatevAccounts is a filtered view of the stored
 * accounts by the current type, so a change to either the type or the accounts is announced by
 * hand.
 */
using BellaZo.IO.Datev.CreateDatevAccountMapping.Properties;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace BellaZo.IO.Datev.CreateDatevAccountMapping
{

    public class ViewModelCreateDatevAccountMapping : TemplateModel
    {
        #region Fields

        private bool _canAccept;
        private IDatevAccount _datevAccount;
        /// <summary>
        /// Holds every candidate DATEV account, including ones added later through the DatevAccount
        /// setter; callers only ever see it filtered through DatevAccounts.
        /// </summary>
        private readonly ObservableCollection<IDatevAccount> _datevAccounts = new ObservableCollection<IDatevAccount>();
        private DatevAccountType _datevAccountType;
        private readonly ObservableCollection<IDatevAccountMapping> _mappings = new ObservableCollection<IDatevAccountMapping>();
        private bool _isDirectionToExternalEnabled = true;
        private bool _isDirectionToBellaZoEnabled = true;
        private bool _isDirectionUndirectedEnabled = true;
        private MappingDirection _mappingDirection;
        private string _status = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// CanAccept and Status are not computed here, so CanAccept stays false and Status empty
        /// until one of the validating setters changes a value.
        /// </summary>
        public ViewModelCreateDatevAccountMapping(IAccount bellaZoAccount, IDatevAccount[] datevAccounts, IDatevAccountMapping[] mappings)
        {
            Condition.ArgumentIsNotNull(bellaZoAccount, nameof(bellaZoAccount));
            Condition.ArgumentIsNotNull(datevAccounts, nameof(datevAccounts));
            Condition.ArgumentIsNotNull(mappings, nameof(mappings));

            BellaZoAccount = bellaZoAccount;
            _datevAccounts.AddRange(datevAccounts);
            _mappings.AddRange(mappings);
        }

        #endregion Constructors

        #region Properties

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

        public IDatevAccount DatevAccount
        {
            get { return _datevAccount; }
            set
            {
                if (_datevAccount != value)
                {
                    // An account that is not yet a candidate is appended so the filtered
                    // DatevAccounts list can show it, and the type is switched before the field is
                    // assigned so the selection passes the filter.
                    if (value.IsNotNull() && !_datevAccounts.Contains(value))
                    {
                        _datevAccounts.Add(value);
                        OnPropertyChanged(nameof(DatevAccounts));
                    }
                    // Assigning null leaves the account type as it was; validation then reports
                    // that no DATEV account is selected.
                    if (value.IsNotNull()) { DatevAccountType = value.AccountType; }
                     _datevAccount = value;
                    OnPropertyChanged(nameof(DatevAccount));
                    // The DatevAccountType setter may already have validated, but with the
                    // previous account still in the field, so this call is the one that reflects
                    // the new selection.
                    UpdateCanAccept();
                }
            }
        }

        public IEnumerable<IDatevAccount> DatevAccounts
        {
            // ToList builds a fresh snapshot on each read, which is why the setters raise a change
            // for DatevAccounts whenever the type or the candidate collection changes.
            get { return _datevAccounts.Where(a => a.AccountType == _datevAccountType).ToList(); }
        }

        public DatevAccountType DatevAccountType
        {
            get { return _datevAccountType; }
            set
            {
                if (_datevAccountType != value)
                {
                    _datevAccountType = value;
                    OnPropertyChanged(nameof(DatevAccountType));
                    OnPropertyChanged(nameof(DatevAccounts));
                    UpdateCanAccept();
                }
            }
        }

        /// <summary>
        /// The operands are interfaces, so == compares instances; any undirected or outgoing link
        /// of this ledger account blocks another outgoing one.
        /// </summary>
        private bool ExistMappingToExternal => _mappings.Any(m => m.AccountBellaZo == BellaZoAccount && (m.Direction == MappingDirection.Undirected || m.Direction == MappingDirection.ToExternal));

        /// <summary>
        /// The toBellaZo check keys on the DATEV account, while the toSage check keys on the
        /// ledger account.
        /// </summary>
        private bool ExistMappingToBellaZo => _mappings.Any(m => m.AccountDatev == DatevAccount && (m.Direction == MappingDirection.Undirected || m.Direction == MappingDirection.ToBellaZo));

        public bool IsCost1Allowed
        {
            get
            {
                // Example: if an existing mapping links an account of the same type to a Cost1
                // DATEV account, Cost1 is allowed; if no mapping uses Cost1 at all, it is allowed
                // only for internal account types; if Cost1 is used, but only by other types, it
                // is refused.
                if (_mappings.Any(m => m.AccountBellaZo.Type == BellaZoAccount.Type && m.AccountDatev.IsCost1)) { return true; }
                return _mappings.None(m => m.AccountDatev.IsCost1) && BellaZoAccount.Type.IsInternalType();
            }
        }

        public bool IsCost2Allowed
        {
            get
            {
                // Same rule as IsCost1Allowed, applied to the Cost2 flag.
                if (_mappings.Any(m => m.AccountBellaZo.Type == BellaZoAccount.Type && m.AccountDatev.IsCost2)) { return true; }
                return _mappings.None(m => m.AccountDatev.IsCost2) && BellaZoAccount.Type.IsInternalType();
            }
        }

        private bool IsDatevAccountSelected => DatevAccount.IsNotNull();

        public bool IsDirectionToExternalEnabled
        {
            get { return _isDirectionToExternalEnabled; }
            set
            {
                if (value != _isDirectionToExternalEnabled)
                {
                    _isDirectionToExternalEnabled = value;
                    OnPropertyChanged(nameof(IsDirectionToExternalEnabled));
                }

            }
        }

        public bool IsDirectionToBellaZoEnabled
        {
            get { return _isDirectionToBellaZoEnabled; }
            set
            {
                if (value != _isDirectionToBellaZoEnabled)
                {
                    _isDirectionToBellaZoEnabled = value;
                    OnPropertyChanged(nameof(IsDirectionToBellaZoEnabled));
                }

            }
        }


        public bool IsDirectionUndirectedEnabled
        {
            get { return _isDirectionUndirectedEnabled; }
            set
            {
                if (value != _isDirectionUndirectedEnabled)
                {
                    _isDirectionUndirectedEnabled = value;
                    OnPropertyChanged(nameof(IsDirectionUndirectedEnabled));
                }

            }
        }

        /// <summary>
        /// IsPersonalAccountAllowed uses the same test, so personal and impersonal DATEV accounts
        /// are allowed or refused together.
        /// </summary>
        public bool IsImpersonalAccountAllowed => BellaZoAccount.Type.IsMainType();

        private bool IsMappingDirectionToExternal => MappingDirection == MappingDirection.ToExternal;

        private bool IsMappingDirectionToBellaZo => MappingDirection == MappingDirection.ToBellaZo;

        private bool IsMappingDirectionUndirected => MappingDirection == MappingDirection.Undirected;

        public bool IsPersonalAccountAllowed => BellaZoAccount.Type.IsMainType();

        private bool IsBellaZoAccountSelect => BellaZoAccount.IsNotNull();

        public MappingDirection MappingDirection
        {
            get { return _mappingDirection; }
            set
            {
                if (_mappingDirection != value)
                {
                    _mappingDirection = value;
                    OnPropertyChanged(nameof(MappingDirection));
                    UpdateCanAccept();
                }
            }
        }

        public IAccount BellaZoAccount { get; }

        public string Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        #endregion Properties

        #region Methods

        private bool IsUndirectedMappingUnique()
        {
            // With no existing mappings on either side, All and None both return true on the empty
            // arrays, so an undirected link is accepted.
            var datevMappings = _mappings.Where(m => m.AccountDatev == DatevAccount).ToArray();
            // Every existing link of the selected DATEV account must be an export mapping, and
            // none may be undirected.
            if (!datevMappings.All(m => m.IsExportMapping) || !datevMappings.None(m => m.Direction == MappingDirection.Undirected)) { return false; }
            var bellaZoMappings = _mappings.Where(m => m.AccountBellaZo == BellaZoAccount).ToArray();
            // The same holds on the BellaZo side: every existing link of this ledger account must
            // be an import link, none of them undirected.
            if (!bellaZoMappings.All(m => m.IsImportMapping) || !bellaZoMappings.None(m => m.Direction == MappingDirection.Undirected)) { return false; }
            return true;
        }

        /// <summary>
        /// ValidateMapping also writes Status, so each call refreshes the message as well as the
        /// flag.
        /// </summary>
        private void UpdateCanAccept() => CanAccept = ValidateMapping();

        private bool ValidateMapping()
        {
            // The checks run in order and stop at the first failure, so Status shows a single
            // message: a missing DATEV account is reported before any uniqueness problem.
            if (!IsDatevAccountSelected) { Status = Resources.StatusSelectDatevAccount; return false; }
            if (!IsBellaZoAccountSelect) { Status = Resources.StatusSelectBellaZoAccout; return false; }
            // An undirected link must be free on both sides, while each directed case below tests
            // only the side it writes to.
            if (IsMappingDirectionUndirected && !IsUndirectedMappingUnique()) { Status = Resources.StatusMappingNotUnique; return false; }
            if (IsMappingDirectionToBellaZo && ExistMappingToBellaZo) { Status = Resources.StatusMappingNotUnique; return false; }
            if (IsMappingDirectionToExternal && ExistMappingToExternal) { Status = Resources.StatusMappingNotUnique; return false; }
            Status = Resources.StatusReady;
            return true;
        }

        #endregion Methods
    }

}
