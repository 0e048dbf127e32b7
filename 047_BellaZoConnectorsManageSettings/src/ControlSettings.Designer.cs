namespace BellaZo.Connectors.ManageSettings
{
    partial class ControlSettings
    {
        /// <summary>
        /// required designer variable
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelNameAssignment = new System.Windows.Forms.Label();
            this._labelPerenceContactType = new System.Windows.Forms.Label();
            this._checkBoxContactType = new System.Windows.Forms.CheckBox();
            this._comboBoxNameAssignment = new System.Windows.Forms.ComboBox();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelNameAssignment, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelPerenceContactType, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._checkBoxContactType, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._comboBoxNameAssignment, 1, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(501, 225);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelNameAssignment
            // 
            this._labelNameAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelNameAssignment.Location = new System.Drawing.Point(0, 24);
            this._labelNameAssignment.Margin = new System.Windows.Forms.Padding(0);
            this._labelNameAssignment.Name = "_labelNameAssignment";
            this._labelNameAssignment.Size = new System.Drawing.Size(116, 24);
            this._labelNameAssignment.TabIndex = 2;
            this._labelNameAssignment.Text = "Personenkonto Name:";
            this._labelNameAssignment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelPerenceContactType
            // 
            this._labelPerenceContactType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPerenceContactType.Location = new System.Drawing.Point(0, 0);
            this._labelPerenceContactType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelPerenceContactType.Name = "_labelPerenceContactType";
            this._labelPerenceContactType.Size = new System.Drawing.Size(116, 20);
            this._labelPerenceContactType.TabIndex = 0;
            this._labelPerenceContactType.Text = "neuer Kontakt:";
            this._labelPerenceContactType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxContactType
            // 
            this._checkBoxContactType.AutoSize = true;
            this._checkBoxContactType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxContactType.Location = new System.Drawing.Point(119, 3);
            this._checkBoxContactType.Name = "_checkBoxContactType";
            this._checkBoxContactType.Size = new System.Drawing.Size(379, 18);
            this._checkBoxContactType.TabIndex = 1;
            this._checkBoxContactType.Text = "natürliche Person bevorzugt";
            this._checkBoxContactType.UseVisualStyleBackColor = true;
            // 
            // _comboBoxNameAssignment
            // 
            this._comboBoxNameAssignment.Dock = System.Windows.Forms.DockStyle.Left;
            this._comboBoxNameAssignment.FormattingEnabled = true;
            this._comboBoxNameAssignment.Items.AddRange(new object[] {
            "Nachname, Vorname",
            "Vornme Nachname",
            "Vorname #Nachname"});
            this._comboBoxNameAssignment.Location = new System.Drawing.Point(119, 27);
            this._comboBoxNameAssignment.Name = "_comboBoxNameAssignment";
            this._comboBoxNameAssignment.Size = new System.Drawing.Size(234, 21);
            this._comboBoxNameAssignment.TabIndex = 3;
            // 
            // ControlSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlSettings";
            this.Size = new System.Drawing.Size(501, 225);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelPerenceContactType;
        private System.Windows.Forms.Label _labelNameAssignment;
        private System.Windows.Forms.CheckBox _checkBoxContactType;
        private System.Windows.Forms.ComboBox _comboBoxNameAssignment;
    }
}
