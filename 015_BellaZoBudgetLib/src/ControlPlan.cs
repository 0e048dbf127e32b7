/*
 * A WinForms user control for editing a plan: its number, name and description, its accounting
 * unit, assessment and mandatory client, and the accounts used for grouping and filtering. Public
 * properties pass straight through to the child controls. Choosing a mandatory client clears both
 * account combos and refills them with that client's account types. Any other edit in a child
 * control raises OnChanged.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Budget.Lib
{
    public class ControlPlan : ControlStandard
    {
        /// <summary>
        /// Holds designer-created components, which Dispose releases.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private ControlNumberNameDescription _controlNumberNameDescription;

        private Label _labelAccountingUnit;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountingUnit;
        private Label _labelGroup;
        private ControlComboBoxAccountTypeAccounts _controlComboBoxGroup;
        private Label _labelMandatoryClient;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private ControlComboBoxAccountTypeAccounts _controlComboBoxFilter;
        private Label _labelFilter;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
        private Label _labelAssessment;

        public ControlPlan()
        {
            InitializeComponent();
        }

        public IAccountingUnit PlanAccountingUnit
        {
            // A null selection is returned as null. A selected object that is not an
            // IAccountingUnit makes the cast throw InvalidCastException.
            get => (IAccountingUnit)_comboBoxAccountingUnit.Selected;
            set => _comboBoxAccountingUnit.Selected = (INumberNameDescriptionObject)value;
        }

        public Assessment PlanAssessment
        {
            get => (Assessment)_comboBoxAssessment.Selected;
            set => _comboBoxAssessment.Selected = (INumberNameDescriptionObject)value;
        }
        public string PlanDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set => _controlNumberNameDescription.DisplayDescription = value;
        }

        /// <summary>
        /// Write-only: the Id goes to the number/name/description control and can't be read back
        /// here.
        /// </summary>
        public int PlanId
        {
            set => _controlNumberNameDescription.Id = value;
        }

        public IMandatoryClient PlanMandatoryClient
        {
            get => (IMandatoryClient)_comboBoxMandatoryClient.Selected;
            set => _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject)value;
        }

        public string PlanName
        {
            get => _controlNumberNameDescription.DisplayName;
            set => _controlNumberNameDescription.DisplayName = value;
        }

        public string PlanNumber
        {
            get => _controlNumberNameDescription.DisplayNumber;
            set => _controlNumberNameDescription.DisplayNumber = value;
        }

        public bool ReadOnlyMandatoryClient
        {
            get => _comboBoxMandatoryClient.ReadOnly;
            set => _comboBoxMandatoryClient.ReadOnly = value;
        }

        public bool VisibleAccountingUnit
        {
            // The getter returns true whatever the row's state. The 24 passed to SetRowVisible
            // matches the 24-pixel absolute row styles in InitializeComponent.
            get => true;
            set => _tableLayoutPanel.SetRowVisible(_comboBoxAccountingUnit, value, 24);
        }

        public bool VisibleAssessment
        {
            get => true;
            set => _tableLayoutPanel.SetRowVisible(_comboBoxAssessment, value, 24);
        }

        public bool VisibleMandatoryClient
        {
            // Unlike the other Visible properties, this getter reads the row's actual visibility
            // from the layout.
            get => _tableLayoutPanel.IsVisibleRow(_comboBoxMandatoryClient);
            set => _tableLayoutPanel.SetRowVisible(_comboBoxMandatoryClient, value, 24);
        }

        [AddData(AddDataEnum.Single)]
        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            // Only what Available() returns is added, not the raw sequence.
            _comboBoxAccountingUnit.Add(accountingUnits.Available());
        }
        [AddData(AddDataEnum.Single)]
        public void AddRange(IEnumerable<Assessment> assessment)
        {
            _comboBoxAssessment.Add(assessment.Available());
        }

        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _comboBoxMandatoryClient.Add(mandatoryClients.Available());
        }

        public void Clear()
        {
            _controlNumberNameDescription.Clear();
        }

        /// <summary>
        /// Ruft die ausgewählten Konten für das Planungsfilter ab
        /// </summary>
        /// <returns>Gibt die <see cref="IAccount"/> zurück</returns>
        public IEnumerable<IAccount> GetFilterAccounts() => _controlComboBoxFilter.GetAccounts();

        /// <summary>
        /// Ruft die ausgewählten Konten für die Planungsgruppierung ab
        /// </summary>
        /// <returns>Gibt die <see cref="IAccount"/> zurück</returns>
        public IEnumerable<IAccount> GetGroupAccounts() => _controlComboBoxGroup.GetAccounts();

        /// <summary>
        /// Weist dem Planungsfilter Konten zu
        /// </summary>
        /// <param name="accounts">Zuzuweisende <see cref="IAccount"/></param>
        public void SetFilterAccounts(List<IAccount> accounts)
        {
            // The account type is derived from the accounts themselves. Three accounts that share
            // one type set that type. An empty list sets null. Accounts of two different types
            // make SingleOrDefault throw InvalidOperationException before SetAccounts runs.
            _controlComboBoxFilter.AccountType = accounts.Select(a => a.Type).Distinct().SingleOrDefault();
            _controlComboBoxFilter.SetAccounts(accounts);
        }

        /// <summary>
        /// Weist der Planungsgruppierung Konten zu
        /// </summary>
        /// <param name="accounts">Zuzuweisende <see cref="IAccount"/></param>
        public void SetGroupAccounts(List<IAccount> accounts)
        {
            // Same derivation as SetFilterAccounts: one shared type, null for an empty list, or an
            // exception for mixed types.
            _controlComboBoxGroup.AccountType = accounts.Select(a => a.Type).Distinct().SingleOrDefault();
            _controlComboBoxGroup.SetAccounts(accounts);
        }

        private void UpdateAccountTypes()
        {
            // Both combos are cleared before the null check, so with no mandatory client they stay
            // empty.
            _controlComboBoxGroup.Clear();
            _controlComboBoxFilter.Clear();

            if (PlanMandatoryClient is null)
                return;

            // Open-item account types are excluded. The one list is materialised once and given to
            // both combos, so group and filter offer the same types.
            var types = PlanMandatoryClient.GetAvailableAccountTypes().Where(t => !(t is IOpenItemAccountType)).ToList();
            _controlComboBoxGroup.AddRange(types);
            _controlComboBoxFilter.AddRange(types);
        }

        private void ComboBoxAccountingUnit_SelectedChanged(object sender, EventArgs e) => OnChanged();

        private void ComboBoxAssessment_SelectedChanged(object sender, EventArgs e) => OnChanged();

        /// <summary>
        /// Changing the client reloads the account types instead of calling OnChanged directly.
        /// </summary>
        private void ComboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e) => UpdateAccountTypes();

        private void ControlComboBoxFilter_Changed(object sender, EventArgs e) => OnChanged();

        private void ControlComboBoxGroup_Changed(object sender, EventArgs e) => OnChanged();

        private void ControlNumberNameDescription_Changed(object sender, EventArgs e) => OnChanged();

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only when disposing from code, not from a
            // finalizer.
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Layout: column 0 is a fixed 104-pixel label column and column 1 takes the rest. Rows 0–2
        /// hold the number/name/description control, which spans three rows and columns. Rows 3–7
        /// hold accounting unit, assessment, mandatory client, group and filter. Row 8 takes the
        /// remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlComboBoxFilter = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._labelFilter = new System.Windows.Forms.Label();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._labelGroup = new System.Windows.Forms.Label();
            this._comboBoxAccountingUnit = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAccountingUnit = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._controlComboBoxGroup = new BellaZo.Base.Lib.ControlComboBoxAccountTypeAccounts();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._comboBoxAssessment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._controlComboBoxFilter, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._labelFilter, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._labelGroup, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountingUnit, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._labelAccountingUnit, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlComboBoxGroup, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 5);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 9;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 218);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _controlComboBoxFilter
            // 
            this._controlComboBoxFilter.AccountType = null;
            this._controlComboBoxFilter.AutoCreateMenuForContext = false;
            this._controlComboBoxFilter.ContextMain = null;
            this._controlComboBoxFilter.DefaultContextMenuStrip = null;
            this._controlComboBoxFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlComboBoxFilter.Location = new System.Drawing.Point(104, 168);
            this._controlComboBoxFilter.Margin = new System.Windows.Forms.Padding(0);
            this._controlComboBoxFilter.Name = "_controlComboBoxFilter";
            this._controlComboBoxFilter.Size = new System.Drawing.Size(296, 24);
            this._controlComboBoxFilter.TabIndex = 10;
            this._controlComboBoxFilter.Changed += new System.EventHandler(this.ControlComboBoxFilter_Changed);
            // 
            // _labelFilter
            // 
            this._labelFilter.AutoSize = true;
            this._labelFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFilter.Location = new System.Drawing.Point(0, 168);
            this._labelFilter.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelFilter.Name = "_labelFilter";
            this._labelFilter.Size = new System.Drawing.Size(104, 20);
            this._labelFilter.TabIndex = 9;
            this._labelFilter.Text = "&Filter:";
            this._labelFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelMandatoryClient
            // 
            this._labelMandatoryClient.AutoSize = true;
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 120);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
            this._labelMandatoryClient.TabIndex = 5;
            this._labelMandatoryClient.Text = "&Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelGroup
            // 
            this._labelGroup.AutoSize = true;
            this._labelGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelGroup.Location = new System.Drawing.Point(0, 144);
            this._labelGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelGroup.Name = "_labelGroup";
            this._labelGroup.Size = new System.Drawing.Size(104, 20);
            this._labelGroup.TabIndex = 7;
            this._labelGroup.Text = "&Gruppierung:";
            this._labelGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAccountingUnit
            // 
            this._comboBoxAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountingUnit.Location = new System.Drawing.Point(104, 72);
            this._comboBoxAccountingUnit.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAccountingUnit.MinDropDownWidth = 200;
            this._comboBoxAccountingUnit.Name = "_comboBoxAccountingUnit";
            this._comboBoxAccountingUnit.SelectedIndex = -1;
            this._comboBoxAccountingUnit.Size = new System.Drawing.Size(296, 24);
            this._comboBoxAccountingUnit.TabIndex = 2;
            this._comboBoxAccountingUnit.SelectedChanged += new System.EventHandler(this.ComboBoxAccountingUnit_SelectedChanged);
            // 
            // _labelAccountingUnit
            // 
            this._labelAccountingUnit.AutoSize = true;
            this._labelAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingUnit.Location = new System.Drawing.Point(0, 72);
            this._labelAccountingUnit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountingUnit.Name = "_labelAccountingUnit";
            this._labelAccountingUnit.Size = new System.Drawing.Size(104, 20);
            this._labelAccountingUnit.TabIndex = 1;
            this._labelAccountingUnit.Text = "&Buchungseinheit:";
            this._labelAccountingUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(400, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this.ControlNumberNameDescription_Changed);
            // 
            // _controlComboBoxGroup
            // 
            this._controlComboBoxGroup.AccountType = null;
            this._controlComboBoxGroup.AutoCreateMenuForContext = false;
            this._controlComboBoxGroup.ContextMain = null;
            this._controlComboBoxGroup.DefaultContextMenuStrip = null;
            this._controlComboBoxGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlComboBoxGroup.Location = new System.Drawing.Point(104, 144);
            this._controlComboBoxGroup.Margin = new System.Windows.Forms.Padding(0);
            this._controlComboBoxGroup.Name = "_controlComboBoxGroup";
            this._controlComboBoxGroup.Size = new System.Drawing.Size(296, 24);
            this._controlComboBoxGroup.TabIndex = 8;
            this._controlComboBoxGroup.Changed += new System.EventHandler(this.ControlComboBoxGroup_Changed);
            // 
            // _comboBoxMandatoryClient
            // 
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 120);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(296, 24);
            this._comboBoxMandatoryClient.TabIndex = 6;
            this._comboBoxMandatoryClient.SelectedChanged += new System.EventHandler(this.ComboBoxMandatoryClient_SelectedChanged);
            // 
            // _labelAssessment
            // 
            this._labelAssessment.AutoSize = true;
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.Location = new System.Drawing.Point(0, 96);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(104, 20);
            this._labelAssessment.TabIndex = 3;
            this._labelAssessment.Text = "&Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(104, 96);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(296, 24);
            this._comboBoxAssessment.TabIndex = 4;
            this._comboBoxAssessment.SelectedChanged += new System.EventHandler(this.ComboBoxAssessment_SelectedChanged);
            // 
            // ControlPlan
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlPlan";
            this.Size = new System.Drawing.Size(400, 218);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
