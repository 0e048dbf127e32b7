using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.CreateAccount
{
    /// <summary>
    /// Represents a form for creating and editing accounts, with controls for account selection, terms, and mandatory client assignment.
    /// </summary>
    /// <remarks>This form provides a user interface for configuring account details, including account
    /// type, class, degree, name, number, category, and payment terms. It supports customization of account tags and
    /// percentage allocation, and ensures valid input before allowing acceptance. Controls are dynamically shown or
    /// hidden based on account configuration. The form integrates with mandatory client features and supports data
    /// addition via the AddDataAttribute.</remarks>
    public class FormCreateAccount : FormDialog, ISettingMandatoryClient, INotifyPropertyChanged
    {
        #region Fields

        private IContainer components;
        private ControlAccount _controlAccount;
        private TableLayoutPanel _tableLayoutPanel;
        private ControlNavigator _controlNavigator;
        private Label _labelAccountClass;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountClass;

        // Internal field
        private string _suggestion = string.Empty;

        #endregion

        #region Constructors

        public FormCreateAccount()
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent because the controls exist only from
            // then on.
            _comboBoxAccountClass.SelectedChanged += ComboAccountClass_SelectedChanged;
            _controlAccount.DemandEditTags += ControlAccount_DemandEditTags;
            _controlAccount.ReadOnly = false;
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Handles the event when tags are demanded for editing in the account control.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void ControlAccount_DemandEditTags(object sender, EventArgs e)
        {
            var existingTags = MandatoryClient.GetAvailableAccounts()!.GetAvailableTags().ToArray();

            var currentTags = NumberNameDescriptionData.CreateTags(_controlAccount.DisplayTags).ToArray();

            var dialog = new DialogSelectTags();

            // Current tags are merged with every tag already in use for the client, duplicates
            // removed, then sorted by name and value for display.
            var allTags = currentTags
                .Concat(existingTags)
                .Distinct()
                .OrderBy(t => t.Name)
                .ThenBy(t => t.Value)
                .ToArray();

            dialog.Add(allTags, null);
            // The dialog opens with the account's present tags ticked.
            dialog.SetChecked(currentTags);

            var result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                var checkedTags = dialog.GetCheckedTags().ToArray();
                Process(checkedTags);
            }
        }

        private void Process(Tag[] tags)
        {
            var currentTags = NumberNameDescriptionData.CreateTags(_controlAccount.DisplayTags).ToArray();

            // Compared in order. DisplayTags is written back only when the selection actually
            // differs.
            if (!currentTags.SequenceEqual(tags))
            {
                _controlAccount.DisplayTags = NumberNameDescriptionData.TagsToString(tags);
            }
        }

        #endregion

        #region

        /// <summary>
        /// Gets or sets the category of the account associated with this form.
        /// </summary>
        public AccountCategory AccountCategory
        {
            get => _controlAccount.AccountCategory;
            set => _controlAccount.AccountCategory = value;
        }

        /// <summary>
        /// Gets or sets the class of the account associated with this form.
        /// </summary>
        public AccountClass? AccountClass
        {
            get => (AccountClass?)_comboBoxAccountClass.Selected;
            set => _comboBoxAccountClass.Selected = value;
        }

        /// <summary>
        /// Gets or sets the degree of the account associated with this form.
        /// </summary>
        public AccountDegree AccountDegree
        {
            get => _controlNavigator.AccountDegree;
            set => _controlNavigator.AccountDegree = value;
        }

        /// <summary>
        /// Gets the description text associated with the account.
        /// </summary>
        public string AccountDescription => _controlAccount.AccountDescription;

        /// <summary>
        /// Gets the account description including any associated tag information.
        /// </summary>
        public string AccountDescriptionTagsIncluded => _controlAccount.AccountDescriptionTagsIncluded;

        /// <summary>
        /// Gets the name of the account associated with this instance.
        /// </summary>
        public string? AccountName => _controlAccount.AccountName;

        /// <summary>
        /// Gets or sets the account type associated with the current instance.
        /// </summary>
        public IAccountType? AccountType
        {
            get => _controlNavigator.AccountType;
            set => _controlNavigator.AccountType = value;
        }

        /// <summary>
        /// Gets a value indicating whether the current state is locked and cannot be modified.
        /// </summary>
        public bool IsLocked => _controlAccount.IsLocked;

        /// <summary>
        /// Gets a value indicating whether the value is expressed as a percentage and the account degree is Double (main account).
        /// </summary>
        public bool IsPercent => _controlAccount.IsPercent && _controlNavigator.AccountDegree == AccountDegree.Double;

        /// <summary>
        /// Gets or sets the number associated with the account.
        /// </summary>
        public string Number
        {
            get => _controlAccount.AccountNumber;
            set => _controlAccount.AccountNumber = value;
        }

        /// <summary>
        /// Gets the account percentage value, or zero if the account does not support percentage calculations.
        /// </summary>
        public decimal Percent => IsPercent ? _controlAccount.Percent : decimal.Zero;

        /// <summary>
        /// Gets a value indicating whether percentage adjustments are restricted or disabled.
        /// </summary>
        public bool PreventPercent => _controlAccount.PreventPercent;

        /// <summary>
        /// Gets or sets the payment term template string associated with the control.
        /// </summary>
        public string TermOfPaymentTemplate
        {
            // Returns empty while the term field is hidden, so a template left over from an
            // earlier open-item type is not passed on.
            get => _controlAccount.ShowTermOfPayment ? _controlAccount.TermOfPaymentTemplate : string.Empty;
            set => _controlAccount.TermOfPaymentTemplate = value;
        }

        /// <summary>
        /// Adds the specified collection of mandatory client objects to the navigator control.
        /// </summary>
        /// <remarks>Only available mandatory clients are added to the navigator control.</remarks>
        /// <param name="mandatoryClients">An enumerable collection of mandatory client objects to be added. Cannot be null.</param>
        [AddData(AddDataEnum.MandatoryClient)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
            // Only clients that pass Available() are offered in the navigator.
            _controlNavigator.Add(mandatoryClients.Available());
        }

        /// <summary>
        /// Assigns values from the specified object to the corresponding properties of the form controls.
        /// </summary>
        /// <remarks>If the provided object does not match any of the supported types, the method
        /// completes without updating any controls. The method also updates control states and triggers number
        /// suggestions after assignment.</remarks>
        /// <param name="obj">An object representing an account, account class, account type, or mandatory
        /// client. The method updates the corresponding form controls based on the type of the input object.</param>
        public void Select(object obj)
        {
            // Assignments go from client to degree, type and class. The type comes before the
            // class because the class combo is filled from the type's available classes.
            if (obj is IAccount account)
            {
                this.MandatoryClient = account.MandatoryClient;
                this.AccountDegree = account.Degree;
                this.AccountType = account.Type;
                this.AccountClass = account.Class;
                this.AccountCategory = account.Category;
            }
            else if (obj is AccountClass ac)
            {
                this.MandatoryClient = ac.MandatoryClient;
                this.AccountDegree = ac.Degree;
                this.AccountType = ac.Type;
                this.AccountClass = ac;
            }
            else if (obj is IAccountType accountType)
            {
                this.MandatoryClient = accountType.MandatoryClient;
                this.AccountDegree = accountType.ToAccountDegree();
                this.AccountType = accountType;
            }
            else if (obj is IMandatoryClient mc)
            {
                this.MandatoryClient = mc;
            }

            // The number is suggested last, once the class is in place, because the suggestion is
            // taken from the class's accounts.
            UpdateControlsAndStatus();
            this.SuggestNumber();
        }

        /// <summary>
        /// The mandatory client associated with this instance.
        /// </summary>
        public IMandatoryClient? MandatoryClient
        {
            get => _controlNavigator.MandatoryClient;
            set => _controlNavigator.MandatoryClient = value;
        }

        /// <summary>
        /// A property wrapper for the mandatory client feature. 
        /// Allows showing/hiding the associated TableLayoutPanel row.
        /// </summary>
        public bool VisibleMandatoryClient
        {
            get => _tableLayoutPanel.IsVisibleRow(_controlNavigator);

            // The navigator's first row is the client's; 24 matches the absolute row height used
            // by the layout's rows.
            set
            {
                _controlNavigator.ShowMandatoryClient = value;
                _tableLayoutPanel.SetRowVisible(_controlNavigator, value, 24);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the resources used by the form and underlying components.
        /// </summary>
        /// <remarks>Call this method when the form is no longer needed to release unmanaged and managed
        /// resources held by the form and its components.</remarks>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel = new TableLayoutPanel();
            _comboBoxAccountClass = new ComboBoxVisibleUniqueObjectExtended();
            _controlAccount = new ControlAccount();
            _controlNavigator = new ControlNavigator();
            _labelAccountClass = new Label();
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _panelButtons
            //
            _panelButtons.Location = new System.Drawing.Point(0, 439);
            _panelButtons.Size = new System.Drawing.Size(602, 40);
            //
            // _panelContent
            //
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Size = new System.Drawing.Size(602, 439);
            _panelContent.TabIndex = 0;
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 139F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_comboBoxAccountClass, 1, 3);
            _tableLayoutPanel.Controls.Add(_controlAccount, 0, 4);
            _tableLayoutPanel.Controls.Add(_controlNavigator, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelAccountClass, 0, 3);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 15;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(586, 415);
            _tableLayoutPanel.TabIndex = 1;
            // 
            // _comboBoxAccountClass
            // 
            _comboBoxAccountClass.Dock = DockStyle.Fill;
            _comboBoxAccountClass.Location = new System.Drawing.Point(139, 72);
            _comboBoxAccountClass.Margin = new Padding(0);
            _comboBoxAccountClass.MinDropDownWidth = 200;
            _comboBoxAccountClass.Name = "_comboBoxAccountClass";
            _comboBoxAccountClass.SelectedIndex = -1;
            _comboBoxAccountClass.Size = new System.Drawing.Size(447, 24);
            _comboBoxAccountClass.TabIndex = 3;
            // 
            // _controlAccount
            // 
            _controlAccount.AccountCategory = AccountCategory.Undefined;
            _controlAccount.DisplayTags = "";
            _controlAccount.AutoCreateMenuForContext = false;
            _tableLayoutPanel.SetColumnSpan(_controlAccount, 2);
            _controlAccount.ContextMain = null;
            _controlAccount.DefaultContextMenuStrip = null;
            _controlAccount.Dock = DockStyle.Fill;
            _controlAccount.IsLocked = false;
            _controlAccount.IsPercent = false;
            _controlAccount.LabelWidth = 139;
            _controlAccount.Location = new System.Drawing.Point(0, 96);
            _controlAccount.Margin = new Padding(0);
            _controlAccount.Name = "_controlAccount";
            _controlAccount.Percent = new decimal([0, 0, 0, 0]);
            _controlAccount.PreventPercent = false;
            _controlAccount.ReadOnlyPercent = false;
            _tableLayoutPanel.SetRowSpan(_controlAccount, 9);
            _controlAccount.ShowPercent = true;
            _controlAccount.ShowTermOfPayment = true;
            _controlAccount.Size = new System.Drawing.Size(586, 216);
            _controlAccount.SplitSide = SubtotalCondition.Normal;
            _controlAccount.TabIndex = 4;
            _controlAccount.TermOfPaymentTemplate = "";
            _controlAccount.Changed += ControlAccount_Changed;
            // 
            // _controlNavigator
            // 
            _controlNavigator.AutoCreateMenuForContext = false;
            _tableLayoutPanel.SetColumnSpan(_controlNavigator, 2);
            _controlNavigator.ContextMain = null;
            _controlNavigator.DefaultContextMenuStrip = null;
            _controlNavigator.Dock = DockStyle.Fill;
            _controlNavigator.LabelWidth = 139;
            _controlNavigator.Location = new System.Drawing.Point(0, 0);
            _controlNavigator.Margin = new Padding(0);
            _controlNavigator.Name = "_controlNavigator";
            _tableLayoutPanel.SetRowSpan(_controlNavigator, 3);
            _controlNavigator.ShowAccount = false;
            _controlNavigator.ShowAccountDegree5 = false;
            _controlNavigator.Size = new System.Drawing.Size(586, 72);
            _controlNavigator.TabIndex = 1;
            _controlNavigator.TextLabelAccountType = "Konten&art:";
            _controlNavigator.AccountDegreeChanged += ComboNavigator_AccountDegreeChanged;
            _controlNavigator.AccountTypeChanged += ControlNavigator_AccountTypeChanged;
            // 
            // _labelAccountClass
            // 
            _labelAccountClass.AutoSize = true;
            _labelAccountClass.Dock = DockStyle.Fill;
            _labelAccountClass.Location = new System.Drawing.Point(0, 72);
            _labelAccountClass.Margin = new Padding(0, 0, 0, 4);
            _labelAccountClass.Name = "_labelAccountClass";
            _labelAccountClass.Size = new System.Drawing.Size(139, 20);
            _labelAccountClass.TabIndex = 2;
            _labelAccountClass.Text = "Kontenklasse:";
            _labelAccountClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // FormCreateAccount
            //
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(602, 501);
            MinimumSize = new System.Drawing.Size(440, 400);
            Name = "FormCreateAccount";
            Text = "Konto anlegen";
            Activated += FormCreateAccount_Activated;
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Determines whether the dialog can accept the current input based on validation of selected options, account
        /// type, account class, account number, account name, account category, and terms of payment.
        /// </summary>
        /// <remarks>If any required field is missing or contains invalid data, the dialog is marked as
        /// unable to accept with an appropriate status message. If all required fields are valid, the dialog is marked
        /// as ready to accept. This method updates the dialog's accept state based on the validation results.</remarks>
        protected override void UpdateCanAccept()
        {
            // Checks run in form order and stop at the first failure, so the status line always
            // names the earliest missing or invalid entry.
            if (MandatoryClient == null)
            {
                CanNotAccept(Properties.Resources.StatusSelectMandatoryClient);
                return;
            }

            if (AccountType == null)
            {
                CanNotAccept(Properties.Resources.StatusSelectAccountType);
                return;
            }

            if (AccountClass == null)
            {
                CanNotAccept(Properties.Resources.StatusSelectAccountClass);
                return;
            }

            // A blank number gets its own message before the format check runs.
            if (string.IsNullOrWhiteSpace(Number))
            {
                CanNotAccept(Properties.Resources.StatusEnterNumber);
                return;
            }

            if (!Util.IsValidNumber(Number))
            {
                CanNotAccept(ReportsLib.Properties.Resources.StatusInvalidNumber);
                return;
            }

            // Runs only after the format check above has passed. An available account already
            // using this number blocks creation, and the message names that account.
            if (AccountType.HasAvailableAccountWithNumber(Number))
            {
                var m = string.Format(Properties.Resources.StatusNumberConflict, _controlNavigator.AccountType!.GetAvailableAccountByNumber(Number));
                CanNotAccept(m);
                return;
            }

            if (string.IsNullOrWhiteSpace(AccountName))
            {
                CanNotAccept(Properties.Resources.StatusEnterName);
                return;
            }

            // None is the initial category, so the user must pick one explicitly.
            if (AccountCategory == AccountCategory.Undefined)
            {
                CanNotAccept(Properties.Resources.StatusSelectAccountCategory);
                return;
            }

            // The term text is checked only while the term field is shown.
            if (_controlAccount.ShowTermOfPayment && !TermOfPaymentParser.IsValidTermString(_controlAccount.TermOfPaymentTemplate))
            {
                CanNotAccept(Properties.Resources.StatusUnreadableTermOfPayment);
                return;
            }

            CanAccept(Properties.Resources.StatusReady);
        }

        /// <summary>
        /// Updates percentage, term of payment, and split side controls, and re-evaluates whether the dialog can be accepted.
        /// </summary>
        private void UpdateControlsAndStatus()
        {
            this.UpdatePercent();

            this.UpdateSplitSide();

            this.UpdateTermOfPayment();

            this.UpdateCanAccept();
        }

        /// <summary>
        /// The controls and all checks, including the number conflict, are re-evaluated each time
        /// the form is activated.
        /// </summary>
        private void FormCreateAccount_Activated(object? sender, EventArgs e)
        {
            this.UpdateControlsAndStatus();
        }

        /// <summary>
        /// Suggests the next available account number if the current number is empty or still the previous suggestion.
        /// </summary>
        private void SuggestNumber()
        {
            // An existing number is overwritten only when it is blank or still equal to the last
            // suggestion, so a number the user typed survives later class changes. With no class
            // selected nothing changes, and the old suggestion is kept for the next comparison.
            if (_suggestion == Number || string.IsNullOrWhiteSpace(Number))
            {
                if (AccountClass != null)
                {
                    _suggestion = Util.NextNumber(AccountClass.GetAvailableAccounts());
                    Number = _suggestion;
                }
            }
        }

        private void UpdateAccountClasses()
        {
            // Clearing first drops the previous type's classes. With no type the list stays empty,
            // and acceptance then stops at the class check.
            _comboBoxAccountClass.Clear();

            if (_controlNavigator.AccountType != null)
            {
                _comboBoxAccountClass.Add(_controlNavigator.AccountType.GetAvailableAccountClasses());
            }
        }

        /// <summary>
        /// Determines whether the split side should be shown based on the account degree.
        /// </summary>
        private void UpdateSplitSide()
        {
            // Same degree condition as IsPercent; the split side applies only to main (Double)
            // accounts.
            _controlAccount.ShowSplitSide = _controlNavigator.AccountDegree == AccountDegree.Double;
        }

        /// <summary>
        /// Determines whether the percentage value should be shown based on the account degree and main account type.
        /// </summary>
        private void UpdatePercent()
        {
            // The percentage field appears only for main (Double) accounts whose type is not an
            // open-item main account type.
            _controlAccount.ShowPercent = _controlNavigator.AccountDegree == AccountDegree.Double &&
                                        !((IMainAccountType?)_controlNavigator.AccountType)
                                            .GetIfNotNull(at => at.OpenItem == true);
        }

        /// <summary>
        /// Updates the visibility of the payment term controls based on the selected account type.
        /// </summary>
        private void UpdateTermOfPayment()
        {
            // Payment terms are shown only for main account types with OpenItem true. A null or
            // false OpenItem hides them, as does any other type.
            _controlAccount.ShowTermOfPayment = AccountType is IMainAccountType mat && mat.OpenItem == true;
        }

        /// <summary>
        /// A new class means a new set of accounts, so the suggested number is recomputed before
        /// the accept state.
        /// </summary>
        private void ComboAccountClass_SelectedChanged(object? sender, EventArgs e)
        {
            SuggestNumber();
            UpdateCanAccept();
        }

        /// <summary>
        /// Percentage and split side depend on the degree. Payment terms depend only on the type
        /// and are left alone.
        /// </summary>
        private void ComboNavigator_AccountDegreeChanged(object? sender, EventArgs e)
        {
            UpdatePercent();
            UpdateSplitSide();
            UpdateCanAccept();
        }

        private void ControlAccount_Changed(object? sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        /// <summary>
        /// A new type changes which term, class and percentage options apply, so all of them are
        /// refreshed here.
        /// </summary>
        private void ControlNavigator_AccountTypeChanged(object? sender, EventArgs e)
        {
            UpdateTermOfPayment();
            UpdateAccountClasses();
            UpdatePercent();
            UpdateSplitSide();
        }
    }
}
