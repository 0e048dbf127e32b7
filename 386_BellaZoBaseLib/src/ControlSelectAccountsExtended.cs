/*
 * Composite control for building a list of accounts. The navigator's mandatory client and account
 * degree decide which account types the combo box offers. Editing one type in the combo box
 * replaces that type's accounts in the list. Choosing an account in the list moves the navigator
 * and the combo box to that account's type. The control acts as the list's formatter. It raises
 * Changed only when the merged list differs from the baseline given to SetSelectedAccounts.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.Lib {
    public class ControlSelectAccountsExtended : ControlStandard, ICustomFormatter {

        IContainer components;
        TableLayoutPanel _tableLayoutPanel;
        ControlNavigator _controlNavigator;
        Label labelAccounts;
        ControlComboBoxAccountTypeAccounts _controlComboBoxAccountTypeAccounts;
        ControlListNumberNameDescriptionObject _controlList;
        /// <summary>
        /// Baseline from SetSelectedAccounts; each combo-box edit compares the merged list against
        /// it, in order.
        /// </summary>
        readonly List<IAccount> _selectedBeforeEdit = new List<IAccount>();

        public ControlSelectAccountsExtended() {
            InitializeComponent();
            _controlNavigator.MandatoryClientChanged += ControlNavigator_MandatoryClientChanged;
            _controlNavigator.AccountDegreeChanged += ControlNavigator_AccountDegreeChanged;
            _controlComboBoxAccountTypeAccounts.AccountTypeChanged += ControlComboBoxAccountTypeAccounts_AccountTypeChanged;
            _controlComboBoxAccountTypeAccounts.Changed += ControlComboBoxAccountTypeAccounts_Changed;
            _controlList.Changed += ControlList_Changed;
            _controlList.SetFormatter(this);
        }

        #region public properties

        [DefaultValue(AccountDegree.Undefined)]
        public AccountDegree AccountDegree {
            get {
                return _controlNavigator.AccountDegree;
            }
            set {
                _controlNavigator.AccountDegree = value;
            }
        }

        public IAccountType AccountType {
            get {
                return _controlNavigator.AccountType;
            }
            set {
                _controlNavigator.AccountType = value;
            }
        }

        public IMandatoryClient MandatoryClient {
            get {
                return _controlNavigator.MandatoryClient;
            }
            set {
                _controlNavigator.MandatoryClient = value;
            }
        }

        public bool VisibleAccountDegree {
            get {
                return _controlNavigator.ShowAccountDegree;
            }
            // Row 1 is the lower half of the navigator's two-row span, so hiding the degree
            // collapses it; 24 is the height used when it is shown.
            set {
                _controlNavigator.ShowAccountDegree = value;
                _tableLayoutPanel.SetRowVisible(1, value, 24);
            }
        }

        public bool VisibleMandatoryClient {
            get {
                return _controlNavigator.ShowMandatoryClient;
            }
            set {
                _controlNavigator.ShowMandatoryClient = value;
                _tableLayoutPanel.SetRowVisible(0, value, 24);
            }
        }


        #endregion public properties

        #region public methods

        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients) {
            _controlNavigator.Add(mandatoryClients);
        }

        public void Clear() {
            _controlNavigator.Clear();
            _controlList.Clear();
            _selectedBeforeEdit.Clear();
        }

        /// <summary>
        /// The list calls this for each account. The "number" format gives the complete number when
        /// the navigator holds several mandatory clients and the single-client form otherwise; any
        /// other format gives the name.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider) {
            IAccount account = (IAccount)arg;
            if(format == "number") {
                if(_controlNavigator.GetMandatoryClients().AreMultiple()) {
                    return account.ToStringRpicNumberComplete();
                }
                return account.ToStringRpicNumberSingleMandatoryClient();
            }
            return account.Name;
        }

        public IEnumerable<IAccount> GetAccounts() {
            return _controlList.GetValues().Cast<IAccount>();
        }

        public void SetLockedAccounts(IAccount[] accounts) {
            Condition.ArgumentIsNotNull(accounts, "accounts");
            Condition.ArgumentsAreNotNull(accounts, "accounts");
            _controlComboBoxAccountTypeAccounts.SetLockedAccounts(accounts);
        }

        /// <summary>
        /// Resets both the baseline and the list. The navigator's degree changes only when the
        /// distinct degree list IsSingle, for example Double with Double gives Double. Mixed
        /// degrees or an empty array leave it as it was.
        /// </summary>
        public void SetSelectedAccounts(IAccount[] accounts) {
            _selectedBeforeEdit.Clear();
            _selectedBeforeEdit.AddRange(accounts);
            _controlList.Clear();
            _controlList.AddRange(accounts);
            List<AccountDegree> accountDegrees = accounts.Select(a => a.Degree).Distinct().ToList();
            if(accountDegrees.IsSingle()) {
                _controlNavigator.AccountDegree = accountDegrees.Single();
            }
        }

        #endregion

        /// <summary>
        /// Fills the combo box with the list's accounts of the newly chosen type, so it starts from
        /// the current selection.
        /// </summary>
        void ControlComboBoxAccountTypeAccounts_AccountTypeChanged(object sender, EventArgs e) {
            _controlComboBoxAccountTypeAccounts.SetAccounts(GetAccounts().Where(a => a.Type == _controlComboBoxAccountTypeAccounts.AccountType).ToList());
        }

        /// <summary>
        /// The edited type's accounts are replaced and moved to the end. Example: list [A(T1),
        /// B(T2), C(T1)] and combo box T1 returning [A, D] give [B, A, D]. Because SequenceEqual is
        /// order-sensitive, a reorder alone against the baseline raises Changed.
        /// </summary>
        void ControlComboBoxAccountTypeAccounts_Changed(object sender, EventArgs e) {
            List<IAccount> merged;
            if(_controlComboBoxAccountTypeAccounts.AccountType == null) {
                merged = GetAccounts().ToList();
            } else {
                IEnumerable<IAccount> accounts = _controlComboBoxAccountTypeAccounts.GetAccounts();
                merged = GetAccounts().Where(a => a.Type != _controlComboBoxAccountTypeAccounts.AccountType).Concat(accounts).ToList();
            }
            _controlList.Clear();
            _controlList.AddRange(merged);
            if(!_selectedBeforeEdit.AsEnumerable().SequenceEqual(merged)) {
                OnChanged();
            }
        }

        /// <summary>
        /// A cleared selection is ignored, so the navigator and combo box keep their last type.
        /// </summary>
        void ControlList_Changed(object sender, EventArgs e) {
            if(_controlList.Selected != null) {
                SyncControls();
            }
        }

        void ControlNavigator_AccountDegreeChanged(object sender, EventArgs e) {
            SetAccountTypesToSelection();
        }

        void ControlNavigator_MandatoryClientChanged(object sender, EventArgs e) {
            SetAccountTypesToSelection();
        }

        /// <summary>
        /// Liefert alle Kontoarten die der Strukturmandant enthaltenen Mandanten in beliebigen Strukturen verwendet
        /// </summary>
        IEnumerable<IAccountType> GetAccountTypesToSeletction() {
            // Without a mandatory client, or for a degree other than the three handled, such as
            // Undefined, no types are offered.
            IMandatoryClient mandatoryClient = _controlNavigator.MandatoryClient;
            if(mandatoryClient == null) {
                return new AccountType[] { };
            }
            switch(_controlNavigator.AccountDegree) {
                case AccountDegree.Double: {
                        return mandatoryClient.GetAvailableMainTypes();
                    }
                case AccountDegree.Internal: {
                        return mandatoryClient.GetAvailableInternalTypes();
                    }
                case AccountDegree.OpenItem: {
                        return mandatoryClient.GetAvailableOpenItemTypes();
                    }
            }
            return new AccountType[] { };
        }

        void SetAccountTypesToSelection() {
            _controlComboBoxAccountTypeAccounts.Clear();
            _controlComboBoxAccountTypeAccounts.AddRange(GetAccountTypesToSeletction());
        }

        /// <summary>
        /// The type list is reloaded before the combo box's type is set, so the account's type is
        /// among its entries.
        /// </summary>
        void SyncControls() {
            if(_controlList.Selected is IAccount account) {
                _controlNavigator.AccountType = account.Type;
                SetAccountTypesToSelection();
                _controlComboBoxAccountTypeAccounts.AccountType = account.Type;
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The navigator spans rows 0 and 1, the label and combo box share row 2, and the list
        /// fills row 4. The navigator starts at degree Double, so main types are offered first.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
            _tableLayoutPanel = new TableLayoutPanel();
            labelAccounts = new Label();
            _controlNavigator = new ControlNavigator();
            _controlComboBoxAccountTypeAccounts = new ControlComboBoxAccountTypeAccounts();
            _controlList = new ControlListNumberNameDescriptionObject();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(labelAccounts, 0, 2);
            _tableLayoutPanel.Controls.Add(_controlNavigator, 0, 0);
            _tableLayoutPanel.Controls.Add(_controlComboBoxAccountTypeAccounts, 1, 2);
            _tableLayoutPanel.Controls.Add(_controlList, 0, 4);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 5;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new Size(400, 400);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // labelAccounts
            // 
            labelAccounts.ImeMode = ImeMode.NoControl;
            labelAccounts.Location = new Point(3, 48);
            labelAccounts.Name = "labelAccounts";
            labelAccounts.Size = new Size(96, 20);
            labelAccounts.TabIndex = 10;
            labelAccounts.Text = "&Konten:";
            labelAccounts.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlNavigator
            // 
            _controlNavigator.AccountDegree = AccountDegree.Double;
            _controlNavigator.AutoCreateMenuForContext = false;
            _tableLayoutPanel.SetColumnSpan(_controlNavigator, 2);
            _controlNavigator.ContextMain = null;
            _controlNavigator.DefaultContextMenuStrip = null;
            _controlNavigator.Dock = DockStyle.Fill;
            _controlNavigator.Location = new Point(0, 0);
            _controlNavigator.Margin = new Padding(0);
            _controlNavigator.Name = "_controlNavigator";
            _tableLayoutPanel.SetRowSpan(_controlNavigator, 2);
            _controlNavigator.ShowAccount = false;
            _controlNavigator.ShowAccountType = false;
            _controlNavigator.Size = new Size(400, 48);
            _controlNavigator.TabIndex = 0;
            _controlNavigator.TextLabelAccountType = "Konten&art:";
            // 
            // _controlComboBoxAccountTypeAccounts
            // 
            _controlComboBoxAccountTypeAccounts.AccountType = null;
            _controlComboBoxAccountTypeAccounts.AutoCreateMenuForContext = false;
            _controlComboBoxAccountTypeAccounts.ContextMain = null;
            _controlComboBoxAccountTypeAccounts.DefaultContextMenuStrip = null;
            _controlComboBoxAccountTypeAccounts.Dock = DockStyle.Fill;
            _controlComboBoxAccountTypeAccounts.LabelWidth = 100;
            _controlComboBoxAccountTypeAccounts.Location = new Point(104, 48);
            _controlComboBoxAccountTypeAccounts.Margin = new Padding(0);
            _controlComboBoxAccountTypeAccounts.Name = "_controlComboBoxAccountTypeAccounts";
            _controlComboBoxAccountTypeAccounts.Size = new Size(296, 24);
            _controlComboBoxAccountTypeAccounts.TabIndex = 11;
            // 
            // _controlList
            // 
            _controlList.CheckBoxes = false;
            _tableLayoutPanel.SetColumnSpan(_controlList, 2);
            _controlList.ContextMain = null;
            _controlList.DefaultContextMenuStrip = null;
            _controlList.Dock = DockStyle.Fill;
            _controlList.ImageList = null;
            _controlList.Location = new Point(0, 96);
            _controlList.Margin = new Padding(0);
            _controlList.Name = "_controlList";
            _controlList.Selected = null;
            _controlList.Size = new Size(400, 304);
            _controlList.TabIndex = 12;
            // 
            // ControlSelectAccountsExtended
            // 
            AutoCreateMenuForContext = false;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ContextCategory = ContextFunctionCategory.Account;
            Controls.Add(_tableLayoutPanel);
            Name = "ControlSelectAccountsExtended";
            Size = new Size(400, 400);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
