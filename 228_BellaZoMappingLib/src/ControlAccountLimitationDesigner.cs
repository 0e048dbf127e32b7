/*
 * Designer-generated layout: a one-row table fills the control. The all-accounts and not-used
 * buttons sit in two fixed 104-pixel columns, the not-used-and-booked button fills the rest, and
 * the not-used button is checked at start.
 */
using System.Windows.Forms;

namespace BellaZo.Mapping.Lib
{
    partial class ControlAccountLimitation
    {
        #region Component Designer generated code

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
            // The designer's components are released only when called from Dispose rather than a
            // finalizer. The base class then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._radioButtonNotUsedAndBooked = new RadioButton();
            this._radioButtonNotUsed = new RadioButton();
            this._radioButtonAllAccounts = new RadioButton();
            this._tableLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._radioButtonNotUsedAndBooked, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonNotUsed, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._radioButtonAllAccounts, 0, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 20);
            this._tableLayoutPanel.TabIndex = 0;
            this._radioButtonNotUsedAndBooked.Dock = DockStyle.Fill;
            this._radioButtonNotUsedAndBooked.FlatStyle = FlatStyle.System;
            this._radioButtonNotUsedAndBooked.Location = new System.Drawing.Point(208, 0);
            this._radioButtonNotUsedAndBooked.Margin = new Padding(0);
            this._radioButtonNotUsedAndBooked.Name = "_radioButtonNotUsedAndBooked";
            this._radioButtonNotUsedAndBooked.Size = new System.Drawing.Size(192, 20);
            this._radioButtonNotUsedAndBooked.TabIndex = 15;
            this._radioButtonNotUsedAndBooked.Text = "Nicht zugeordnet, gebucht";
            this._radioButtonNotUsed.Checked = true;
            this._radioButtonNotUsed.Dock = DockStyle.Fill;
            this._radioButtonNotUsed.FlatStyle = FlatStyle.System;
            this._radioButtonNotUsed.Location = new System.Drawing.Point(104, 0);
            this._radioButtonNotUsed.Margin = new Padding(0);
            this._radioButtonNotUsed.Name = "_radioButtonNotUsed";
            this._radioButtonNotUsed.Size = new System.Drawing.Size(104, 20);
            this._radioButtonNotUsed.TabIndex = 14;
            this._radioButtonNotUsed.TabStop = true;
            this._radioButtonNotUsed.Text = "Nicht zugeordnet";
            this._radioButtonAllAccounts.Dock = DockStyle.Fill;
            this._radioButtonAllAccounts.FlatStyle = FlatStyle.System;
            this._radioButtonAllAccounts.Location = new System.Drawing.Point(0, 0);
            this._radioButtonAllAccounts.Margin = new Padding(0);
            this._radioButtonAllAccounts.Name = "_radioButtonAllAccounts";
            this._radioButtonAllAccounts.Size = new System.Drawing.Size(104, 20);
            this._radioButtonAllAccounts.TabIndex = 13;
            this._radioButtonAllAccounts.Text = "Alle";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this._tableLayoutPanel);
            base.Name = "ControlAccountLimitation";
            base.Size = new System.Drawing.Size(400, 20);
            this._tableLayoutPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel _tableLayoutPanel;
        private RadioButton _radioButtonNotUsed;
        private RadioButton _radioButtonAllAccounts;
        private RadioButton _radioButtonNotUsedAndBooked;
    }

    #endregion
}
