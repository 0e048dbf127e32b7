/*
 * Provides a composite selection panel that gathers an assessment, a navigator for mandatory
 * client, account degree, account type and account, a document type, an accounting unit, a
 * creating user and a transaction-data basis into one table layout. Most public properties pass
 * straight through to the child control that holds the value. Each child change event is routed
 * through a private On* method, which raises this control's matching event, then a property
 * notification, then the general change notification. Showing or hiding a row, or a height change
 * reported by the navigator, recalculates PreferredHeight and raises PreferredHeightChanged.
 * ToStringSelection turns the current choices into one summary line and shortens it to a maximum
 * length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Derives from ControlStandard, whose OnPropertyChanged and OnChanged are called by every
    /// selection change handler below.
    /// </summary>
    public class ControlAccountingCircleSelector : ControlStandard
    {
        private IContainer components;
        private ControlTransactionDataEnum _controlTransactionDataEnum;
        private Label _labelTransactionData;
        private Label _labelAccountingUnit;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountingUnit;
        private ControlNavigator _controlNavigator;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxUser;
        private Label _labelUser;
        private TableLayoutPanel _tableLayoutPanel;
        private ControlAssessmentSelector _controlAssessmentSelector;
        private Label _labelDocumentType;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        /// <summary>
        /// Backing field for OnlyOpenItems; the navigator only receives the matching account type
        /// predicate when the setter runs.
        /// </summary>
        private bool _onlyOpenItems;
        /// <summary>
        /// InitializeComponent must run before the subscriptions, because the child control fields
        /// are null until it has created them.
        /// </summary>
        public ControlAccountingCircleSelector()
        {
            InitializeComponent();
            _controlAssessmentSelector.Changed += ControlAssessmentSelector_Changed;
            _controlNavigator.AccountChanged += ControlNavigator_AccountChanged;
            _controlNavigator.AccountDegreeChanged += ControlNavigator_AccountDegreeChanged;
            _controlNavigator.AccountTypeChanged += ControlNavigator_AccountTypeChanged;
            _controlNavigator.MandatoryClientChanged += ControlNavigator_MandatoryClientChanged;
            // A height change inside the navigator has to resize its table row, which is handled
            // by ControlNavigator_PreferredHeightChanged.
            _controlNavigator.PreferredHeightChanged += ControlNavigator_PreferredHeightChanged;
            _comboBoxDocumentType.SelectedChanged += ComboBoxDocumentType_SelectedChanged;
            _comboBoxAccountingUnit.SelectedChanged += ComboBoxAccountingUnit_SelectedChanged;
            _comboBoxUser.SelectedChanged += ComboBoxUser_SelectedChanged;
            _controlTransactionDataEnum.Changed += ControlTransactionDataEnum_Changed;
        }
        public event EventHandler AccountChanged;
        public event EventHandler AccountDegreeChanged;
        public event EventHandler AccountingUnitChanged;
        public event EventHandler AccountTypeChanged;
        public event EventHandler AssessmentChanged;
        public event EventHandler DocumentTypeChanged;
        public event EventHandler MandatoryClientChanged;
        /// <summary>
        /// Raised only from RecalculatePreferredHeight, and only when the computed height really
        /// differs from the stored one.
        /// </summary>
        [Category("Layout")]
        public event EventHandler PreferredHeightChanged;
        public event EventHandler TransactionDataChanged;
        public event EventHandler UserCreationChanged;
        public IAccount Account
        {
            get => _controlNavigator.Account;
            set => _controlNavigator.Account = value;
        }
        public AccountDegree AccountDegree
        {
            get => _controlNavigator.AccountDegree;
            set => _controlNavigator.AccountDegree = value;
        }
        public IAccountingUnit AccountingUnit
        {
            // A direct cast: a null selection gives null, but a selected object of another type
            // throws InvalidCastException, unlike DocumentType, which uses "as".
            get => (IAccountingUnit)_comboBoxAccountingUnit.Selected;
            set => _comboBoxAccountingUnit.Selected = value;
        }
        public IAccountType AccountType
        {
            get => _controlNavigator.AccountType;
            set => _controlNavigator.AccountType = value;
        }
        public bool AllDynamicTransactionDataSelected => _controlTransactionDataEnum.AllDataSourcesSelected;
        [Category("Appearance")]
        [Description("Legt fest, ob Einstellungen zur Auswertung des Bewertungsschemas verfügbar sind.")]
        [DefaultValue(false)]
        public bool AllowAssessmentRange
        {
            get => _controlAssessmentSelector.AllowAssessmentRange;
            set => _controlAssessmentSelector.AllowAssessmentRange = value;
        }
        /// <summary>
        /// Both this and AnyAssessment query the assessment selector again on every read; nothing
        /// is cached here.
        /// </summary>
        public bool AreMultipleAssessments => GetAssessments().AreMultiple();
        public bool AnyAssessment => GetAssessments().Any();
        public Assessment Assessment
        {
            get => _controlAssessmentSelector.Selected;
            set => _controlAssessmentSelector.Selected = value;
        }
        public AssessmentRange AssessmentRange => _controlAssessmentSelector.SelectedRange;
        public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip => _controlTransactionDataEnum.DataSourcesToSkip;
        public IDocumentType DocumentType
        {
            get => _comboBoxDocumentType.Selected as IDocumentType;
            set => _comboBoxDocumentType.Selected = value;
        }
        public IMandatoryClient MandatoryClient
        {
            get => _controlNavigator.MandatoryClient;
            set => _controlNavigator.MandatoryClient = value;
        }
        [DefaultValue(false)]
        public bool OnlyOpenItems
        {
            get => _onlyOpenItems;
            set
            {
                _onlyOpenItems = value;
                // When true, the navigator offers only account types that are IMainAccountType
                // with OpenItem set; false removes the filter by passing null.
                if(value) { _controlNavigator.PredicateAccountType = t => t is IMainAccountType a && a.OpenItem; }
                else { _controlNavigator.PredicateAccountType = null; }
            }
        }
        /// <summary>
        /// Only written by RecalculatePreferredHeight, so outside code observes changes through
        /// PreferredHeightChanged.
        /// </summary>
        [Category("Layout")]
        public int PreferredHeight { get; private set; }
        [DefaultValue(true)]
        public bool ShowAccount
        {
            get => _controlNavigator.ShowAccount;
            set => _controlNavigator.ShowAccount = value;
        }
        [DefaultValue(true)]
        public bool ShowAccountDegree
        {
            get => _controlNavigator.ShowAccountDegree;
            set => _controlNavigator.ShowAccountDegree = value;
        }
        [DefaultValue(true)]
        public bool ShowAccountDegreeDouble
        {
            get => _controlNavigator.ShowAccountDegree3;
            set => _controlNavigator.ShowAccountDegree3 = value;
        }
        [DefaultValue(true)]
        public bool ShowAccountDegreeInternal
        {
            get => _controlNavigator.ShowAccountDegree4;
            set => _controlNavigator.ShowAccountDegree4 = value;
        }
        [DefaultValue(true)]
        public bool ShowAccountDegreeOpenItem
        {
            get => _controlNavigator.ShowAccountDegree5;
            set => _controlNavigator.ShowAccountDegree5 = value;
        }
        [DefaultValue(true)]
        public bool ShowAccountingUnit
        {
            get => _comboBoxAccountingUnit.Visible;
            set
            {
                // Shows or hides the table row of the combo box, with 24 matching the absolute row
                // height set in InitializeComponent. The panel height changes with it, so the
                // preferred height is recomputed right away.
                _tableLayoutPanel.SetRowVisible(_comboBoxAccountingUnit, value, 24);
                RecalculatePreferredHeight();
            }
        }
        [DefaultValue(true)]
        public bool ShowAccountType
        {
            get => _controlNavigator.ShowAccountType;
            set => _controlNavigator.ShowAccountType = value;
        }
        [DefaultValue(true)]
        public bool ShowAssessment
        {
            get => _controlAssessmentSelector.Visible;
            set
            {
                // Same pattern as ShowAccountingUnit, applied to the assessment row.
                _tableLayoutPanel.SetRowVisible(_controlAssessmentSelector, value, 24);
                RecalculatePreferredHeight();
            }
        }
        [DefaultValue(true)]
        public bool ShowDocumentType
        {
            get => _comboBoxDocumentType.Visible;
            set
            {
                _tableLayoutPanel.SetRowVisible(_comboBoxDocumentType, value, 24);
                RecalculatePreferredHeight();
            }
        }
        [DefaultValue(true)]
        public bool ShowMandatoryClient
        {
            get => _controlNavigator.ShowMandatoryClient;
            set => _controlNavigator.ShowMandatoryClient = value;
        }
        [DefaultValue(true)]
        public bool ShowTransactionDataEnum
        {
            get => _controlTransactionDataEnum.Visible;
            set
            {
                _tableLayoutPanel.SetRowVisible(_controlTransactionDataEnum, value, 24);
                RecalculatePreferredHeight();
            }
        }
        [DefaultValue(true)]
        public bool ShowUser
        {
            get => _comboBoxUser.Visible;
            set
            {
                _tableLayoutPanel.SetRowVisible(_comboBoxUser, value, 24);
                RecalculatePreferredHeight();
            }
        }
        /// <summary>
        /// The designer default is RealData; the value itself lives in the transaction-data
        /// control.
        /// </summary>
        [DefaultValue(TransactionDataEnum.RealData)]
        public TransactionDataEnum TransactionData
        {
            get => _controlTransactionDataEnum.Selected;
            set => _controlTransactionDataEnum.Selected = value;
        }
        public User UserCreation
        {
            get => (User)_comboBoxUser.Selected;
            set => _comboBoxUser.Selected = value;
        }
        public void Add(IMandatoryClient mandatoryClient) => _controlNavigator.Add(mandatoryClient);
        public void AddRange(IEnumerable<IDocumentType> documentTypes) => _comboBoxDocumentType.Add(documentTypes);
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients) => _controlNavigator.Add(mandatoryClients);
        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits) => _comboBoxAccountingUnit.Add(accountingUnits);
        /// <summary>
        /// The enumerable is materialized with ToArray before it is handed over, so a lazy query is
        /// evaluated exactly once here.
        /// </summary>
        public void AddRange(IEnumerable<Assessment> assessments) => _controlAssessmentSelector.Add(assessments.ToArray());
        public void AddRange(IEnumerable<TransactionDataSourceInformation> transactionDataSources) => _controlTransactionDataEnum.Add(transactionDataSources.ToArray());
        public void AddRange(IEnumerable<User> users) => _comboBoxUser.Add(users);
        /// <summary>
        /// Returns a new list filled from the combo box, so changes to that list do not affect the
        /// combo box.
        /// </summary>
        public IEnumerable<IAccountingUnit> GetAccountingUnits() => _comboBoxAccountingUnit.CopyValues(new List<IAccountingUnit>());
        public IEnumerable<Assessment> GetAssessments() => _controlAssessmentSelector.GetAssessments();
        public IEnumerable<IMandatoryClient> GetMandatoryClients() => _controlNavigator.GetMandatoryClients();
        public IEnumerable<User> GetUsers() => _comboBoxUser.CopyValues(new List<User>());
        /// <summary>
        /// Builds "selection pre transaction post" with single spaces between the parts. Null
        /// details become empty strings, so missing parts leave only extra spaces, which the final
        /// Trim removes at the ends. For example, with no selection, no details and transaction
        /// text T, the raw string is "  T " and the result is "T". The default limit is 300
        /// characters.
        /// </summary>
        public string ToStringSelection(string preDetails = null, string postDetails = null, int maxLength = 300)
        {
            preDetails ??= string.Empty;
            postDetails ??= string.Empty;
            var selection = ToStringSelectionTransactionDataExcluded() + " " + preDetails + " " + ToStringTransactionData() + " " + postDetails;
            // ToStringSelectionTrim calls back into this method with int.MaxValue, and no string
            // can exceed that length, so the recursion stops after one level.
            if(selection.Length > maxLength) { selection = ToStringSelectionTrim(maxLength, preDetails, postDetails); }
            return selection.Trim();
        }
        public string ToStringTransactionData() => TransactionData.ToDisplayName();
        private void ComboBoxAccountingUnit_SelectedChanged(object sender, EventArgs e) => OnAccountingUnitChanged();
        private void ComboBoxDocumentType_SelectedChanged(object sender, EventArgs e) => OnDocumentTypeChanged();
        private void ComboBoxUser_SelectedChanged(object sender, EventArgs e) => OnUserCreationChanged();
        private void ControlNavigator_AccountChanged(object sender, EventArgs e) => OnAccountChanged();
        private void ControlNavigator_AccountDegreeChanged(object sender, EventArgs e) => OnAccountDegreeChanged();
        private void ControlNavigator_AccountTypeChanged(object sender, EventArgs e) => OnAccountTypeChanged();
        private void ControlNavigator_MandatoryClientChanged(object sender, EventArgs e) => OnMandatoryClientChanged();
        /// <summary>
        /// The navigator sits in row 1 with an absolute height, initially 96. When it reports a
        /// different preferred height, that row is resized under suspended layout, the total height
        /// is recomputed, and layout is performed once on resume.
        /// </summary>
        private void ControlNavigator_PreferredHeightChanged(object sender, EventArgs e)
        {
            var row = _tableLayoutPanel.GetRow(_controlNavigator);
            var style = _tableLayoutPanel.RowStyles[row];
            // RowStyle.Height is a float, so it is truncated to int before being compared with the
            // navigator's integer height.
            var height = (int)style.Height;
            if(_controlNavigator.PreferredHeight != height)
            {
                SuspendLayout();
                style.Height = _controlNavigator.PreferredHeight;
                RecalculatePreferredHeight();
                ResumeLayout(true);
            }
        }
        private void ControlTransactionDataEnum_Changed(object sender, EventArgs e) => OnTransactionDataChanged();
        /// <summary>
        /// Adds only the accounting unit and assessment parts, and each of them returns empty text
        /// when its value is default or not worth showing. Both the normal and the shortened
        /// summary use it.
        /// </summary>
        private void AppendNotDefaultsToSelection(StringBuilder builder)
        {
            builder.Append(GetTextAccountingUnit());
            builder.Append(GetTextAssessment());
        }
        private void ControlAssessmentSelector_Changed(object sender, EventArgs e) => OnAssessmentChanged();
        private string GetTextAccountingUnit()
        {
            // A default accounting unit is left out of the summary, so only an explicit
            // non-default choice shows up as " - unit".
            if(AccountingUnit != null && !AccountingUnit.IsDefault) { return " - " + AccountingUnit; }
            else { return string.Empty; }
        }
        private string GetTextAssessment()
        {
            // The assessment only appears when more than one assessment exists. The range name is
            // added only when the selected range is not Complete.
            if(Assessment != null && AreMultipleAssessments)
            {
                if(_controlAssessmentSelector.SelectedRange == AssessmentRange.Complete) { return " - " + Assessment; }
                else { return " - " + Assessment + ", " + _controlAssessmentSelector.SelectedRange.ToDisplayName(); }
            }
            else { return string.Empty; }
        }
        /// <summary>
        /// Every On* method keeps the same order: the specific public event, then the property
        /// notification, then the general change notification.
        /// </summary>
        private void OnAccountChanged()
        {
            AccountChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(Account));
            OnChanged();
        }
        private void OnAccountDegreeChanged()
        {
            AccountDegreeChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(AccountDegree));
            OnChanged();
        }
        private void OnAccountingUnitChanged()
        {
            AccountingUnitChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(AccountingUnit));
            OnChanged();
        }
        private void OnAccountTypeChanged()
        {
            AccountTypeChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(AccountType));
            OnChanged();
        }
        private void OnAssessmentChanged()
        {
            AssessmentChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(Assessment));
            OnChanged();
        }
        private void OnDocumentTypeChanged()
        {
            DocumentTypeChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(DocumentType));
            OnChanged();
        }
        private void OnMandatoryClientChanged()
        {
            MandatoryClientChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(MandatoryClient));
            OnChanged();
        }
        /// <summary>
        /// Unlike the selection handlers, this one does not call OnChanged, because a height change
        /// is layout and not a change of selection.
        /// </summary>
        private void OnPreferredHeightChanged()
        {
            PreferredHeightChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(PreferredHeight));
        }
        private void OnTransactionDataChanged()
        {
            TransactionDataChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(TransactionData));
            OnChanged();
        }
        private void OnUserCreationChanged()
        {
            UserCreationChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(UserCreation));
            OnChanged();
        }
        /// <summary>
        /// GetPreferredHeight(false) is asked for the table's current height. The event fires only
        /// when the value differs, so repeated row toggles with no net effect stay silent.
        /// </summary>
        private void RecalculatePreferredHeight()
        {
            var preferredHeight = _tableLayoutPanel.GetPreferredHeight(false);
            if(PreferredHeight != preferredHeight)
            {
                PreferredHeight = preferredHeight;
                OnPreferredHeightChanged();
            }
        }
        private string ToStringAccountDegreeIncluded()
        {
            if(AccountDegree == AccountDegree.Undefined) { return string.Empty; }
            else { return MandatoryClient + " - " + AccountDegree.ToDisplayName(); }
        }
        private string ToStringAccountIncluded()
        {
            if(Account == null) { return string.Empty; }
            return Account.ToStringRpicLong();
        }
        private string ToStringAccountIncluded(int maxLength)
        {
            if(Account == null) { return string.Empty; }
            return Account.ToStringRpicLong(maxLength);
        }
        private string ToStringAccountTypeIncluded()
        {
            if(AccountType == null) { return string.Empty; }
            return MandatoryClient + " - " + AccountType;
        }
        /// <summary>
        /// Only the most specific navigator level is written, in the order account, then account
        /// type, then account degree, then mandatory client. The document type and the non-default
        /// parts follow it.
        /// </summary>
        private string ToStringSelectionTransactionDataExcluded()
        {
            var builder = new StringBuilder(100);
            if(Account != null) { builder.Append(ToStringAccountIncluded()); }
            else if(AccountType != null) { builder.Append(ToStringAccountTypeIncluded()); }
            else if(AccountDegree != AccountDegree.Undefined) { builder.Append(ToStringAccountDegreeIncluded()); }
            else if(MandatoryClient != null) { builder.Append(MandatoryClient); }
            if(DocumentType != null) { builder.Append(" " + "Belegart: " + DocumentType); }
            AppendNotDefaultsToSelection(builder);
            return builder.ToString();
        }
        /// <summary>
        /// Rebuilds the untrimmed text to measure it. When an account is selected, the account text
        /// is shortened first, and any remaining excess is then cut off by
        /// ToStringSelectionTrimFinally.
        /// </summary>
        private string ToStringSelectionTrim(int maxLength, string additionalBeforeTransactionData = null, string additionalAfterTransactionData = null)
        {
            var selection = ToStringSelection(additionalBeforeTransactionData, additionalAfterTransactionData, int.MaxValue);
            if(selection.Length > maxLength)
            {
                if(Account != null) { selection = ToStringSelectionTryTrimAccount(maxLength, additionalBeforeTransactionData, additionalAfterTransactionData); }
                return ToStringSelectionTrimFinally(selection, maxLength);
            }
            else { return selection; }
        }
        /// <summary>
        /// A hard cut at maxLength is the last resort. It can split a word or drop the trailing
        /// transaction text.
        /// </summary>
        private static string ToStringSelectionTrimFinally(string selection, int maxLength)
        {
            if(selection.Length > maxLength) { return selection.Substring(0, maxLength); }
            else { return selection; }
        }
        /// <summary>
        /// Shrinks only the account text so the whole line fits. With full length L = 350, account
        /// text R = 80, maxLength 300 and an account number of 10 characters, 350 - 80 + 10 + 3 =
        /// 283 &lt;= 300. The account therefore gets 300 - 350 + 80 - 3 = 27 characters followed by
        /// "...". Otherwise it gets maxLength - L + R characters and no ellipsis. The result is
        /// then built from the account text, the non-default parts, the details and the transaction
        /// text.
        /// </summary>
        private string ToStringSelectionTryTrimAccount(int maxLength, string additionalBeforeTransactionData = null, string additionalAfterTransactionData = null)
        {
            var length = ToStringSelection(additionalBeforeTransactionData, additionalAfterTransactionData, int.MaxValue).Length;
            var builder = new StringBuilder(maxLength);
            var rpicLongLength = Account.ToStringRpicLong().Length;
            if(length - rpicLongLength + Account.Number.Length + 3 <= maxLength)
            {
                builder.Append(ToStringAccountIncluded(maxLength - length + rpicLongLength - 3));
                builder.Append("...");
            }
            else { builder.Append(ToStringAccountIncluded(maxLength - length + rpicLongLength)); }
            AppendNotDefaultsToSelection(builder);
            builder.Append(" " + additionalBeforeTransactionData);
            builder.Append(" " + ToStringTransactionData());
            builder.Append(" " + additionalAfterTransactionData);
            return builder.ToString();
        }
        /// <summary>
        /// The components container is disposed only on an explicit Dispose; base.Dispose runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout with two columns: a fixed 108-pixel label column and a column that takes
        /// the rest. Row 0 holds the assessment selector and row 1 the navigator (96 pixels); both
        /// span the two columns. Rows 2 to 5 hold document type, accounting unit, user and
        /// transaction data at 24 pixels each, and row 6 takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _labelTransactionData = new Label();
            _labelAccountingUnit = new Label();
            _comboBoxAccountingUnit = new ComboBoxVisibleUniqueObjectExtended();
            _comboBoxUser = new ComboBoxVisibleUniqueObjectExtended();
            _labelUser = new Label();
            _tableLayoutPanel = new TableLayoutPanel();
            _comboBoxDocumentType = new ComboBoxVisibleUniqueObjectExtended();
            _labelDocumentType = new Label();
            _controlTransactionDataEnum = new ControlTransactionDataEnum();
            _controlNavigator = new ControlNavigator();
            _controlAssessmentSelector = new ControlAssessmentSelector();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _labelTransactionData
            // 
            _labelTransactionData.Dock = DockStyle.Fill;
            _labelTransactionData.Location = new Point(0, 192);
            _labelTransactionData.Margin = new Padding(0, 0, 0, 4);
            _labelTransactionData.Name = "_labelTransactionData";
            _labelTransactionData.Size = new Size(108, 20);
            _labelTransactionData.TabIndex = 8;
            _labelTransactionData.Text = "Grundlage:";
            _labelTransactionData.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelAccountingUnit
            // 
            _labelAccountingUnit.Dock = DockStyle.Fill;
            _labelAccountingUnit.Location = new Point(0, 144);
            _labelAccountingUnit.Margin = new Padding(0, 0, 0, 4);
            _labelAccountingUnit.Name = "_labelAccountingUnit";
            _labelAccountingUnit.Size = new Size(108, 20);
            _labelAccountingUnit.TabIndex = 4;
            _labelAccountingUnit.Text = "Buchungseinheit:";
            _labelAccountingUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAccountingUnit
            // 
            _comboBoxAccountingUnit.Dock = DockStyle.Fill;
            _comboBoxAccountingUnit.Location = new Point(108, 144);
            _comboBoxAccountingUnit.Margin = new Padding(0);
            _comboBoxAccountingUnit.MinDropDownWidth = 200;
            _comboBoxAccountingUnit.Name = "_comboBoxAccountingUnit";
            _comboBoxAccountingUnit.SelectedIndex = -1;
            _comboBoxAccountingUnit.Size = new Size(492, 24);
            _comboBoxAccountingUnit.TabIndex = 5;
            // 
            // _comboBoxUser
            // 
            _comboBoxUser.Dock = DockStyle.Fill;
            _comboBoxUser.Location = new Point(108, 168);
            _comboBoxUser.Margin = new Padding(0);
            _comboBoxUser.MinDropDownWidth = 200;
            _comboBoxUser.Name = "_comboBoxUser";
            _comboBoxUser.SelectedIndex = -1;
            _comboBoxUser.Size = new Size(492, 24);
            _comboBoxUser.TabIndex = 7;
            // 
            // _labelUser
            // 
            _labelUser.Dock = DockStyle.Fill;
            _labelUser.Location = new Point(0, 168);
            _labelUser.Margin = new Padding(0, 0, 0, 4);
            _labelUser.Name = "_labelUser";
            _labelUser.Size = new Size(108, 20);
            _labelUser.TabIndex = 6;
            _labelUser.Text = "Benutzer:";
            _labelUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 108F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_comboBoxDocumentType, 1, 2);
            _tableLayoutPanel.Controls.Add(_labelDocumentType, 0, 2);
            _tableLayoutPanel.Controls.Add(_comboBoxUser, 1, 4);
            _tableLayoutPanel.Controls.Add(_controlTransactionDataEnum, 1, 5);
            _tableLayoutPanel.Controls.Add(_labelAccountingUnit, 0, 3);
            _tableLayoutPanel.Controls.Add(_labelTransactionData, 0, 5);
            _tableLayoutPanel.Controls.Add(_controlNavigator, 0, 1);
            _tableLayoutPanel.Controls.Add(_comboBoxAccountingUnit, 1, 3);
            _tableLayoutPanel.Controls.Add(_labelUser, 0, 4);
            _tableLayoutPanel.Controls.Add(_controlAssessmentSelector, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 7;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 96F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(600, 250);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _comboBoxDocumentType
            // 
            _comboBoxDocumentType.Dock = DockStyle.Fill;
            _comboBoxDocumentType.Location = new Point(108, 120);
            _comboBoxDocumentType.Margin = new Padding(0);
            _comboBoxDocumentType.MinDropDownWidth = 200;
            _comboBoxDocumentType.Name = "_comboBoxDocumentType";
            _comboBoxDocumentType.SelectedIndex = -1;
            _comboBoxDocumentType.Size = new Size(492, 24);
            _comboBoxDocumentType.TabIndex = 3;
            // 
            // _labelDocumentType
            // 
            _labelDocumentType.Dock = DockStyle.Fill;
            _labelDocumentType.Location = new Point(0, 120);
            _labelDocumentType.Margin = new Padding(0, 0, 0, 4);
            _labelDocumentType.Name = "_labelDocumentType";
            _labelDocumentType.Size = new Size(108, 20);
            _labelDocumentType.TabIndex = 2;
            _labelDocumentType.Text = "Belegart:";
            _labelDocumentType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlTransactionDataEnum
            // 
            _controlTransactionDataEnum.AutoCreateMenuForContext = false;
            _controlTransactionDataEnum.ContextMain = null;
            _controlTransactionDataEnum.DefaultContextMenuStrip = null;
            _controlTransactionDataEnum.Dock = DockStyle.Fill;
            _controlTransactionDataEnum.LabelWidth = 108;
            _controlTransactionDataEnum.Location = new Point(108, 192);
            _controlTransactionDataEnum.Margin = new Padding(0);
            _controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            _controlTransactionDataEnum.Size = new Size(492, 24);
            _controlTransactionDataEnum.TabIndex = 9;
            // 
            // _controlNavigator
            // 
            _controlNavigator.AutoCreateMenuForContext = false;
            _tableLayoutPanel.SetColumnSpan(_controlNavigator, 2);
            _controlNavigator.ContextMain = null;
            _controlNavigator.DefaultContextMenuStrip = null;
            _controlNavigator.Dock = DockStyle.Top;
            _controlNavigator.LabelWidth = 108;
            _controlNavigator.Location = new Point(0, 24);
            _controlNavigator.Margin = new Padding(0);
            _controlNavigator.Name = "_controlNavigator";
            _controlNavigator.Size = new Size(600, 96);
            _controlNavigator.TabIndex = 1;
            _controlNavigator.TextLabelAccountType = "Kontenart:";
            // 
            // _controlAssessmentSelector
            // 
            _tableLayoutPanel.SetColumnSpan(_controlAssessmentSelector, 2);
            _controlAssessmentSelector.ContextMain = null;
            _controlAssessmentSelector.DefaultContextMenuStrip = null;
            _controlAssessmentSelector.Dock = DockStyle.Fill;
            _controlAssessmentSelector.LabelWidth = 108;
            _controlAssessmentSelector.Location = new Point(0, 0);
            _controlAssessmentSelector.Margin = new Padding(0);
            _controlAssessmentSelector.Name = "_controlAssessmentSelector";
            _controlAssessmentSelector.Selected = null;
            _controlAssessmentSelector.Size = new Size(600, 24);
            _controlAssessmentSelector.TabIndex = 0;
            // 
            // ControlAccountingCircleSelector
            // 
            AutoCreateMenuForContext = false;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            LabelWidth = 108;
            Name = "ControlAccountingCircleSelector";
            Size = new Size(600, 250);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
