/*
 * A settings control for a CSV file import, where the user picks a client from a combo box before
 * executing. Changing the selection calls OnSettingChanged. Ready is set to true during layout, so
 * the execute button starts enabled.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Payroll.ImportDatevWage 
{
    public class ControlImportDatevWage : ControlFileIO 
    {
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanelSettings;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Label _labelMandatoryClient;
        public ControlImportDatevWage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which is where Ready becomes true.
            UpdateButtons();
            _comboBoxMandatoryClient.SelectedChanged += (a, c) => OnSettingChanged();
        }
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            // Clearing first makes each call replace the list rather than append to it.
            _comboBoxMandatoryClient.Clear();
            _comboBoxMandatoryClient.Add(mandatoryClients);

            // Only a lone client is preselected. With zero or several clients, no selection is
            // made here.
            if (mandatoryClients.IsSingle())
                _comboBoxMandatoryClient.Selected = mandatoryClients.First();
        }
        /// <summary>
        /// This is null when nothing is selected or when the selected object is not an
        /// IMandatoryClient.
        /// </summary>
        public IMandatoryClient
            MandatoryClient => _comboBoxMandatoryClient.Selected as IMandatoryClient;
        private void UpdateButtons() =>
            _buttonExecute.Enabled = Ready;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            _tableLayoutPanelSettings = new TableLayoutPanel();
            _comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
            _labelMandatoryClient = new Label();
            _groupBoxSettings.SuspendLayout();
            _panelSettings.SuspendLayout();
            _panelButtons.SuspendLayout();
            _tableLayoutPanelSettings.SuspendLayout();
            SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            _groupBoxSettings.Controls.Add(_tableLayoutPanelSettings);
            _groupBoxSettings.Padding = new Padding(8, 8, 0, 8);
            _groupBoxSettings.Size = new System.Drawing.Size(692, 245);
            // 
            // _panelAdditionalButtons
            // 
            _panelAdditionalButtons.Size = new System.Drawing.Size(497, 32);
            // 
            // _panelSettings
            // 
            _panelSettings.Location = new System.Drawing.Point(0, 73);
            _panelSettings.Size = new System.Drawing.Size(708, 253);
            // 
            // _panelFile
            // 
            _panelFile.Size = new System.Drawing.Size(708, 73);
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 326);
            _panelButtons.Size = new System.Drawing.Size(708, 32);
            // 
            // _tableLayoutPanelSettings
            // 
            _tableLayoutPanelSettings.ColumnCount = 2;
            _tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 96F));
            _tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelSettings.Controls.Add(_comboBoxMandatoryClient, 1, 0);
            _tableLayoutPanelSettings.Controls.Add(_labelMandatoryClient, 0, 0);
            _tableLayoutPanelSettings.Dock = DockStyle.Fill;
            _tableLayoutPanelSettings.Location = new System.Drawing.Point(8, 21);
            _tableLayoutPanelSettings.Margin = new Padding(3, 3, 0, 3);
            _tableLayoutPanelSettings.Name = "_tableLayoutPanelSettings";
            _tableLayoutPanelSettings.RowCount = 4;
            _tableLayoutPanelSettings.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelSettings.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelSettings.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            _tableLayoutPanelSettings.Size = new System.Drawing.Size(684, 216);
            _tableLayoutPanelSettings.TabIndex = 0;
            // 
            // _comboBoxMandatoryClient
            // 
            _comboBoxMandatoryClient.Dock = DockStyle.Fill;
            _comboBoxMandatoryClient.Location = new System.Drawing.Point(96, 0);
            _comboBoxMandatoryClient.Margin = new Padding(0, 0, 3, 0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new System.Drawing.Size(585, 24);
            _comboBoxMandatoryClient.TabIndex = 2;
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.Dock = DockStyle.Fill;
            _labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
            _labelMandatoryClient.Margin = new Padding(0, 0, 0, 4);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new System.Drawing.Size(96, 20);
            _labelMandatoryClient.TabIndex = 1;
            _labelMandatoryClient.Text = "Mandant:";
            _labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlImportDatevWage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            FileFilter = "Datev-Lohn Exportdatei (*.csv)|*.csv";
            Name = "ControlImportDatevWage";
            Ready = true;
            Size = new System.Drawing.Size(708, 358);
            _groupBoxSettings.ResumeLayout(false);
            _panelSettings.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _tableLayoutPanelSettings.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
