/*
 * Holds the editable DATEV base settings values of one selected mandatory client for binding to
 * the settings control. Selecting a client looks up its record in the list given to the
 * constructor and copies that record's values into the editable properties. Each editable property
 * raises a change notification and rechecks validity, which sets CanAccept and a Status message.
 * IsModfied compares the edited values with the selected record, and IsSavable combines that with
 * CanAccept. Update merges further records into the list, or replaces the selected record and
 * copies its values in again.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.EditBaseSettings.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.EditBaseSettings
{
    public class ViewModelEditBaseSettings : TemplateModel
    {
        #region constants

        /// <summary>
        /// Name raised when the client changes; listeners compare against it to tell a client
        /// switch from a field edit.
        /// </summary>
        public const string PROPERTY_BELLAZO_MANDATORY_CLIENT = "BellaZoMandatoryClient";

        #endregion constants

        #region fields

        private bool _canAccept;
        private int _consultantNumber;
        /// <summary>
        /// Record of the selected client; null while no client is selected or the list has no
        /// record for it, and then IsModfied is false.
        /// </summary>
        private IBaseSettings _currentSettings;
        private int _datevMandatoryClientNumber;
        private DateTime _fiscalYearBegin;
        private bool _ignorePairs;
        private int _lengthImpersonalAccounts;
        private int _pairNumberBellaZoId;
        private bool _processBellaZoId;
        private IMandatoryClient _bellaZoMandatoryClient;

        /// <summary>
        /// Every record a client can be chosen from; after construction it grows only through
        /// Update.
        /// </summary>
        private List<IBaseSettings> _settings = new List<IBaseSettings>();
        private string _status;

        #endregion fields

        #region constructors

        /// <summary>
        /// The sequence is copied into the list here, so later changes to the caller's collection
        /// are not seen.
        /// </summary>
        public ViewModelEditBaseSettings(IEnumerable<IBaseSettings> settings)
        {
            _settings.AddRange(settings);
        }

        #endregion constructors

        #region properties

        public bool CanAccept
        {
            get
            {
                return _canAccept;
            }
            set
            {
                // CanAccept and Status notify only on a real change, unlike the field setters,
                // which notify on every assignment.
                if (_canAccept == value)
                    return;

                _canAccept = value;

                OnPropertyChanged(nameof(CanAccept));
            }
        }

        public int ConsultantNumber
        {
            get
            {
                return _consultantNumber;
            }
            set
            {
                _consultantNumber = value;

                OnPropertyChanged(nameof(ConsultantNumber));

                // Every field edit reruns the validation, so CanAccept follows the current values.
                UpdateCanAccept();
            }
        }

        public int DatevMandatoryClientNumber
        {
            get
            {
                return _datevMandatoryClientNumber;
            }
            set
            {
                _datevMandatoryClientNumber = value;

                OnPropertyChanged(nameof(DatevMandatoryClientNumber));

                UpdateCanAccept();
            }
        }

        public bool ExportIgnorePairs
        {
            get
            {
                return _ignorePairs;
            }
            set
            {
                _ignorePairs = value;

                OnPropertyChanged(nameof(ExportIgnorePairs));

                UpdateCanAccept();
            }
        }

        public DateTime FiscalYearBegin
        {
            get
            {
                return _fiscalYearBegin;
            }
            set
            {
                _fiscalYearBegin = value;

                OnPropertyChanged(nameof(FiscalYearBegin));

                UpdateCanAccept();
            }
        }

        public bool HasMultipleBellaZoMandatoryClients
        {
            get
            {
                return _settings.AreMultiple();
            }
        }

        public bool IsModfied
        {
            get
            {
                // Without a selected record nothing counts as modified, so the page cannot be
                // saved.
                if (_currentSettings == null) return false;

                // The pair number is compared as text: a stored "05" against the edited 5 gives
                // "5" != "05", so a change is reported though the numbers match.
                return !
                    (DatevMandatoryClientNumber == _currentSettings.DatevMandatoryClientNumber
                    && ConsultantNumber == _currentSettings.ConsultantNumber
                    && LengthImpersonalAccounts == _currentSettings.LengthImpersonalAccounts
                    && FiscalYearBegin == _currentSettings.FiscalYearBegin
                    && ProcessBellaZoId == _currentSettings.ProcessBellaZoIdentity
                    && PairNumberBellaZoId.ToString() == _currentSettings.PairNumberAdditionalInformationBellaZoIdentity
                    && ExportIgnorePairs == _currentSettings.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts);
            }
        }

        public bool IsSavable
        {
            get
            {
                // CanAccept is the value last set by UpdateCanAccept, while IsModfied is computed
                // on each read.
                return IsModfied && CanAccept;
            }
        }

        public int LengthImpersonalAccounts
        {
            get
            {
                return _lengthImpersonalAccounts;
            }
            set
            {
                _lengthImpersonalAccounts = value;

                OnPropertyChanged(nameof(LengthImpersonalAccounts));

                UpdateCanAccept();
            }
        }

        public int PairNumberBellaZoId
        {
            get
            {
                return _pairNumberBellaZoId;
            }
            set
            {
                _pairNumberBellaZoId = value;

                OnPropertyChanged(nameof(PairNumberBellaZoId));

                UpdateCanAccept();
            }
        }

        public bool ProcessBellaZoId
        {
            get
            {
                return _processBellaZoId;
            }
            set
            {
                _processBellaZoId = value;

                OnPropertyChanged(nameof(ProcessBellaZoId));

                UpdateCanAccept();
            }
        }

        public IMandatoryClient BellaZoMandatoryClient
        {
            get
            {
                return _bellaZoMandatoryClient;
            }
            set
            {
                // Reselecting the same client returns early, so neither values nor notifications
                // change.
                if (BellaZoMandatoryClient == value)
                    return;

                _bellaZoMandatoryClient = value;
                // The client is matched with == on an interface type, which compares references,
                // so only the same object finds its record.
                _currentSettings = GetCurrentSettings();

                // When the client has no record, the fields keep the previous client's values.
                if (_currentSettings != null)
                    Initialize();

                // The client notification follows the field notifications from Initialize, so
                // listeners already see the new values when it arrives.
                OnPropertyChanged(PROPERTY_BELLAZO_MANDATORY_CLIENT);
                // Validity is checked once more after all fields are set, because the checks run
                // inside Initialize saw partly copied values.
                UpdateCanAccept();
            }
        }

        public IEnumerable<IMandatoryClient> BellaZoMandatoryClients
        {
            get
            {
                // A lazy projection of the list, so clients added later through Update appear on
                // the next enumeration.
                return _settings.Select(s => s.BellaZoMandatoryClient);
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                    return;

                _status = value;

                OnPropertyChanged(nameof(Status));
            }
        }

        #endregion properties

        #region methods

        public void Reset()
        {
            // Needs a selected record; copies each stored value back, each setter raising its own
            // notification and validation.
            DatevMandatoryClientNumber = _currentSettings.DatevMandatoryClientNumber;
            ConsultantNumber = _currentSettings.ConsultantNumber;
            LengthImpersonalAccounts = _currentSettings.LengthImpersonalAccounts;
            FiscalYearBegin = _currentSettings.FiscalYearBegin;
            ProcessBellaZoId = _currentSettings.ProcessBellaZoIdentity;
            // A pair number that is not a whole number falls back to 5: "x" gives 5, while "7"
            // gives 7.
            PairNumberBellaZoId = int.TryParse(_currentSettings.PairNumberAdditionalInformationBellaZoIdentity, out int pairNumber) ? pairNumber : Convert.ToInt32("5");
            ExportIgnorePairs = _currentSettings.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts;
        }

        public void Update(IEnumerable<IBaseSettings> settings)
        {
            // Only records not yet in the list are added, checked with Contains, so repeated calls
            // add no duplicates.
            foreach (var setting in settings.Where(setting => !_settings.Contains(setting)))
                _settings.Add(setting);
        }

        public void Update(IBaseSettings baseSettings)
        {
            // Replaces the selected record without changing the list, then copies its values in,
            // so IsModfied compares against the new record.
            _currentSettings = baseSettings;
            Reset();
        }

        private void CanNotAccept(string status)
        {
            CanAccept = false;
            Status = status;
        }

        private IBaseSettings GetCurrentSettings()
        {
            if (BellaZoMandatoryClient == null)
                return null;

            // If several records belong to the same client, the first one in the list wins.
            return _settings.FirstOrDefault(s => s.BellaZoMandatoryClient == BellaZoMandatoryClient);
        }

        private void Initialize()
        {
            DatevMandatoryClientNumber = _currentSettings.DatevMandatoryClientNumber;
            ConsultantNumber = _currentSettings.ConsultantNumber;
            LengthImpersonalAccounts = _currentSettings.LengthImpersonalAccounts;
            FiscalYearBegin = _currentSettings.FiscalYearBegin;
            ProcessBellaZoId = _currentSettings.ProcessBellaZoIdentity;
            // Unlike Reset there is no fallback here: a non-numeric stored pair number makes
            // Convert.ToInt32 throw.
            PairNumberBellaZoId = Convert.ToInt32(_currentSettings.PairNumberAdditionalInformationBellaZoIdentity);
            ExportIgnorePairs = _currentSettings.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts;
        }

        private void UpdateCanAccept()
        {
            // Checks run in order and stop at the first failure, whose message goes to Status;
            // only the client, the DATEV client number, the consultant number and the account
            // length are checked, using the rules in BaseSettingsData.
            if (BellaZoMandatoryClient == null)
            {
                CanNotAccept(Resources.StatusEnterBellaZoMandatoryClient);
            }
            else if (!BaseSettingsData.ValidateMandatoryClientNumber(DatevMandatoryClientNumber))
            {
                // The resource text receives a line break as its {0} argument.
                CanNotAccept(string.Format(Resources.StatusInvalidDatevClientNumber, Environment.NewLine));
            }
            else if (!BaseSettingsData.ValidateConsultantNumber(ConsultantNumber))
            {
                CanNotAccept(string.Format(Resources.StatusInvalidConsultantNumber, Environment.NewLine));
            }
            else if (!BaseSettingsData.ValidateLengthImpersonalAccounts(LengthImpersonalAccounts))
            {
                CanNotAccept(string.Format(Resources.StatusInvalidLengthImpersonalAcoounts, Environment.NewLine));
            }
            else CanAccept = true;
        }

        #endregion methods
    }
}
