/*
 * A Windows Forms control, built on ControlFileIO, that collects the settings for writing a DATEV
 * export file. The format chosen in the format selector decides which option panel is shown:
 * booking stack, balances, account types, or account types together with personal account options.
 * Callers fill the selectors through the Add overloads and then read the choices back through the
 * read-only properties. The Is… properties check the input before an export; each failing check
 * stores a message that Status then returns. Most edits are forwarded to OnSettingChanged, and
 * format, client and period-splitting changes are also raised as events of their own.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.PresentationExport
{
    public class ControlDatevExport : ControlFileIO
    {
        private System.ComponentModel.IContainer components;
        private Panel _panelSettingsAllFormats;
        private TableLayoutPanel _tableLayoutPanelSettingsAllFormats;
        private Label _labelMandatoryClient;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Panel _panelExportOptionsBookstack;
        private Panel _panelAcountTypes;
        private ControlUserDeletableObjectList _controlListViewAccountTypes;
        private Panel _panelExportOptionsPersonalAccounts;
        private TableLayoutPanel _tableLayoutPanelOptionsPersonalAccounts;
        protected CheckBox _checkBoxExportBankAccountData;
        protected CheckBox _checkBoxExportCommunicationData;
        protected CheckBox _checkBoxExportAddressData;
        private TableLayoutPanel _tableLayoutPanelOptionsBookStack;
        private BellaZo.IO.Datev.Lib.Controls.ControlDatevFormat _controlDatevFormat;
        private CheckBox _checkBoxExcludeImported;
        private CheckBox _checkBoxExludeExported;
        /// <summary>
        /// When this box is unchecked, its handler also unchecks the two separate-accounting-date
        /// boxes, so those options only stay set while periods are split.
        /// </summary>
        private CheckBox _checkBoxSeparatePeriods;
        private ControlPeriodPicker _controlPeriodPicker;
        private Panel _panelExportOptionsBalances;
        private TableLayoutPanel _tableLayoutPanelOptionsBalances;
        private Label _labelBalanceOpeningAccount;
        private Label _labelBalancesReferenceDate;
        private DateTimePicker _dateTimePickerBalanceReferenceDate;
        /// <summary>
        /// Picks the contra account for opening balances; it is scoped to the selected client in
        /// UpdateControlNavigatorAccountOpeningBalances.
        /// </summary>
        private BellaZo.Base.Lib.ControlNavigator _controlNavigatorAccountOpeningBalances;
        private TextBox _textBoxBalancesBookingText;
        private Label _labelOpeningBalancesBookingText;
        private Label _labelOpeningBalanesDocumentNumber;
        private TextBox _textBoxBalancesDocumentNumber;
        private DateTimePicker _dateTimePickerBalancesAccountingDate;
        protected CheckBox _checkBoxBalancesOutput;
        private Label _labelBalancesAccountingDate;
        private Label _labelBalancesOutput;
        private Label _labelAssessmentBookStack;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentBookStack;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentBalances;
        private Label _labelAssesmentBalances;
        protected CheckBox _checkBoxBalancesNominalAccounts;
        protected CheckBox _checkBoxBalancesAssetAccounts;
        private CheckBox _checkBoxExportDocuments;
        /// <summary>
        /// The designer limits this value to 1 through 8 and starts it at 1; it is only enabled
        /// while the export-documents box is checked.
        /// </summary>
        private NumericUpDown _numericUpDownPairNumberDocumentInfoDocuments;
        private Label _labelPairNumberDocumentInfoDocuments;
        private CheckBox _checkBoxOnlyCorrectionAfterRejection;
        private CheckBox _checkBoxBookStackOnlyPreview;
        private CheckBox _checkBoxSeparateAccountingDateBeforeDocumentDate;
        private CheckBox _checkBoxSeparateAccountingDateAfterDocumentDate;
        /// <summary>
        /// Only failing validation properties write this field, and a passing check leaves the last
        /// message in place, so Status reports the most recent failure found.
        /// </summary>
        private string _status = string.Empty;

        /// <summary>
        /// The order of the steps matters: the designer controls must exist before handlers are
        /// attached, and the default dates and texts are assigned before the balance date pickers
        /// are wired, so setting those defaults does not reach OnSettingChanged.
        /// </summary>
        public ControlDatevExport()
        {
            InitializeComponent();

            // Matches the 106-pixel first column of the settings table, so the format label lines
            // up with the client label above it.
            _controlDatevFormat.LabelWidth = 106;
            _controlDatevFormat.Changed += ControlDatevFormat_Changed;

            _comboBoxMandatoryClient.SelectedChanged += ComboBoxMandatoryClient_SelectedChanged;

            _controlListViewAccountTypes.Changed += (a, b) => { OnSettingChanged(); };
            _checkBoxExportAddressData.CheckedChanged += (a, b) => { OnSettingChanged(); };
            _checkBoxExportCommunicationData.CheckedChanged += (a, b) => { OnSettingChanged(); };
            _checkBoxExportBankAccountData.CheckedChanged += (a, b) => { OnSettingChanged(); };
            _controlPeriodPicker.Changed += (a, b) => { OnSettingChanged(); };

            _comboBoxMandatoryClient.Changed += (a, b) => { OnSettingChanged(); };
            // Keeps the pair number usable only while documents are exported; this handler runs
            // only when the checked state actually changes.
            _checkBoxExportDocuments.CheckedChanged += (a, b) =>
                                                        {
                                                            _numericUpDownPairNumberDocumentInfoDocuments.Enabled = _checkBoxExportDocuments.Checked;
                                                        };
            _checkBoxSeparatePeriods.CheckedChanged += CheckBoxSeparatePeriods_CheckedChanged;

            // The accounting date is the day after the reference date, so the opening balances are
            // booked on the first day after the reference period.
            _dateTimePickerBalanceReferenceDate.Value = DateTimeExtension.LastDayOfYear(DateTime.Today.AddYears(-1));
            _dateTimePickerBalancesAccountingDate.Value = _dateTimePickerBalanceReferenceDate.Value.AddDays(1);
            // The default document number is the resource prefix followed by the current year, and
            // the booking text is the resource text, a space, and the first day of the current
            // year in short date form.
            _textBoxBalancesDocumentNumber.Text = BellaZo.IO.Datev.PresentationExport.Properties.Resources.OpeningBalancesDefaultDocumentNumber + DateTime.Today.Year;
            _textBoxBalancesBookingText.Text = BellaZo.IO.Datev.PresentationExport.Properties.Resources.OpeningBalancesDefaultBookingText + " " + DateTime.Today.FirstDayOfYear().ToShortDateString();

            _dateTimePickerBalanceReferenceDate.ValueChanged += (a, b) => { OnSettingChanged(); };
            _controlNavigatorAccountOpeningBalances.AccountChanged += (a, b) => { OnSettingChanged(); };
            _checkBoxBalancesAssetAccounts.CheckedChanged += (a, b) => { OnSettingChanged(); };
            _checkBoxBalancesNominalAccounts.CheckedChanged += (a, b) => { OnSettingChanged(); };
            _dateTimePickerBalancesAccountingDate.ValueChanged += (a, b) => { OnSettingChanged(); };

            _comboBoxAssessmentBookStack.SelectedChanged += (a, b) => { OnSettingChanged(); };
            _comboBoxAssessmentBalances.SelectedChanged += (a, b) => { OnSettingChanged(); };

            // No format is selected yet at this point, so this call hides every option panel until
            // the format selector raises Changed.
            SetPanelsExportOptionsVisible();
        }

        /// <summary>
        /// Raised after a new format has updated the visible panels and cleared the account type
        /// list.
        /// </summary>
        public event EventHandler ExportFormatChanged;
        public event EventHandler MandatoryClientChanged;
        public event EventHandler SeparatePeriodsChanged;

        /// <summary>
        /// Goes through IsAnyAccountTypeSelected, so reading this with nothing checked sets Status
        /// to the account type message and returns an empty list instead of null.
        /// </summary>
        public IEnumerable<IAccountType> AccountTypes
        {
            get { return IsAnyAccountTypeSelected ? _controlListViewAccountTypes.GetChecked().Cast<IAccountType>().ToList() : new List<IAccountType>(); }
        }

        /// <summary>
        /// Book stack formats read the book stack scheme selector, and balances formats read the
        /// balances scheme selector. Any other format type, no format at all, or an item that is
        /// not an Assessment gives null.
        /// </summary>
        public Assessment Assessment
        {
            get
            {
                return Format == null
                    ? null
                    : Format.DatevFormatSpecification.FormatType == FormatType.BookStack
                        ? _comboBoxAssessmentBookStack.Selected as Assessment
                        : Format.DatevFormatSpecification.FormatType == FormatType.Balances
                            ? _comboBoxAssessmentBalances.Selected as Assessment
                            : null;
            }
        }

        public bool AutoSelect
        {
            get { return _controlPeriodPicker.AutoSelect; }
            set { _controlPeriodPicker.AutoSelect = value; }
        }

        public IMainAccount BalancesAccountContra
        {
            get { return _controlNavigatorAccountOpeningBalances.Account as IMainAccount; }
        }

        public DateTime BalancesAccountingDate
        {
            get { return _dateTimePickerBalancesAccountingDate.Value; }
        }

        public bool BalancesAssetAccounts
        {
            get { return _checkBoxBalancesAssetAccounts.Checked; }
        }

        public string BalancesBookingText
        {
            get { return _textBoxBalancesBookingText.Text; }
        }

        public bool BalancesCompleteOutput
        {
            get { return _checkBoxBalancesOutput.Checked; }
        }

        public string BalancesDocumentNumber
        {
            get { return _textBoxBalancesDocumentNumber.Text; }
        }

        public bool BalancesNominalAccounts
        {
            get { return _checkBoxBalancesNominalAccounts.Checked; }
        }

        public DateTime BalancesReferenceDate
        {
            get { return _dateTimePickerBalanceReferenceDate.Value; }
        }

        public bool ExcludeExportedAcountingCircle
        {
            get { return _checkBoxExludeExported.Checked; }
        }

        public bool ExcludeImportedAcountingCircle
        {
            get { return _checkBoxExcludeImported.Checked; }
        }

        public bool ExportAddressData
        {
            get { return _checkBoxExportAddressData.Checked; }
        }

        public bool ExportBankContacts
        {
            get { return _checkBoxExportBankAccountData.Checked; }
        }

        public bool ExportCommunicationData
        {
            get { return _checkBoxExportCommunicationData.Checked; }
        }

        /// <summary>
        /// The setter sets Enabled itself because CheckedChanged does not fire when the value is
        /// unchanged, so the pair number control would otherwise keep a stale state.
        /// </summary>
        public bool ExportDocuments
        {
            get { return _checkBoxExportDocuments.Checked; }

            set
            {
                _checkBoxExportDocuments.Checked = value;
                _numericUpDownPairNumberDocumentInfoDocuments.Enabled = _checkBoxExportDocuments.Checked;
            }
        }

        public IDatevFormat Format
        {
            get { return _controlDatevFormat.Selected; }
            set { _controlDatevFormat.Selected = value; }
        }

        /// <summary>
        /// A null result here covers both an empty navigator and an account that is not an
        /// IMainAccount.
        /// </summary>
        public bool IsAccountBalancesContraSelected
        {
            get
            {
                if (BalancesAccountContra == null)
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterAccountOpeningBalances;
                    return false;
                }

                return true;
            }
        }

        public bool IsAnyAccountTypeSelected
        {
            get
            {
                if (!_controlListViewAccountTypes.GetChecked().Any())
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterAnyAccountType;
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// At least one of the asset and nominal account boxes must be checked; the asset box
        /// starts checked in the designer.
        /// </summary>
        public bool IsBalancesAccountCategorySelected
        {
            get
            {
                if (_checkBoxBalancesAssetAccounts.Checked || _checkBoxBalancesNominalAccounts.Checked)
                {
                    return true;
                }
                else
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterAccountCategory;
                    return false;
                }
            }
        }

        /// <summary>
        /// Both ends of the period must be set; an open begin or end fails the check.
        /// </summary>
        public bool IsDatePeriodSelected
        {
            get
            {
                if (PeriodBegin == null || PeriodEnd == null)
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterDatePeriod;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The trimmed file name goes to Util.AssignFileInfo as an export target, with the
        /// StringBuilder to collect the reason. A null result counts as invalid, and whatever
        /// reason was gathered becomes the status text.
        /// </summary>
        public bool IsFileNameValid
        {
            get
            {
                StringBuilder reason = new StringBuilder();

                if (IO.Datev.Lib.Util.AssignFileInfo(_textBoxFileName.Text.Trim(), reason, Lib.IOType.Export, false) == null)
                {
                    _status = reason.ToString();
                    return false;
                }

                return true;
            }
        }

        public bool IsFormatSelected
        {
            get
            {
                if (!_controlDatevFormat.IsSelected)
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterDatevFormat;
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Format is read only after IsFormatSelected passes, thanks to the short-circuit
        /// &amp;&amp;; when no format is chosen, this and the three checks below also set Status to
        /// the format message.
        /// </summary>
        public bool IsFormatTypeBalancesSelected
        {
            get { return IsFormatSelected && Format.DatevFormatSpecification.FormatType == FormatType.Balances; }
        }

        public bool IsFormatTypeBookStackSelected
        {
            get { return IsFormatSelected && Format.DatevFormatSpecification.FormatType == FormatType.BookStack; }
        }

        public bool IsFormatTypeImpersonalAccountsSelected
        {
            get { return IsFormatSelected && Format.DatevFormatSpecification.FormatType == FormatType.ImpersonalAccounts; }
        }

        public bool IsFormatTypePersonaAccountsSelected
        {
            get { return IsFormatSelected && Format.DatevFormatSpecification.FormatType == FormatType.PersonalAccounts; }
        }

        public bool IsMandatoryClientSelected
        {
            get
            {
                if (_comboBoxMandatoryClient.Selected == null)
                {
                    _status = BellaZo.IO.Datev.PresentationExport.Properties.Resources.StatusEnterMandatoryClient;
                    return false;
                }

                return true;
            }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return _comboBoxMandatoryClient.Selected as IMandatoryClient; }
        }

        public bool OnlyCorrectionAfterRejection
        {
            get { return _checkBoxOnlyCorrectionAfterRejection.Checked; }
        }

        /// <summary>
        /// The preview box only counts for book stack formats; with any other format this returns
        /// false even if the box is checked.
        /// </summary>
        public bool OnlyPreview
        {
            get { return IsFormatTypeBookStackSelected && _checkBoxBookStackOnlyPreview.Checked; }
        }

        /// <summary>
        /// The cast drops decimals, which the designer does not enable. Because this is a
        /// NumericUpDown, setting a value outside 1 to 8 throws ArgumentOutOfRangeException.
        /// </summary>
        public int PairNumberDocumentInfoDocuments
        {
            get { return (int)_numericUpDownPairNumberDocumentInfoDocuments.Value; }
            set { _numericUpDownPairNumberDocumentInfoDocuments.Value = value; }
        }

        public DateTime? PeriodBegin
        {
            get { return _controlPeriodPicker.Begin; }
            set { _controlPeriodPicker.Begin = value; }
        }

        public DateTime? PeriodEnd
        {
            get { return _controlPeriodPicker.End; }
            set { _controlPeriodPicker.End = value; }
        }

        public bool SeparateAccountingDateAfterDocumentDate
        {
            get { return _checkBoxSeparateAccountingDateAfterDocumentDate.Checked; }
            set { _checkBoxSeparateAccountingDateAfterDocumentDate.Checked = value; }
        }

        public bool SeparateAccountingDateBeforeDocumentDate
        {
            get { return _checkBoxSeparateAccountingDateBeforeDocumentDate.Checked; }
            set { _checkBoxSeparateAccountingDateBeforeDocumentDate.Checked = value; }
        }

        public bool SeparatePeriods
        {
            get { return _checkBoxSeparatePeriods.Checked; }
            set { _checkBoxSeparatePeriods.Checked = value; }
        }

        public string Status
        {
            get { return _status; }
        }

        /// <summary>
        /// The same array fills both scheme selectors, and each selector is cleared first, so
        /// repeated calls replace the entries instead of adding to them.
        /// </summary>
        public void Add(Assessment[] assessments)
        {
            Condition.ArgumentIsNotNull(assessments, "assessments");

            Add(assessments, _comboBoxAssessmentBookStack);
            Add(assessments, _comboBoxAssessmentBalances);
        }

        public void Add(IDatevFormat[] formats)
        {
            Condition.ArgumentIsNotNull(formats, "formats");

            _controlDatevFormat.Add(formats.ToArray());
        }

        /// <summary>
        /// Replaces the client list. When exactly one client is given, it is selected at once and
        /// the opening balance navigator is scoped to it, so the user does not have to pick it.
        /// </summary>
        public void Add(IMandatoryClient[] mandatoryClients)
        {
            _comboBoxMandatoryClient.Clear();
            _comboBoxMandatoryClient.Add(mandatoryClients);

            if (mandatoryClients.IsSingle())
            {
                _comboBoxMandatoryClient.Selected = mandatoryClients.FirstOrDefault();
                UpdateControlNavigatorAccountOpeningBalances();
            }
        }

        /// <summary>
        /// Appends to the list without clearing it; the list is cleared only when the format or the
        /// client changes.
        /// </summary>
        public void Add(IEnumerable<IAccountType> accountTypes)
        {
            _controlListViewAccountTypes.AddRange(accountTypes);
        }

        public void Add(IEnumerable<DatePeriod> datePeriods)
        {
            _controlPeriodPicker.AddDatePeriods(datePeriods.ToArray());
        }

        /// <summary>
        /// Disabling the box also forces it to checked, so exported booking circles stay excluded
        /// while the user cannot change the option. Enabling it leaves the current state as it is.
        /// </summary>
        public void SetEnabledCheckBoxExcludeExported(bool state)
        {
            _checkBoxExludeExported.Enabled = state;

            if (!_checkBoxExludeExported.Enabled)
            {
                _checkBoxExludeExported.Checked = true;
            }
        }

        /// <summary>
        /// Works the same way as the exported variant: a disabled box is forced to checked, so
        /// imported booking circles stay excluded.
        /// </summary>
        public void SetEnabledCheckBoxExcludeImported(bool state)
        {
            _checkBoxExcludeImported.Enabled = state;

            if (!_checkBoxExcludeImported.Enabled)
            {
                _checkBoxExcludeImported.Checked = true;
            }
        }

        public void SetEnabledCheckBoxOnlyCorrectionAfterRejection(bool state)
        {
            _checkBoxOnlyCorrectionAfterRejection.Enabled = state;
        }

        private static void Add(IEnumerable<Assessment> assessments, ComboBoxVisibleUniqueObjectExtended comboBox)
        {
            comboBox.Clear();
            comboBox.Add(assessments);
        }

        /// <summary>
        /// The two dependent boxes are cleared before SeparatePeriodsChanged is raised, so
        /// listeners never see them set while periods are not split.
        /// </summary>
        private void CheckBoxSeparatePeriods_CheckedChanged(object sender, EventArgs e)
        {
            if (!_checkBoxSeparatePeriods.Checked)
            {
                _checkBoxSeparateAccountingDateBeforeDocumentDate.Checked = false;
                _checkBoxSeparateAccountingDateAfterDocumentDate.Checked = false;
            }

            OnSeparatePeriodsChanged();
        }

        /// <summary>
        /// Account types are cleared and the navigator is rescoped before MandatoryClientChanged is
        /// raised, so handlers see a state that matches the new client.
        /// </summary>
        private void ComboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
        {
            _controlListViewAccountTypes.Clear();
            UpdateControlNavigatorAccountOpeningBalances();
            OnMandatoryClientChanged();
        }

        /// <summary>
        /// Panels are switched and the account type list is emptied before ExportFormatChanged is
        /// raised, so a handler that refills the list starts empty.
        /// </summary>
        private void ControlDatevFormat_Changed(object sender, EventArgs e)
        {
            SetPanelsExportOptionsVisible();
            _controlListViewAccountTypes.Clear();
            OnExportFormatChanged();
        }

        private void OnExportFormatChanged()
        {
            ExportFormatChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnMandatoryClientChanged()
        {
            MandatoryClientChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSeparatePeriodsChanged()
        {
            SeparatePeriodsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// All four option panels are hidden first, and then only those for the current format type
        /// are shown. Personal accounts show two panels, account types and personal options, and a
        /// type outside these four cases leaves every panel hidden.
        /// </summary>
        private void SetPanelsExportOptionsVisible()
        {
            _panelExportOptionsPersonalAccounts.Visible = false;
            _panelExportOptionsBookstack.Visible = false;
            _panelAcountTypes.Visible = false;
            _panelExportOptionsBalances.Visible = false;

            // Calling IsFormatSelected here also sets Status to the format message while no format
            // is chosen.
            if (IsFormatSelected)
            {
                switch (Format.DatevFormatSpecification.FormatType)
                {
                    case FormatType.Balances:
                        _panelExportOptionsBalances.Visible = true;
                        break;
                    case FormatType.BookStack:
                        _panelExportOptionsBookstack.Visible = true;
                        break;
                    case FormatType.ImpersonalAccounts:
                        _panelAcountTypes.Visible = true;
                        break;
                    case FormatType.PersonalAccounts:
                        _panelAcountTypes.Visible = true;
                        _panelExportOptionsPersonalAccounts.Visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Called when the client selection changes and when Add picks the only client, so the
        /// account lookup always uses the current client, which may be null.
        /// </summary>
        private void UpdateControlNavigatorAccountOpeningBalances()
        {
            _controlNavigatorAccountOpeningBalances.MandatoryClient = MandatoryClient;
            // Opening balances are booked against a main account, so the navigator is
            // restricted to that degree whenever its client is set.
            _controlNavigatorAccountOpeningBalances.AccountDegree = AccountDegree.Double;
        }

        /// <summary>
        /// Disposes the designer container before the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Designer-generated layout. Besides placement, it sets behavioural defaults: both exclude
        /// boxes, the period-splitting box, the asset accounts box and the complete-output box
        /// start checked, the pair number ranges from 1 to 8, the booking text and document number
        /// are limited to 60 and 12 characters, and the inherited file settings give an export with
        /// an EXTF_ name prefix and a matching Extf_*.csv filter.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _panelSettingsAllFormats = new Panel();
            _tableLayoutPanelSettingsAllFormats = new TableLayoutPanel();
            _comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            _labelMandatoryClient = new Label();
            _panelExportOptionsBookstack = new Panel();
            _tableLayoutPanelOptionsBookStack = new TableLayoutPanel();
            _checkBoxSeparateAccountingDateAfterDocumentDate = new CheckBox();
            _checkBoxSeparateAccountingDateBeforeDocumentDate = new CheckBox();
            _checkBoxBookStackOnlyPreview = new CheckBox();
            _checkBoxOnlyCorrectionAfterRejection = new CheckBox();
            _labelPairNumberDocumentInfoDocuments = new Label();
            _checkBoxExportDocuments = new CheckBox();
            _comboBoxAssessmentBookStack = new ComboBoxVisibleUniqueObjectExtended();
            _labelAssessmentBookStack = new Label();
            _controlPeriodPicker = new ControlPeriodPicker();
            _checkBoxSeparatePeriods = new CheckBox();
            _checkBoxExcludeImported = new CheckBox();
            _checkBoxExludeExported = new CheckBox();
            _numericUpDownPairNumberDocumentInfoDocuments = new NumericUpDown();
            _panelAcountTypes = new Panel();
            _controlListViewAccountTypes = new ControlUserDeletableObjectList();
            _panelExportOptionsPersonalAccounts = new Panel();
            _tableLayoutPanelOptionsPersonalAccounts = new TableLayoutPanel();
            _checkBoxExportBankAccountData = new CheckBox();
            _checkBoxExportCommunicationData = new CheckBox();
            _checkBoxExportAddressData = new CheckBox();
            _panelExportOptionsBalances = new Panel();
            _tableLayoutPanelOptionsBalances = new TableLayoutPanel();
            _checkBoxBalancesNominalAccounts = new CheckBox();
            _checkBoxBalancesAssetAccounts = new CheckBox();
            _comboBoxAssessmentBalances = new ComboBoxVisibleUniqueObjectExtended();
            _labelAssesmentBalances = new Label();
            _dateTimePickerBalancesAccountingDate = new DateTimePicker();
            _checkBoxBalancesOutput = new CheckBox();
            _labelBalancesAccountingDate = new Label();
            _labelBalancesOutput = new Label();
            _textBoxBalancesBookingText = new TextBox();
            _labelOpeningBalancesBookingText = new Label();
            _labelOpeningBalanesDocumentNumber = new Label();
            _labelBalanceOpeningAccount = new Label();
            _labelBalancesReferenceDate = new Label();
            _dateTimePickerBalanceReferenceDate = new DateTimePicker();
            _controlNavigatorAccountOpeningBalances = new BellaZo.Base.Lib.ControlNavigator();
            _textBoxBalancesDocumentNumber = new TextBox();
            _controlDatevFormat = new BellaZo.IO.Datev.Lib.Controls.ControlDatevFormat();
            _groupBoxSettings.SuspendLayout();
            _panelSettings.SuspendLayout();
            _panelButtons.SuspendLayout();
            _panelSettingsAllFormats.SuspendLayout();
            _tableLayoutPanelSettingsAllFormats.SuspendLayout();
            _panelExportOptionsBookstack.SuspendLayout();
            _tableLayoutPanelOptionsBookStack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_numericUpDownPairNumberDocumentInfoDocuments)).BeginInit();
            _panelAcountTypes.SuspendLayout();
            _panelExportOptionsPersonalAccounts.SuspendLayout();
            _tableLayoutPanelOptionsPersonalAccounts.SuspendLayout();
            _panelExportOptionsBalances.SuspendLayout();
            _tableLayoutPanelOptionsBalances.SuspendLayout();
            SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            _groupBoxSettings.Controls.Add(_panelExportOptionsBalances);
            _groupBoxSettings.Controls.Add(_panelExportOptionsPersonalAccounts);
            _groupBoxSettings.Controls.Add(_panelAcountTypes);
            _groupBoxSettings.Controls.Add(_panelExportOptionsBookstack);
            _groupBoxSettings.Controls.Add(_panelSettingsAllFormats);
            _groupBoxSettings.Location = new System.Drawing.Point(11, 0);
            _groupBoxSettings.Margin = new Padding(4);
            _groupBoxSettings.Padding = new Padding(5, 8, 8, 8);
            _groupBoxSettings.Size = new System.Drawing.Size(884, 757);
            // 
            // _panelAdditionalButtons
            // 
            _panelAdditionalButtons.Margin = new Padding(4);
            _panelAdditionalButtons.Size = new System.Drawing.Size(695, 32);
            // 
            // _panelSettings
            // 
            _panelSettings.Location = new System.Drawing.Point(0, 73);
            _panelSettings.Margin = new Padding(4);
            _panelSettings.Padding = new Padding(11, 0, 11, 10);
            _panelSettings.Size = new System.Drawing.Size(906, 767);
            // 
            // _panelFile
            // 
            _panelFile.Margin = new Padding(4);
            _panelFile.Padding = new Padding(11, 10, 11, 10);
            _panelFile.Size = new System.Drawing.Size(906, 73);
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 840);
            _panelButtons.Margin = new Padding(4);
            _panelButtons.Size = new System.Drawing.Size(906, 32);
            // 
            // _panelSettingsAllFormats
            // 
            _panelSettingsAllFormats.Controls.Add(_tableLayoutPanelSettingsAllFormats);
            _panelSettingsAllFormats.Dock = DockStyle.Top;
            _panelSettingsAllFormats.Location = new System.Drawing.Point(5, 21);
            _panelSettingsAllFormats.Name = "_panelSettingsAllFormats";
            _panelSettingsAllFormats.Padding = new Padding(8, 0, 8, 0);
            _panelSettingsAllFormats.Size = new System.Drawing.Size(871, 51);
            _panelSettingsAllFormats.TabIndex = 2;
            // 
            // _tableLayoutPanelSettingsAllFormats
            // 
            _tableLayoutPanelSettingsAllFormats.ColumnCount = 2;
            _tableLayoutPanelSettingsAllFormats.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 106F));
            _tableLayoutPanelSettingsAllFormats.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelSettingsAllFormats.Controls.Add(_controlDatevFormat, 0, 1);
            _tableLayoutPanelSettingsAllFormats.Controls.Add(_comboBoxMandatoryClient, 1, 0);
            _tableLayoutPanelSettingsAllFormats.Controls.Add(_labelMandatoryClient, 0, 0);
            _tableLayoutPanelSettingsAllFormats.Dock = DockStyle.Fill;
            _tableLayoutPanelSettingsAllFormats.Location = new System.Drawing.Point(8, 0);
            _tableLayoutPanelSettingsAllFormats.Name = "_tableLayoutPanelSettingsAllFormats";
            _tableLayoutPanelSettingsAllFormats.RowCount = 3;
            _tableLayoutPanelSettingsAllFormats.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelSettingsAllFormats.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelSettingsAllFormats.RowStyles.Add(new RowStyle());
            _tableLayoutPanelSettingsAllFormats.Size = new System.Drawing.Size(855, 51);
            _tableLayoutPanelSettingsAllFormats.TabIndex = 0;
            // 
            // _comboBoxMandatoryClient
            // 
            _comboBoxMandatoryClient.Dock = DockStyle.Fill;
            _comboBoxMandatoryClient.Location = new System.Drawing.Point(106, 0);
            _comboBoxMandatoryClient.Margin = new Padding(0, 0, 3, 0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new System.Drawing.Size(746, 24);
            _comboBoxMandatoryClient.TabIndex = 2;
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.Dock = DockStyle.Fill;
            _labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
            _labelMandatoryClient.Margin = new Padding(0, 0, 0, 4);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new System.Drawing.Size(106, 20);
            _labelMandatoryClient.TabIndex = 1;
            _labelMandatoryClient.Text = "Mandant:";
            _labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panelExportOptionsBookstack
            // 
            _panelExportOptionsBookstack.Controls.Add(_tableLayoutPanelOptionsBookStack);
            _panelExportOptionsBookstack.Dock = DockStyle.Top;
            _panelExportOptionsBookstack.Location = new System.Drawing.Point(5, 72);
            _panelExportOptionsBookstack.Name = "_panelExportOptionsBookstack";
            _panelExportOptionsBookstack.Padding = new Padding(5, 4, 0, 0);
            _panelExportOptionsBookstack.Size = new System.Drawing.Size(871, 295);
            _panelExportOptionsBookstack.TabIndex = 3;
            // 
            // _tableLayoutPanelOptionsBookStack
            // 
            _tableLayoutPanelOptionsBookStack.ColumnCount = 4;
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 108F));
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxSeparateAccountingDateAfterDocumentDate, 0, 7);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxSeparateAccountingDateBeforeDocumentDate, 0, 6);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxBookStackOnlyPreview, 0, 11);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxOnlyCorrectionAfterRejection, 0, 10);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelPairNumberDocumentInfoDocuments, 0, 9);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxExportDocuments, 0, 8);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxAssessmentBookStack, 1, 0);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelAssessmentBookStack, 0, 0);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_controlPeriodPicker, 0, 1);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxSeparatePeriods, 0, 5);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxExcludeImported, 0, 4);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxExludeExported, 0, 3);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_numericUpDownPairNumberDocumentInfoDocuments, 2, 9);
            _tableLayoutPanelOptionsBookStack.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsBookStack.Location = new System.Drawing.Point(5, 4);
            _tableLayoutPanelOptionsBookStack.Name = "_tableLayoutPanelOptionsBookStack";
            _tableLayoutPanelOptionsBookStack.RowCount = 13;
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBookStack.Size = new System.Drawing.Size(866, 291);
            _tableLayoutPanelOptionsBookStack.TabIndex = 1;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxSeparateAccountingDateAfterDocumentDate, 4);
            _checkBoxSeparateAccountingDateAfterDocumentDate.Dock = DockStyle.Fill;
            _checkBoxSeparateAccountingDateAfterDocumentDate.Location = new System.Drawing.Point(18, 168);
            _checkBoxSeparateAccountingDateAfterDocumentDate.Margin = new Padding(18, 0, 0, 0);
            _checkBoxSeparateAccountingDateAfterDocumentDate.Name = "_checkBoxSeparateAccountingDateAfterDocumentDate";
            _checkBoxSeparateAccountingDateAfterDocumentDate.Padding = new Padding(2, 0, 0, 0);
            _checkBoxSeparateAccountingDateAfterDocumentDate.Size = new System.Drawing.Size(848, 24);
            _checkBoxSeparateAccountingDateAfterDocumentDate.TabIndex = 10;
            _checkBoxSeparateAccountingDateAfterDocumentDate.Text = "Buchungen mit Buchungs- / Leistungsdatum nach Belegdatum separieren";
            _checkBoxSeparateAccountingDateAfterDocumentDate.UseVisualStyleBackColor = true;
            // 
            // _checkBoxSeparateAccountingDateBeforeDocumentDate
            // 
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxSeparateAccountingDateBeforeDocumentDate, 4);
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Dock = DockStyle.Fill;
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Location = new System.Drawing.Point(18, 144);
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Margin = new Padding(18, 0, 0, 0);
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Name = "_checkBoxSeparateAccountingDateBeforeDocumentDate";
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Padding = new Padding(2, 0, 0, 0);
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Size = new System.Drawing.Size(848, 24);
            _checkBoxSeparateAccountingDateBeforeDocumentDate.TabIndex = 9;
            _checkBoxSeparateAccountingDateBeforeDocumentDate.Text = "Buchungen mit Buchungs- / Leistungsdatum vor Belegdatum separieren";
            _checkBoxSeparateAccountingDateBeforeDocumentDate.UseVisualStyleBackColor = true;
            // 
            // _checkBoxBookStackOnlyPreview
            // 
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxBookStackOnlyPreview, 3);
            _checkBoxBookStackOnlyPreview.Dock = DockStyle.Fill;
            _checkBoxBookStackOnlyPreview.Location = new System.Drawing.Point(0, 264);
            _checkBoxBookStackOnlyPreview.Margin = new Padding(0);
            _checkBoxBookStackOnlyPreview.Name = "_checkBoxBookStackOnlyPreview";
            _checkBoxBookStackOnlyPreview.Padding = new Padding(2, 0, 0, 0);
            _checkBoxBookStackOnlyPreview.Size = new System.Drawing.Size(318, 24);
            _checkBoxBookStackOnlyPreview.TabIndex = 15;
            _checkBoxBookStackOnlyPreview.Text = "nur Vorschau";
            _checkBoxBookStackOnlyPreview.UseVisualStyleBackColor = true;
            // 
            // _checkBoxOnlyCorrectionAfterRejection
            // 
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxOnlyCorrectionAfterRejection, 3);
            _checkBoxOnlyCorrectionAfterRejection.Dock = DockStyle.Fill;
            _checkBoxOnlyCorrectionAfterRejection.Location = new System.Drawing.Point(0, 240);
            _checkBoxOnlyCorrectionAfterRejection.Margin = new Padding(0);
            _checkBoxOnlyCorrectionAfterRejection.Name = "_checkBoxOnlyCorrectionAfterRejection";
            _checkBoxOnlyCorrectionAfterRejection.Padding = new Padding(2, 0, 0, 0);
            _checkBoxOnlyCorrectionAfterRejection.Size = new System.Drawing.Size(318, 24);
            _checkBoxOnlyCorrectionAfterRejection.TabIndex = 14;
            _checkBoxOnlyCorrectionAfterRejection.Text = "nur Korrekturbuchungen nach Ablehnung ";
            _checkBoxOnlyCorrectionAfterRejection.UseVisualStyleBackColor = true;
            // 
            // _labelPairNumberDocumentInfoDocuments
            // 
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_labelPairNumberDocumentInfoDocuments, 2);
            _labelPairNumberDocumentInfoDocuments.Dock = DockStyle.Fill;
            _labelPairNumberDocumentInfoDocuments.Location = new System.Drawing.Point(18, 216);
            _labelPairNumberDocumentInfoDocuments.Margin = new Padding(18, 0, 0, 4);
            _labelPairNumberDocumentInfoDocuments.Name = "_labelPairNumberDocumentInfoDocuments";
            _labelPairNumberDocumentInfoDocuments.Size = new System.Drawing.Size(250, 20);
            _labelPairNumberDocumentInfoDocuments.TabIndex = 12;
            _labelPairNumberDocumentInfoDocuments.Text = "Paarnummer für Beleginformationen (1 bis 8):";
            _labelPairNumberDocumentInfoDocuments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxExportDocuments
            // 
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxExportDocuments, 3);
            _checkBoxExportDocuments.Dock = DockStyle.Fill;
            _checkBoxExportDocuments.Location = new System.Drawing.Point(0, 192);
            _checkBoxExportDocuments.Margin = new Padding(0);
            _checkBoxExportDocuments.Name = "_checkBoxExportDocuments";
            _checkBoxExportDocuments.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExportDocuments.Size = new System.Drawing.Size(318, 24);
            _checkBoxExportDocuments.TabIndex = 11;
            _checkBoxExportDocuments.Text = "Belege bereitstellen";
            _checkBoxExportDocuments.UseVisualStyleBackColor = true;
            // 
            // _comboBoxAssessmentBookStack
            // 
            _comboBoxAssessmentBookStack.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_comboBoxAssessmentBookStack, 3);
            _comboBoxAssessmentBookStack.Location = new System.Drawing.Point(108, 0);
            _comboBoxAssessmentBookStack.Margin = new Padding(0);
            _comboBoxAssessmentBookStack.MinDropDownWidth = 200;
            _comboBoxAssessmentBookStack.Name = "_comboBoxAssessmentBookStack";
            _comboBoxAssessmentBookStack.Padding = new Padding(0, 0, 12, 0);
            _comboBoxAssessmentBookStack.SelectedIndex = -1;
            _comboBoxAssessmentBookStack.Size = new System.Drawing.Size(758, 24);
            _comboBoxAssessmentBookStack.TabIndex = 4;
            // 
            // _labelAssessmentBookStack
            // 
            _labelAssessmentBookStack.Dock = DockStyle.Fill;
            _labelAssessmentBookStack.Location = new System.Drawing.Point(2, 0);
            _labelAssessmentBookStack.Margin = new Padding(2, 0, 0, 4);
            _labelAssessmentBookStack.Name = "_labelAssessmentBookStack";
            _labelAssessmentBookStack.Size = new System.Drawing.Size(106, 20);
            _labelAssessmentBookStack.TabIndex = 13;
            _labelAssessmentBookStack.Text = "Bewertungsschema:";
            _labelAssessmentBookStack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlPeriodPicker
            // 
            _controlPeriodPicker.AutoScroll = true;
            _controlPeriodPicker.AutoSelect = false;
            _controlPeriodPicker.Begin = null;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_controlPeriodPicker, 3);
            _controlPeriodPicker.DatePeriod = null;
            _controlPeriodPicker.Dock = DockStyle.Fill;
            _controlPeriodPicker.End = null;
            _controlPeriodPicker.LabelWidth = 108;
            _controlPeriodPicker.Location = new System.Drawing.Point(0, 24);
            _controlPeriodPicker.Margin = new Padding(0);
            _controlPeriodPicker.Name = "_controlPeriodPicker";
            _controlPeriodPicker.Padding = new Padding(0, 2, 0, 0);
            _tableLayoutPanelOptionsBookStack.SetRowSpan(_controlPeriodPicker, 2);
            _controlPeriodPicker.Size = new System.Drawing.Size(318, 48);
            _controlPeriodPicker.TabIndex = 5;
            // 
            // _checkBoxSeparatePeriods
            // 
            _checkBoxSeparatePeriods.Checked = true;
            _checkBoxSeparatePeriods.CheckState = CheckState.Checked;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxSeparatePeriods, 3);
            _checkBoxSeparatePeriods.Dock = DockStyle.Fill;
            _checkBoxSeparatePeriods.Location = new System.Drawing.Point(0, 120);
            _checkBoxSeparatePeriods.Margin = new Padding(0);
            _checkBoxSeparatePeriods.Name = "_checkBoxSeparatePeriods";
            _checkBoxSeparatePeriods.Padding = new Padding(2, 0, 0, 0);
            _checkBoxSeparatePeriods.Size = new System.Drawing.Size(318, 24);
            _checkBoxSeparatePeriods.TabIndex = 8;
            _checkBoxSeparatePeriods.Text = "periodengerechte Ausbringung";
            _checkBoxSeparatePeriods.UseVisualStyleBackColor = true;
            // 
            // _checkBoxExcludeImported
            // 
            _checkBoxExcludeImported.Checked = true;
            _checkBoxExcludeImported.CheckState = CheckState.Checked;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxExcludeImported, 3);
            _checkBoxExcludeImported.Dock = DockStyle.Fill;
            _checkBoxExcludeImported.Location = new System.Drawing.Point(0, 96);
            _checkBoxExcludeImported.Margin = new Padding(0);
            _checkBoxExcludeImported.Name = "_checkBoxExcludeImported";
            _checkBoxExcludeImported.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExcludeImported.Size = new System.Drawing.Size(318, 24);
            _checkBoxExcludeImported.TabIndex = 7;
            _checkBoxExcludeImported.Text = "importierte Buchungskreise ausschließen";
            _checkBoxExcludeImported.UseVisualStyleBackColor = true;
            // 
            // _checkBoxExludeExported
            // 
            _checkBoxExludeExported.Checked = true;
            _checkBoxExludeExported.CheckState = CheckState.Checked;
            _tableLayoutPanelOptionsBookStack.SetColumnSpan(_checkBoxExludeExported, 3);
            _checkBoxExludeExported.Dock = DockStyle.Fill;
            _checkBoxExludeExported.Location = new System.Drawing.Point(0, 72);
            _checkBoxExludeExported.Margin = new Padding(0);
            _checkBoxExludeExported.Name = "_checkBoxExludeExported";
            _checkBoxExludeExported.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExludeExported.Size = new System.Drawing.Size(318, 24);
            _checkBoxExludeExported.TabIndex = 6;
            _checkBoxExludeExported.Text = "exportierte Buchungskreise ausschließen";
            _checkBoxExludeExported.UseVisualStyleBackColor = true;
            // 
            // _numericUpDownPairNumberDocumentInfoDocuments
            // 
            _numericUpDownPairNumberDocumentInfoDocuments.Dock = DockStyle.Fill;
            _numericUpDownPairNumberDocumentInfoDocuments.Location = new System.Drawing.Point(268, 217);
            _numericUpDownPairNumberDocumentInfoDocuments.Margin = new Padding(0, 1, 10, 0);
            _numericUpDownPairNumberDocumentInfoDocuments.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            _numericUpDownPairNumberDocumentInfoDocuments.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _numericUpDownPairNumberDocumentInfoDocuments.Name = "_numericUpDownPairNumberDocumentInfoDocuments";
            _numericUpDownPairNumberDocumentInfoDocuments.Size = new System.Drawing.Size(40, 20);
            _numericUpDownPairNumberDocumentInfoDocuments.TabIndex = 13;
            _numericUpDownPairNumberDocumentInfoDocuments.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _panelAcountTypes
            // 
            _panelAcountTypes.Controls.Add(_controlListViewAccountTypes);
            _panelAcountTypes.Dock = DockStyle.Top;
            _panelAcountTypes.Location = new System.Drawing.Point(5, 367);
            _panelAcountTypes.Name = "_panelAcountTypes";
            _panelAcountTypes.Padding = new Padding(5, 8, 0, 0);
            _panelAcountTypes.Size = new System.Drawing.Size(871, 175);
            _panelAcountTypes.TabIndex = 4;
            // 
            // _controlListViewAccountTypes
            // 
            _controlListViewAccountTypes.AutoScroll = true;
            _controlListViewAccountTypes.CheckBoxes = true;
            _controlListViewAccountTypes.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] { System.Windows.Forms.HorizontalAlignment.Left };
            _controlListViewAccountTypes.ColumnCaptions = new string[] { "Kontenarten" };
            _controlListViewAccountTypes.ColumnCount = 1;
            _controlListViewAccountTypes.ColumnFormats = new string[] { null };
            _controlListViewAccountTypes.ColumnNames = new string[] { "Number" };
            _controlListViewAccountTypes.ColumnWidths = new int[] { 800 };
            _controlListViewAccountTypes.ContextMain = null;
            _controlListViewAccountTypes.DefaultContextMenuStrip = null;
            _controlListViewAccountTypes.Dock = DockStyle.Fill;
            _controlListViewAccountTypes.Formatter = null;
            _controlListViewAccountTypes.ImageList = null;
            _controlListViewAccountTypes.Location = new System.Drawing.Point(5, 8);
            _controlListViewAccountTypes.Margin = new Padding(5);
            _controlListViewAccountTypes.Name = "_controlListViewAccountTypes";
            _controlListViewAccountTypes.OrderingColumn = "Number";
            _controlListViewAccountTypes.Padding = new Padding(0, 0, 8, 0);
            _controlListViewAccountTypes.Selected = null;
            _controlListViewAccountTypes.Size = new System.Drawing.Size(866, 167);
            _controlListViewAccountTypes.TabIndex = 1;
            // 
            // _panelExportOptionsPersonalAccounts
            // 
            _panelExportOptionsPersonalAccounts.Controls.Add(_tableLayoutPanelOptionsPersonalAccounts);
            _panelExportOptionsPersonalAccounts.Dock = DockStyle.Top;
            _panelExportOptionsPersonalAccounts.Location = new System.Drawing.Point(5, 542);
            _panelExportOptionsPersonalAccounts.Name = "_panelExportOptionsPersonalAccounts";
            _panelExportOptionsPersonalAccounts.Padding = new Padding(5, 0, 0, 0);
            _panelExportOptionsPersonalAccounts.Size = new System.Drawing.Size(871, 75);
            _panelExportOptionsPersonalAccounts.TabIndex = 5;
            // 
            // _tableLayoutPanelOptionsPersonalAccounts
            // 
            _tableLayoutPanelOptionsPersonalAccounts.ColumnCount = 2;
            _tableLayoutPanelOptionsPersonalAccounts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 194F));
            _tableLayoutPanelOptionsPersonalAccounts.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxExportBankAccountData, 0, 2);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxExportCommunicationData, 0, 1);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxExportAddressData, 0, 0);
            _tableLayoutPanelOptionsPersonalAccounts.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsPersonalAccounts.Location = new System.Drawing.Point(5, 0);
            _tableLayoutPanelOptionsPersonalAccounts.Name = "_tableLayoutPanelOptionsPersonalAccounts";
            _tableLayoutPanelOptionsPersonalAccounts.RowCount = 4;
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle());
            _tableLayoutPanelOptionsPersonalAccounts.Size = new System.Drawing.Size(866, 75);
            _tableLayoutPanelOptionsPersonalAccounts.TabIndex = 0;
            // 
            // _checkBoxExportBankAccountData
            // 
            _checkBoxExportBankAccountData.Dock = DockStyle.Fill;
            _checkBoxExportBankAccountData.Location = new System.Drawing.Point(0, 48);
            _checkBoxExportBankAccountData.Margin = new Padding(0);
            _checkBoxExportBankAccountData.Name = "_checkBoxExportBankAccountData";
            _checkBoxExportBankAccountData.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExportBankAccountData.Size = new System.Drawing.Size(194, 24);
            _checkBoxExportBankAccountData.TabIndex = 8;
            _checkBoxExportBankAccountData.Text = "Bankverbindungen exportieren";
            _checkBoxExportBankAccountData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxExportCommunicationData
            // 
            _tableLayoutPanelOptionsPersonalAccounts.SetColumnSpan(_checkBoxExportCommunicationData, 2);
            _checkBoxExportCommunicationData.Dock = DockStyle.Fill;
            _checkBoxExportCommunicationData.Location = new System.Drawing.Point(0, 24);
            _checkBoxExportCommunicationData.Margin = new Padding(0);
            _checkBoxExportCommunicationData.Name = "_checkBoxExportCommunicationData";
            _checkBoxExportCommunicationData.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExportCommunicationData.Size = new System.Drawing.Size(866, 24);
            _checkBoxExportCommunicationData.TabIndex = 7;
            _checkBoxExportCommunicationData.Text = "Kommunikationsinformationen exportieren";
            _checkBoxExportCommunicationData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxExportAddressData
            // 
            _checkBoxExportAddressData.Dock = DockStyle.Fill;
            _checkBoxExportAddressData.Location = new System.Drawing.Point(0, 0);
            _checkBoxExportAddressData.Margin = new Padding(0);
            _checkBoxExportAddressData.Name = "_checkBoxExportAddressData";
            _checkBoxExportAddressData.Padding = new Padding(2, 0, 0, 0);
            _checkBoxExportAddressData.Size = new System.Drawing.Size(194, 24);
            _checkBoxExportAddressData.TabIndex = 6;
            _checkBoxExportAddressData.Text = "Adressinformationen exportieren";
            _checkBoxExportAddressData.UseVisualStyleBackColor = true;
            // 
            // _panelExportOptionsBalances
            // 
            _panelExportOptionsBalances.Controls.Add(_tableLayoutPanelOptionsBalances);
            _panelExportOptionsBalances.Dock = DockStyle.Top;
            _panelExportOptionsBalances.Location = new System.Drawing.Point(5, 617);
            _panelExportOptionsBalances.Name = "_panelExportOptionsBalances";
            _panelExportOptionsBalances.Padding = new Padding(5, 0, 0, 0);
            _panelExportOptionsBalances.Size = new System.Drawing.Size(871, 264);
            _panelExportOptionsBalances.TabIndex = 6;
            // 
            // _tableLayoutPanelOptionsBalances
            // 
            _tableLayoutPanelOptionsBalances.ColumnCount = 3;
            _tableLayoutPanelOptionsBalances.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 108F));
            _tableLayoutPanelOptionsBalances.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanelOptionsBalances.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBalances.Controls.Add(_checkBoxBalancesNominalAccounts, 1, 7);
            _tableLayoutPanelOptionsBalances.Controls.Add(_checkBoxBalancesAssetAccounts, 1, 6);
            _tableLayoutPanelOptionsBalances.Controls.Add(_comboBoxAssessmentBalances, 1, 0);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelAssesmentBalances, 0, 0);
            _tableLayoutPanelOptionsBalances.Controls.Add(_dateTimePickerBalancesAccountingDate, 1, 8);
            _tableLayoutPanelOptionsBalances.Controls.Add(_checkBoxBalancesOutput, 1, 5);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelBalancesAccountingDate, 0, 8);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelBalancesOutput, 0, 5);
            _tableLayoutPanelOptionsBalances.Controls.Add(_textBoxBalancesBookingText, 1, 10);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelOpeningBalancesBookingText, 0, 10);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelOpeningBalanesDocumentNumber, 0, 9);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelBalanceOpeningAccount, 0, 2);
            _tableLayoutPanelOptionsBalances.Controls.Add(_labelBalancesReferenceDate, 0, 1);
            _tableLayoutPanelOptionsBalances.Controls.Add(_dateTimePickerBalanceReferenceDate, 1, 1);
            _tableLayoutPanelOptionsBalances.Controls.Add(_controlNavigatorAccountOpeningBalances, 0, 3);
            _tableLayoutPanelOptionsBalances.Controls.Add(_textBoxBalancesDocumentNumber, 1, 9);
            _tableLayoutPanelOptionsBalances.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsBalances.Location = new System.Drawing.Point(5, 0);
            _tableLayoutPanelOptionsBalances.Name = "_tableLayoutPanelOptionsBalances";
            _tableLayoutPanelOptionsBalances.RowCount = 12;
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBalances.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBalances.Size = new System.Drawing.Size(866, 264);
            _tableLayoutPanelOptionsBalances.TabIndex = 0;
            // 
            // _checkBoxBalancesNominalAccounts
            // 
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_checkBoxBalancesNominalAccounts, 2);
            _checkBoxBalancesNominalAccounts.Dock = DockStyle.Fill;
            _checkBoxBalancesNominalAccounts.Location = new System.Drawing.Point(110, 168);
            _checkBoxBalancesNominalAccounts.Margin = new Padding(2, 0, 0, 0);
            _checkBoxBalancesNominalAccounts.Name = "_checkBoxBalancesNominalAccounts";
            _checkBoxBalancesNominalAccounts.Size = new System.Drawing.Size(756, 24);
            _checkBoxBalancesNominalAccounts.TabIndex = 11;
            _checkBoxBalancesNominalAccounts.Text = "Erfolgskonten";
            _checkBoxBalancesNominalAccounts.UseVisualStyleBackColor = true;
            // 
            // _checkBoxBalancesAssetAccounts
            // 
            _checkBoxBalancesAssetAccounts.Checked = true;
            _checkBoxBalancesAssetAccounts.CheckState = CheckState.Checked;
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_checkBoxBalancesAssetAccounts, 2);
            _checkBoxBalancesAssetAccounts.Dock = DockStyle.Fill;
            _checkBoxBalancesAssetAccounts.Location = new System.Drawing.Point(110, 144);
            _checkBoxBalancesAssetAccounts.Margin = new Padding(2, 0, 0, 0);
            _checkBoxBalancesAssetAccounts.Name = "_checkBoxBalancesAssetAccounts";
            _checkBoxBalancesAssetAccounts.Size = new System.Drawing.Size(756, 24);
            _checkBoxBalancesAssetAccounts.TabIndex = 10;
            _checkBoxBalancesAssetAccounts.Text = "Bestandskonten";
            _checkBoxBalancesAssetAccounts.UseVisualStyleBackColor = true;
            // 
            // _comboBoxAssessmentBalances
            // 
            _comboBoxAssessmentBalances.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_comboBoxAssessmentBalances, 2);
            _comboBoxAssessmentBalances.Location = new System.Drawing.Point(108, 0);
            _comboBoxAssessmentBalances.Margin = new Padding(0);
            _comboBoxAssessmentBalances.MinDropDownWidth = 200;
            _comboBoxAssessmentBalances.Name = "_comboBoxAssessmentBalances";
            _comboBoxAssessmentBalances.Padding = new Padding(0, 0, 12, 0);
            _comboBoxAssessmentBalances.SelectedIndex = -1;
            _comboBoxAssessmentBalances.Size = new System.Drawing.Size(758, 24);
            _comboBoxAssessmentBalances.TabIndex = 2;
            // 
            // _labelAssesmentBalances
            // 
            _labelAssesmentBalances.Dock = DockStyle.Fill;
            _labelAssesmentBalances.Location = new System.Drawing.Point(2, 0);
            _labelAssesmentBalances.Margin = new Padding(2, 0, 0, 4);
            _labelAssesmentBalances.Name = "_labelAssesmentBalances";
            _labelAssesmentBalances.Size = new System.Drawing.Size(106, 20);
            _labelAssesmentBalances.TabIndex = 1;
            _labelAssesmentBalances.Text = "Bewertungsschema:";
            _labelAssesmentBalances.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerBalancesAccountingDate
            // 
            _dateTimePickerBalancesAccountingDate.Dock = DockStyle.Fill;
            _dateTimePickerBalancesAccountingDate.Format = DateTimePickerFormat.Short;
            _dateTimePickerBalancesAccountingDate.Location = new System.Drawing.Point(110, 195);
            _dateTimePickerBalancesAccountingDate.Margin = new Padding(2, 3, 8, 3);
            _dateTimePickerBalancesAccountingDate.MinDate = new DateTime(2005, 1, 1, 0, 0, 0, 0);
            _dateTimePickerBalancesAccountingDate.Name = "_dateTimePickerBalancesAccountingDate";
            _dateTimePickerBalancesAccountingDate.Size = new System.Drawing.Size(94, 20);
            _dateTimePickerBalancesAccountingDate.TabIndex = 13;
            // 
            // _checkBoxBalancesOutput
            // 
            _checkBoxBalancesOutput.Checked = true;
            _checkBoxBalancesOutput.CheckState = CheckState.Checked;
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_checkBoxBalancesOutput, 2);
            _checkBoxBalancesOutput.Dock = DockStyle.Fill;
            _checkBoxBalancesOutput.Location = new System.Drawing.Point(110, 120);
            _checkBoxBalancesOutput.Margin = new Padding(2, 0, 0, 0);
            _checkBoxBalancesOutput.Name = "_checkBoxBalancesOutput";
            _checkBoxBalancesOutput.Size = new System.Drawing.Size(756, 24);
            _checkBoxBalancesOutput.TabIndex = 9;
            _checkBoxBalancesOutput.Text = "vollständig (abgewählt nur Änderungen)";
            _checkBoxBalancesOutput.UseVisualStyleBackColor = true;
            // 
            // _labelBalancesAccountingDate
            // 
            _labelBalancesAccountingDate.Dock = DockStyle.Fill;
            _labelBalancesAccountingDate.Location = new System.Drawing.Point(2, 192);
            _labelBalancesAccountingDate.Margin = new Padding(2, 0, 0, 4);
            _labelBalancesAccountingDate.Name = "_labelBalancesAccountingDate";
            _labelBalancesAccountingDate.Size = new System.Drawing.Size(106, 20);
            _labelBalancesAccountingDate.TabIndex = 12;
            _labelBalancesAccountingDate.Text = "Buchungsdatum:";
            _labelBalancesAccountingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelBalancesOutput
            // 
            _labelBalancesOutput.Dock = DockStyle.Fill;
            _labelBalancesOutput.Location = new System.Drawing.Point(2, 120);
            _labelBalancesOutput.Margin = new Padding(2, 0, 0, 4);
            _labelBalancesOutput.Name = "_labelBalancesOutput";
            _labelBalancesOutput.Size = new System.Drawing.Size(106, 20);
            _labelBalancesOutput.TabIndex = 8;
            _labelBalancesOutput.Text = "Ausbringung:";
            _labelBalancesOutput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxBalancesBookingText
            // 
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_textBoxBalancesBookingText, 2);
            _textBoxBalancesBookingText.Dock = DockStyle.Fill;
            _textBoxBalancesBookingText.Location = new System.Drawing.Point(110, 243);
            _textBoxBalancesBookingText.Margin = new Padding(2, 3, 12, 3);
            _textBoxBalancesBookingText.MaxLength = 60;
            _textBoxBalancesBookingText.Name = "_textBoxBalancesBookingText";
            _textBoxBalancesBookingText.Size = new System.Drawing.Size(744, 20);
            _textBoxBalancesBookingText.TabIndex = 17;
            // 
            // _labelOpeningBalancesBookingText
            // 
            _labelOpeningBalancesBookingText.Dock = DockStyle.Fill;
            _labelOpeningBalancesBookingText.Location = new System.Drawing.Point(2, 240);
            _labelOpeningBalancesBookingText.Margin = new Padding(2, 0, 0, 4);
            _labelOpeningBalancesBookingText.Name = "_labelOpeningBalancesBookingText";
            _labelOpeningBalancesBookingText.Size = new System.Drawing.Size(106, 20);
            _labelOpeningBalancesBookingText.TabIndex = 16;
            _labelOpeningBalancesBookingText.Text = "Buchungstext:";
            _labelOpeningBalancesBookingText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelOpeningBalanesDocumentNumber
            // 
            _labelOpeningBalanesDocumentNumber.Dock = DockStyle.Fill;
            _labelOpeningBalanesDocumentNumber.Location = new System.Drawing.Point(2, 216);
            _labelOpeningBalanesDocumentNumber.Margin = new Padding(2, 0, 0, 4);
            _labelOpeningBalanesDocumentNumber.Name = "_labelOpeningBalanesDocumentNumber";
            _labelOpeningBalanesDocumentNumber.Size = new System.Drawing.Size(106, 20);
            _labelOpeningBalanesDocumentNumber.TabIndex = 14;
            _labelOpeningBalanesDocumentNumber.Text = "Belegnummer:";
            _labelOpeningBalanesDocumentNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelBalanceOpeningAccount
            // 
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_labelBalanceOpeningAccount, 2);
            _labelBalanceOpeningAccount.Dock = DockStyle.Fill;
            _labelBalanceOpeningAccount.Location = new System.Drawing.Point(2, 48);
            _labelBalanceOpeningAccount.Margin = new Padding(2, 0, 0, 4);
            _labelBalanceOpeningAccount.Name = "_labelBalanceOpeningAccount";
            _labelBalanceOpeningAccount.Size = new System.Drawing.Size(210, 20);
            _labelBalanceOpeningAccount.TabIndex = 3;
            _labelBalanceOpeningAccount.Text = "Konto Saldovorträge:";
            _labelBalanceOpeningAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelBalancesReferenceDate
            // 
            _labelBalancesReferenceDate.Dock = DockStyle.Fill;
            _labelBalancesReferenceDate.Location = new System.Drawing.Point(2, 24);
            _labelBalancesReferenceDate.Margin = new Padding(2, 0, 0, 4);
            _labelBalancesReferenceDate.Name = "_labelBalancesReferenceDate";
            _labelBalancesReferenceDate.Size = new System.Drawing.Size(106, 20);
            _labelBalancesReferenceDate.TabIndex = 2;
            _labelBalancesReferenceDate.Text = "Stichtag:";
            _labelBalancesReferenceDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerBalanceReferenceDate
            // 
            _dateTimePickerBalanceReferenceDate.Dock = DockStyle.Fill;
            _dateTimePickerBalanceReferenceDate.Format = DateTimePickerFormat.Short;
            _dateTimePickerBalanceReferenceDate.Location = new System.Drawing.Point(110, 27);
            _dateTimePickerBalanceReferenceDate.Margin = new Padding(2, 3, 10, 3);
            _dateTimePickerBalanceReferenceDate.MinDate = new DateTime(2005, 1, 1, 0, 0, 0, 0);
            _dateTimePickerBalanceReferenceDate.Name = "_dateTimePickerBalanceReferenceDate";
            _dateTimePickerBalanceReferenceDate.Size = new System.Drawing.Size(92, 20);
            _dateTimePickerBalanceReferenceDate.TabIndex = 4;
            // 
            // _controlNavigatorAccountOpeningBalances
            // 
            _controlNavigatorAccountOpeningBalances.AutoCreateMenuForContext = false;
            _tableLayoutPanelOptionsBalances.SetColumnSpan(_controlNavigatorAccountOpeningBalances, 3);
            _controlNavigatorAccountOpeningBalances.ContextMain = null;
            _controlNavigatorAccountOpeningBalances.DefaultContextMenuStrip = null;
            _controlNavigatorAccountOpeningBalances.Dock = DockStyle.Fill;
            _controlNavigatorAccountOpeningBalances.LabelWidth = 108;
            _controlNavigatorAccountOpeningBalances.Location = new System.Drawing.Point(0, 75);
            _controlNavigatorAccountOpeningBalances.Margin = new Padding(0, 3, 0, 0);
            _controlNavigatorAccountOpeningBalances.Name = "_controlNavigatorAccountOpeningBalances";
            _controlNavigatorAccountOpeningBalances.Padding = new Padding(0, 0, 12, 0);
            _tableLayoutPanelOptionsBalances.SetRowSpan(_controlNavigatorAccountOpeningBalances, 2);
            _controlNavigatorAccountOpeningBalances.ShowAccountDegree = false;
            _controlNavigatorAccountOpeningBalances.ShowAccountDegree3 = false;
            _controlNavigatorAccountOpeningBalances.ShowAccountDegree4 = false;
            _controlNavigatorAccountOpeningBalances.ShowAccountDegree5 = false;
            _controlNavigatorAccountOpeningBalances.ShowMandatoryClient = false;
            _controlNavigatorAccountOpeningBalances.Size = new System.Drawing.Size(866, 45);
            _controlNavigatorAccountOpeningBalances.TabIndex = 5;
            _controlNavigatorAccountOpeningBalances.TextLabelAccountType = "Kontenart:";
            // 
            // _textBoxBalancesDocumentNumber
            // 
            _textBoxBalancesDocumentNumber.Dock = DockStyle.Fill;
            _textBoxBalancesDocumentNumber.Location = new System.Drawing.Point(110, 219);
            _textBoxBalancesDocumentNumber.Margin = new Padding(2, 3, 8, 3);
            _textBoxBalancesDocumentNumber.MaxLength = 12;
            _textBoxBalancesDocumentNumber.Name = "_textBoxBalancesDocumentNumber";
            _textBoxBalancesDocumentNumber.Size = new System.Drawing.Size(94, 20);
            _textBoxBalancesDocumentNumber.TabIndex = 15;
            // 
            // _controlDatevFormat
            // 
            _tableLayoutPanelSettingsAllFormats.SetColumnSpan(_controlDatevFormat, 2);
            _controlDatevFormat.ContextMain = null;
            _controlDatevFormat.DefaultContextMenuStrip = null;
            _controlDatevFormat.Dock = DockStyle.Top;
            _controlDatevFormat.Location = new System.Drawing.Point(0, 24);
            _controlDatevFormat.Margin = new Padding(0);
            _controlDatevFormat.Name = "_controlDatevFormat";
            _controlDatevFormat.Selected = null;
            _controlDatevFormat.Size = new System.Drawing.Size(855, 24);
            _controlDatevFormat.TabIndex = 3;
            _controlDatevFormat.TextLabelFormat = "Export:";
            // 
            // ControlDatevExport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            FileFilter = "Datev (Extf_*.csv)|Extf_*.csv";
            FileName = "EXTF_";
            IsImport = false;
            Margin = new Padding(4);
            Name = "ControlDatevExport";
            Ready = true;
            Size = new System.Drawing.Size(906, 872);
            WidthFristColumn = 120F;
            _groupBoxSettings.ResumeLayout(false);
            _panelSettings.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _panelSettingsAllFormats.ResumeLayout(false);
            _tableLayoutPanelSettingsAllFormats.ResumeLayout(false);
            _panelExportOptionsBookstack.ResumeLayout(false);
            _tableLayoutPanelOptionsBookStack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_numericUpDownPairNumberDocumentInfoDocuments)).EndInit();
            _panelAcountTypes.ResumeLayout(false);
            _panelExportOptionsPersonalAccounts.ResumeLayout(false);
            _tableLayoutPanelOptionsPersonalAccounts.ResumeLayout(false);
            _panelExportOptionsBalances.ResumeLayout(false);
            _tableLayoutPanelOptionsBalances.ResumeLayout(false);
            _tableLayoutPanelOptionsBalances.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
