using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Die Klasse ControlAssistant stellt ein Benutzerdefiniertes Control
  /// für die Auswahl von Rechtsform und Kontenplan zur Verfügung.
  /// </summary>
  partial class ControlAssistant
  {
    #region DESIGNER CODE
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The panel has three columns (104 and 96 pixels, then the rest); each combo box starts in
    /// column 1 and spans two columns, so it fills the width right of its 104-pixel label.
    /// </summary>
    private TableLayoutPanel _tableLayoutPanel;
    private Label _labelChartsOfAccounts;
    private Label _labelLegalForm;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxChartsOfAccounts;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxLegalForm;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only the container is disposed here; the child controls are released through base.Dispose.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._comboBoxChartsOfAccounts = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._comboBoxLegalForm = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelChartsOfAccounts = new System.Windows.Forms.Label();
      this._labelLegalForm = new System.Windows.Forms.Label();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 3;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Controls.Add(this._comboBoxChartsOfAccounts, 1, 1);
      this._tableLayoutPanel.Controls.Add(this._comboBoxLegalForm, 1, 0);
      this._tableLayoutPanel.Controls.Add(this._labelChartsOfAccounts, 0, 1);
      this._tableLayoutPanel.Controls.Add(this._labelLegalForm, 0, 0);
      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.RowCount = 3;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(566, 49);
      this._tableLayoutPanel.TabIndex = 0;
      // 
      // _comboBoxChartsOfAccounts
      // 
      this._tableLayoutPanel.SetColumnSpan(this._comboBoxChartsOfAccounts, 2);
      this._comboBoxChartsOfAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxChartsOfAccounts.Location = new System.Drawing.Point(104, 24);
      this._comboBoxChartsOfAccounts.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxChartsOfAccounts.MinDropDownWidth = 200;
      this._comboBoxChartsOfAccounts.Name = "_comboBoxChartsOfAccounts";
      this._comboBoxChartsOfAccounts.SelectedIndex = -1;
      this._comboBoxChartsOfAccounts.Size = new System.Drawing.Size(462, 24);
      this._comboBoxChartsOfAccounts.TabIndex = 8;
      // 
      // _comboBoxLegalForm
      // 
      this._tableLayoutPanel.SetColumnSpan(this._comboBoxLegalForm, 2);
      this._comboBoxLegalForm.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxLegalForm.Location = new System.Drawing.Point(104, 0);
      this._comboBoxLegalForm.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxLegalForm.MinDropDownWidth = 200;
      this._comboBoxLegalForm.Name = "_comboBoxLegalForm";
      this._comboBoxLegalForm.SelectedIndex = -1;
      this._comboBoxLegalForm.Size = new System.Drawing.Size(462, 24);
      this._comboBoxLegalForm.TabIndex = 7;
      // 
      // _labelChartsOfAccounts
      // 
      this._labelChartsOfAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelChartsOfAccounts.Location = new System.Drawing.Point(0, 24);
      this._labelChartsOfAccounts.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelChartsOfAccounts.Name = "_labelChartsOfAccounts";
      this._labelChartsOfAccounts.Size = new System.Drawing.Size(104, 20);
      this._labelChartsOfAccounts.TabIndex = 2;
      this._labelChartsOfAccounts.Text = "Kontenplan:";
      this._labelChartsOfAccounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelLegalForm
      // 
      this._labelLegalForm.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelLegalForm.Location = new System.Drawing.Point(0, 0);
      this._labelLegalForm.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelLegalForm.Name = "_labelLegalForm";
      this._labelLegalForm.Size = new System.Drawing.Size(104, 20);
      this._labelLegalForm.TabIndex = 1;
      this._labelLegalForm.Text = "Rechtsfrom:";
      this._labelLegalForm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ControlAssistant
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.Name = "ControlAssistant";
      this.Size = new System.Drawing.Size(566, 49);
      this._tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
