using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Budget.CreatePosition
{
    partial class FormCreatePosition
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new TableLayoutPanel();
            this._comboBoxRow = new ComboBoxVisibleUniqueObjectExtended();
            this._labelRow = new Label();
            this._comboBoxPlan = new ComboBoxVisibleUniqueObjectExtended();
            this._labelPlan = new Label();
            this._controlNumberNameDescription = new ControlNumberNameDescription();
            this._controlSelectAccounts = new ControlSelectAccounts();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new Point(0, 510);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Padding = new Padding(8, 16, 8, 16);
            this._panelContent.Size = new Size(434, 510);
            this._panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this._tableLayoutPanel.Controls.Add(this._comboBoxRow, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelRow, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxPlan, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelPlan, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._controlSelectAccounts, 0, 5);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 10;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this._tableLayoutPanel.Size = new Size(418, 478);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _comboBoxRow
            // 
            this._comboBoxRow.Dock = DockStyle.Fill;
            this._comboBoxRow.Location = new Point(104, 24);
            this._comboBoxRow.Margin = new Padding(0);
            this._comboBoxRow.MinDropDownWidth = 200;
            this._comboBoxRow.Name = "_comboBoxRow";
            this._comboBoxRow.SelectedIndex = -1;
            this._comboBoxRow.Size = new Size(314, 24);
            this._comboBoxRow.TabIndex = 3;
            this._comboBoxRow.SelectedChanged += _comboBoxRow_SelectedChanged;
            // 
            // _labelRow
            // 
            this._labelRow.Dock = DockStyle.Fill;
            this._labelRow.Location = new Point(0, 24);
            this._labelRow.Margin = new Padding(0, 0, 0, 4);
            this._labelRow.Name = "_labelRow";
            this._labelRow.Size = new Size(104, 20);
            this._labelRow.TabIndex = 2;
            this._labelRow.Text = "Zeile:";
            this._labelRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxPlan
            // 
            this._comboBoxPlan.Dock = DockStyle.Fill;
            this._comboBoxPlan.Location = new Point(104, 0);
            this._comboBoxPlan.Margin = new Padding(0);
            this._comboBoxPlan.MinDropDownWidth = 200;
            this._comboBoxPlan.Name = "_comboBoxPlan";
            this._comboBoxPlan.SelectedIndex = -1;
            this._comboBoxPlan.Size = new Size(314, 24);
            this._comboBoxPlan.TabIndex = 1;
            this._comboBoxPlan.Changed += _comboBoxPlan_Changed;
            // 
            // _labelPlan
            // 
            this._labelPlan.Dock = DockStyle.Fill;
            this._labelPlan.Location = new Point(0, 0);
            this._labelPlan.Margin = new Padding(0, 0, 0, 4);
            this._labelPlan.Name = "_labelPlan";
            this._labelPlan.Size = new Size(104, 20);
            this._labelPlan.TabIndex = 0;
            this._labelPlan.Text = "Plan:";
            this._labelPlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = DockStyle.Fill;
            this._controlNumberNameDescription.Location = new Point(0, 48);
            this._controlNumberNameDescription.Margin = new Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new Size(418, 72);
            this._controlNumberNameDescription.TabIndex = 4;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += _controlNumberNameDescription_Changed;
            // 
            // _controlSelectAccounts
            // 
            this._controlSelectAccounts.AccountDegree = BellaZo.Base.Lib.AccountDegree.Undefined;
            this._controlSelectAccounts.AccountType = null;
            this._controlSelectAccounts.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlSelectAccounts, 2);
            this._controlSelectAccounts.ContextMain = null;
            this._controlSelectAccounts.DefaultContextMenuStrip = null;
            this._controlSelectAccounts.Dock = DockStyle.Fill;
            this._controlSelectAccounts.Location = new Point(0, 120);
            this._controlSelectAccounts.MandatoryClient = null;
            this._controlSelectAccounts.Margin = new Padding(0);
            this._controlSelectAccounts.Name = "_controlSelectAccounts";
            this._tableLayoutPanel.SetRowSpan(this._controlSelectAccounts, 5);
            this._controlSelectAccounts.Size = new Size(418, 358);
            this._controlSelectAccounts.TabIndex = 5;
            this._controlSelectAccounts.VisibleAccountDegree = true;
            this._controlSelectAccounts.VisibleMandatoryClient = true;
            this._controlSelectAccounts.Changed += _controlSelectAccounts_Changed;
            // 
            // FormCreatePosition
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new Size(434, 572);
            this.MinimumSize = new Size(440, 242);
            this.Name = "FormCreatePosition";
            this.Text = "Position anlegen";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
