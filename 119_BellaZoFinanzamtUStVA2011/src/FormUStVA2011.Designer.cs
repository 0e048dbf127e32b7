using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Finanzamt.UStVA2011
{
    public sealed partial class FormUStVA2011
    {
        /// <summary>Required designer variable.</summary>
        private IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            _panelTop = new Panel();
            _panelSettings = new Panel();
            _groupBox = new GroupBox();
            _labelMandatoryClient = new Label();
            _comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            _labelHint = new Label();
            _panelRight = new Panel();
            _panelPeriod = new Panel();
            _controlPeriodPicker = new ControlPeriodPicker();
            _panelButtons = new Panel();
            _flowLayoutPanel = new FlowLayoutPanel();
            _buttonExecute = new Button();
            _buttonExcel = new Button();
            _panelLines = new Panel();
            _tableLayoutPanel = new TableLayoutPanel();
            _panelTop.SuspendLayout();
            _panelSettings.SuspendLayout();
            _groupBox.SuspendLayout();
            _panelRight.SuspendLayout();
            _panelPeriod.SuspendLayout();
            _panelButtons.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
            _panelLines.SuspendLayout();
            SuspendLayout();
            // 
            // _panelTop
            // 
            _panelTop.Controls.Add(_panelSettings);
            _panelTop.Controls.Add(_panelRight);
            _panelTop.Dock = DockStyle.Top;
            _panelTop.Location = new Point(0, 0);
            _panelTop.Name = "_panelTop";
            _panelTop.Size = new Size(784, 136);
            _panelTop.TabIndex = 0;
            // 
            // _panelSettings
            // 
            _panelSettings.Controls.Add(_groupBox);
            _panelSettings.Dock = DockStyle.Fill;
            _panelSettings.Location = new Point(0, 0);
            _panelSettings.Name = "_panelSettings";
            _panelSettings.Padding = new Padding(8, 8, 0, 40);
            _panelSettings.Size = new Size(469, 136);
            _panelSettings.TabIndex = 0;
            // 
            // _groupBox
            // 
            _groupBox.Controls.Add(_labelHint);
            _groupBox.Controls.Add(_labelMandatoryClient);
            _groupBox.Controls.Add(_comboBoxMandatoryClient);
            _groupBox.Dock = DockStyle.Fill;
            _groupBox.Location = new Point(8, 8);
            _groupBox.Name = "_groupBox";
            _groupBox.Size = new Size(461, 88);
            _groupBox.TabIndex = 0;
            _groupBox.TabStop = false;
            _groupBox.Text = "Einstellungen";
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.Location = new Point(8, 24);
            _labelMandatoryClient.Margin = new Padding(0);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new Size(104, 24);
            _labelMandatoryClient.TabIndex = 0;
            _labelMandatoryClient.Text = "&Mandant:";
            _labelMandatoryClient.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            _comboBoxMandatoryClient.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBoxMandatoryClient.Location = new Point(112, 24);
            _comboBoxMandatoryClient.Margin = new Padding(0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new Size(341, 24);
            _comboBoxMandatoryClient.TabIndex = 1;
            _comboBoxMandatoryClient.SelectedChanged += _comboBoxMandatoryClient_SelectedChanged;
            // 
            // _labelHint
            // 
            _labelHint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _labelHint.Location = new Point(8, 52);
            _labelHint.Name = "_labelHint";
            _labelHint.Size = new Size(445, 28);
            _labelHint.TabIndex = 2;
            _labelHint.Text = "Ein Klick auf eine Kennziffer ordnet ihr die Konten zu.";
            _labelHint.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _panelRight
            // 
            _panelRight.Controls.Add(_panelPeriod);
            _panelRight.Controls.Add(_panelButtons);
            _panelRight.Dock = DockStyle.Right;
            _panelRight.Location = new Point(469, 0);
            _panelRight.Name = "_panelRight";
            _panelRight.Size = new Size(315, 136);
            _panelRight.TabIndex = 1;
            // 
            // _panelPeriod
            // 
            _panelPeriod.Controls.Add(_controlPeriodPicker);
            _panelPeriod.Dock = DockStyle.Fill;
            _panelPeriod.Location = new Point(0, 0);
            _panelPeriod.Name = "_panelPeriod";
            _panelPeriod.Padding = new Padding(8, 8, 4, 0);
            _panelPeriod.Size = new Size(315, 96);
            _panelPeriod.TabIndex = 0;
            // 
            // _controlPeriodPicker
            // 
            _controlPeriodPicker.AutoScroll = true;
            _controlPeriodPicker.AutoSelect = true;
            _controlPeriodPicker.Begin = new System.DateTime(2011, 1, 1, 0, 0, 0, 0);
            _controlPeriodPicker.Dock = DockStyle.Fill;
            _controlPeriodPicker.End = new System.DateTime(2011, 12, 31, 0, 0, 0, 0);
            _controlPeriodPicker.Location = new Point(8, 8);
            _controlPeriodPicker.Name = "_controlPeriodPicker";
            _controlPeriodPicker.Size = new Size(303, 88);
            _controlPeriodPicker.TabIndex = 0;
            _controlPeriodPicker.Changed += _controlPeriodPicker_Changed;
            // 
            // _panelButtons
            // 
            _panelButtons.Controls.Add(_flowLayoutPanel);
            _panelButtons.Dock = DockStyle.Bottom;
            _panelButtons.Location = new Point(0, 96);
            _panelButtons.Name = "_panelButtons";
            _panelButtons.Padding = new Padding(0, 4, 4, 4);
            _panelButtons.Size = new Size(315, 40);
            _panelButtons.TabIndex = 1;
            // 
            // _flowLayoutPanel
            // 
            _flowLayoutPanel.Controls.Add(_buttonExecute);
            _flowLayoutPanel.Controls.Add(_buttonExcel);
            _flowLayoutPanel.Dock = DockStyle.Fill;
            _flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            _flowLayoutPanel.Location = new Point(0, 4);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new Size(311, 32);
            _flowLayoutPanel.TabIndex = 0;
            // 
            // _buttonExecute
            // 
            _buttonExecute.FlatStyle = FlatStyle.System;
            _buttonExecute.Name = "_buttonExecute";
            _buttonExecute.Size = new Size(96, 24);
            _buttonExecute.TabIndex = 0;
            _buttonExecute.Text = "A&uswerten";
            _buttonExecute.Click += _buttonExecute_Click;
            // 
            // _buttonExcel
            // 
            _buttonExcel.Enabled = false;
            _buttonExcel.FlatStyle = FlatStyle.System;
            _buttonExcel.Name = "_buttonExcel";
            _buttonExcel.Size = new Size(96, 24);
            _buttonExcel.TabIndex = 1;
            _buttonExcel.Text = "E&xcel";
            _buttonExcel.Click += _buttonExcel_Click;
            // 
            // _panelLines
            // 
            _panelLines.AutoScroll = true;
            _panelLines.Controls.Add(_tableLayoutPanel);
            _panelLines.Dock = DockStyle.Fill;
            _panelLines.Location = new Point(0, 136);
            _panelLines.Name = "_panelLines";
            _panelLines.Padding = new Padding(8, 0, 8, 8);
            _panelLines.Size = new Size(784, 425);
            _panelLines.TabIndex = 1;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            _tableLayoutPanel.Dock = DockStyle.Top;
            _tableLayoutPanel.Location = new Point(8, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Size = new Size(751, 0);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // FormUStVA2011
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 583);
            Controls.Add(_panelLines);
            Controls.Add(_panelTop);
            Name = "FormUStVA2011";
            Text = "Umsatzsteuer-Voranmeldung 2011";
            Controls.SetChildIndex(_panelTop, 0);
            Controls.SetChildIndex(_panelLines, 0);
            _panelTop.ResumeLayout(false);
            _panelSettings.ResumeLayout(false);
            _groupBox.ResumeLayout(false);
            _panelRight.ResumeLayout(false);
            _panelPeriod.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _flowLayoutPanel.ResumeLayout(false);
            _panelLines.ResumeLayout(false);
            _panelLines.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        private Panel _panelTop;
        private Panel _panelSettings;
        private GroupBox _groupBox;
        private Label _labelMandatoryClient;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Label _labelHint;
        private Panel _panelRight;
        private Panel _panelPeriod;
        private ControlPeriodPicker _controlPeriodPicker;
        private Panel _panelButtons;
        private FlowLayoutPanel _flowLayoutPanel;
        private Button _buttonExecute;
        private Button _buttonExcel;
        private Panel _panelLines;
        private TableLayoutPanel _tableLayoutPanel;
    }
}
