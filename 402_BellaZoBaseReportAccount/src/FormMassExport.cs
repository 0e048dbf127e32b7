/*
 * Dialog that gathers the settings for a batch report run: assessment scheme, mandatory client,
 * account degree and type, accounting unit, transaction data basis, date range, display options
 * and the report to run. Callers fill the pick lists through the AddRange overloads, and they read
 * or write each choice through properties that go straight to the child controls. Most control
 * change events lead to UpdateCanAccept. It checks the inputs in a fixed order and reports the
 * first failure through CanNotAccept, or calls CanAccept when every check passes. A change of
 * client or degree first rebuilds the account type list through UpdateComboBoxAccountType, which
 * also clears the selected type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportAccount.Properties;

namespace BellaZo.Base.ReportAccount
{
    public class FormMassExport : FormDialog
    {
        /// <summary>
        /// Container created in InitializeComponent that owns the binding source; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CheckBox _checkBoxShowCompressed;
        private CheckBox _checkBoxStrikeoutCancelation;
        private CheckBox _checkBoxShowCancelation;
        private ControlAccountDegree _controlAccountDegree;
        private BindingSource _bindingSource;
        private Label _labelAccountType;
        private Label _labelAccountDegree;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelBegin;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Label _labelMandatoryClient;
        private Label _labelTransactionData;
        private ControlTransactionDataEnum _controlTransactionData;
        private DateTimePicker _dateTimePickerEnd;
        private Label _labelEnd;
        private DateTimePicker _dateTimePickerBegin;
        private Label _labelOptions;
        private ControlComboBoxAccountTypeAccounts _controlComboBoxAccountType;
        private CheckBox _checkBoxSkipNotBookedAccounts;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
        private Label _labelAssessment;
        private ControlReport _controlReport;
        private CheckBox _checkBoxQauntified;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountUnit;
        private Label _labelAccountingUnit;

        public FormMassExport()
        {
            InitializeComponent();

            // Only assessment changes reach validation here; the assessment only matters while its
            // row is visible.
            this._comboBoxAssessment.SelectedChanged += (a, b) => { UpdateCanAccept(); };
            this._comboBoxMandatoryClient.SelectedChanged += ComboBoxMandatoryClient_SelectedChanged;
            // The account type list depends on the degree, so it is rebuilt before validation;
            // otherwise the check for available accounts would still see the list for the old
            // degree.
            this._controlAccountDegree.Changed += (a, b) => { UpdateComboBoxAccountType(); UpdateCanAccept(); };
            this._controlComboBoxAccountType.Changed += (a, b) => { UpdateCanAccept(); };
            // The accounting unit does not affect acceptance; it only controls whether the
            // quantified option may stay checked.
            this._comboBoxAccountUnit.SelectedChanged += (a, b) => { UpdateCheckboxQuantified(); };
            // The dates are checked again on Leave, not on every value change, so the Begin/End
            // status changes only once focus leaves a picker.
            this._dateTimePickerBegin.Leave += (a, b) => { UpdateCanAccept(); };
            this._dateTimePickerEnd.Leave += (a, b) => { UpdateCanAccept(); };
            this._checkBoxShowCancelation.CheckedChanged += CheckBoxShowCancelation_CheckedChanged;
            this._controlReport.Changed += (a, b) => { UpdateCanAccept(); };
        }
        
        public AccountDegree AccountDegree
        {
            get { return this._controlAccountDegree.Degree; }
            set { this._controlAccountDegree.Degree = value; }
        }

        public IAccountType AccountType
        {
            get { return this._controlComboBoxAccountType.AccountType; }
            set { this._controlComboBoxAccountType.AccountType = value; }
        }

        public IAccountingUnit AccountingUnit
        {
            get { return this._comboBoxAccountUnit.Selected as IAccountingUnit; }
            set { this._comboBoxAccountUnit.Selected = value; }
        }

        public Assessment Assessment
        {
            get { return (Assessment)this._comboBoxAssessment.Selected; }
            set { this._comboBoxAssessment.Selected = value; }
        }

        public DateTime Begin
        {
            get { return this._dateTimePickerBegin.Value; }
            set { this._dateTimePickerBegin.Value = value; }
        }

        public DateTime End
        {
            get { return this._dateTimePickerEnd.Value; }
            set { this._dateTimePickerEnd.Value = value; }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return (IMandatoryClient)this._comboBoxMandatoryClient.Selected; }
            set { this._comboBoxMandatoryClient.Selected = value; }
        }

        public Boolean Quantified
        {
            // Gives false when no accounting unit is selected, even if the checkbox is still
            // checked.
            get { return this.AccountingUnit.IsNotNull() && this._checkBoxQauntified.Checked; }
            set { this._checkBoxQauntified.Checked = value; }
        }

        /// <summary>
        /// A value of -1 means no report is chosen, and UpdateCanAccept treats that as blocking.
        /// </summary>
        public int SelectedReport
        {
            get { return this._controlReport.SelectedReport; }
        }

        public Boolean ShowCancelation
        {
            get { return this._checkBoxShowCancelation.Checked; }
            set { this._checkBoxShowCancelation.Checked = value; }
        }

        public Boolean ShowCompressed
        {
            get { return this._checkBoxShowCompressed.Checked; }
            set { this._checkBoxShowCompressed.Checked = value; }
        }

        /// <summary>
        /// Read-only; the designer starts this checkbox checked.
        /// </summary>
        public Boolean SkipNotBookedAccounts
        {
            get { return this._checkBoxSkipNotBookedAccounts.Checked; }
        }

        public Boolean StrikeoutCancelation
        {
            get { return this._checkBoxStrikeoutCancelation.Checked; }
            set { this._checkBoxStrikeoutCancelation.Checked = value; }
        }

        [DefaultValue(TransactionDataEnum.RealData)]
        public TransactionDataEnum TransactionData
        {
            get { return this._controlTransactionData.Selected; }
            set { this._controlTransactionData.Selected = value; }
        }

        /// <summary>
        /// The getter looks only at the label row, while the setter hides or shows both the unit
        /// row and the quantified checkbox row, each at 24 pixels high.
        /// </summary>
        public Boolean VisibleAccountingUnit
        {
            get { return this._tableLayoutPanel.IsVisibleRow(this._labelAccountingUnit); }
            set
            {
                this._tableLayoutPanel.SetRowVisible(this._labelAccountingUnit, value, 24);
                this._tableLayoutPanel.SetRowVisible(this._checkBoxQauntified, value, 24);
            }
        }

        public Boolean VisibleAssessment
        {
            get { return this._tableLayoutPanel.IsVisibleRow(this._labelAssessment); }
            set { this._tableLayoutPanel.SetRowVisible(this._labelAssessment, value, 24); }
        }

        public Boolean VisibleMandatoryClient
        {
            get { return this._tableLayoutPanel.IsVisibleRow(this._labelMandatoryClient); }
            set { this._tableLayoutPanel.SetRowVisible(this._labelMandatoryClient, value, 24); }
        }

        /// <summary>
        /// The AddRange overloads only fill their lists and do not run validation; a later
        /// selection change runs it.
        /// </summary>
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            this._comboBoxMandatoryClient.Add(mandatoryClients);
        }

        public void AddRange(IEnumerable<Assessment> assessments)
        {
            this._comboBoxAssessment.Add(assessments);
        }

        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            this._comboBoxAccountUnit.Add(accountingUnits);
        }

        public void AddRange(params String[] reports)
        {
            this._controlReport.AddRange(reports);
        }

        /// <summary>
        /// Returns the accounts of the selected account type; UpdateCanAccept blocks the dialog
        /// when this is empty.
        /// </summary>
        public IEnumerable<IAccount> GetAccounts()
        {
            return this._controlComboBoxAccountType.GetAccounts();
        }

        /// <summary>
        /// The checks run in order, and only the first failure is reported. Example: with the
        /// assessment row hidden and no client chosen, the first check is skipped and the
        /// missing-client message is shown. A client is required whatever VisibleMandatoryClient
        /// says. Begin and End are compared as full DateTime values, so their time parts count.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (this.VisibleAssessment && (this._comboBoxAssessment.SelectedIndex == -1))
            {
                this.CanNotAccept(ReportsLib.Properties.Resources.StatusMissingAssessment);
            }
            else if (this._comboBoxMandatoryClient.SelectedIndex == -1)
            {
                this.CanNotAccept(ReportsLib.Properties.Resources.StatusMissingMandatoryClient);
            }
            else if (!this._controlComboBoxAccountType.GetAccounts().Any())
            {
                this.CanNotAccept(Resources.StatusMissingAccountTypeWithAccounts);
            }
            else if (this.Begin > this.End)
            {
                this.CanNotAccept(Resources.StatusBeginEndNotMatched);
            }
            else if (this.SelectedReport == -1)
            {
                this.CanNotAccept(ReportsLib.Properties.Resources.StatusMissingReportSelection);
            }
            else
            {
                this.CanAccept(ReportsLib.Properties.Resources.StatusReady);
            }
        }

        /// <summary>
        /// The strikeout option is enabled only while cancellations are shown; its checked state
        /// stays as it is when it is disabled.
        /// </summary>
        private void CheckBoxShowCancelation_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            this._checkBoxStrikeoutCancelation.Enabled = this._checkBoxShowCancelation.Checked;
        }

        /// <summary>
        /// The account types come from the client, so the list is rebuilt before the dialog's state
        /// is checked again.
        /// </summary>
        private void ComboBoxMandatoryClient_SelectedChanged(System.Object sender, System.EventArgs e)
        {
            this.UpdateComboBoxAccountType();
            this.UpdateCanAccept();
        }

        /// <summary>
        /// This only clears the option when no unit is selected; choosing a unit leaves the
        /// checkbox as the user left it.
        /// </summary>
        private void UpdateCheckboxQuantified()
        {
            if (this.AccountingUnit.IsNull())
            {
                this._checkBoxQauntified.Checked = false;
            }
        }

        /// <summary>
        /// The list is cleared first so that no types from the previous client or degree remain.
        /// With no client the list stays empty, GetAccounts yields nothing, and validation blocks
        /// the dialog. Setting AccountType to null afterwards means no type is preselected.
        /// </summary>
        private void UpdateComboBoxAccountType()
        {
            this._controlComboBoxAccountType.Clear();

            if (MandatoryClient != null)
            {
                this._controlComboBoxAccountType.AddRange(this.MandatoryClient.GetAvailableAccountTypesByDegree(this.AccountDegree));
            }

            this.AccountType = null;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose and not during
            // finalization; the base class then disposes the form itself.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxAssessment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._checkBoxSkipNotBookedAccounts = new System.Windows.Forms.CheckBox();
            this._labelOptions = new System.Windows.Forms.Label();
            this._checkBoxShowCompressed = new System.Windows.Forms.CheckBox();
            this._labelEnd = new System.Windows.Forms.Label();
            this._checkBoxStrikeoutCancelation = new System.Windows.Forms.CheckBox();
            this._labelBegin = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._labelAccountType = new System.Windows.Forms.Label();
            this._labelAccountDegree = new System.Windows.Forms.Label();
            this._controlAccountDegree = new BellaZo.Base.Lib.ControlAccountDegree();
            this._labelTransactionData = new System.Windows.Forms.Label();
            this._controlTransactionData = new BellaZo.Base.Lib.ControlTransactionDataEnum();
            this._dateTimePickerBegin = new System.Windows.Forms.DateTimePicker();
            this._dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this._checkBoxShowCancelation = new System.Windows.Forms.CheckBox();
            this._controlComboBoxAccountType = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._controlReport = new BellaZo.Base.Lib.ControlReport();
            this._labelAccountingUnit = new System.Windows.Forms.Label();
            this._comboBoxAccountUnit = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._checkBoxQauntified = new System.Windows.Forms.CheckBox();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 378);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(434, 378);
            this._panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._checkBoxQauntified, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountUnit, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._labelAccountingUnit, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._checkBoxSkipNotBookedAccounts, 1, 12);
            this._tableLayoutPanel.Controls.Add(this._labelOptions, 0, 9);
            this._tableLayoutPanel.Controls.Add(this._checkBoxShowCompressed, 1, 11);
            this._tableLayoutPanel.Controls.Add(this._labelEnd, 0, 8);
            this._tableLayoutPanel.Controls.Add(this._checkBoxStrikeoutCancelation, 1, 10);
            this._tableLayoutPanel.Controls.Add(this._labelBegin, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelAccountType, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._labelAccountDegree, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._controlAccountDegree, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelTransactionData, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._controlTransactionData, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerBegin, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerEnd, 1, 8);
            this._tableLayoutPanel.Controls.Add(this._checkBoxShowCancelation, 1, 9);
            this._tableLayoutPanel.Controls.Add(this._controlComboBoxAccountType, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._controlReport, 0, 13);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 15;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(418, 354);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(104, 0);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(314, 24);
            this._comboBoxAssessment.TabIndex = 1;
            // 
            // _labelAssessment
            // 
            this._labelAssessment.AutoEllipsis = true;
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.Location = new System.Drawing.Point(0, 0);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(104, 20);
            this._labelAssessment.TabIndex = 0;
            this._labelAssessment.Text = "Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxSkipNotBookedAccounts
            // 
            this._checkBoxSkipNotBookedAccounts.AutoSize = true;
            this._checkBoxSkipNotBookedAccounts.Checked = true;
            this._checkBoxSkipNotBookedAccounts.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxSkipNotBookedAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxSkipNotBookedAccounts.Location = new System.Drawing.Point(104, 288);
            this._checkBoxSkipNotBookedAccounts.Margin = new System.Windows.Forms.Padding(0);
            this._checkBoxSkipNotBookedAccounts.Name = "_checkBoxSkipNotBookedAccounts";
            this._checkBoxSkipNotBookedAccounts.Size = new System.Drawing.Size(314, 24);
            this._checkBoxSkipNotBookedAccounts.TabIndex = 21;
            this._checkBoxSkipNotBookedAccounts.Text = "nur bebuchte Konten";
            this._checkBoxSkipNotBookedAccounts.UseVisualStyleBackColor = true;
            // 
            // _labelOptions
            // 
            this._labelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelOptions.Location = new System.Drawing.Point(0, 216);
            this._labelOptions.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelOptions.Name = "_labelOptions";
            this._labelOptions.Size = new System.Drawing.Size(104, 20);
            this._labelOptions.TabIndex = 17;
            this._labelOptions.Text = "Optionen:";
            this._labelOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxShowCompressed
            // 
            this._checkBoxShowCompressed.AutoSize = true;
            this._checkBoxShowCompressed.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxShowCompressed.Location = new System.Drawing.Point(104, 264);
            this._checkBoxShowCompressed.Margin = new System.Windows.Forms.Padding(0);
            this._checkBoxShowCompressed.Name = "_checkBoxShowCompressed";
            this._checkBoxShowCompressed.Size = new System.Drawing.Size(314, 24);
            this._checkBoxShowCompressed.TabIndex = 20;
            this._checkBoxShowCompressed.Text = "Kompakt";
            this._checkBoxShowCompressed.UseVisualStyleBackColor = true;
            // 
            // _labelEnd
            // 
            this._labelEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelEnd.Location = new System.Drawing.Point(0, 192);
            this._labelEnd.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelEnd.Name = "_labelEnd";
            this._labelEnd.Size = new System.Drawing.Size(104, 20);
            this._labelEnd.TabIndex = 15;
            this._labelEnd.Text = "Ende:";
            this._labelEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxStrikeoutCancelation
            // 
            this._checkBoxStrikeoutCancelation.AutoSize = true;
            this._checkBoxStrikeoutCancelation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxStrikeoutCancelation.Location = new System.Drawing.Point(120, 240);
            this._checkBoxStrikeoutCancelation.Margin = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this._checkBoxStrikeoutCancelation.Name = "_checkBoxStrikeoutCancelation";
            this._checkBoxStrikeoutCancelation.Size = new System.Drawing.Size(298, 24);
            this._checkBoxStrikeoutCancelation.TabIndex = 19;
            this._checkBoxStrikeoutCancelation.Text = "Storno streichen";
            this._checkBoxStrikeoutCancelation.UseVisualStyleBackColor = true;
            // 
            // _labelBegin
            // 
            this._labelBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelBegin.Location = new System.Drawing.Point(0, 168);
            this._labelBegin.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelBegin.Name = "_labelBegin";
            this._labelBegin.Size = new System.Drawing.Size(104, 20);
            this._labelBegin.TabIndex = 13;
            this._labelBegin.Text = "Anfang:";
            this._labelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 24);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(314, 24);
            this._comboBoxMandatoryClient.TabIndex = 3;
            // 
            // _labelMandatoryClient
            // 
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 24);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
            this._labelMandatoryClient.TabIndex = 2;
            this._labelMandatoryClient.Text = "Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelAccountType
            // 
            this._labelAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountType.Location = new System.Drawing.Point(0, 72);
            this._labelAccountType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountType.Name = "_labelAccountType";
            this._labelAccountType.Size = new System.Drawing.Size(104, 20);
            this._labelAccountType.TabIndex = 6;
            this._labelAccountType.Text = "Kontenart:";
            this._labelAccountType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelAccountDegree
            // 
            this._labelAccountDegree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountDegree.Location = new System.Drawing.Point(0, 48);
            this._labelAccountDegree.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountDegree.Name = "_labelAccountDegree";
            this._labelAccountDegree.Size = new System.Drawing.Size(104, 20);
            this._labelAccountDegree.TabIndex = 4;
            this._labelAccountDegree.Text = "Kontenstufe:";
            this._labelAccountDegree.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlAccountDegree
            // 
            this._controlAccountDegree.AutoCreateMenuForContext = false;
            this._controlAccountDegree.ContextMain = null;
            this._controlAccountDegree.DefaultContextMenuStrip = null;
            this._controlAccountDegree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountDegree.Location = new System.Drawing.Point(104, 48);
            this._controlAccountDegree.Margin = new System.Windows.Forms.Padding(0);
            this._controlAccountDegree.Name = "_controlAccountDegree";
            this._controlAccountDegree.ReadOnly = false;
            this._controlAccountDegree.ShowItemDegree = true;
            this._controlAccountDegree.ShowMainDegree = true;
            this._controlAccountDegree.ShowSecondaryDegree = true;
            this._controlAccountDegree.Size = new System.Drawing.Size(314, 24);
            this._controlAccountDegree.TabIndex = 5;
            // 
            // _labelTransactionData
            // 
            this._labelTransactionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTransactionData.Location = new System.Drawing.Point(0, 144);
            this._labelTransactionData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTransactionData.Name = "_labelTransactionData";
            this._labelTransactionData.Size = new System.Drawing.Size(104, 20);
            this._labelTransactionData.TabIndex = 11;
            this._labelTransactionData.Text = "Grundlage:";
            this._labelTransactionData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlTransactionData
            // 
            this._controlTransactionData.AutoCreateMenuForContext = false;
            this._controlTransactionData.ContextMain = null;
            this._controlTransactionData.DefaultContextMenuStrip = null;
            this._controlTransactionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTransactionData.Location = new System.Drawing.Point(104, 144);
            this._controlTransactionData.Margin = new System.Windows.Forms.Padding(0);
            this._controlTransactionData.Name = "_controlTransactionData";
            this._controlTransactionData.Size = new System.Drawing.Size(314, 24);
            this._controlTransactionData.TabIndex = 12;
            // 
            // _dateTimePickerBegin
            // 
            this._dateTimePickerBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerBegin.Location = new System.Drawing.Point(104, 168);
            this._dateTimePickerBegin.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerBegin.Name = "_dateTimePickerBegin";
            this._dateTimePickerBegin.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerBegin.TabIndex = 14;
            // 
            // _dateTimePickerEnd
            // 
            this._dateTimePickerEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerEnd.Location = new System.Drawing.Point(104, 192);
            this._dateTimePickerEnd.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerEnd.Name = "_dateTimePickerEnd";
            this._dateTimePickerEnd.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerEnd.TabIndex = 16;
            // 
            // _checkBoxShowCancelation
            // 
            this._checkBoxShowCancelation.AutoSize = true;
            this._checkBoxShowCancelation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxShowCancelation.Location = new System.Drawing.Point(104, 216);
            this._checkBoxShowCancelation.Margin = new System.Windows.Forms.Padding(0);
            this._checkBoxShowCancelation.Name = "_checkBoxShowCancelation";
            this._checkBoxShowCancelation.Size = new System.Drawing.Size(314, 24);
            this._checkBoxShowCancelation.TabIndex = 18;
            this._checkBoxShowCancelation.Text = "Storno anzeigen";
            this._checkBoxShowCancelation.UseVisualStyleBackColor = true;
            this._checkBoxShowCancelation.CheckedChanged += new System.EventHandler(this.CheckBoxShowCancelation_CheckedChanged);
            // 
            // _controlComboBoxAccountType
            // 
            this._controlComboBoxAccountType.AccountType = null;
            this._controlComboBoxAccountType.AutoCreateMenuForContext = false;
            this._controlComboBoxAccountType.ContextMain = null;
            this._controlComboBoxAccountType.DefaultContextMenuStrip = null;
            this._controlComboBoxAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlComboBoxAccountType.LabelWidth = 100;
            this._controlComboBoxAccountType.Location = new System.Drawing.Point(104, 72);
            this._controlComboBoxAccountType.Margin = new System.Windows.Forms.Padding(0);
            this._controlComboBoxAccountType.Name = "_controlComboBoxAccountType";
            this._controlComboBoxAccountType.Size = new System.Drawing.Size(314, 24);
            this._controlComboBoxAccountType.TabIndex = 7;
            // 
            // _controlReport
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlReport, 2);
            this._controlReport.ContextMain = null;
            this._controlReport.DefaultContextMenuStrip = null;
            this._controlReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlReport.Location = new System.Drawing.Point(0, 312);
            this._controlReport.Margin = new System.Windows.Forms.Padding(0);
            this._controlReport.Name = "_controlReport";
            this._controlReport.Size = new System.Drawing.Size(418, 24);
            this._controlReport.TabIndex = 22;
            // 
            // _labelAccountingUnit
            // 
            this._labelAccountingUnit.AutoEllipsis = true;
            this._labelAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingUnit.Location = new System.Drawing.Point(0, 96);
            this._labelAccountingUnit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountingUnit.Name = "_labelAccountingUnit";
            this._labelAccountingUnit.Size = new System.Drawing.Size(104, 20);
            this._labelAccountingUnit.TabIndex = 8;
            this._labelAccountingUnit.Text = "Buchungseinheit:";
            this._labelAccountingUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAccountUnit
            // 
            this._comboBoxAccountUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountUnit.Location = new System.Drawing.Point(104, 96);
            this._comboBoxAccountUnit.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAccountUnit.MinDropDownWidth = 200;
            this._comboBoxAccountUnit.Name = "_comboBoxAccountUnit";
            this._comboBoxAccountUnit.SelectedIndex = -1;
            this._comboBoxAccountUnit.Size = new System.Drawing.Size(314, 24);
            this._comboBoxAccountUnit.TabIndex = 9;
            // 
            // _checkBoxQauntified
            // 
            this._checkBoxQauntified.AutoSize = true;
            this._checkBoxQauntified.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxQauntified.Location = new System.Drawing.Point(104, 120);
            this._checkBoxQauntified.Margin = new System.Windows.Forms.Padding(0);
            this._checkBoxQauntified.Name = "_checkBoxQauntified";
            this._checkBoxQauntified.Size = new System.Drawing.Size(314, 24);
            this._checkBoxQauntified.TabIndex = 10;
            this._checkBoxQauntified.Text = "Quantifizierte Darstellung";
            this._checkBoxQauntified.UseVisualStyleBackColor = true;
            // 
            // FormMassExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 440);
            this.Name = "FormMassExport";
            this.Text = "Seriendruck";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
