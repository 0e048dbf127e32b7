/*
 * Builds a cross-table report settings panel from a grid of labelled selection controls and
 * exposes each choice as a typed property or Get method. Every control except the transaction data
 * control is wired to raise the inherited Changed notification. The client combo box drives the
 * four account type pickers: choosing a client refills them from that client's account types.
 * Toggling a Show property hides or shows a grid row and re-measures the grid, raising
 * PreferredHeightChanged only when the height really moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportCrossTable
{
    public class ControlSettingsCrossTable : ControlStandard
    {
        private IContainer components;

        private TableLayoutPanel _tableLayoutPanel;

        private Label _labelRows;

        private Label _labelColumns;

        private ControlComboBoxAccountTypeAccounts _controlColumnAccounts;

        private ControlComboBoxAccountTypeAccounts _controlRowAccounts;

        private ControlComboBoxAccountTypeAccounts _controlFilterInclusive;

        private Label _labelFilterInclusive;

        private Label _labelAssessment;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;

        private Label _labelMandatoryClient;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;

        private Label _labelAccountingUnit;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountingUnit;

        private Label _labelTransactionData;

        private ControlTransactionDataEnum _controlTransactionDataEnum;

        private Label _labelFilterExclusive;

        private ControlComboBoxAccountTypeAccounts _controlFilterExlusive;

        /// <summary>
        /// The getter casts the combo box's current object to IAccountingUnit; the setter casts the
        /// value to INumberNameDescriptionObject, so a value without that interface throws
        /// InvalidCastException, while null passes through the cast unchanged.
        /// </summary>
        public IAccountingUnit AccountingUnit
        {
            get
            {
                return (IAccountingUnit)_comboBoxAccountingUnit.Selected;
            }
            set
            {
                _comboBoxAccountingUnit.Selected = (INumberNameDescriptionObject)value;
            }
        }

        public Assessment Assessment
        {
            get
            {
                return (Assessment)_comboBoxAssessment.Selected;
            }
            set
            {
                _comboBoxAssessment.Selected = (INumberNameDescriptionObject)value;
            }
        }

        public IAccountType ColumnAccountType
        {
            get
            {
                return _controlColumnAccounts.AccountType;
            }
            set
            {
                _controlColumnAccounts.AccountType = value;
            }
        }

        public IAccountType FilterInclusiveAccountType
        {
            get
            {
                return _controlFilterInclusive.AccountType;
            }
            set
            {
                _controlFilterInclusive.AccountType = value;
            }
        }

        public IAccountType FilterExclusiveAccountType
        {
            get
            {
                return _controlFilterExlusive.AccountType;
            }
            set
            {
                _controlFilterExlusive.AccountType = value;
            }
        }

        public IMandatoryClient MandatoryClient
        {
            get
            {
                return (IMandatoryClient)_comboBoxMandatoryClient.Selected;
            }
            set
            {
                _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject)value;
            }
        }

        /// <summary>
        /// Starts at 0 and stays there until one of the Show setters runs, because only
        /// RecalculatePreferredHeight assigns it and the constructor does not call it.
        /// </summary>
        [Category("Layout")]
        public int PreferredHeight { get; private set; }

        public IAccountType RowAccountType
        {
            get
            {
                return _controlRowAccounts.AccountType;
            }
            set
            {
                _controlRowAccounts.AccountType = value;
            }
        }

        /// <summary>
        /// The label identifies the grid row; passing 24 matches the absolute row height used for
        /// every row in InitializeComponent.
        /// </summary>
        public bool ShowAccountingUnit
        {
            get
            {
                return _tableLayoutPanel.IsVisibleRow(_labelAccountingUnit);
            }
            set
            {
                _tableLayoutPanel.SetRowVisible(_labelAccountingUnit, value, 24);
                RecalculatePreferredHeight();
            }
        }

        public bool ShowAssessment
        {
            get
            {
                return _tableLayoutPanel.IsVisibleRow(_labelAssessment);
            }
            set
            {
                _tableLayoutPanel.SetRowVisible(_labelAssessment, value, 24);
                RecalculatePreferredHeight();
            }
        }

        public bool ShowMandatoryClient
        {
            get
            {
                return _tableLayoutPanel.IsVisibleRow(_labelMandatoryClient);
            }
            set
            {
                _tableLayoutPanel.SetRowVisible(_labelMandatoryClient, value, 24);
                RecalculatePreferredHeight();
            }
        }

        /// <summary>
        /// DefaultValue only tells the designer which value needs no serializing; it does not set
        /// the selection itself.
        /// </summary>
        [DefaultValue(TransactionDataEnum.RealData)]
        public TransactionDataEnum TransactionData
        {
            get
            {
                return _controlTransactionDataEnum.Selected;
            }
            set
            {
                _controlTransactionDataEnum.Selected = value;
            }
        }

        [Category("Layout")]
        public event EventHandler PreferredHeightChanged;

        public ControlSettingsCrossTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both checks run before anything is added, so an argument rejected by either check never
        /// reaches the combo box.
        /// </summary>
        public void AddRange(IEnumerable<Assessment> assessments)
        {
            Condition.ArgumentIsNotNull(assessments, "assessments");
            Condition.ArgumentsAreNotNull(assessments, "assessments");
            _comboBoxAssessment.Add(assessments);
        }

        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, "mandatoryClients");
            Condition.ArgumentsAreNotNull(mandatoryClients, "mandatoryClients");
            _comboBoxMandatoryClient.Add(mandatoryClients);
        }

        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, "accountingUnits");
            Condition.ArgumentsAreNotNull(accountingUnits, "accountingUnits");
            _comboBoxAccountingUnit.Add(accountingUnits);
        }

        /// <summary>
        /// Unlike the other AddRange overloads, only the array itself is checked here before it is
        /// handed to the transaction data control.
        /// </summary>
        public void AddRange(TransactionDataSourceInformation[] transactionDataSources)
        {
            Condition.ArgumentIsNotNull(transactionDataSources, "transactionDataSources");
            _controlTransactionDataEnum.Add(transactionDataSources);
        }

        /// <summary>
        /// No Changed handler is attached to the transaction data control, so its state, including
        /// which dynamic sources to skip, is read on demand through these properties.
        /// </summary>
        public bool AllDynamicTransactionDataSelected { 
            get { return _controlTransactionDataEnum.AllDataSourcesSelected; } 
        }

        public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip
        {
            get { return _controlTransactionDataEnum.DataSourcesToSkip; }
        }

        public IEnumerable<IAccountingUnit> GetAccountingUnits()
        {
            return _comboBoxAccountingUnit.CopyValues(new List<IAccountingUnit>());
        }

        public IEnumerable<Assessment> GetAssessments()
        {
            return _comboBoxAssessment.CopyValues(new List<Assessment>());
        }

        public IEnumerable<IAccount> GetColumnAccounts()
        {
            return _controlColumnAccounts.GetAccounts();
        }

        public IEnumerable<IAccount> GetFilterAccountsInclusive()
        {
            return _controlFilterInclusive.GetAccounts();
        }

        public IEnumerable<IAccount> GetFilterAccountsExclusive()
        {
            return _controlFilterExlusive.GetAccounts();
        }

        public IEnumerable<IMandatoryClient> GetMandatoryClients()
        {
            return _comboBoxMandatoryClient.CopyValues(new List<IMandatoryClient>());
        }

        public IEnumerable<IAccount> GetRowAccounts()
        {
            return _controlRowAccounts.GetAccounts();
        }

        /// <summary>
        /// Requires a selected client, since it calls straight into MandatoryClient;
        /// UpdateAvailableAccountTypes checks that first. Open-item account types are filtered out,
        /// so none of the four pickers ever offers them.
        /// </summary>
        private IEnumerable<IAccountType> GetAccountTypes()
        {
            return MandatoryClient.GetAvailableAccountTypes().Where((IAccountType t) => !(t is IOpenItemAccountType));
        }

        /// <summary>
        /// Subscribers to PreferredHeightChanged are notified first, then the inherited
        /// property-changed notification follows for PreferredHeight.
        /// </summary>
        private void OnPreferredHeightChanged()
        {
            if (this.PreferredHeightChanged != null)
            {
                this.PreferredHeightChanged(this, EventArgs.Empty);
            }
            OnPropertyChanged("PreferredHeight");
        }

        /// <summary>
        /// Comparing before assigning keeps listeners quiet when a toggle leaves the measured
        /// height as it was, for example when a row is set to the visibility it already has.
        /// </summary>
        private void RecalculatePreferredHeight()
        {
            int preferredHeight = _tableLayoutPanel.GetPreferredHeight(true);
            if (this.PreferredHeight != preferredHeight)
            {
                this.PreferredHeight = preferredHeight;
                this.OnPreferredHeightChanged();
            }
        }

        /// <summary>
        /// All four pickers are cleared first, so with no client selected they end up empty rather
        /// than keeping the previous client's types.
        /// </summary>
        private void UpdateAvailableAccountTypes()
        {
            _controlColumnAccounts.Clear();
            _controlRowAccounts.Clear();
            _controlFilterInclusive.Clear();
            _controlFilterExlusive.Clear();
            if (MandatoryClient.IsNotNull())
            {
                // The filtered sequence is materialized once and the same list is handed to all
                // four pickers, so the lookup runs a single time and they all offer identical
                // types.
                List<IAccountType> list = this.GetAccountTypes().ToList<IAccountType>();
                _controlColumnAccounts.AddRange(list);
                _controlRowAccounts.AddRange(list);
                _controlFilterInclusive.AddRange(list);
                _controlFilterExlusive.AddRange(list);
            }
        }

        /// <summary>
        /// A client picked (or taken while its row is hidden) refills the account type lists, which
        /// empties the chosen rows and columns, and then raises Changed, so the form checks anew.
        /// </summary>
        private void ComboBoxMandatoryClient_Changed(object sender, EventArgs e)
        {
            UpdateAvailableAccountTypes();
            OnChanged();
        }

        private void Settings_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed grid layout: rows 0 to 7 hold assessment, client, rows, columns, inclusive filter,
        /// exclusive filter, accounting unit and transaction data, each 24 px high, and row 8 takes
        /// the rest. At the designed height of 249 px that is 8 × 24 = 192 px for the settings and
        /// 57 px of filler. A control's Location y is its row times 24, as in 168 = 7 × 24 for the
        /// transaction data row. Column 0 is an absolute 108 px for the labels, matching LabelWidth
        /// on the account pickers and the base control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelTransactionData = new System.Windows.Forms.Label();
            this._comboBoxAccountingUnit = new ComboBoxVisibleUniqueObjectExtended();
            this._labelAccountingUnit = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._comboBoxAssessment = new ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._labelFilterInclusive = new System.Windows.Forms.Label();
            this._labelColumns = new System.Windows.Forms.Label();
            this._labelRows = new System.Windows.Forms.Label();
            this._controlTransactionDataEnum = new ControlTransactionDataEnum();
            this._controlFilterInclusive = new ControlComboBoxAccountTypeAccounts();
            this._controlColumnAccounts = new ControlComboBoxAccountTypeAccounts();
            this._controlRowAccounts = new ControlComboBoxAccountTypeAccounts();
            this._labelFilterExclusive = new System.Windows.Forms.Label();
            this._controlFilterExlusive = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._tableLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                System.Windows.Forms.SizeType.Absolute, 108f));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                System.Windows.Forms.SizeType.Percent, 100f));
            this._tableLayoutPanel.Controls.Add(this._controlFilterExlusive, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._labelFilterExclusive, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._controlTransactionDataEnum, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._labelTransactionData, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountingUnit, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._labelAccountingUnit, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlFilterInclusive, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._labelFilterInclusive, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._controlColumnAccounts, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._labelColumns, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._labelRows, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._controlRowAccounts, 1, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 9;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Percent, 100f));
            this._tableLayoutPanel.Size = new System.Drawing.Size(500, 249);
            this._tableLayoutPanel.TabIndex = 0;
            this._labelTransactionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTransactionData.Location = new System.Drawing.Point(0, 168);
            this._labelTransactionData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTransactionData.Name = "_labelTransactionData";
            this._labelTransactionData.Size = new System.Drawing.Size(108, 20);
            this._labelTransactionData.TabIndex = 14;
            this._labelTransactionData.Text = "Grundlage:";
            this._labelTransactionData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._comboBoxAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountingUnit.Location = new System.Drawing.Point(108, 144);
            this._comboBoxAccountingUnit.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAccountingUnit.MinDropDownWidth = 200;
            this._comboBoxAccountingUnit.Name = "_comboBoxAccountingUnit";
            this._comboBoxAccountingUnit.SelectedIndex = -1;
            this._comboBoxAccountingUnit.Size = new System.Drawing.Size(392, 24);
            this._comboBoxAccountingUnit.TabIndex = 13;
            this._comboBoxAccountingUnit.Changed += new System.EventHandler(this.Settings_Changed);
            this._labelAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingUnit.Location = new System.Drawing.Point(0, 144);
            this._labelAccountingUnit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountingUnit.Name = "_labelAccountingUnit";
            this._labelAccountingUnit.Size = new System.Drawing.Size(108, 20);
            this._labelAccountingUnit.TabIndex = 12;
            this._labelAccountingUnit.Text = "Buchungseinheit:";
            this._labelAccountingUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(108, 24);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(392, 24);
            this._comboBoxMandatoryClient.TabIndex = 3;
            this._comboBoxMandatoryClient.Changed += new System.EventHandler(
                this.ComboBoxMandatoryClient_Changed);
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 24);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Size = new System.Drawing.Size(108, 20);
            this._labelMandatoryClient.TabIndex = 2;
            this._labelMandatoryClient.Text = "Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(108, 0);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(392, 24);
            this._comboBoxAssessment.TabIndex = 1;
            this._comboBoxAssessment.Changed += new System.EventHandler(this.Settings_Changed);
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.Location = new System.Drawing.Point(0, 0);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(108, 20);
            this._labelAssessment.TabIndex = 0;
            this._labelAssessment.Text = "Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelFilterInclusive.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelFilterInclusive.Location = new System.Drawing.Point(0, 96);
            this._labelFilterInclusive.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelFilterInclusive.Name = "_labelFilterInclusive";
            this._labelFilterInclusive.Size = new System.Drawing.Size(108, 20);
            this._labelFilterInclusive.TabIndex = 8;
            this._labelFilterInclusive.Text = "Filter inklusiv:";
            this._labelFilterInclusive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelColumns.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelColumns.Location = new System.Drawing.Point(0, 72);
            this._labelColumns.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelColumns.Name = "_labelColumns";
            this._labelColumns.Size = new System.Drawing.Size(108, 20);
            this._labelColumns.TabIndex = 6;
            this._labelColumns.Text = "Spalten:";
            this._labelColumns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelRows.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelRows.Location = new System.Drawing.Point(0, 48);
            this._labelRows.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRows.Name = "_labelRows";
            this._labelRows.Size = new System.Drawing.Size(108, 20);
            this._labelRows.TabIndex = 4;
            this._labelRows.Text = "Zeilen:";
            this._labelRows.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._controlTransactionDataEnum.AutoCreateMenuForContext = false;
            this._controlTransactionDataEnum.ContextMain = null;
            this._controlTransactionDataEnum.DefaultContextMenuStrip = null;
            this._controlTransactionDataEnum.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTransactionDataEnum.Location = new System.Drawing.Point(108, 168);
            this._controlTransactionDataEnum.Margin = new System.Windows.Forms.Padding(0);
            this._controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            this._controlTransactionDataEnum.Size = new System.Drawing.Size(392, 24);
            this._controlTransactionDataEnum.TabIndex = 15;
            this._controlFilterInclusive.AccountType = null;
            this._controlFilterInclusive.AutoCreateMenuForContext = false;
            this._controlFilterInclusive.ContextMain = null;
            this._controlFilterInclusive.DefaultContextMenuStrip = null;
            this._controlFilterInclusive.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlFilterInclusive.LabelWidth = 108;
            this._controlFilterInclusive.Location = new System.Drawing.Point(108, 96);
            this._controlFilterInclusive.Margin = new System.Windows.Forms.Padding(0);
            this._controlFilterInclusive.Name = "_controlFilterInclusive";
            this._controlFilterInclusive.Size = new System.Drawing.Size(392, 24);
            this._controlFilterInclusive.TabIndex = 9;
            this._controlFilterInclusive.Changed += new System.EventHandler(this.Settings_Changed);
            this._controlColumnAccounts.AccountType = null;
            this._controlColumnAccounts.AutoCreateMenuForContext = false;
            this._controlColumnAccounts.ContextMain = null;
            this._controlColumnAccounts.DefaultContextMenuStrip = null;
            this._controlColumnAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlColumnAccounts.LabelWidth = 108;
            this._controlColumnAccounts.Location = new System.Drawing.Point(108, 72);
            this._controlColumnAccounts.Margin = new System.Windows.Forms.Padding(0);
            this._controlColumnAccounts.Name = "_controlColumnAccounts";
            this._controlColumnAccounts.Size = new System.Drawing.Size(392, 24);
            this._controlColumnAccounts.TabIndex = 7;
            this._controlColumnAccounts.Changed += new System.EventHandler(this.Settings_Changed);
            this._controlRowAccounts.AccountType = null;
            this._controlRowAccounts.AutoCreateMenuForContext = false;
            this._controlRowAccounts.ContextMain = null;
            this._controlRowAccounts.DefaultContextMenuStrip = null;
            this._controlRowAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlRowAccounts.LabelWidth = 108;
            this._controlRowAccounts.Location = new System.Drawing.Point(108, 48);
            this._controlRowAccounts.Margin = new System.Windows.Forms.Padding(0);
            this._controlRowAccounts.Name = "_controlRowAccounts";
            this._controlRowAccounts.Size = new System.Drawing.Size(392, 24);
            this._controlRowAccounts.TabIndex = 5;
            this._controlRowAccounts.Changed += new System.EventHandler(this.Settings_Changed);
            this._labelFilterExclusive.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFilterExclusive.Location = new System.Drawing.Point(0, 120);
            this._labelFilterExclusive.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelFilterExclusive.Name = "_labelFilterExclusive";
            this._labelFilterExclusive.Size = new System.Drawing.Size(108, 20);
            this._labelFilterExclusive.TabIndex = 10;
            this._labelFilterExclusive.Text = "Filter exklusiv:";
            this._labelFilterExclusive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._controlFilterExlusive.AccountType = null;
            this._controlFilterExlusive.AutoCreateMenuForContext = false;
            this._controlFilterExlusive.ContextMain = null;
            this._controlFilterExlusive.DefaultContextMenuStrip = null;
            this._controlFilterExlusive.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlFilterExlusive.LabelWidth = 108;
            this._controlFilterExlusive.Location = new System.Drawing.Point(108, 120);
            this._controlFilterExlusive.Margin = new System.Windows.Forms.Padding(0);
            this._controlFilterExlusive.Name = "_controlFilterExlusive";
            this._controlFilterExlusive.Size = new System.Drawing.Size(392, 24);
            this._controlFilterExlusive.TabIndex = 11;
            this._controlFilterExlusive.Changed += new System.EventHandler(this.Settings_Changed);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this._tableLayoutPanel);
            base.LabelWidth = 108;
            base.Name = "ControlSettingsCrossTable";
            base.Size = new System.Drawing.Size(500, 249);
            this._tableLayoutPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
