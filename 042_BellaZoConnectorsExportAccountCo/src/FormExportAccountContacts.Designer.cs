namespace BellaZo.Connectors.ExportAccountContacts
{
    partial class FormExportAccountContacts
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _labelFile = new System.Windows.Forms.Label();
            _labelMandatoryClient = new System.Windows.Forms.Label();
            _comboBoxMandatoryClient = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            _textBox = new System.Windows.Forms.TextBox();
            _buttonFile = new System.Windows.Forms.Button();
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Location = new System.Drawing.Point(0, 138);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Size = new System.Drawing.Size(434, 138);
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            _tableLayoutPanel.Controls.Add(_labelFile, 0, 1);
            _tableLayoutPanel.Controls.Add(_labelMandatoryClient, 0, 0);
            _tableLayoutPanel.Controls.Add(_comboBoxMandatoryClient, 1, 0);
            _tableLayoutPanel.Controls.Add(_textBox, 1, 1);
            _tableLayoutPanel.Controls.Add(_buttonFile, 2, 1);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(418, 114);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _labelFile
            // 
            _labelFile.AutoSize = true;
            _labelFile.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelFile.Location = new System.Drawing.Point(0, 24);
            _labelFile.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelFile.Name = "_labelFile";
            _labelFile.Size = new System.Drawing.Size(104, 20);
            _labelFile.TabIndex = 2;
            _labelFile.Text = "Datei:";
            _labelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelMandatoryClient
            // 
            _labelMandatoryClient.AutoSize = true;
            _labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
            _labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelMandatoryClient.Name = "_labelMandatoryClient";
            _labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
            _labelMandatoryClient.TabIndex = 0;
            _labelMandatoryClient.Text = "Mandant:";
            _labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            //
            _tableLayoutPanel.SetColumnSpan(_comboBoxMandatoryClient, 2);
            _comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
            _comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            _comboBoxMandatoryClient.MinDropDownWidth = 200;
            _comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            _comboBoxMandatoryClient.SelectedIndex = -1;
            _comboBoxMandatoryClient.Size = new System.Drawing.Size(314, 24);
            _comboBoxMandatoryClient.TabIndex = 1;
            // 
            // _textBox
            // 
            _textBox.BackColor = System.Drawing.SystemColors.Window;
            _textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _textBox.Location = new System.Drawing.Point(104, 24);
            _textBox.Margin = new System.Windows.Forms.Padding(0);
            _textBox.Name = "_textBox";
            _textBox.ReadOnly = true;
            _textBox.Size = new System.Drawing.Size(282, 20);
            _textBox.TabIndex = 3;
            // 
            // _buttonFile
            // 
            _buttonFile.Dock = System.Windows.Forms.DockStyle.Fill;
            _buttonFile.Location = new System.Drawing.Point(394, 24);
            _buttonFile.Margin = new System.Windows.Forms.Padding(8, 0, 0, 4);
            _buttonFile.Name = "_buttonFile";
            _buttonFile.Size = new System.Drawing.Size(24, 20);
            _buttonFile.TabIndex = 4;
            _buttonFile.Text = "...";
            _buttonFile.UseVisualStyleBackColor = true;
            // 
            // FormExportAccountContacts
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(434, 200);
            Name = "FormExportAccountContacts";
            Text = "Kontenkontakte exportieren";
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelMandatoryClient;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private System.Windows.Forms.Label _labelFile;
        private System.Windows.Forms.TextBox _textBox;
        private System.Windows.Forms.Button _buttonFile;
    }
}
