namespace BellaZo.Base.CreateOpenItems
{
  #region Type FormCreateOpenItems

  partial class FormCreateOpenItems
  {
    #region MS Designer instructions

    private System.ComponentModel.IContainer components = null;

    private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label _labelAmount;
    private System.Windows.Forms.Label _labelTermsStart;
    private System.Windows.Forms.Label _labelTerms;
    private System.Windows.Forms.DateTimePicker _dateTimePickerTermsStart;
    private System.Windows.Forms.TextBox _textBoxTermsDebit;
    private System.Windows.Forms.TextBox _textBoxTermsCredit;
    private System.Windows.Forms.TextBox _textBoxAmount;

    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this._labelTermsStart = new System.Windows.Forms.Label();
      this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
      this._labelAmount = new System.Windows.Forms.Label();
      this._labelTerms = new System.Windows.Forms.Label();
      this._dateTimePickerTermsStart = new System.Windows.Forms.DateTimePicker();
      this._textBoxTermsDebit = new System.Windows.Forms.TextBox();
      this._textBoxTermsCredit = new System.Windows.Forms.TextBox();
      this._textBoxAmount = new System.Windows.Forms.TextBox();
      this._panelContent.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // _panelButtons
      //
      this._panelButtons.Location = new System.Drawing.Point(0, 169);
      //
      // _panelContent
      //
      this._panelContent.Controls.Add(this.tableLayoutPanel1);
      this._panelContent.Size = new System.Drawing.Size(434, 169);
      this._panelContent.TabIndex = 0;
      //
      // tableLayoutPanel1
      //
      this.tableLayoutPanel1.ColumnCount = 4;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this._labelTermsStart, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this._controlNumberNameDescription, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this._labelAmount, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this._labelTerms, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this._dateTimePickerTermsStart, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this._textBoxTermsDebit, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this._textBoxTermsCredit, 3, 3);
      this.tableLayoutPanel1.Controls.Add(this._textBoxAmount, 1, 1);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 16);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 5;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(418, 145);
      this.tableLayoutPanel1.TabIndex = 1;
      //
      // _labelTermsStart
      //
      this._labelTermsStart.AutoSize = true;
      this._labelTermsStart.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelTermsStart.Location = new System.Drawing.Point(0, 96);
      this._labelTermsStart.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelTermsStart.Name = "_labelTermsStart";
      this._labelTermsStart.Size = new System.Drawing.Size(104, 20);
      this._labelTermsStart.TabIndex = 3;
      this._labelTermsStart.Text = "Beginn:";
      this._labelTermsStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _controlNumberNameDescription
      //
      this._controlNumberNameDescription.AutoCreateMenuForContext = false;
      this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
      this.tableLayoutPanel1.SetColumnSpan(this._controlNumberNameDescription, 4);
      this._controlNumberNameDescription.ContextMain = null;
      this._controlNumberNameDescription.DefaultContextMenuStrip = null;
      this._controlNumberNameDescription.DescriptionMaxLength = 32767;
      this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
      this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
      this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
      this._controlNumberNameDescription.NumberExtension = "-S/-H";
      this._controlNumberNameDescription.Size = new System.Drawing.Size(418, 72);
      this._controlNumberNameDescription.TabIndex = 0;
      this._controlNumberNameDescription.UseEnterAsTab = false;
      //
      // _labelAmount
      //
      this._labelAmount.AutoSize = true;
      this._labelAmount.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelAmount.Location = new System.Drawing.Point(0, 72);
      this._labelAmount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAmount.Name = "_labelAmount";
      this._labelAmount.Size = new System.Drawing.Size(104, 20);
      this._labelAmount.TabIndex = 1;
      this._labelAmount.Text = "Betrag:";
      this._labelAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _labelTerms
      //
      this._labelTerms.AutoSize = true;
      this._labelTerms.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelTerms.Location = new System.Drawing.Point(0, 120);
      this._labelTerms.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelTerms.Name = "_labelTerms";
      this._labelTerms.Size = new System.Drawing.Size(104, 20);
      this._labelTerms.TabIndex = 5;
      this._labelTerms.Text = "Konditionen:";
      this._labelTerms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // _dateTimePickerTermsStart
      //
      this._dateTimePickerTermsStart.Dock = System.Windows.Forms.DockStyle.Left;
      this._dateTimePickerTermsStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this._dateTimePickerTermsStart.Location = new System.Drawing.Point(104, 96);
      this._dateTimePickerTermsStart.Margin = new System.Windows.Forms.Padding(0);
      this._dateTimePickerTermsStart.Name = "_dateTimePickerTermsStart";
      this._dateTimePickerTermsStart.Size = new System.Drawing.Size(96, 20);
      this._dateTimePickerTermsStart.TabIndex = 4;
      //
      // _textBoxTermsDebit
      //
      this._textBoxTermsDebit.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBoxTermsDebit.Location = new System.Drawing.Point(104, 120);
      this._textBoxTermsDebit.Margin = new System.Windows.Forms.Padding(0);
      this._textBoxTermsDebit.Name = "_textBoxTermsDebit";
      this._textBoxTermsDebit.Size = new System.Drawing.Size(153, 20);
      this._textBoxTermsDebit.TabIndex = 6;
      //
      // _textBoxTermsCredit
      //
      this._textBoxTermsCredit.Location = new System.Drawing.Point(265, 120);
      this._textBoxTermsCredit.Margin = new System.Windows.Forms.Padding(0);
      this._textBoxTermsCredit.Name = "_textBoxTermsCredit";
      this._textBoxTermsCredit.Size = new System.Drawing.Size(153, 20);
      this._textBoxTermsCredit.TabIndex = 7;
      //
      // _textBoxAmount
      //
      this._textBoxAmount.Location = new System.Drawing.Point(104, 72);
      this._textBoxAmount.Margin = new System.Windows.Forms.Padding(0);
      this._textBoxAmount.Name = "_textBoxAmount";
      this._textBoxAmount.Size = new System.Drawing.Size(96, 20);
      this._textBoxAmount.TabIndex = 2;
      this._textBoxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this._textBoxAmount.Validating += new System.ComponentModel.CancelEventHandler(this._textBoxAmount_Validating);
      //
      // FormCreateOpenItems
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CanAcceptDialog = true;
      this.ClientSize = new System.Drawing.Size(434, 231);
      this.Name = "FormCreateOpenItems";
      this.Text = "Offenen Posten anlegen";
      this._panelContent.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }

  #endregion
}
