using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    partial class ControlColumn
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxAssessment = new ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._textBoxFormula = new System.Windows.Forms.TextBox();
            this._labelAccount = new System.Windows.Forms.Label();
            this._labelFormula = new System.Windows.Forms.Label();
            this._controlTransactionDataEnum = new BellaZo.Base.Lib.ControlTransactionDataEnum();
            this._controlDatePickerEnd = new ControlDatePicker();
            this._controlDatePickerBegin = new ControlDatePicker();
            this._labelEnd = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._labelTransactionData = new System.Windows.Forms.Label();
            this._labelBegin = new System.Windows.Forms.Label();
            this._labelType = new System.Windows.Forms.Label();
            this._controlColumnType = new ControlColumnType();
            this.panel1 = new System.Windows.Forms.Panel();
            this._buttonAccount = new System.Windows.Forms.Button();
            this._textBoxAccount = new System.Windows.Forms.TextBox();
            this._buttonTemplate = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._textBoxFormula, 1, 9);
            this._tableLayoutPanel.Controls.Add(this._labelAccount, 0, 8);
            this._tableLayoutPanel.Controls.Add(this._labelFormula, 0, 9);
            this._tableLayoutPanel.Controls.Add(this._controlTransactionDataEnum, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._controlDatePickerEnd, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._controlDatePickerBegin, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._labelEnd, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelTransactionData, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._labelBegin, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._labelType, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._controlColumnType, 1, 3);
            this._tableLayoutPanel.Controls.Add(this.panel1, 1, 8);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 11;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 240);
            this._tableLayoutPanel.TabIndex = 22;
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(104, 96);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(296, 24);
            this._comboBoxAssessment.TabIndex = 9;
            this._comboBoxAssessment.Changed += new System.EventHandler(this._comboBoxAssessment_Changed);
            // 
            // _labelAssessment
            // 
            this._labelAssessment.AutoEllipsis = true;
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.Location = new System.Drawing.Point(0, 96);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(104, 20);
            this._labelAssessment.TabIndex = 8;
            this._labelAssessment.Text = "Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxFormula
            // 
            this._textBoxFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this._textBoxFormula.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxFormula.Location = new System.Drawing.Point(104, 216);
            this._textBoxFormula.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxFormula.MaxLength = 100;
            this._textBoxFormula.Name = "_textBoxFormula";
            this._textBoxFormula.Size = new System.Drawing.Size(296, 20);
            this._textBoxFormula.TabIndex = 20;
            this._textBoxFormula.TextChanged += new System.EventHandler(this._textBoxFormula_TextChanged);
            // 
            // _labelAccount
            // 
            this._labelAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccount.Location = new System.Drawing.Point(0, 192);
            this._labelAccount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccount.Name = "_labelAccount";
            this._labelAccount.Size = new System.Drawing.Size(104, 20);
            this._labelAccount.TabIndex = 16;
            this._labelAccount.Text = "&Filterkonto:";
            this._labelAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelFormula
            // 
            this._labelFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFormula.Location = new System.Drawing.Point(0, 216);
            this._labelFormula.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelFormula.Name = "_labelFormula";
            this._labelFormula.Size = new System.Drawing.Size(104, 20);
            this._labelFormula.TabIndex = 19;
            this._labelFormula.Text = "&Formel:";
            this._labelFormula.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlTransactionDataEnum
            // 
            this._controlTransactionDataEnum.AutoCreateMenuForContext = false;
            this._controlTransactionDataEnum.ContextMain = null;
            this._controlTransactionDataEnum.DefaultContextMenuStrip = null;
            this._controlTransactionDataEnum.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTransactionDataEnum.Location = new System.Drawing.Point(104, 120);
            this._controlTransactionDataEnum.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            this._controlTransactionDataEnum.Size = new System.Drawing.Size(296, 20);
            this._controlTransactionDataEnum.TabIndex = 11;
            this._controlTransactionDataEnum.Changed += new System.EventHandler(this._controlTransactionDataEnum_Changed);
            // 
            // _controlDatePickerEnd
            // 
            this._controlDatePickerEnd.Location = new System.Drawing.Point(104, 168);
            this._controlDatePickerEnd.Margin = new System.Windows.Forms.Padding(0);
            this._controlDatePickerEnd.Name = "_controlDatePickerEnd";
            this._controlDatePickerEnd.Size = new System.Drawing.Size(96, 21);
            this._controlDatePickerEnd.TabIndex = 15;
            this._controlDatePickerEnd.TextNotAssigned = "-- fehlt --";
            this._controlDatePickerEnd.Changed += new System.EventHandler(this._controlDatePickerEnd_Changed);
            // 
            // _controlDatePickerBegin
            // 
            this._controlDatePickerBegin.Location = new System.Drawing.Point(104, 144);
            this._controlDatePickerBegin.Margin = new System.Windows.Forms.Padding(0);
            this._controlDatePickerBegin.Name = "_controlDatePickerBegin";
            this._controlDatePickerBegin.Size = new System.Drawing.Size(96, 21);
            this._controlDatePickerBegin.TabIndex = 13;
            this._controlDatePickerBegin.TextNotAssigned = "-- fehlt --";
            this._controlDatePickerBegin.Changed += new System.EventHandler(this._controlDatePickerBegin_Changed);
            // 
            // _labelEnd
            // 
            this._labelEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelEnd.Location = new System.Drawing.Point(0, 168);
            this._labelEnd.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelEnd.Name = "_labelEnd";
            this._labelEnd.Size = new System.Drawing.Size(104, 20);
            this._labelEnd.TabIndex = 15;
            this._labelEnd.Text = "&Ende:";
            this._labelEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(400, 68);
            this._controlNumberNameDescription.TabIndex = 1;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // _labelTransactionData
            // 
            this._labelTransactionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTransactionData.Location = new System.Drawing.Point(0, 120);
            this._labelTransactionData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTransactionData.Name = "_labelTransactionData";
            this._labelTransactionData.Size = new System.Drawing.Size(104, 20);
            this._labelTransactionData.TabIndex = 10;
            this._labelTransactionData.Text = "Grundlage:";
            this._labelTransactionData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelBegin
            // 
            this._labelBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelBegin.Location = new System.Drawing.Point(0, 144);
            this._labelBegin.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelBegin.Name = "_labelBegin";
            this._labelBegin.Size = new System.Drawing.Size(104, 20);
            this._labelBegin.TabIndex = 12;
            this._labelBegin.Text = "&Anfang:";
            this._labelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelType
            // 
            this._labelType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelType.Location = new System.Drawing.Point(0, 72);
            this._labelType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelType.Name = "_labelType";
            this._labelType.Size = new System.Drawing.Size(104, 20);
            this._labelType.TabIndex = 2;
            this._labelType.Text = "&Spaltenart:";
            this._labelType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlColumnType
            // 
            this._controlColumnType.AutoCreateMenuForContext = false;
            this._controlColumnType.ContextMain = typeof(BellaZo.Mapping.Lib.ColumnType);
            this._controlColumnType.DefaultContextMenuStrip = null;
            this._controlColumnType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlColumnType.Location = new System.Drawing.Point(104, 72);
            this._controlColumnType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._controlColumnType.Name = "_controlColumnType";
            this._controlColumnType.Selected = BellaZo.Mapping.Lib.ColumnType.Data;
            this._controlColumnType.Size = new System.Drawing.Size(296, 20);
            this._controlColumnType.TabIndex = 3;
            this._controlColumnType.Changed += new System.EventHandler(this._controlColumnType_Changed);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._buttonAccount);
            this.panel1.Controls.Add(this._textBoxAccount);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(104, 192);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(296, 24);
            this.panel1.TabIndex = 17;
            // 
            // _buttonAccount
            // 
            this._buttonAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._buttonAccount.Location = new System.Drawing.Point(272, -1);
            this._buttonAccount.Name = "_buttonAccount";
            this._buttonAccount.Size = new System.Drawing.Size(24, 20);
            this._buttonAccount.TabIndex = 18;
            this._buttonAccount.Text = "...";
            this._buttonAccount.UseVisualStyleBackColor = true;
            this._buttonAccount.Click += new System.EventHandler(this._buttonAccount_Click);
            // 
            // _textBoxAccount
            // 
            this._textBoxAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this._textBoxAccount.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxAccount.Location = new System.Drawing.Point(0, 0);
            this._textBoxAccount.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxAccount.Name = "_textBoxAccount";
            this._textBoxAccount.ReadOnly = true;
            this._textBoxAccount.Size = new System.Drawing.Size(265, 20);
            this._textBoxAccount.TabIndex = 17;
            this._textBoxAccount.TextChanged += new System.EventHandler(this._textBoxAccount_TextChanged);
            // 
            // _buttonTemplate
            // 
            this._buttonTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._buttonTemplate.Location = new System.Drawing.Point(424, 193);
            this._buttonTemplate.Name = "_buttonTemplate";
            this._buttonTemplate.Size = new System.Drawing.Size(24, 20);
            this._buttonTemplate.TabIndex = 25;
            this._buttonTemplate.Text = "...";
            this._buttonTemplate.UseVisualStyleBackColor = true;
            // 
            // ControlColumn
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlColumn";
            this.Size = new System.Drawing.Size(400, 240);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
