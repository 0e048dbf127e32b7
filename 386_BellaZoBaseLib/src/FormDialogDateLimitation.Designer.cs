namespace BellaZo.Base.Lib
{
    partial class FormDialogDateLimitation
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Windows-Formular-Designer-generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._labelDueDateAssignment = new System.Windows.Forms.Label();
            this._dateTimePickerAssignment = new System.Windows.Forms.DateTimePicker();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 216);
            this._panelButtons.Size = new System.Drawing.Size(567, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanelContent);
            this._panelContent.Size = new System.Drawing.Size(567, 216);
            // 
            // _tableLayoutPanelContent
            // 
            this._tableLayoutPanelContent.ColumnCount = 3;
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 204F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelContent.Controls.Add(this._labelDueDateAssignment, 0, 0);
            this._tableLayoutPanelContent.Controls.Add(this._dateTimePickerAssignment, 1, 0);
            this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelContent.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanelContent.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            this._tableLayoutPanelContent.RowCount = 2;
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanelContent.Size = new System.Drawing.Size(551, 192);
            this._tableLayoutPanelContent.TabIndex = 0;
            // 
            // _labelDueDateAssignment
            // 
            this._labelDueDateAssignment.AutoSize = true;
            this._labelDueDateAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDueDateAssignment.Location = new System.Drawing.Point(3, 0);
            this._labelDueDateAssignment.Name = "_labelDueDateAssignment";
            this._labelDueDateAssignment.Size = new System.Drawing.Size(98, 24);
            this._labelDueDateAssignment.TabIndex = 0;
            this._labelDueDateAssignment.Text = "Festlegung:";
            this._labelDueDateAssignment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerAssignment
            // 
            this._dateTimePickerAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dateTimePickerAssignment.Location = new System.Drawing.Point(107, 3);
            this._dateTimePickerAssignment.Name = "_dateTimePickerAssignment";
            this._dateTimePickerAssignment.Size = new System.Drawing.Size(198, 20);
            this._dateTimePickerAssignment.TabIndex = 1;
            // 
            // FormDialogDateLimitation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(567, 278);
            this.Name = "FormDialogDateLimitation";
            this.Text = "FormDialogDueDateAssignment";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanelContent.ResumeLayout(false);
            this._tableLayoutPanelContent.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelContent;
        private System.Windows.Forms.Label _labelDueDateAssignment;
        private System.Windows.Forms.DateTimePicker _dateTimePickerAssignment;
    }
}
