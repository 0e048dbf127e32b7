using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Mapping.CreateLinks {

    partial class FormCreateLinks {

        private IContainer components = null;

        protected override void Dispose(Boolean disposing) {

            if(disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private BellaZo.Base.Lib.ControlNavigator _navigator;

        private Label _labelParentRow;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxRow;
        private Label _labelRowSchema;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxRowSchema;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAlternativeRow;
        private Label _labelSwitch;
        private BellaZo.Mapping.Lib.ControlSwitchParent _controlSwitchParent;
        private Label _labelAlternativeRow;

        private BellaZo.Base.Lib.ControlMandatoryClientTree _controlMandatoryClientTree;

        private TableLayoutPanel _tableLayoutPanel;

        private Label _labelAccounts;

        private BellaZo.Mapping.Lib.ControlAccountLimitation _controlAccountLimitation;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {

            this.components = new System.ComponentModel.Container();

            this._comboBoxAlternativeRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelSwitch = new System.Windows.Forms.Label();
            this._labelAlternativeRow = new System.Windows.Forms.Label();

            this._navigator = new BellaZo.Base.Lib.ControlNavigator();

            this._labelParentRow = new System.Windows.Forms.Label();
            this._comboBoxRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();

            this._labelRowSchema = new System.Windows.Forms.Label();
            this._comboBoxRowSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();

            this._controlMandatoryClientTree = new BellaZo.Base.Lib.ControlMandatoryClientTree();

            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();

            this._labelAccounts = new System.Windows.Forms.Label();

            this._controlSwitchParent = new BellaZo.Mapping.Lib.ControlSwitchParent();

            this._controlAccountLimitation = new BellaZo.Mapping.Lib.ControlAccountLimitation();

            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            //
            // _panelButtons
            //

            this._panelButtons.Location = new System.Drawing.Point(0, 498);
            this._panelButtons.Size = new System.Drawing.Size(784, 41);
            this._panelButtons.TabIndex = 8;

            //
            // _panelContent
            //

            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(784, 498);

            //
            // _comboBoxAlternativeRow
            //

            this._comboBoxAlternativeRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAlternativeRow.Location = new System.Drawing.Point(104, 144);
            this._comboBoxAlternativeRow.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAlternativeRow.MinDropDownWidth = 200;
            this._comboBoxAlternativeRow.Name = "_comboBoxAlternativeRow";
            this._comboBoxAlternativeRow.SelectedIndex = -1;
            this._comboBoxAlternativeRow.Size = new System.Drawing.Size(664, 24);
            this._comboBoxAlternativeRow.TabIndex = 6;
            this._comboBoxAlternativeRow.Changed += new System.EventHandler(this._comboBoxAlternativeRow_Changed);

            //
            // _labelSwitch
            //

            this._labelSwitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSwitch.Location = new System.Drawing.Point(0, 120);
            this._labelSwitch.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelSwitch.Name = "_labelSwitch";
            this._labelSwitch.Size = new System.Drawing.Size(104, 20);
            this._labelSwitch.TabIndex = 0;
            this._labelSwitch.Text = "&Ausnahme:";
            this._labelSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //
            // _labelAlternativeRow
            //

            this._labelAlternativeRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAlternativeRow.Location = new System.Drawing.Point(0, 144);
            this._labelAlternativeRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAlternativeRow.Name = "_labelAlternativeRow";
            this._labelAlternativeRow.Size = new System.Drawing.Size(104, 20);
            this._labelAlternativeRow.TabIndex = 0;
            this._labelAlternativeRow.Text = "&Zeile:";
            this._labelAlternativeRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //
            // _navigator
            //

            this._navigator.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            this._navigator.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._navigator, 2);
            this._navigator.ContextMain = null;
            this._navigator.DefaultContextMenuStrip = null;
            this._navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._navigator.Location = new System.Drawing.Point(0, 48);
            this._navigator.Margin = new System.Windows.Forms.Padding(0);
            this._navigator.Name = "_navigator";
            this._tableLayoutPanel.SetRowSpan(this._navigator, 2);
            this._navigator.ShowAccount = false;
            this._navigator.ShowAccountType = false;
            this._navigator.Size = new System.Drawing.Size(768, 48);
            this._navigator.TabIndex = 3;
            this._navigator.TextLabelAccountType = "Konten&art:";
            this._navigator.AccountDegreeChanged += new System.EventHandler(this._comboNavigator_AccountDegreeChanged);
            this._navigator.MandatoryClientChanged += new System.EventHandler(this._comboNavigator_MandatoryClientChanged);

            //
            // _labelParentRow
            //

            this._labelParentRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelParentRow.Location = new System.Drawing.Point(0, 24);
            this._labelParentRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelParentRow.Name = "_labelParentRow";
            this._labelParentRow.Size = new System.Drawing.Size(104, 20);
            this._labelParentRow.TabIndex = 0;
            this._labelParentRow.Text = "Zeile:";
            this._labelParentRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //
            // _comboBoxRow
            //

            this._comboBoxRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRow.Location = new System.Drawing.Point(104, 24);
            this._comboBoxRow.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxRow.MinDropDownWidth = 200;
            this._comboBoxRow.Name = "_comboBoxRow";
            this._comboBoxRow.SelectedIndex = -1;
            this._comboBoxRow.Size = new System.Drawing.Size(664, 24);
            this._comboBoxRow.TabIndex = 2;
            this._comboBoxRow.Changed += new System.EventHandler(this._comboBoxRow_Changed);

            //
            // _labelRowSchema
            //

            this._labelRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelRowSchema.Location = new System.Drawing.Point(0, 0);
            this._labelRowSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRowSchema.Name = "_labelRowSchema";
            this._labelRowSchema.Size = new System.Drawing.Size(104, 20);
            this._labelRowSchema.TabIndex = 0;
            this._labelRowSchema.Text = "Zeilen-Schema:";
            this._labelRowSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //
            // _comboBoxRowSchema
            //

            this._comboBoxRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRowSchema.Location = new System.Drawing.Point(104, 0);
            this._comboBoxRowSchema.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxRowSchema.MinDropDownWidth = 200;
            this._comboBoxRowSchema.Name = "_comboBoxRowSchema";
            this._comboBoxRowSchema.SelectedIndex = -1;
            this._comboBoxRowSchema.Size = new System.Drawing.Size(664, 24);
            this._comboBoxRowSchema.TabIndex = 1;
            this._comboBoxRowSchema.Changed += new System.EventHandler(this._comboBoxRowSchema_Changed);

            //
            // _controlMandatoryClientTree
            //

            this._controlMandatoryClientTree.CheckBoxes = true;
            this._tableLayoutPanel.SetColumnSpan(this._controlMandatoryClientTree, 2);
            this._controlMandatoryClientTree.ContextMain = null;
            this._controlMandatoryClientTree.DefaultContextMenuStrip = null;
            this._controlMandatoryClientTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlMandatoryClientTree.Location = new System.Drawing.Point(0, 176);
            this._controlMandatoryClientTree.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._controlMandatoryClientTree.Name = "_controlMandatoryClientTree";
            this._controlMandatoryClientTree.ReadOnly = false;
            this._controlMandatoryClientTree.Size = new System.Drawing.Size(768, 298);
            this._controlMandatoryClientTree.TabIndex = 7;
            this._controlMandatoryClientTree.CheckChanged += new System.EventHandler(this._controlAccountTree_CheckChanged);

            //
            // _tableLayoutPanel
            //

            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelAccounts, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._controlMandatoryClientTree, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAlternativeRow, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._labelParentRow, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._controlSwitchParent, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._labelSwitch, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._navigator, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRowSchema, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelRowSchema, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRow, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelAlternativeRow, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._controlAccountLimitation, 1, 4);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 8;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(768, 474);
            this._tableLayoutPanel.TabIndex = 0;

            //
            // _labelAccounts
            //

            this._labelAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccounts.Location = new System.Drawing.Point(0, 96);
            this._labelAccounts.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccounts.Name = "_labelAccounts";
            this._labelAccounts.Size = new System.Drawing.Size(104, 20);
            this._labelAccounts.TabIndex = 0;
            this._labelAccounts.Text = "Konten:";
            this._labelAccounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //
            // _controlSwitchParent
            //

            this._controlSwitchParent.AutoCreateMenuForContext = false;
            this._controlSwitchParent.ContextMain = null;
            this._controlSwitchParent.DefaultContextMenuStrip = null;
            this._controlSwitchParent.LabelWidth = 20;
            this._controlSwitchParent.Location = new System.Drawing.Point(104, 120);
            this._controlSwitchParent.Margin = new System.Windows.Forms.Padding(0);
            this._controlSwitchParent.Name = "_controlSwitchParent";
            this._controlSwitchParent.Selected = BellaZo.Mapping.Lib.Switch.Never;
            this._controlSwitchParent.Size = new System.Drawing.Size(520, 24);
            this._controlSwitchParent.TabIndex = 5;
            this._controlSwitchParent.Changed += new System.EventHandler(this._controlSwitchParent_Changed);

            //
            // _controlAccountLimitation
            //

            this._controlAccountLimitation.ContextMain = null;
            this._controlAccountLimitation.DefaultContextMenuStrip = null;
            this._controlAccountLimitation.Dock = System.Windows.Forms.DockStyle.Left;
            this._controlAccountLimitation.Location = new System.Drawing.Point(104, 96);
            this._controlAccountLimitation.Margin = new System.Windows.Forms.Padding(0);
            this._controlAccountLimitation.Name = "_controlAccountLimitation";
            this._controlAccountLimitation.Selected = BellaZo.Mapping.Lib.AccountLimitation.LimitationNotUsed;
            this._controlAccountLimitation.Size = new System.Drawing.Size(400, 24);
            this._controlAccountLimitation.TabIndex = 4;
            this._controlAccountLimitation.Changed += new System.EventHandler(this._controlAccountLimitation_Changed);

            //
            // FormCreateLinks
            //

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FormCreateLinks";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Zuordnungen anlegen";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCreateLinks_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCreateLinks_FormClosed);
            this.Load += new EventHandler(this.FormCreateLinks_Load);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
