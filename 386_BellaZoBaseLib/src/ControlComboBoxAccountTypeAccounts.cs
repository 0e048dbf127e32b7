/*
 * Lets the user pick an account type from the combo box and then narrow it to a subset of that
 * type's accounts through a dialog opened by the side button. Choosing a type resets the selection
 * to every account the type offers. It then updates the button and raises AccountTypeChanged and
 * OnChanged. The button shows how many accounts are selected, or "alle" when the count matches
 * everything available. Locked accounts are handed to the dialog along with the current selection,
 * and only an OK result replaces the selection.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    public partial class ControlComboBoxAccountTypeAccounts : ControlStandard
    {
        /// <summary>
        /// Current selection behind the button caption; it is refilled with all available accounts
        /// on each type change.
        /// </summary>
        private readonly List<IAccount> _accounts = new List<IAccount>();
        /// <summary>
        /// Passed to the selection dialog; neither Clear nor a type change empties this list.
        /// </summary>
        private readonly List<IAccount> _lockedAccounts = new List<IAccount>();

        public ControlComboBoxAccountTypeAccounts()
        {
            this.InitializeComponent();
        }

        public event EventHandler AccountTypeChanged;

        public IAccountType AccountType
        {
            get { return (IAccountType)_comboBox.Selected; }
            set { _comboBox.Selected = value; }
        }

        /// <summary>
        /// Compares counts only: with 5 available and 3 selected it is true, and with 5 of 5 it is
        /// false. With no type it is always true.
        /// </summary>
        public bool AccountsFiltered
        {
            get { return this.AccountType == null || (this.AccountType.GetAvailableAccounts().Count() != this.GetAccounts().Count()); }
        }

        public void AddRange(IEnumerable<IAccountType> accountTypes)
        {
            _comboBox.Clear();
            _comboBox.Add<IAccountType>(accountTypes);
        }

        public void Clear()
        {
            _comboBox.Clear();
            _accounts.Clear();

            this.UpdateButtonText();
            this.UpdateButtonEnabled();
        }

        public IEnumerable<IAccount> GetAccounts()
        {
            return _accounts.AsReadOnly();
        }

        /// <summary>
        /// Every account must share one type equal to AccountType, or an exception is thrown
        /// (Single fails on mixed types). An empty list just empties the selection. Only the
        /// caption is refreshed and no Changed event is raised.
        /// </summary>
        public void SetAccounts(List<IAccount> accounts)
        {
            if (accounts.Any())
            {
                if (this.AccountType != accounts.Select(a => a.Type).Distinct().Single())
                    throw new ArgumentException("accounts");
            }

            _accounts.Clear();
            _accounts.AddRange(accounts);

            this.UpdateButtonText();
        }

        public void SetLockedAccounts(IAccount[] accounts)
        {
            // Rejects both a null array and any null element before replacing the locked list.
            Condition.ArgumentIsNotNull(accounts, nameof(accounts));
            Condition.ArgumentsAreNotNull(accounts, nameof(accounts), null);

            _lockedAccounts.Clear();
            _lockedAccounts.AddRange(accounts);
        }

        private void OnAccountTypeChanged(EventArgs e)
        {
            this.AccountTypeChanged?.Invoke(this, e);
        }

        private void UpdateButtonEnabled()
        {
            _button.Enabled = this.AccountType != null;
        }

        /// <summary>
        /// Shows the selected count in invariant digits, or "alle" when nothing is filtered out.
        /// </summary>
        private void UpdateButtonText()
        {
            if (this.AccountType == null)
                _button.Text = string.Empty;
            else
            {
                _button.Text = this.AccountsFiltered ? this.GetAccounts().Count().ToString(CultureInfo.InvariantCulture) : "alle";
            }
        }

        private void _button_Click(object sender, EventArgs e)
        {
            var form = new FormDialogSelectAccounts();

            form.Set(this.AccountType, this.GetAccounts().ToArray(), _lockedAccounts.ToArray());

            // A cancelled dialog leaves the selection untouched and raises no event.
            if (form.ShowDialog() == DialogResult.OK)
            {
                _accounts.Clear();

                _accounts.AddRange(form.GetCheckedAccounts());

                this.UpdateButtonText();
                this.OnChanged();
            }
        }

        private void _comboBox_SelectedChanged(object sender, EventArgs e)
        {
            // The list is rebuilt before the caption is updated, so the count or "alle" reflects
            // the newly chosen type.
            _accounts.Clear();

            if (this.AccountType != null)
                _accounts.AddRange(this.AccountType.GetAvailableAccounts());

            this.UpdateButtonEnabled();
            this.UpdateButtonText();

            this.OnAccountTypeChanged(EventArgs.Empty);
            this.OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBox = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._button = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this._tableLayoutPanel.Controls.Add(this._comboBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._button, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 24);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _comboBox
            // 
            this._comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this._comboBox.MinDropDownWidth = 200;
            this._comboBox.Name = "_comboBox";
            this._comboBox.SelectedIndex = -1;
            this._comboBox.Size = new System.Drawing.Size(344, 24);
            this._comboBox.TabIndex = 0;
            this._comboBox.SelectedChanged += new System.EventHandler(this._comboBox_SelectedChanged);
            // 
            // _button
            // 
            this._button.Dock = System.Windows.Forms.DockStyle.Fill;
            this._button.Enabled = false;
            this._button.Location = new System.Drawing.Point(352, 0);
            this._button.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this._button.Name = "_button";
            this._button.Size = new System.Drawing.Size(48, 21);
            this._button.TabIndex = 1;
            this._button.UseVisualStyleBackColor = true;
            this._button.Click += new System.EventHandler(this._button_Click);
            // 
            // ControlComboBoxAccountTypeAccounts
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.LabelWidth = 100;
            this.Name = "ControlComboBoxAccountTypeAccounts";
            this.Size = new System.Drawing.Size(400, 24);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBox;
        private System.Windows.Forms.Button _button;
    }
}
