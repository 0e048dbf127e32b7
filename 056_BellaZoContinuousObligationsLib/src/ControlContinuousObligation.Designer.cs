namespace BellaZo.ContinuousObligations.Lib
{
    partial class ControlContinuousObligation
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel _panelGrid;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Label _labelTags;
        private ControlRecurringDates _controlRecurringDates;
        private System.Windows.Forms.Label _labelDates;
        private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerEnd;
        private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerBegin;
        private BellaZo.Base.BookLib.ControlBookGridExtended _controlBookGridExtended;
        private System.Windows.Forms.TextBox _textBoxMemo;
        private System.Windows.Forms.Label _labelDocumentType;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private System.Windows.Forms.Label _labelMandatoryClient;
        private System.Windows.Forms.Label _labelAccountingText;
        private System.Windows.Forms.TextBox _textBoxAccountingText;
        private BellaZo.MelnoFen.Lib.ControlTags _controlTags;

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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            BellaZo.ContinuousObligations.Lib.RecurringDates recurringDates1 = new BellaZo.ContinuousObligations.Lib.RecurringDates();
            this._panelGrid = new System.Windows.Forms.Panel();
            this._controlBookGridExtended = new BellaZo.Base.BookLib.ControlBookGridExtended();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelAccountingText = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._labelTags = new System.Windows.Forms.Label();
            this._comboBoxDocumentType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlRecurringDates = new BellaZo.ContinuousObligations.Lib.ControlRecurringDates();
            this._controlDatePickerEnd = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            this._labelDocumentType = new System.Windows.Forms.Label();
            this._controlDatePickerBegin = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._labelDates = new System.Windows.Forms.Label();
            this._textBoxMemo = new System.Windows.Forms.TextBox();
            this._textBoxAccountingText = new System.Windows.Forms.TextBox();
            this._controlTags = new BellaZo.MelnoFen.Lib.ControlTags();
            this._panelGrid.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelGrid
            // 
            this._panelGrid.Controls.Add(this._controlBookGridExtended);
            this._panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelGrid.Location = new System.Drawing.Point(0, 219);
            this._panelGrid.Name = "_panelGrid";
            this._panelGrid.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._panelGrid.Size = new System.Drawing.Size(728, 273);
            this._panelGrid.TabIndex = 8;
            // 
            // _controlBookGridExtended
            // 
            this._controlBookGridExtended.AllowManageRules = false;
            this._controlBookGridExtended.DefaultOpenItemName = null;
            this._controlBookGridExtended.DefaultOpenItemNumber = "";
            this._controlBookGridExtended.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlBookGridExtended.DocumentDate = new System.DateTime(2009, 3, 20, 0, 0, 0, 0);
            this._controlBookGridExtended.IgnoreOpenItems = true;
            this._controlBookGridExtended.Location = new System.Drawing.Point(0, 8);
            this._controlBookGridExtended.MandatoryClient = null;
            this._controlBookGridExtended.Name = "_controlBookGridExtended";
            this._controlBookGridExtended.Size = new System.Drawing.Size(728, 265);
            this._controlBookGridExtended.TabIndex = 0;
            this._controlBookGridExtended.CompleteChanged += new System.EventHandler(this._controlBookGridExtended_CompleteChanged);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Controls.Add(this._labelAccountingText, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelTags, 0, 8);
            this._tableLayoutPanel.Controls.Add(this._comboBoxDocumentType, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._controlRecurringDates, 2, 6);
            this._tableLayoutPanel.Controls.Add(this._controlDatePickerEnd, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentType, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._controlDatePickerBegin, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelDates, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._textBoxMemo, 3, 0);
            this._tableLayoutPanel.Controls.Add(this._textBoxAccountingText, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._controlTags, 1, 8);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 10;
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
            this._tableLayoutPanel.Size = new System.Drawing.Size(728, 219);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _labelAccountingText
            // 
            this._labelAccountingText.AutoSize = true;
            this._labelAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingText.Location = new System.Drawing.Point(0, 120);
            this._labelAccountingText.Margin = new System.Windows.Forms.Padding(0);
            this._labelAccountingText.Name = "_labelAccountingText";
            this._labelAccountingText.Size = new System.Drawing.Size(104, 24);
            this._labelAccountingText.TabIndex = 7;
            this._labelAccountingText.Text = "Buchungstext:";
            this._labelAccountingText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxMandatoryClient, 2);
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(364, 24);
            this._comboBoxMandatoryClient.TabIndex = 1;
            this._comboBoxMandatoryClient.Changed += new System.EventHandler(this._comboBoxMandatoryClient_Changed);
            this._comboBoxMandatoryClient.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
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
            // _labelTags
            // 
            this._labelTags.AutoSize = true;
            this._labelTags.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTags.Location = new System.Drawing.Point(3, 192);
            this._labelTags.Name = "_labelTags";
            this._labelTags.Size = new System.Drawing.Size(98, 24);
            this._labelTags.TabIndex = 14;
            this._labelTags.Text = "Tags:";
            this._labelTags.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDocumentType
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxDocumentType, 2);
            this._comboBoxDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxDocumentType.Location = new System.Drawing.Point(104, 24);
            this._comboBoxDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxDocumentType.MinDropDownWidth = 200;
            this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
            this._comboBoxDocumentType.SelectedIndex = -1;
            this._comboBoxDocumentType.Size = new System.Drawing.Size(364, 24);
            this._comboBoxDocumentType.TabIndex = 5;
            this._comboBoxDocumentType.Changed += new System.EventHandler(this._comboBoxDocumentType_Changed);
            this._comboBoxDocumentType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _controlRecurringDates
            // 
            this._controlRecurringDates.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlRecurringDates, 2);
            this._controlRecurringDates.ContextMain = null;
            this._controlRecurringDates.Dates = recurringDates1;
            this._controlRecurringDates.DefaultContextMenuStrip = null;
            this._controlRecurringDates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlRecurringDates.Location = new System.Drawing.Point(208, 144);
            this._controlRecurringDates.Margin = new System.Windows.Forms.Padding(0);
            this._controlRecurringDates.Name = "_controlRecurringDates";
            this._tableLayoutPanel.SetRowSpan(this._controlRecurringDates, 2);
            this._controlRecurringDates.Size = new System.Drawing.Size(520, 48);
            this._controlRecurringDates.TabIndex = 11;
            this._controlRecurringDates.Changed += new System.EventHandler(this._controlRecurringDates_Changed);
            this._controlRecurringDates.Enter += new System.EventHandler(this._controlRecurringDates_Enter);
            // 
            // _controlDatePickerEnd
            // 
            this._controlDatePickerEnd.Location = new System.Drawing.Point(104, 168);
            this._controlDatePickerEnd.Margin = new System.Windows.Forms.Padding(0);
            this._controlDatePickerEnd.Name = "_controlDatePickerEnd";
            this._controlDatePickerEnd.Size = new System.Drawing.Size(96, 20);
            this._controlDatePickerEnd.TabIndex = 12;
            this._controlDatePickerEnd.TextNotAssigned = "-- optional --";
            this._controlDatePickerEnd.Changed += new System.EventHandler(this._controlDatePickerEnd_Changed);
            this._controlDatePickerEnd.EnterPressed += new System.EventHandler(this.ControlDatePicker_EnterPressed);
            // 
            // _labelDocumentType
            // 
            this._labelDocumentType.AutoSize = true;
            this._labelDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentType.Location = new System.Drawing.Point(0, 24);
            this._labelDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._labelDocumentType.Name = "_labelDocumentType";
            this._labelDocumentType.Size = new System.Drawing.Size(104, 24);
            this._labelDocumentType.TabIndex = 4;
            this._labelDocumentType.Text = "Belegart:";
            this._labelDocumentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlDatePickerBegin
            // 
            this._controlDatePickerBegin.Location = new System.Drawing.Point(104, 144);
            this._controlDatePickerBegin.Margin = new System.Windows.Forms.Padding(0);
            this._controlDatePickerBegin.Name = "_controlDatePickerBegin";
            this._controlDatePickerBegin.Size = new System.Drawing.Size(96, 20);
            this._controlDatePickerBegin.TabIndex = 10;
            this._controlDatePickerBegin.TextNotAssigned = "-- fehlt --";
            this._controlDatePickerBegin.Changed += new System.EventHandler(this._controlDatePickerBegin_Changed);
            this._controlDatePickerBegin.EnterPressed += new System.EventHandler(this.ControlDatePicker_EnterPressed);
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 48);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(468, 72);
            this._controlNumberNameDescription.TabIndex = 6;
            this._controlNumberNameDescription.UseEnterAsTab = true;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // _labelDates
            // 
            this._labelDates.AutoSize = true;
            this._labelDates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDates.Location = new System.Drawing.Point(0, 144);
            this._labelDates.Margin = new System.Windows.Forms.Padding(0);
            this._labelDates.Name = "_labelDates";
            this._labelDates.Size = new System.Drawing.Size(104, 24);
            this._labelDates.TabIndex = 9;
            this._labelDates.Text = "Fälligkeiten:";
            this._labelDates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxMemo
            // 
            this._textBoxMemo.BackColor = System.Drawing.Color.White;
            this._textBoxMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxMemo.Location = new System.Drawing.Point(476, 0);
            this._textBoxMemo.Margin = new System.Windows.Forms.Padding(8, 0, 0, 4);
            this._textBoxMemo.MaxLength = 600;
            this._textBoxMemo.Multiline = true;
            this._textBoxMemo.Name = "_textBoxMemo";
            this._tableLayoutPanel.SetRowSpan(this._textBoxMemo, 6);
            this._textBoxMemo.Size = new System.Drawing.Size(252, 140);
            this._textBoxMemo.TabIndex = 16;
            this._textBoxMemo.TabStop = false;
            this._textBoxMemo.TextChanged += new System.EventHandler(this._textBoxMemo_TextChanged);
            // 
            // _textBoxAccountingText
            // 
            this._tableLayoutPanel.SetColumnSpan(this._textBoxAccountingText, 2);
            this._textBoxAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxAccountingText.Location = new System.Drawing.Point(104, 120);
            this._textBoxAccountingText.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxAccountingText.Name = "_textBoxAccountingText";
            this._textBoxAccountingText.Size = new System.Drawing.Size(364, 20);
            this._textBoxAccountingText.TabIndex = 8;
            this._textBoxAccountingText.TextChanged += new System.EventHandler(this._textBoxAccountingText_TextChanged);
            this._textBoxAccountingText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _controlTags
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlTags, 3);
            this._controlTags.ContextMain = null;
            this._controlTags.DefaultContextMenuStrip = null;
            this._controlTags.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTags.LabelWidth = 128;
            this._controlTags.Location = new System.Drawing.Point(104, 192);
            this._controlTags.Margin = new System.Windows.Forms.Padding(0);
            this._controlTags.MaxLengthTags = 255;
            this._controlTags.Name = "_controlTags";
            this._controlTags.Size = new System.Drawing.Size(624, 24);
            this._controlTags.TabIndex = 17;
            // 
            // ControlContinuousObligation
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelGrid);
            this.Controls.Add(this._tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(686, 0);
            this.Name = "ControlContinuousObligation";
            this.Size = new System.Drawing.Size(728, 492);
            this._panelGrid.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
