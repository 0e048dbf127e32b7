/*
 * Builds a settings panel for importing DATEV files and exposes the user's choices as read-only
 * properties. The constructor creates the child controls, routes their change events to the
 * inherited OnSettingChanged, fills the consolidation list and hides every format-specific option
 * panel. Picking an import format shows the one panel that matches its FormatType: impersonal
 * accounts, personal accounts or book stack. Callers fill the choice lists through the Add
 * overloads, then read the settings back. The validity properties IsFileNameValid,
 * IsFormatSelected and IsMandatoryClientSelected write a message into the shared _status field
 * when they fail, and Status returns that message.
 */
#region Using Directives

using C1.Win.C1List;

using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Controls;
using BellaZo.MelnoFen.Lib;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

#endregion Using Directives

namespace BellaZo.IO.Datev.PresentationImport
{
    /// <summary>
    /// The file name text box, settings group box, Ready flag and OnSettingChanged used below are
    /// not declared in this class, so they come from ControlFileIO.
    /// </summary>
    public class ControlDatevImport : ControlFileIO
    {
        #region Fields

        protected ControlDatevFormat _controlDatevFormat;
        protected CheckBox _checkBoxImpersonalAccountsUpdateAccountName;
        protected CheckBox _checkBoxUpdateBankAccountData;
        protected CheckBox _checkBoxUpdateCommunicationData;
        protected CheckBox _checkBoxUpdateAddressData;
        protected CheckBox _checkBoxUpdateContactNames;
        protected CheckBox _checkBoxImpersonalAccountsCreateMissingMappings;
        protected CheckBox _checkBoxPersonalAccountsUpdateAccountName;
        private global::System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the message of the most recent failing validity check. It is never reset when a
        /// check passes, so Status can still show an older failure after a later check succeeds.
        /// </summary>
        private string _status = string.Empty;
        private Panel _panelImportOptionsPersonalAccounts;
        private Panel _panelImportOptionsImpersonalAccounts;
        private TableLayoutPanel _tableLayoutPanelOptionsImpersonalAccounts;
        private TableLayoutPanel _tableLayoutPanelOptionsPersonalAccounts;
        private Panel _panelImportOptionsCommon;
        private TableLayoutPanel _tableLayoutPanelOptionsCommon;
        private Label _labelMandatoryClient;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Panel _panelImportOptionsBookStack;
        private TableLayoutPanel _tableLayoutPanelOptionsBookStack;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private Label _labelDocumentNumbrType;
        private Label _labelAccountingDate;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
        private Label _labelAssessment;
        private ControlDatePicker _controlDatePickerAccountingDate;
        private Label _labelKost1;
        private CheckBox _checkBoxProcessCostCenter;
        private Label _labelDefaultCostCenter;
        private ComboBoxVisibleUniqueObject _comboBoxDefaultCostObject;
        private Label _labelDefaultCostObject;
        private CheckBox _checkBoxProcessCostObject;
        private Label _labelProcessCostObject;
        private ComboBoxVisibleUniqueObject _comboBoxDefaultCostCenter;
        private Label _labelEnforceSplitAccounts;
        private CheckBox _checkBoxCreateMissingSplitRules;
        private CheckBox _checkBoxReplaceAccountingKey40_80;
        private Label _labelReplaceAccountingKey40_80;
        private CheckBox _checkBoxCreateMissingPersonalAccounts;
        private Label _labelCreateMissingPesonalAccounts;
        private Label _labelConsolidate;
        private ComboBoxMelnoFen _comboBoxConsolidation;
        private CheckBox _checkBoxCreateMissingBranchRulesForKost1;
        private Label _labelCreateMissingBranchRulesForKost1;
        private CheckBox _checkBoxCreateMissingBranchRulesForKost2;
        private Label _labelCreateMissingBranchRulesForKost2;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before any handler is attached, because it creates every
        /// control field the subscriptions below use.
        /// </summary>
        public ControlDatevImport()
        {
            InitializeComponent();

            // A format change also switches the visible option panel, not only the notification.
            _controlDatevFormat.Changed += ControlDatevFormat_Changed;

            _checkBoxUpdateContactNames.CheckedChanged += (a, c) => { OnSettingChanged(); };
            _checkBoxUpdateAddressData.CheckedChanged += (a, c) => { OnSettingChanged(); };
            _checkBoxUpdateCommunicationData.CheckedChanged += (a, c) => { OnSettingChanged(); };
            _checkBoxUpdateBankAccountData.CheckedChanged += (a, c) => { OnSettingChanged(); };

            _comboBoxMandatoryClient.SelectedChanged += ComboBoxMandatoryClient_SelectedChanged;

            _controlDatePickerAccountingDate.Changed += (a, c) => { OnSettingChanged(); };

            _comboBoxDocumentType.Changed += (a, c) => { OnSettingChanged(); };

            // The cost center and cost object boxes get their own handlers because unchecking them
            // also clears and disables the matching default combo.
            _checkBoxProcessCostCenter.CheckedChanged += (a, c) => { CheckBocProcessCostCenter_CheckedChanged(); };

            _checkBoxProcessCostObject.CheckedChanged += (a, c) => { CheckBocProcessCostObject_CheckedChanged(); };

            // The two Kost handlers uncheck each other, so at most one of the two branch-rule
            // options is checked after any user click.
            _checkBoxCreateMissingBranchRulesForKost1.CheckedChanged += CheckBoxCreateMissingBranchRulesForKost1_CheckedChanged;
            _checkBoxCreateMissingBranchRulesForKost2.CheckedChanged += CheckBoxCreateMissingBranchRulesForKost2_CheckedChanged;

            _checkBoxCreateMissingSplitRules.CheckedChanged += (a, c) => { OnSettingChanged(); };

            _checkBoxReplaceAccountingKey40_80.CheckedChanged += (a, c) => { OnSettingChanged(); };

            _checkBoxImpersonalAccountsCreateMissingMappings.CheckedChanged += (a, c) => { OnSettingChanged(); };

            // The list is filled and set to None before Changed is subscribed, so that setup does
            // not raise OnSettingChanged during construction.
            SetupControlConsolidation();
            _comboBoxConsolidation.Changed += (a, c) => { OnSettingChanged(); };

            // No format is selected yet, so no format-specific options are shown until
            // ControlDatevFormat_Changed runs.
            SetAllOptionPanelsUnvisible();
        }

        #endregion Constructors

        #region Properties

        public Consolidation Consolidation
        {
            // The combo stores boxed Consolidation values, which SetupControlConsolidation added,
            // so the cast recovers the enum. With no selection the getter returns
            // Consolidation.None instead of failing on a null cast.
            get { return IsConsolidationAssigned == true ? (Consolidation)_comboBoxConsolidation.Selected : Consolidation.None; }
        }

        public bool CreateMissingBranchRulesForKost1
        {
            get { return _checkBoxCreateMissingBranchRulesForKost1.Checked; }
        }

        public bool CreateMissingBranchRulesForKost2
        {
            get { return _checkBoxCreateMissingBranchRulesForKost2.Checked; }
        }

        public bool CreateMissingSplitRules
        {
            get { return _checkBoxCreateMissingSplitRules.Checked; }
        }

        /// <summary>
        /// Ermittelt die ausgewählte Kostenstelle, falls die Kostenstellenauswahl aktiviert ist.
        /// Ist die Kostenstellenauswahl nicht aktiviert ist der Wert null.
        /// </summary>
        public IDatevAccount DefaultCostCenter
        {
            // The as-cast yields null when nothing is selected.
            // CheckBocProcessCostCenter_CheckedChanged clears the selection whenever processing is
            // unchecked, which gives the null case described above.
            get { return _comboBoxDefaultCostCenter.Selected as IDatevAccount; }
        }

        /// <summary>
        /// Ermittelt den ausgewählten Kostenträger, falls die Kostenträgerauswahl aktiviert ist.
        /// Ist die Kostenträgerauswahl nicht aktiviert ist der Wert null.
        /// </summary>
        public IDatevAccount DefaultCostObject
        {
            // Gets its null the same way as DefaultCostCenter, through the as-cast and
            // CheckBocProcessCostObject_CheckedChanged.
            get { return _comboBoxDefaultCostObject.Selected as IDatevAccount; }
        }

        /// <summary>
        /// Constant false; no control state affects it.
        /// </summary>
        public bool DisableConsolidation { get { return false; } }

        /// <summary>
        /// Wird gesetzt, wenn ein Buchungsdatum ausgewählt wurde.
        /// </summary>
        public bool IsAccountingDateAssigned
        {
            get { return _controlDatePickerAccountingDate.Date.HasValue; }
        }

        public bool IsConsolidationAssigned
        {
            get { return _comboBoxConsolidation.Selected != null; }
        }

        public bool IsDocumentTypeSelected
        {
            get { return _comboBoxDocumentType.Selected != null; }
        }

        /// <summary>
        /// Wird gesetzt, wenn der Dateiname zulässig ist.
        /// </summary>
        public bool IsFileNameValid
        {
            // The getter has a side effect. It trims the text box value and asks
            // Lib.Util.AssignFileInfo to resolve it for import, and the StringBuilder collects the
            // reason for a failure. A null result means the name is invalid, and that reason then
            // replaces _status.
            get
            {
                StringBuilder result = new StringBuilder();

                if (Lib.Util.AssignFileInfo(_textBoxFileName.Text.Trim(), result, IOType.Import, true) == null)
                {
                    _status = result.ToString();
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Wird gesetzt, wenn ein Datev-Format ausgewählt wurde.
        /// </summary>
        public bool IsFormatSelected
        {
            get
            {
                // Also read by SetPanelUpdateOptionsVisible, so clearing the format writes the
                // missing-format message into Status even when no caller asked for validation.
                if (!_controlDatevFormat.IsSelected)
                {
                    _status = Lib.Properties.Resources.StatusMissingDatevFormat;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Wird gesetzt, wenn ein Mandant ausgewählt wurde.
        /// </summary>
        public bool IsMandatoryClientSelected
        {
            get
            {
                // An unselected client replaces _status with the enter-client message. A single
                // client is preselected by Add(IMandatoryClient[]), so this check then passes.
                if (_comboBoxMandatoryClient.Selected == null)
                {
                    _status = Properties.Resources.StatusEnterMandatoryClient;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Ermittelt, ob die Kostenstelle verarbeitet werden soll.
        /// </summary>
        public bool ProcessCostCenter
        {
            get { return _checkBoxProcessCostCenter.Checked; }
        }

        /// <summary>
        /// Ermittelt, ob der Kostenträger verarbeitet werden soll.
        /// </summary>
        public bool ProcessCostObject
        {
            get { return _checkBoxProcessCostObject.Checked; }
        }

        public bool ReplaceAccountingKey40_80
        {
            get { return _checkBoxReplaceAccountingKey40_80.Checked; }
        }

        /// <summary>
        /// Ermittelt das, bei der Auswahl des Datums, festgelegte Buchungsdatum
        /// oder DateTime.MinValue, falls kein Buchungsdatum festgelegt wurde.
        /// </summary>
        public DateTime SelectedAccountingDate
        {
            get
            {
                var date = _controlDatePickerAccountingDate.Date;

                // The date is nullable. Example: a picker still showing "-- optional --" returns
                // DateTime.MinValue, so IsAccountingDateAssigned is the way to tell "unset" from a
                // real date.
                return date == null ? DateTime.MinValue : date.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Ermittelt das Bewertungsschema.
        /// </summary>
        public Assessment SelectedAssessment
        {
            get { return _comboBoxAssessment.Selected as Assessment; }
        }

        /// <summary>
        /// Ermittelt die ausgewählte Belegart.
        /// </summary>
        public IDocumentType SelectedDocumentType
        {
            get { return _comboBoxDocumentType.Selected as IDocumentType; }
        }

        /// <summary>
        /// Ermittelt das ausgewählte Datev-Format.
        /// </summary>
        public IDatevFormat SelectedFormat
        {
            get { return _controlDatevFormat.Selected; }
        }

        /// <summary>
        /// Ermittelt den ausgewählten Mandanten.
        /// </summary>
        public IMandatoryClient SelectedMandatoryClient
        {
            get { return _comboBoxMandatoryClient.Selected as IMandatoryClient; }
        }

        /// <summary>
        /// Liefert den Statusinformation bei ungültigen Eingaben.
        /// </summary>
        public string Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Reads the impersonal-accounts "assign by number" checkbox. That checkbox is also reset
        /// by SetAdministratorOptionsVisible(false).
        /// </summary>
        public bool TryCreateMissingMappingByAccountNumber
        {
            get { return _checkBoxImpersonalAccountsCreateMissingMappings.Checked; }
        }

        /// <summary>
        /// Reads the book-stack checkbox for creating missing personal accounts. It is visible only
        /// as an administrator option.
        /// </summary>
        public bool TryCreateMissingPersonalAccounts
        {
            get { return _checkBoxCreateMissingPersonalAccounts.Checked; }
        }

        /// <summary>
        /// Ermittelt, ob die Adressinformationen des Kontos aktualisiert werden sollen.
        /// </summary>
        public bool UpdateAddressData
        {
            get { return _checkBoxUpdateAddressData.Checked; }
        }

        /// <summary>
        /// Ermittelt, ob die Bankinformationen des Kontos aktualisiert werden sollen.
        /// </summary>
        public bool UpdateBankAccountData
        {
            get { return _checkBoxUpdateBankAccountData.Checked; }
        }

        /// <summary>
        /// Ermittelt, ob die Kommunikationsinformationen des Kontos aktualisiert werden sollen.
        /// </summary>
        public bool UpdateCommunicationData
        {
            get { return _checkBoxUpdateCommunicationData.Checked; }
        }

        /// <summary>
        /// Ermittelt, ob die Kontaktnamen des Kontos aktualisiert werden sollen.
        /// </summary>
        public bool UpdateContactNames
        {
            get { return _checkBoxUpdateContactNames.Checked; }
        }

        public bool UpdateImpersonalAccountsAccountName
        {
            get { return _checkBoxImpersonalAccountsUpdateAccountName.Checked; }
        }

        public bool UpdatePersonalAccountsAccountName
        {
            get { return _checkBoxPersonalAccountsUpdateAccountName.Checked; }
        }

        #endregion Properties

        #region Methods

        public void Add(IEnumerable<IDatevFormat> formats)
        {
            // The sequence is materialised into an array before it reaches the format control, so
            // a lazy query is evaluated exactly once here.
            _controlDatevFormat.Add(formats.ToArray());
        }

        /// <summary>
        /// Reicht die verfügbaren Bewertungsschemata zur Auswahl weiter.
        /// </summary>
        /// <param name="assessments">verfügbare Bewertungsschemata</param>
        public void Add(Assessment[] assessments)
        {
            // The combo is cleared first, so each call replaces the previous assessments instead
            // of appending. A null array makes the LINQ Any call throw ArgumentNullException after
            // the clear.
            _comboBoxAssessment.Clear();

            if (assessments.Any())
            {
                _comboBoxAssessment.Add(assessments);
            }
            else
            {
                // With no assessments the whole assessment row of the book-stack table is hidden
                // instead of showing an empty box.
                _tableLayoutPanelOptionsBookStack.HideRow(_comboBoxAssessment);
            }
        }

        /// <summary>
        /// Reicht die verfügbaren Belegarten zur Auswahl weiter.
        /// </summary>
        /// <param name="documentNumberTypes">verfügbare Belegarten</param>
        public void Add(IDocumentType[] documentNumberTypes)
        {
            // All three checks run before the combo is cleared, so a rejected array leaves the
            // previous document types and selection untouched.
            if (documentNumberTypes == null)
                throw new ArgumentNullException("documentNumberTypes", Lib.Properties.Resources.ExceptionMessageEnumerationIsNull);

            if (documentNumberTypes.Any(dnt => dnt == null))
                throw new ArgumentException(Lib.Properties.Resources.ExceptionMessageEnumerationContainsNullValue, "documentNumberTypes");

            // Only types with AutoGeneration set need a pattern that
            // DocumentNumberBuilder.IsValidPattern accepts. Types without it pass whatever their
            // pattern is.
            if (documentNumberTypes.Any(dnt => dnt.AutoGeneration && DocumentNumberBuilder.IsValidPattern(dnt.Pattern) == false))
                throw new ArgumentException(String.Format(Properties.Resources.ExceptionMessageDocumentTypeContainsInvalidPattern, "ControlDatevImport"));

            _comboBoxDocumentType.Clear();
            _comboBoxDocumentType.Add(documentNumberTypes);
            // Preselects the first type flagged IsDefault. Example: given [A, B(default),
            // C(default)], B is selected. If none is flagged, the selection is null and
            // IsDocumentTypeSelected is false.
            _comboBoxDocumentType.Selected = documentNumberTypes.FirstOrDefault(dnt => dnt.IsDefault);

            // When the array IsSingle, the row is hidden. The user then cannot pick that single
            // type, so it is selected only if it is flagged IsDefault.
            if (documentNumberTypes.IsSingle())
                _tableLayoutPanelOptionsBookStack.HideRow(_comboBoxDocumentType);
        }

        /// <summary>
        /// Reicht die verfügbaren Mandanten zur Auswahl weiter.
        /// </summary>
        /// <param name="mandatoryClients">Verfügbare Mandanten</param>
        public void Add(IMandatoryClient[] mandatoryClients)
        {
            _comboBoxMandatoryClient.Clear();
            _comboBoxMandatoryClient.Add(mandatoryClients);

            // With exactly one client, it is selected automatically and the whole common options
            // table is hidden. IsMandatoryClientSelected then passes without any user input.
            if (mandatoryClients.IsSingle())
            {
                _comboBoxMandatoryClient.Selected = mandatoryClients.First();
                _tableLayoutPanelOptionsCommon.Visible = false;
            }
        }

        public void AddCostCenters(IEnumerable<IDatevAccount> costCenters)
        {
            // Unlike the other Add overloads, no Clear precedes this Add.
            _comboBoxDefaultCostCenter.Add(costCenters);
        }

        public void AddCostObjects(IEnumerable<IDatevAccount> costObjects)
        {
            _comboBoxDefaultCostObject.Add(costObjects);
        }

        /// <summary>
        /// Setzt die Zusammenfassung und das Bewertungsschema auf die Vorgabewerte zurück.
        /// </summary>
        public void ResetSettingsToDefaults()
        {
            // Index 1 is the second entry that SetupControlConsolidation added. Enum.GetValues
            // returns values sorted by their underlying value, so this index is not necessarily
            // the None chosen during construction.
            _comboBoxConsolidation.SelectedIndex = 1;

            // The assessment is deselected only when one is currently selected. An already empty
            // combo is left alone.
            if (_comboBoxAssessment.Selected != null)
                _comboBoxAssessment.SelectedIndex = -1;
        }

        /// <summary>
        /// Soll aufgerufen werden, um das Funktionsformat auszuwählen, wenn dies anhand von einem
        /// anderem Antragsfeld festgelegt wurde.
        /// </summary>
        /// <param name="format">Funktionsformat</param>
        public void Set(IDatevFormat format)
        {
            // A null format also marks the control as not ready. A non-null format does not set
            // Ready back to true here.
            _controlDatevFormat.Set(format);

            if (format.IsNull())
                Ready = false;
        }

        /// <summary>
        /// Soll aufgerufen werden, um das Bewertungsschema auszuwählen, wenn dies anhand von einem
        /// anderem Antragsfeld festgelegt wurde.
        /// </summary>
        /// <param name="assessment">Bewertungsschema</param>
        public void Set(Assessment assessment)
        {
            // The predicate accepts null, which clears the selection, or an assessment already
            // present in the combo list. Anything else fails the ArgumentIs check before the
            // selection changes.
            assessment.ArgumentIs(a => { return a == null || _comboBoxAssessment.Contains(assessment); }, "assessment");

            _comboBoxAssessment.Selected = assessment;
        }

        /// <summary>
        /// Shows or hides the administrator-only book-stack options together with their labels.
        /// </summary>
        public void SetAdministratorOptionsVisible(bool visible)
        {
            _labelCreateMissingBranchRulesForKost1.Visible = visible;
            _checkBoxCreateMissingBranchRulesForKost1.Visible = visible;

            _labelCreateMissingBranchRulesForKost2.Visible = visible;
            _checkBoxCreateMissingBranchRulesForKost2.Visible = visible;

            _labelEnforceSplitAccounts.Visible = visible;
            _checkBoxCreateMissingSplitRules.Visible = visible;

            _labelReplaceAccountingKey40_80.Visible = visible;
            _checkBoxReplaceAccountingKey40_80.Visible = visible;

            _checkBoxImpersonalAccountsCreateMissingMappings.Visible = visible;
            _checkBoxCreateMissingPersonalAccounts.Visible = visible;

            _labelCreateMissingPesonalAccounts.Visible = visible;

            // Hiding the options also unchecks them, so a hidden option cannot stay active in the
            // returned settings. The wired CheckedChanged handlers fire for each box whose state
            // actually changes.
            if (visible == false)
            {
                _checkBoxCreateMissingBranchRulesForKost1.Checked = false;
                _checkBoxCreateMissingBranchRulesForKost2.Checked = false;
                _checkBoxCreateMissingSplitRules.Checked = false;
                _checkBoxReplaceAccountingKey40_80.Checked = false;
                _checkBoxImpersonalAccountsCreateMissingMappings.Checked = false;
                _checkBoxCreateMissingPersonalAccounts.Checked = false;
            }
        }

        public void SetFocusToControlConsolidation()
        {
            // Focus comes first so that the dropdown opened next belongs to the focused control.
            _comboBoxConsolidation.Focus();
            _comboBoxConsolidation.OpenCombo();
        }

        #endregion Methods

        #region EventMethode

        private void CheckBocProcessCostCenter_CheckedChanged()
        {
            // Clears the default before disabling the combo, so DefaultCostCenter is null whenever
            // ProcessCostCenter is false. Checking the box again re-enables the combo but does not
            // restore the old choice.
            if (!_checkBoxProcessCostCenter.Checked)
                _comboBoxDefaultCostCenter.Selected = null;

            _comboBoxDefaultCostCenter.Enabled = _checkBoxProcessCostCenter.Checked;

            OnSettingChanged();
        }

        private void CheckBocProcessCostObject_CheckedChanged()
        {
            // Same rule as for cost centers: unchecking makes DefaultCostObject null and disables
            // its combo.
            if (!_checkBoxProcessCostObject.Checked)
                _comboBoxDefaultCostObject.Selected = null;

            _comboBoxDefaultCostObject.Enabled = _checkBoxProcessCostObject.Checked;

            OnSettingChanged();
        }

        private void CheckBoxCreateMissingBranchRulesForKost1_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the other box to false fires that box's handler. The handler sees an
            // unchecked box and only notifies, so the handlers cannot recurse. Example: with Kost
            // 2 checked, a click on Kost 1 unchecks Kost 2, which notifies once, and the Kost 1
            // handler then notifies again.
            if (_checkBoxCreateMissingBranchRulesForKost1.Checked)
                _checkBoxCreateMissingBranchRulesForKost2.Checked = false;

            OnSettingChanged();
        }

        private void CheckBoxCreateMissingBranchRulesForKost2_CheckedChanged(object sender, EventArgs e)
        {
            // The mirror of the Kost 1 handler, with the same single-level chain of notifications.
            if (_checkBoxCreateMissingBranchRulesForKost2.Checked)
                _checkBoxCreateMissingBranchRulesForKost1.Checked = false;

            OnSettingChanged();
        }

        private void ComboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
        {
            OnSettingChanged();
        }

        private void ControlDatevFormat_Changed(object sender, EventArgs e)
        {
            // Panel visibility is updated before notifying, so listeners already see the options
            // that belong to the new format.
            SetPanelUpdateOptionsVisible();

            OnSettingChanged();
        }

        #endregion EventMethode

        #region Common Handling

        private void SetAllOptionPanelsUnvisible()
        {
            _panelImportOptionsImpersonalAccounts.Visible = false;
            _panelImportOptionsPersonalAccounts.Visible = false;
            _panelImportOptionsBookStack.Visible = false;
        }

        private void SetPanelUpdateOptionsVisible()
        {
            // Hiding everything first guarantees at most one format panel is visible. A FormatType
            // not listed in the switch leaves all three hidden.
            SetAllOptionPanelsUnvisible();

            // Without a format there is no specification to read, and this check also writes the
            // missing-format message into _status.
            if (!IsFormatSelected)
                return;

            switch (SelectedFormat.DatevFormatSpecification.FormatType)
            {
                case FormatType.ImpersonalAccounts:
                    _panelImportOptionsImpersonalAccounts.Visible = true;
                    break;
                case FormatType.PersonalAccounts:
                    _panelImportOptionsPersonalAccounts.Visible = true;
                    break;
                case FormatType.BookStack:
                    _panelImportOptionsBookStack.Visible = true;
                    break;
            }
        }

        private void SetupControlConsolidation()
        {
            // Clearing first keeps repeated calls from duplicating entries.
            _comboBoxConsolidation.Clear();

            // Adds one row per Consolidation value in Enum.GetValues order. Each row has a display
            // name and a description, matching the two captions "Festlegung" and "Beschreibung".
            foreach (var c in Enum.GetValues(typeof(Consolidation)))
                _comboBoxConsolidation.Add(c, new string[] { ((Enum)c).ToDisplayName(), ((Consolidation)c).GetDesciption() });

            // None is the initial choice, so the Consolidation property starts out as None.
            _comboBoxConsolidation.Selected = Consolidation.None;
        }

        #endregion Common Handling

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on an explicit Dispose call, that is when
            // disposing is true. The base class is always given the chance to release its
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            _panelImportOptionsPersonalAccounts = new Panel();
            _tableLayoutPanelOptionsPersonalAccounts = new TableLayoutPanel();
            _checkBoxPersonalAccountsUpdateAccountName = new CheckBox();
            _checkBoxUpdateBankAccountData = new CheckBox();
            _checkBoxUpdateCommunicationData = new CheckBox();
            _checkBoxUpdateAddressData = new CheckBox();
            _checkBoxUpdateContactNames = new CheckBox();
            _panelImportOptionsImpersonalAccounts = new Panel();
            _tableLayoutPanelOptionsImpersonalAccounts = new TableLayoutPanel();
            _checkBoxImpersonalAccountsCreateMissingMappings = new CheckBox();
            _checkBoxImpersonalAccountsUpdateAccountName = new CheckBox();
            _panelImportOptionsCommon = new Panel();
            _tableLayoutPanelOptionsCommon = new TableLayoutPanel();
            _labelMandatoryClient = new Label();
            _comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            _panelImportOptionsBookStack = new Panel();
            _tableLayoutPanelOptionsBookStack = new TableLayoutPanel();
            _checkBoxCreateMissingBranchRulesForKost2 = new CheckBox();
            _labelCreateMissingBranchRulesForKost2 = new Label();
            _checkBoxCreateMissingBranchRulesForKost1 = new CheckBox();
            _labelCreateMissingBranchRulesForKost1 = new Label();
            _labelConsolidate = new Label();
            _checkBoxCreateMissingPersonalAccounts = new CheckBox();
            _labelCreateMissingPesonalAccounts = new Label();
            _checkBoxReplaceAccountingKey40_80 = new CheckBox();
            _labelReplaceAccountingKey40_80 = new Label();
            _checkBoxCreateMissingSplitRules = new CheckBox();
            _labelEnforceSplitAccounts = new Label();
            _comboBoxDefaultCostObject = new ComboBoxVisibleUniqueObject();
            _labelDefaultCostObject = new Label();
            _checkBoxProcessCostObject = new CheckBox();
            _labelProcessCostObject = new Label();
            _labelDefaultCostCenter = new Label();
            _labelKost1 = new Label();
            _comboBoxDocumentType = new ComboBoxVisibleUniqueObjectExtended();
            _labelDocumentNumbrType = new Label();
            _labelAccountingDate = new Label();
            _comboBoxAssessment = new ComboBoxVisibleUniqueObjectExtended();
            _labelAssessment = new Label();
            _controlDatePickerAccountingDate = new ControlDatePicker();
            _checkBoxProcessCostCenter = new CheckBox();
            _comboBoxDefaultCostCenter = new ComboBoxVisibleUniqueObject();
            _comboBoxConsolidation = new ComboBoxMelnoFen();
            _controlDatevFormat = new ControlDatevFormat();
            _groupBoxSettings.SuspendLayout();
            _panelSettings.SuspendLayout();
            _panelButtons.SuspendLayout();
            _panelImportOptionsPersonalAccounts.SuspendLayout();
            _tableLayoutPanelOptionsPersonalAccounts.SuspendLayout();
            _panelImportOptionsImpersonalAccounts.SuspendLayout();
            _tableLayoutPanelOptionsImpersonalAccounts.SuspendLayout();
            _panelImportOptionsCommon.SuspendLayout();
            _tableLayoutPanelOptionsCommon.SuspendLayout();
            _panelImportOptionsBookStack.SuspendLayout();
            _tableLayoutPanelOptionsBookStack.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            _groupBoxSettings.Controls.Add(_panelImportOptionsCommon);
            _groupBoxSettings.Controls.Add(_panelImportOptionsBookStack);
            _groupBoxSettings.Controls.Add(_panelImportOptionsImpersonalAccounts);
            _groupBoxSettings.Controls.Add(_panelImportOptionsPersonalAccounts);
            _groupBoxSettings.Location = new Point(8, 42);
            _groupBoxSettings.Size = new Size(884, 405);
            // 
            // _panelAdditionalButtons
            // 
            _panelAdditionalButtons.Size = new Size(689, 32);
            // 
            // _panelSettings
            // 
            _panelSettings.Controls.Add(_controlDatevFormat);
            _panelSettings.Location = new Point(0, 73);
            _panelSettings.Padding = new Padding(8);
            _panelSettings.Size = new Size(900, 455);
            _panelSettings.Controls.SetChildIndex(_controlDatevFormat, 0);
            _panelSettings.Controls.SetChildIndex(_groupBoxSettings, 0);
            // 
            // _panelFile
            // 
            _panelFile.Size = new Size(900, 73);
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new Point(0, 528);
            _panelButtons.Size = new Size(900, 32);
            // 
            // _panelImportOptionsPersonalAccounts
            // 
            _panelImportOptionsPersonalAccounts.Controls.Add(_tableLayoutPanelOptionsPersonalAccounts);
            _panelImportOptionsPersonalAccounts.Dock = DockStyle.Fill;
            _panelImportOptionsPersonalAccounts.Location = new Point(8, 21);
            _panelImportOptionsPersonalAccounts.Name = "_panelImportOptionsPersonalAccounts";
            _panelImportOptionsPersonalAccounts.Size = new Size(868, 376);
            _panelImportOptionsPersonalAccounts.TabIndex = 2;
            // 
            // _tableLayoutPanelOptionsPersonalAccounts
            // 
            _tableLayoutPanelOptionsPersonalAccounts.ColumnCount = 2;
            _tableLayoutPanelOptionsPersonalAccounts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 194F));
            _tableLayoutPanelOptionsPersonalAccounts.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxPersonalAccountsUpdateAccountName, 0, 1);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxUpdateBankAccountData, 0, 5);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxUpdateCommunicationData, 0, 4);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxUpdateAddressData, 0, 3);
            _tableLayoutPanelOptionsPersonalAccounts.Controls.Add(_checkBoxUpdateContactNames, 0, 2);
            _tableLayoutPanelOptionsPersonalAccounts.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsPersonalAccounts.Location = new Point(0, 0);
            _tableLayoutPanelOptionsPersonalAccounts.Name = "_tableLayoutPanelOptionsPersonalAccounts";
            _tableLayoutPanelOptionsPersonalAccounts.RowCount = 7;
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsPersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsPersonalAccounts.Size = new Size(868, 376);
            _tableLayoutPanelOptionsPersonalAccounts.TabIndex = 2;
            // 
            // _checkBoxPersonalAccountsUpdateAccountName
            // 
            _checkBoxPersonalAccountsUpdateAccountName.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxPersonalAccountsUpdateAccountName.Dock = DockStyle.Fill;
            _checkBoxPersonalAccountsUpdateAccountName.Location = new Point(0, 24);
            _checkBoxPersonalAccountsUpdateAccountName.Margin = new Padding(0);
            _checkBoxPersonalAccountsUpdateAccountName.Name = "_checkBoxPersonalAccountsUpdateAccountName";
            _checkBoxPersonalAccountsUpdateAccountName.Size = new Size(194, 24);
            _checkBoxPersonalAccountsUpdateAccountName.TabIndex = 4;
            _checkBoxPersonalAccountsUpdateAccountName.Text = "Konto Namen aktualisieren";
            _checkBoxPersonalAccountsUpdateAccountName.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateBankAccountData
            // 
            _checkBoxUpdateBankAccountData.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxUpdateBankAccountData.Dock = DockStyle.Fill;
            _checkBoxUpdateBankAccountData.Location = new Point(0, 130);
            _checkBoxUpdateBankAccountData.Margin = new Padding(0);
            _checkBoxUpdateBankAccountData.Name = "_checkBoxUpdateBankAccountData";
            _checkBoxUpdateBankAccountData.Size = new Size(194, 24);
            _checkBoxUpdateBankAccountData.TabIndex = 8;
            _checkBoxUpdateBankAccountData.Text = "Bankverbindungen aktualisieren";
            _checkBoxUpdateBankAccountData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateCommunicationData
            // 
            _checkBoxUpdateCommunicationData.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxUpdateCommunicationData.Dock = DockStyle.Fill;
            _checkBoxUpdateCommunicationData.Location = new Point(0, 96);
            _checkBoxUpdateCommunicationData.Margin = new Padding(0);
            _checkBoxUpdateCommunicationData.Name = "_checkBoxUpdateCommunicationData";
            _checkBoxUpdateCommunicationData.Size = new Size(194, 34);
            _checkBoxUpdateCommunicationData.TabIndex = 7;
            _checkBoxUpdateCommunicationData.Text = "Kommunikationsinformationen aktualisieren";
            _checkBoxUpdateCommunicationData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateAddressData
            // 
            _checkBoxUpdateAddressData.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxUpdateAddressData.Dock = DockStyle.Fill;
            _checkBoxUpdateAddressData.Location = new Point(0, 72);
            _checkBoxUpdateAddressData.Margin = new Padding(0);
            _checkBoxUpdateAddressData.Name = "_checkBoxUpdateAddressData";
            _checkBoxUpdateAddressData.Size = new Size(194, 24);
            _checkBoxUpdateAddressData.TabIndex = 6;
            _checkBoxUpdateAddressData.Text = "Adressinformationen aktualisieren";
            _checkBoxUpdateAddressData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateContactNames
            // 
            _checkBoxUpdateContactNames.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxUpdateContactNames.Dock = DockStyle.Fill;
            _checkBoxUpdateContactNames.Location = new Point(0, 48);
            _checkBoxUpdateContactNames.Margin = new Padding(0);
            _checkBoxUpdateContactNames.Name = "_checkBoxUpdateContactNames";
            _checkBoxUpdateContactNames.Size = new Size(194, 24);
            _checkBoxUpdateContactNames.TabIndex = 5;
            _checkBoxUpdateContactNames.Text = "Kontakt Namen aktualisieren";
            _checkBoxUpdateContactNames.UseVisualStyleBackColor = true;
            // 
            // _panelImportOptionsImpersonalAccounts
            // 
            _panelImportOptionsImpersonalAccounts.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _panelImportOptionsImpersonalAccounts.Controls.Add(_tableLayoutPanelOptionsImpersonalAccounts);
            _panelImportOptionsImpersonalAccounts.Location = new Point(8, 45);
            _panelImportOptionsImpersonalAccounts.Name = "_panelImportOptionsImpersonalAccounts";
            _panelImportOptionsImpersonalAccounts.Size = new Size(868, 352);
            _panelImportOptionsImpersonalAccounts.TabIndex = 1;
            // 
            // _tableLayoutPanelOptionsImpersonalAccounts
            // 
            _tableLayoutPanelOptionsImpersonalAccounts.ColumnCount = 2;
            _tableLayoutPanelOptionsImpersonalAccounts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 194F));
            _tableLayoutPanelOptionsImpersonalAccounts.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanelOptionsImpersonalAccounts.Controls.Add(_checkBoxImpersonalAccountsCreateMissingMappings, 0, 1);
            _tableLayoutPanelOptionsImpersonalAccounts.Controls.Add(_checkBoxImpersonalAccountsUpdateAccountName, 0, 0);
            _tableLayoutPanelOptionsImpersonalAccounts.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsImpersonalAccounts.Location = new Point(0, 0);
            _tableLayoutPanelOptionsImpersonalAccounts.Name = "_tableLayoutPanelOptionsImpersonalAccounts";
            _tableLayoutPanelOptionsImpersonalAccounts.RowCount = 3;
            _tableLayoutPanelOptionsImpersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsImpersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            _tableLayoutPanelOptionsImpersonalAccounts.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsImpersonalAccounts.Size = new Size(868, 352);
            _tableLayoutPanelOptionsImpersonalAccounts.TabIndex = 0;
            // 
            // _checkBoxImpersonalAccountsCreateMissingMappings
            // 
            _checkBoxImpersonalAccountsCreateMissingMappings.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxImpersonalAccountsCreateMissingMappings.Dock = DockStyle.Fill;
            _checkBoxImpersonalAccountsCreateMissingMappings.Location = new Point(0, 24);
            _checkBoxImpersonalAccountsCreateMissingMappings.Margin = new Padding(0);
            _checkBoxImpersonalAccountsCreateMissingMappings.Name = "_checkBoxImpersonalAccountsCreateMissingMappings";
            _checkBoxImpersonalAccountsCreateMissingMappings.Size = new Size(194, 48);
            _checkBoxImpersonalAccountsCreateMissingMappings.TabIndex = 4;
            _checkBoxImpersonalAccountsCreateMissingMappings.Text = "BellaZo-Konten nach Nummer zuordnen";
            _checkBoxImpersonalAccountsCreateMissingMappings.UseVisualStyleBackColor = true;
            // 
            // _checkBoxImpersonalAccountsUpdateAccountName
            // 
            _checkBoxImpersonalAccountsUpdateAccountName.CheckAlign = ContentAlignment.MiddleRight;
            _checkBoxImpersonalAccountsUpdateAccountName.Dock = DockStyle.Fill;
            _checkBoxImpersonalAccountsUpdateAccountName.Location = new Point(0, 0);
            _checkBoxImpersonalAccountsUpdateAccountName.Margin = new Padding(0);
            _checkBoxImpersonalAccountsUpdateAccountName.Name = "_checkBoxImpersonalAccountsUpdateAccountName";
            _checkBoxImpersonalAccountsUpdateAccountName.Size = new Size(194, 24);
            _checkBoxImpersonalAccountsUpdateAccountName.TabIndex = 2;
            _checkBoxImpersonalAccountsUpdateAccountName.Text = "Kontoname aktualisieren";
            _checkBoxImpersonalAccountsUpdateAccountName.UseVisualStyleBackColor = true;
            // 
            // _panelImportOptionsCommon
            // 
            _panelImportOptionsCommon.Controls.Add(_tableLayoutPanelOptionsCommon);
            _panelImportOptionsCommon.Dock = DockStyle.Top;
            _panelImportOptionsCommon.Location = new Point(8, 21);
            _panelImportOptionsCommon.Name = "_panelImportOptionsCommon";
            _panelImportOptionsCommon.Size = new Size(868, 24);
            _panelImportOptionsCommon.TabIndex = 0;
            // 
            // _tableLayoutPanelOptionsCommon
            // 
            _tableLayoutPanelOptionsCommon.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _tableLayoutPanelOptionsCommon.ColumnCount = 2;
            _tableLayoutPanelOptionsCommon.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _tableLayoutPanelOptionsCommon.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsCommon.Controls.Add(_labelMandatoryClient, 0, 0);
            _tableLayoutPanelOptionsCommon.Controls.Add(_comboBoxMandatoryClient, 1, 0);
            _tableLayoutPanelOptionsCommon.Location = new Point(0, 0);
            _tableLayoutPanelOptionsCommon.Name = "_tableLayoutPanelOptionsCommon";
            _tableLayoutPanelOptionsCommon.RowCount = 1;
            _tableLayoutPanelOptionsCommon.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsCommon.Size = new Size(865, 24);
            _tableLayoutPanelOptionsCommon.TabIndex = 0;
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.Dock = DockStyle.Fill;
            _labelMandatoryClient.Location = new Point(0, 0);
            _labelMandatoryClient.Margin = new Padding(0, 0, 0, 4);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new Size(100, 20);
            _labelMandatoryClient.TabIndex = 0;
            _labelMandatoryClient.Text = "Mandant:";
            _labelMandatoryClient.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            _comboBoxMandatoryClient.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _comboBoxMandatoryClient.Location = new Point(100, 0);
            _comboBoxMandatoryClient.Margin = new Padding(0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.Padding = new Padding(0, 0, 2, 0);
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new Size(765, 24);
            _comboBoxMandatoryClient.TabIndex = 1;
            // 
            // _panelImportOptionsBookStack
            // 
            _panelImportOptionsBookStack.Controls.Add(_tableLayoutPanelOptionsBookStack);
            _panelImportOptionsBookStack.Dock = DockStyle.Fill;
            _panelImportOptionsBookStack.Location = new Point(8, 21);
            _panelImportOptionsBookStack.Name = "_panelImportOptionsBookStack";
            _panelImportOptionsBookStack.Size = new Size(868, 376);
            _panelImportOptionsBookStack.TabIndex = 5;
            // 
            // _tableLayoutPanelOptionsBookStack
            // 
            _tableLayoutPanelOptionsBookStack.ColumnCount = 2;
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _tableLayoutPanelOptionsBookStack.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxCreateMissingBranchRulesForKost2, 1, 10);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelCreateMissingBranchRulesForKost2, 0, 10);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxCreateMissingBranchRulesForKost1, 1, 9);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelCreateMissingBranchRulesForKost1, 0, 9);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelConsolidate, 0, 8);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxCreateMissingPersonalAccounts, 1, 13);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelCreateMissingPesonalAccounts, 0, 13);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxReplaceAccountingKey40_80, 1, 12);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelReplaceAccountingKey40_80, 0, 12);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxCreateMissingSplitRules, 1, 11);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelEnforceSplitAccounts, 0, 11);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxDefaultCostObject, 1, 7);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelDefaultCostObject, 0, 7);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxProcessCostObject, 1, 6);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelProcessCostObject, 0, 6);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelDefaultCostCenter, 0, 5);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelKost1, 0, 4);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxDocumentType, 1, 2);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelDocumentNumbrType, 0, 2);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelAccountingDate, 0, 3);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxAssessment, 1, 1);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_labelAssessment, 0, 1);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_controlDatePickerAccountingDate, 1, 3);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_checkBoxProcessCostCenter, 1, 4);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxDefaultCostCenter, 1, 5);
            _tableLayoutPanelOptionsBookStack.Controls.Add(_comboBoxConsolidation, 1, 8);
            _tableLayoutPanelOptionsBookStack.Dock = DockStyle.Fill;
            _tableLayoutPanelOptionsBookStack.Location = new Point(0, 0);
            _tableLayoutPanelOptionsBookStack.Name = "_tableLayoutPanelOptionsBookStack";
            _tableLayoutPanelOptionsBookStack.RowCount = 15;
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
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelOptionsBookStack.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelOptionsBookStack.Size = new Size(868, 376);
            _tableLayoutPanelOptionsBookStack.TabIndex = 3;
            // 
            // _checkBoxCreateMissingBranchRulesForKost2
            // 
            _checkBoxCreateMissingBranchRulesForKost2.AutoSize = true;
            _checkBoxCreateMissingBranchRulesForKost2.Dock = DockStyle.Left;
            _checkBoxCreateMissingBranchRulesForKost2.Location = new Point(100, 240);
            _checkBoxCreateMissingBranchRulesForKost2.Margin = new Padding(0);
            _checkBoxCreateMissingBranchRulesForKost2.Name = "_checkBoxCreateMissingBranchRulesForKost2";
            _checkBoxCreateMissingBranchRulesForKost2.Padding = new Padding(0, 1, 0, 0);
            _checkBoxCreateMissingBranchRulesForKost2.Size = new Size(549, 24);
            _checkBoxCreateMissingBranchRulesForKost2.TabIndex = 31;
            _checkBoxCreateMissingBranchRulesForKost2.Text = "Fehlende Buchungsregeln für Kombinationsbuchungen zum Sachkonto, die sich aus Kost 2  ergeben, anlegen.";
            _checkBoxCreateMissingBranchRulesForKost2.UseVisualStyleBackColor = true;
            // 
            // _labelCreateMissingBranchRulesForKost2
            // 
            _labelCreateMissingBranchRulesForKost2.Dock = DockStyle.Fill;
            _labelCreateMissingBranchRulesForKost2.Location = new Point(0, 240);
            _labelCreateMissingBranchRulesForKost2.Margin = new Padding(0, 0, 0, 4);
            _labelCreateMissingBranchRulesForKost2.Name = "_labelCreateMissingBranchRulesForKost2";
            _labelCreateMissingBranchRulesForKost2.Size = new Size(100, 20);
            _labelCreateMissingBranchRulesForKost2.TabIndex = 30;
            _labelCreateMissingBranchRulesForKost2.Text = "Information Kost 2:";
            _labelCreateMissingBranchRulesForKost2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _checkBoxCreateMissingBranchRulesForKost1
            // 
            _checkBoxCreateMissingBranchRulesForKost1.AutoSize = true;
            _checkBoxCreateMissingBranchRulesForKost1.Dock = DockStyle.Left;
            _checkBoxCreateMissingBranchRulesForKost1.Location = new Point(100, 216);
            _checkBoxCreateMissingBranchRulesForKost1.Margin = new Padding(0);
            _checkBoxCreateMissingBranchRulesForKost1.Name = "_checkBoxCreateMissingBranchRulesForKost1";
            _checkBoxCreateMissingBranchRulesForKost1.Padding = new Padding(0, 1, 0, 0);
            _checkBoxCreateMissingBranchRulesForKost1.Size = new Size(549, 24);
            _checkBoxCreateMissingBranchRulesForKost1.TabIndex = 29;
            _checkBoxCreateMissingBranchRulesForKost1.Text = "Fehlende Buchungsregeln für Kombinationsbuchungen zum Sachkonto, die sich aus Kost 1  ergeben, anlegen.";
            _checkBoxCreateMissingBranchRulesForKost1.UseVisualStyleBackColor = true;
            // 
            // _labelCreateMissingBranchRulesForKost1
            // 
            _labelCreateMissingBranchRulesForKost1.Dock = DockStyle.Fill;
            _labelCreateMissingBranchRulesForKost1.Location = new Point(0, 216);
            _labelCreateMissingBranchRulesForKost1.Margin = new Padding(0, 0, 0, 4);
            _labelCreateMissingBranchRulesForKost1.Name = "_labelCreateMissingBranchRulesForKost1";
            _labelCreateMissingBranchRulesForKost1.Size = new Size(100, 20);
            _labelCreateMissingBranchRulesForKost1.TabIndex = 28;
            _labelCreateMissingBranchRulesForKost1.Text = "Information Kost 1:";
            _labelCreateMissingBranchRulesForKost1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelConsolidate
            // 
            _labelConsolidate.Dock = DockStyle.Fill;
            _labelConsolidate.Location = new Point(0, 192);
            _labelConsolidate.Margin = new Padding(0, 0, 0, 4);
            _labelConsolidate.Name = "_labelConsolidate";
            _labelConsolidate.Size = new Size(100, 20);
            _labelConsolidate.TabIndex = 20;
            _labelConsolidate.Text = "Zusammenfassung:";
            _labelConsolidate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _checkBoxCreateMissingPersonalAccounts
            // 
            _checkBoxCreateMissingPersonalAccounts.AutoSize = true;
            _checkBoxCreateMissingPersonalAccounts.Dock = DockStyle.Left;
            _checkBoxCreateMissingPersonalAccounts.Location = new Point(100, 312);
            _checkBoxCreateMissingPersonalAccounts.Margin = new Padding(0);
            _checkBoxCreateMissingPersonalAccounts.Name = "_checkBoxCreateMissingPersonalAccounts";
            _checkBoxCreateMissingPersonalAccounts.Padding = new Padding(0, 1, 0, 0);
            _checkBoxCreateMissingPersonalAccounts.Size = new Size(195, 24);
            _checkBoxCreateMissingPersonalAccounts.TabIndex = 27;
            _checkBoxCreateMissingPersonalAccounts.Text = "Fehlende Personenkonten anlegen.";
            _checkBoxCreateMissingPersonalAccounts.UseVisualStyleBackColor = true;
            // 
            // _labelCreateMissingPesonalAccounts
            // 
            _labelCreateMissingPesonalAccounts.Dock = DockStyle.Fill;
            _labelCreateMissingPesonalAccounts.Location = new Point(0, 312);
            _labelCreateMissingPesonalAccounts.Margin = new Padding(0, 0, 0, 4);
            _labelCreateMissingPesonalAccounts.Name = "_labelCreateMissingPesonalAccounts";
            _labelCreateMissingPesonalAccounts.Size = new Size(100, 20);
            _labelCreateMissingPesonalAccounts.TabIndex = 26;
            _labelCreateMissingPesonalAccounts.Text = "Personenkonten:";
            _labelCreateMissingPesonalAccounts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _checkBoxReplaceAccountingKey40_80
            // 
            _checkBoxReplaceAccountingKey40_80.AutoSize = true;
            _checkBoxReplaceAccountingKey40_80.Dock = DockStyle.Left;
            _checkBoxReplaceAccountingKey40_80.Location = new Point(100, 288);
            _checkBoxReplaceAccountingKey40_80.Margin = new Padding(0);
            _checkBoxReplaceAccountingKey40_80.Name = "_checkBoxReplaceAccountingKey40_80";
            _checkBoxReplaceAccountingKey40_80.Padding = new Padding(0, 1, 0, 0);
            _checkBoxReplaceAccountingKey40_80.Size = new Size(306, 24);
            _checkBoxReplaceAccountingKey40_80.TabIndex = 25;
            _checkBoxReplaceAccountingKey40_80.Text = "40 und 80  (Abschaltung Datev-Automatikkonten) ersetzen.";
            _checkBoxReplaceAccountingKey40_80.UseVisualStyleBackColor = true;
            // 
            // _labelReplaceAccountingKey40_80
            // 
            _labelReplaceAccountingKey40_80.Dock = DockStyle.Fill;
            _labelReplaceAccountingKey40_80.Location = new Point(0, 288);
            _labelReplaceAccountingKey40_80.Margin = new Padding(0);
            _labelReplaceAccountingKey40_80.Name = "_labelReplaceAccountingKey40_80";
            _labelReplaceAccountingKey40_80.Size = new Size(100, 24);
            _labelReplaceAccountingKey40_80.TabIndex = 24;
            _labelReplaceAccountingKey40_80.Text = "Buchungsschlüssel";
            _labelReplaceAccountingKey40_80.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _checkBoxCreateMissingSplitRules
            // 
            _checkBoxCreateMissingSplitRules.AutoSize = true;
            _checkBoxCreateMissingSplitRules.Dock = DockStyle.Left;
            _checkBoxCreateMissingSplitRules.Enabled = false;
            _checkBoxCreateMissingSplitRules.Location = new Point(100, 264);
            _checkBoxCreateMissingSplitRules.Margin = new Padding(0);
            _checkBoxCreateMissingSplitRules.Name = "_checkBoxCreateMissingSplitRules";
            _checkBoxCreateMissingSplitRules.Padding = new Padding(0, 1, 0, 0);
            _checkBoxCreateMissingSplitRules.Size = new Size(302, 24);
            _checkBoxCreateMissingSplitRules.TabIndex = 23;
            _checkBoxCreateMissingSplitRules.Text = "Fehlende Buchungsregeln anlegen (Prozentsatzkonto 0%).";
            _checkBoxCreateMissingSplitRules.UseVisualStyleBackColor = true;
            // 
            // _labelEnforceSplitAccounts
            // 
            _labelEnforceSplitAccounts.Dock = DockStyle.Fill;
            _labelEnforceSplitAccounts.Location = new Point(0, 264);
            _labelEnforceSplitAccounts.Margin = new Padding(0, 0, 0, 4);
            _labelEnforceSplitAccounts.Name = "_labelEnforceSplitAccounts";
            _labelEnforceSplitAccounts.Size = new Size(100, 20);
            _labelEnforceSplitAccounts.TabIndex = 22;
            _labelEnforceSplitAccounts.Text = "Prozentsatzkonten:";
            _labelEnforceSplitAccounts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDefaultCostObject
            // 
            _comboBoxDefaultCostObject.Captions = new string[] { "Nummer", "Name" };
            _comboBoxDefaultCostObject.Dock = DockStyle.Left;
            _comboBoxDefaultCostObject.DropDownWidth = 710;
            _comboBoxDefaultCostObject.Location = new Point(100, 168);
            _comboBoxDefaultCostObject.Margin = new Padding(0);
            _comboBoxDefaultCostObject.Name = "_comboBoxDefaultCostObject";
            _comboBoxDefaultCostObject.SelectedIndex = -1;
            _comboBoxDefaultCostObject.Size = new Size(96, 24);
            _comboBoxDefaultCostObject.TabIndex = 19;
            // 
            // _labelDefaultCostObject
            // 
            _labelDefaultCostObject.Dock = DockStyle.Fill;
            _labelDefaultCostObject.Location = new Point(0, 168);
            _labelDefaultCostObject.Margin = new Padding(0, 0, 0, 4);
            _labelDefaultCostObject.Name = "_labelDefaultCostObject";
            _labelDefaultCostObject.Size = new Size(100, 20);
            _labelDefaultCostObject.TabIndex = 18;
            _labelDefaultCostObject.Text = "Kost 2 Vorgabe:";
            _labelDefaultCostObject.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _checkBoxProcessCostObject
            // 
            _checkBoxProcessCostObject.AutoSize = true;
            _checkBoxProcessCostObject.Checked = true;
            _checkBoxProcessCostObject.CheckState = CheckState.Checked;
            _checkBoxProcessCostObject.Dock = DockStyle.Left;
            _checkBoxProcessCostObject.Location = new Point(100, 144);
            _checkBoxProcessCostObject.Margin = new Padding(0);
            _checkBoxProcessCostObject.Name = "_checkBoxProcessCostObject";
            _checkBoxProcessCostObject.Size = new Size(15, 24);
            _checkBoxProcessCostObject.TabIndex = 17;
            _checkBoxProcessCostObject.UseVisualStyleBackColor = true;
            // 
            // _labelProcessCostObject
            // 
            _labelProcessCostObject.Dock = DockStyle.Fill;
            _labelProcessCostObject.Location = new Point(0, 144);
            _labelProcessCostObject.Margin = new Padding(0, 0, 0, 4);
            _labelProcessCostObject.Name = "_labelProcessCostObject";
            _labelProcessCostObject.Size = new Size(100, 20);
            _labelProcessCostObject.TabIndex = 16;
            _labelProcessCostObject.Text = "Kost 2 verarbeiten:";
            _labelProcessCostObject.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelDefaultCostCenter
            // 
            _labelDefaultCostCenter.Dock = DockStyle.Fill;
            _labelDefaultCostCenter.Location = new Point(0, 120);
            _labelDefaultCostCenter.Margin = new Padding(0, 0, 0, 4);
            _labelDefaultCostCenter.Name = "_labelDefaultCostCenter";
            _labelDefaultCostCenter.Size = new Size(100, 20);
            _labelDefaultCostCenter.TabIndex = 14;
            _labelDefaultCostCenter.Text = "Kost 1 Vorgabe:";
            _labelDefaultCostCenter.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelKost1
            // 
            _labelKost1.Dock = DockStyle.Fill;
            _labelKost1.Location = new Point(0, 96);
            _labelKost1.Margin = new Padding(0, 0, 0, 4);
            _labelKost1.Name = "_labelKost1";
            _labelKost1.Size = new Size(100, 20);
            _labelKost1.TabIndex = 12;
            _labelKost1.Text = "Kost 1 verarbeiten:";
            _labelKost1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDocumentType
            // 
            _comboBoxDocumentType.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _comboBoxDocumentType.Location = new Point(100, 48);
            _comboBoxDocumentType.Margin = new Padding(0);
            _comboBoxDocumentType.MinDropDownWidth = 200;
            _comboBoxDocumentType.Name = "_comboBoxDocumentType";
            _comboBoxDocumentType.Padding = new Padding(0, 0, 4, 0);
            _comboBoxDocumentType.SelectedIndex = -1;
            _comboBoxDocumentType.Size = new Size(768, 24);
            _comboBoxDocumentType.TabIndex = 11;
            // 
            // _labelDocumentNumbrType
            // 
            _labelDocumentNumbrType.Dock = DockStyle.Fill;
            _labelDocumentNumbrType.Location = new Point(0, 48);
            _labelDocumentNumbrType.Margin = new Padding(0, 0, 0, 4);
            _labelDocumentNumbrType.Name = "_labelDocumentNumbrType";
            _labelDocumentNumbrType.Size = new Size(100, 20);
            _labelDocumentNumbrType.TabIndex = 10;
            _labelDocumentNumbrType.Text = "Belegart:";
            _labelDocumentNumbrType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelAccountingDate
            // 
            _labelAccountingDate.Dock = DockStyle.Fill;
            _labelAccountingDate.Location = new Point(0, 72);
            _labelAccountingDate.Margin = new Padding(0, 0, 0, 4);
            _labelAccountingDate.Name = "_labelAccountingDate";
            _labelAccountingDate.Size = new Size(100, 20);
            _labelAccountingDate.TabIndex = 8;
            _labelAccountingDate.Text = "Buchungsdatum:";
            _labelAccountingDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAssessment
            // 
            _comboBoxAssessment.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _comboBoxAssessment.Location = new Point(100, 24);
            _comboBoxAssessment.Margin = new Padding(0);
            _comboBoxAssessment.MinDropDownWidth = 200;
            _comboBoxAssessment.Name = "_comboBoxAssessment";
            _comboBoxAssessment.Padding = new Padding(0, 0, 4, 0);
            _comboBoxAssessment.SelectedIndex = -1;
            _comboBoxAssessment.Size = new Size(768, 24);
            _comboBoxAssessment.TabIndex = 7;
            // 
            // _labelAssessment
            // 
            _labelAssessment.Dock = DockStyle.Fill;
            _labelAssessment.Location = new Point(0, 24);
            _labelAssessment.Margin = new Padding(0, 0, 0, 4);
            _labelAssessment.Name = "_labelAssessment";
            _labelAssessment.Size = new Size(100, 20);
            _labelAssessment.TabIndex = 6;
            _labelAssessment.Text = "Bewertungsschema";
            _labelAssessment.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlDatePickerAccountingDate
            // 
            _controlDatePickerAccountingDate.Dock = DockStyle.Left;
            _controlDatePickerAccountingDate.Location = new Point(100, 73);
            _controlDatePickerAccountingDate.Margin = new Padding(0, 1, 0, 0);
            _controlDatePickerAccountingDate.Name = "_controlDatePickerAccountingDate";
            _controlDatePickerAccountingDate.Size = new Size(96, 23);
            _controlDatePickerAccountingDate.TabIndex = 9;
            _controlDatePickerAccountingDate.TextNotAssigned = "-- optional --";
            // 
            // _checkBoxProcessCostCenter
            // 
            _checkBoxProcessCostCenter.AutoSize = true;
            _checkBoxProcessCostCenter.Checked = true;
            _checkBoxProcessCostCenter.CheckState = CheckState.Checked;
            _checkBoxProcessCostCenter.Dock = DockStyle.Left;
            _checkBoxProcessCostCenter.Location = new Point(100, 96);
            _checkBoxProcessCostCenter.Margin = new Padding(0);
            _checkBoxProcessCostCenter.Name = "_checkBoxProcessCostCenter";
            _checkBoxProcessCostCenter.Size = new Size(15, 24);
            _checkBoxProcessCostCenter.TabIndex = 13;
            _checkBoxProcessCostCenter.UseVisualStyleBackColor = true;
            // 
            // _comboBoxDefaultCostCenter
            // 
            _comboBoxDefaultCostCenter.Captions = new string[] { "Nummer", "Name" };
            _comboBoxDefaultCostCenter.Dock = DockStyle.Left;
            _comboBoxDefaultCostCenter.DropDownWidth = 710;
            _comboBoxDefaultCostCenter.Location = new Point(100, 120);
            _comboBoxDefaultCostCenter.Margin = new Padding(0);
            _comboBoxDefaultCostCenter.Name = "_comboBoxDefaultCostCenter";
            _comboBoxDefaultCostCenter.SelectedIndex = -1;
            _comboBoxDefaultCostCenter.Size = new Size(96, 24);
            _comboBoxDefaultCostCenter.TabIndex = 15;
            // 
            // _comboBoxConsolidation
            // 
            _comboBoxConsolidation.Alignments = new AlignHorzEnum[] {
        AlignHorzEnum.Left,
        AlignHorzEnum.Left};
            _comboBoxConsolidation.Captions = new string[] { "Festlegung", "Beschreibung" };
            _comboBoxConsolidation.ColumnCount = 2;
            _comboBoxConsolidation.DisplayLimit = 0;
            _comboBoxConsolidation.Dock = DockStyle.Fill;
            _comboBoxConsolidation.Location = new Point(100, 192);
            _comboBoxConsolidation.Margin = new Padding(0);
            _comboBoxConsolidation.Name = "_comboBoxConsolidation";
            _comboBoxConsolidation.Padding = new Padding(0, 0, 4, 0);
            _comboBoxConsolidation.SelectedIndex = -1;
            _comboBoxConsolidation.Size = new Size(768, 24);
            _comboBoxConsolidation.TabIndex = 21;
            _comboBoxConsolidation.Widths = new int[] {
        100,
        100};
            // 
            // _controlDatevFormat
            // 
            _controlDatevFormat.ContextMain = null;
            _controlDatevFormat.DefaultContextMenuStrip = null;
            _controlDatevFormat.Dock = DockStyle.Top;
            _controlDatevFormat.Location = new Point(8, 8);
            _controlDatevFormat.Margin = new Padding(0);
            _controlDatevFormat.Name = "_controlDatevFormat";
            _controlDatevFormat.Padding = new Padding(10, 4, 8, 4);
            _controlDatevFormat.Selected = null;
            _controlDatevFormat.Size = new Size(884, 34);
            _controlDatevFormat.TabIndex = 2;
            _controlDatevFormat.TextLabelFormat = "Importformat";
            // 
            // ControlDatevImport
            // 
            AllowMultiSelect = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ControlDatevImport";
            this.Ready = true;
            this.Size = new Size(900, 560);
            _groupBoxSettings.ResumeLayout(false);
            _panelSettings.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _panelImportOptionsPersonalAccounts.ResumeLayout(false);
            _tableLayoutPanelOptionsPersonalAccounts.ResumeLayout(false);
            _panelImportOptionsImpersonalAccounts.ResumeLayout(false);
            _tableLayoutPanelOptionsImpersonalAccounts.ResumeLayout(false);
            _panelImportOptionsCommon.ResumeLayout(false);
            _tableLayoutPanelOptionsCommon.ResumeLayout(false);
            _panelImportOptionsBookStack.ResumeLayout(false);
            _tableLayoutPanelOptionsBookStack.ResumeLayout(false);
            _tableLayoutPanelOptionsBookStack.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
