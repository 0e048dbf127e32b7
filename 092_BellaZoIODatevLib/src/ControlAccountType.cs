/*
 * A WinForms user control that shows and edits an account type as four radio buttons: impersonal
 * account, personal account, cost 1 and cost 2. Reading AccountType derives the value from
 * whichever button is checked. Setting AccountType checks the matching button, rewrites the Allow
 * flags and then enables only the buttons that are checked or allowed. As a result, impersonal and
 * personal can be swapped freely, while a cost type keeps the other types locked. A property
 * change is raised from the setter and also whenever any button becomes checked, whether by the
 * user or by code.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Darstellung und Bearbeitung der Kontenart
    /// </summary>
    public class ControlAccountType : ControlStandard
    {
        /// <summary>
        /// Set runs before the CheckedChanged handlers are attached, so the initial selection
        /// raises no property change.
        /// </summary>
        public ControlAccountType()
        {
            InitializeComponent();

            Set(DatevAccountType.ImpersonalAccount);

            _radioButtonImpersonalAccount.CheckedChanged += RadioButtonAccountType_CheckedChanged;
            _radioButtonPersonalAccount.CheckedChanged += RadioButtonAccountType_CheckedChanged;
            _radioButtonCost1.CheckedChanged += RadioButtonAccountType_CheckedChanged;
            _radioButtonCost2.CheckedChanged += RadioButtonAccountType_CheckedChanged;
        }

        /// <summary>
        /// Kontenart
        /// </summary>
        public DatevAccountType AccountType
        {
            // No backing field: every read asks the radio buttons, so the value always matches
            // what is on screen.
            get => GetAccountType();
            set
            {
                // Skipping equal values keeps an unchanged assignment from touching the buttons or
                // raising a change.
                if (value != AccountType)
                {
                    Set(value);
                    OnPropertyChanged(nameof(AccountType));
                }
            }
        }

        /// <summary>
        /// The Allow flags are read only by SetRadioButtonsEnabled, which runs only from Set, so
        /// assigning them from outside takes effect at the next AccountType change.
        /// </summary>
        public bool AllowTypeImpersonalAccount { get; set; }

        public bool AllowTypePersonalAccount { get; set; }

        public bool AllowTypeCost1 { get; set; }

        public bool AllowTypeCost2 { get; set; }

        private void RadioButtonAccountType_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires both on the button losing its check and on the one gaining it;
            // reacting only to the checked one raises a single notification per switch.
            if (((RadioButton)sender).Checked)
            {
                OnPropertyChanged(nameof(AccountType));
            }
        }

        /// <summary>
        /// Buttons are tested in the order cost 1, cost 2, personal, and impersonal is the fallback
        /// when none is checked.
        /// </summary>
        private DatevAccountType GetAccountType()
        {
            if (_radioButtonCost1.Checked)
            {
                return DatevAccountType.Cost1Account;
            }

            if (_radioButtonCost2.Checked)
            {
                return DatevAccountType.Cost2Account;
            }

            if (_radioButtonPersonalAccount.Checked)
            {
                return DatevAccountType.PersonalAccount;
            }

            return DatevAccountType.ImpersonalAccount;
        }

        /// <summary>
        /// Example: PersonalAccount allows impersonal and personal and disallows both cost types,
        /// so the cost buttons get disabled. Cost2Account and Cost1Account leave the other cost
        /// flag untouched. A value matching no branch changes no button or flag, but enabling is
        /// still re-evaluated.
        /// </summary>
        private void Set(DatevAccountType accountType)
        {
            if (accountType == DatevAccountType.Cost2Account)
            {
                _radioButtonCost2.Checked = true;
                AllowTypeCost2 = true;
                AllowTypeImpersonalAccount = false;
                AllowTypePersonalAccount = false;
            }
            else if (accountType == DatevAccountType.Cost1Account)
            {
                _radioButtonCost1.Checked = true;
                AllowTypeCost1 = true;
                AllowTypeImpersonalAccount = false;
                AllowTypePersonalAccount = false;
            }
            else if (accountType == DatevAccountType.PersonalAccount)
            {
                _radioButtonPersonalAccount.Checked = true;
                AllowTypeImpersonalAccount = true;
                AllowTypePersonalAccount = true;
                AllowTypeCost1 = false;
                AllowTypeCost2 = false;
            }
            else if (accountType == DatevAccountType.ImpersonalAccount)
            {
                _radioButtonImpersonalAccount.Checked = true;
                AllowTypeImpersonalAccount = true;
                AllowTypePersonalAccount = true;
                AllowTypeCost1 = false;
                AllowTypeCost2 = false;
            }

            SetRadioButtonsEnabled();
        }

        private void SetRadioButtonsEnabled()
        {
            // A checked button stays enabled even when its type is not allowed, so the current
            // selection is never greyed out.
            _radioButtonImpersonalAccount.Enabled = _radioButtonImpersonalAccount.Checked || AllowTypeImpersonalAccount;
            _radioButtonPersonalAccount.Enabled = _radioButtonPersonalAccount.Checked || AllowTypePersonalAccount;
            _radioButtonCost1.Enabled = _radioButtonCost1.Checked || AllowTypeCost1;
            _radioButtonCost2.Enabled = _radioButtonCost2.Checked || AllowTypeCost2;
        }

        #region Visual Studio Designer generated code

        private IContainer components = null;
        private Panel _panelContent;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelAccountType;
        private RadioButton _radioButtonImpersonalAccount;
        private RadioButton _radioButtonCost2;
        private RadioButton _radioButtonCost1;
        private RadioButton _radioButtonPersonalAccount;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer presets the impersonal button as checked and places the label in column 0
        /// and the four buttons in columns 1 to 4 of one row.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _panelContent = new Panel();
            _tableLayoutPanel = new TableLayoutPanel();
            _radioButtonCost2 = new RadioButton();
            _radioButtonCost1 = new RadioButton();
            _radioButtonPersonalAccount = new RadioButton();
            _radioButtonImpersonalAccount = new RadioButton();
            _labelAccountType = new Label();
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Dock = DockStyle.Fill;
            _panelContent.Location = new Point(0, 0);
            _panelContent.Name = "_panelContent";
            _panelContent.Size = new Size(550, 42);
            _panelContent.TabIndex = 0;
            _tableLayoutPanel.ColumnCount = 6;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_radioButtonCost2, 4, 0);
            _tableLayoutPanel.Controls.Add(_radioButtonCost1, 3, 0);
            _tableLayoutPanel.Controls.Add(_radioButtonPersonalAccount, 2, 0);
            _tableLayoutPanel.Controls.Add(_radioButtonImpersonalAccount, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelAccountType, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(550, 42);
            _tableLayoutPanel.TabIndex = 0;
            _radioButtonCost2.AutoSize = true;
            _radioButtonCost2.Dock = DockStyle.Fill;
            _radioButtonCost2.Location = new Point(416, 0);
            _radioButtonCost2.Margin = new Padding(0);
            _radioButtonCost2.Name = "_radioButtonCost2";
            _radioButtonCost2.Size = new Size(104, 24);
            _radioButtonCost2.TabIndex = 7;
            _radioButtonCost2.Text = "Kost 2";
            _radioButtonCost2.UseVisualStyleBackColor = true;
            _radioButtonCost1.AutoSize = true;
            _radioButtonCost1.Dock = DockStyle.Fill;
            _radioButtonCost1.Location = new Point(312, 0);
            _radioButtonCost1.Margin = new Padding(0);
            _radioButtonCost1.Name = "_radioButtonCost1";
            _radioButtonCost1.Size = new Size(104, 24);
            _radioButtonCost1.TabIndex = 6;
            _radioButtonCost1.Text = "Kost 1";
            _radioButtonCost1.UseVisualStyleBackColor = true;
            _radioButtonPersonalAccount.AutoSize = true;
            _radioButtonPersonalAccount.Dock = DockStyle.Fill;
            _radioButtonPersonalAccount.Location = new Point(208, 0);
            _radioButtonPersonalAccount.Margin = new Padding(0);
            _radioButtonPersonalAccount.Name = "_radioButtonPersonalAccount";
            _radioButtonPersonalAccount.Size = new Size(104, 24);
            _radioButtonPersonalAccount.TabIndex = 5;
            _radioButtonPersonalAccount.Text = "Personenkonto";
            _radioButtonPersonalAccount.UseVisualStyleBackColor = true;
            _radioButtonImpersonalAccount.AutoSize = true;
            _radioButtonImpersonalAccount.Checked = true;
            _radioButtonImpersonalAccount.Dock = DockStyle.Fill;
            _radioButtonImpersonalAccount.Location = new Point(104, 0);
            _radioButtonImpersonalAccount.Margin = new Padding(0);
            _radioButtonImpersonalAccount.Name = "_radioButtonImpersonalAccount";
            _radioButtonImpersonalAccount.Size = new Size(104, 24);
            _radioButtonImpersonalAccount.TabIndex = 4;
            _radioButtonImpersonalAccount.TabStop = true;
            _radioButtonImpersonalAccount.Text = "Sachkonto";
            _radioButtonImpersonalAccount.UseVisualStyleBackColor = true;
            _labelAccountType.AutoSize = true;
            _labelAccountType.Dock = DockStyle.Fill;
            _labelAccountType.Location = new Point(0, 0);
            _labelAccountType.Margin = new Padding(0);
            _labelAccountType.Name = "_labelAccountType";
            _labelAccountType.Size = new Size(104, 24);
            _labelAccountType.TabIndex = 2;
            _labelAccountType.Text = "Kontenart:";
            _labelAccountType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_panelContent);
            Name = "ControlAccountType";
            Size = new Size(550, 42);
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            base.ResumeLayout(false);
        }

        #endregion
    }
}
