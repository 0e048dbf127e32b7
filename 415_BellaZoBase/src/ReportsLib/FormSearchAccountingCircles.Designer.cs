using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
  partial class FormSearchAccountingCircles 
  {
    private System.ComponentModel.IContainer components;
    private Panel _panelContent;
    private Label _labelMandatoryClient;
    private Label _labelAssignment;
    private TableLayoutPanel _tableLayoutPanelContent;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
    private ControlPeriodPicker _controlPeriodPicker;
    private ControlFilterPartAccountingCircleData _controlFirstFilter;
    private FlowLayoutPanel _flowLayoutPanel;
    private Button _buttonSearch;

    /// <summary> 
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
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
      this.components = new System.ComponentModel.Container();
      this._panelContent = new System.Windows.Forms.Panel();
      this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
      this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._buttonSearch = new System.Windows.Forms.Button();
      this._labelAssignment = new System.Windows.Forms.Label();
      this._labelMandatoryClient = new System.Windows.Forms.Label();
      this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
      this._controlFirstFilter = new BellaZo.Base.ReportsLib.ControlFilterPartAccountingCircleData();
      this._panelContent.SuspendLayout();
      this._tableLayoutPanelContent.SuspendLayout();
      this._flowLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _panelContent
      // 
      this._panelContent.Controls.Add(this._tableLayoutPanelContent);
      this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panelContent.Location = new System.Drawing.Point(0, 0);
      this._panelContent.Name = "_panelContent";
      this._panelContent.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
      this._panelContent.Size = new System.Drawing.Size(648, 251);
      this._panelContent.TabIndex = 0;
      // 
      // _tableLayoutPanelContent
      // 
      this._tableLayoutPanelContent.ColumnCount = 4;
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.Controls.Add(this._flowLayoutPanel, 3, 12);
      this._tableLayoutPanelContent.Controls.Add(this._labelAssignment, 0, 3);
      this._tableLayoutPanelContent.Controls.Add(this._labelMandatoryClient, 0, 0);
      this._tableLayoutPanelContent.Controls.Add(this._comboBoxMandatoryClient, 1, 0);
      this._tableLayoutPanelContent.Controls.Add(this._controlPeriodPicker, 0, 1);
      this._tableLayoutPanelContent.Controls.Add(this._controlFirstFilter, 1, 3);
      this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanelContent.Location = new System.Drawing.Point(8, 16);
      this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
      this._tableLayoutPanelContent.RowCount = 13;
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this._tableLayoutPanelContent.Size = new System.Drawing.Size(632, 227);
      this._tableLayoutPanelContent.TabIndex = 0;
      // 
      // _flowLayoutPanel
      // 
      this._flowLayoutPanel.Controls.Add(this._buttonSearch);
      this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this._flowLayoutPanel.Location = new System.Drawing.Point(304, 197);
      this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this._flowLayoutPanel.Name = "_flowLayoutPanel";
      this._flowLayoutPanel.Size = new System.Drawing.Size(328, 30);
      this._flowLayoutPanel.TabIndex = 5;
      // 
      // _buttonSearch
      // 
      this._buttonSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
      this._buttonSearch.Enabled = false;
      this._buttonSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._buttonSearch.Location = new System.Drawing.Point(221, 3);
      this._buttonSearch.Name = "_buttonSearch";
      this._buttonSearch.Size = new System.Drawing.Size(104, 23);
      this._buttonSearch.TabIndex = 100;
      this._buttonSearch.Text = "Suchen";
      this._buttonSearch.UseVisualStyleBackColor = true;
      // 
      // _labelAssignment
      // 
      this._labelAssignment.AutoSize = true;
      this._labelAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAssignment.Location = new System.Drawing.Point(0, 72);
      this._labelAssignment.Margin = new System.Windows.Forms.Padding(0);
      this._labelAssignment.Name = "_labelAssignment";
      this._labelAssignment.Size = new System.Drawing.Size(104, 24);
      this._labelAssignment.TabIndex = 3;
      this._labelAssignment.Text = "Eingrenzung:";
      this._labelAssignment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelMandatoryClient
      // 
      this._labelMandatoryClient.AutoSize = true;
      this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
      this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
      this._labelMandatoryClient.Name = "_labelMandatoryClient";
      this._labelMandatoryClient.Size = new System.Drawing.Size(104, 24);
      this._labelMandatoryClient.TabIndex = 0;
      this._labelMandatoryClient.Text = "Mandant:";
      this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _comboBoxMandatoryClient
      // 
      this._tableLayoutPanelContent.SetColumnSpan(this._comboBoxMandatoryClient, 3);
      this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
      this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxMandatoryClient.MinDropDownWidth = 200;
      this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
      this._comboBoxMandatoryClient.SelectedIndex = -1;
      this._comboBoxMandatoryClient.Size = new System.Drawing.Size(528, 24);
      this._comboBoxMandatoryClient.TabIndex = 1;
      // 
      // _controlPeriodPicker
      // 
      this._controlPeriodPicker.AutoScroll = true;
      this._controlPeriodPicker.AutoSelect = true;
      this._controlPeriodPicker.Begin = null;
      this._tableLayoutPanelContent.SetColumnSpan(this._controlPeriodPicker, 4);
      this._controlPeriodPicker.DatePeriod = null;
      this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlPeriodPicker.End = null;
      this._controlPeriodPicker.Location = new System.Drawing.Point(0, 24);
      this._controlPeriodPicker.Margin = new System.Windows.Forms.Padding(0);
      this._controlPeriodPicker.Name = "_controlPeriodPicker";
      this._tableLayoutPanelContent.SetRowSpan(this._controlPeriodPicker, 2);
      this._controlPeriodPicker.Size = new System.Drawing.Size(632, 48);
      this._controlPeriodPicker.TabIndex = 2;
      // 
      // _controlFirstFilter
      // 
      this._tableLayoutPanelContent.SetColumnSpan(this._controlFirstFilter, 3);
      this._controlFirstFilter.ContextMain = null;
      this._controlFirstFilter.DefaultContextMenuStrip = null;
      this._controlFirstFilter.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlFirstFilter.LabelWidth = 94;
      this._controlFirstFilter.Location = new System.Drawing.Point(104, 72);
      this._controlFirstFilter.Margin = new System.Windows.Forms.Padding(0);
      this._controlFirstFilter.Name = "_controlFirstFilter";
      this._tableLayoutPanelContent.SetRowSpan(this._controlFirstFilter, 2);
      this._controlFirstFilter.Size = new System.Drawing.Size(528, 48);
      this._controlFirstFilter.TabIndex = 4;
      // 
      // FormSearchAccountingCircles
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(648, 273);
      this.Controls.Add(this._panelContent);
      this.MinimumSize = new System.Drawing.Size(664, 312);
      this.Name = "FormSearchAccountingCircles";
      this.Text = "Buchungskreis suchen";
      this.Controls.SetChildIndex(this._panelContent, 0);
      this._panelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.PerformLayout();
      this._flowLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
