using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AccountMonitoringBooking
{
	partial class ControlAccountMonitoringBooking
	{
        #region member

        #region private

        private System.ComponentModel.IContainer components;
		private Panel _panelContent;
		private BellaZo.GARVALIA.Lib.ControlAssessmentItemPreSelection _controlAssessmentItemPreSelection;
		private Panel _panelContentBottom;
		private GroupBox _groupBoxBookingAssignment;
		private Panel _panelBookingAssignments;
		private TableLayoutPanel _tableLayoutPanelBookingAssignment;
		private TextBox _textBoxAccountingMemo;
		private BellaZo.Base.Lib.ControlAccountingAmount _controlAccountingAmountDifference;
		private Label _labelAsessmentDifference;
		private BellaZo.Base.Lib.ControlAccountingAmount _controlAccountingAmount;
		private Label _labelAccountingAmount;
		private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerAccountingDate;
		private Label _labelAccountingDate;
		private BellaZo.MelnoFen.Lib.ComboBoxMelnoFen _comboBoxFunctionConfiguration;
		private Label _labelFunctionConfiguration;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentSchema;
		private Label _labelAssessmentSchema;
        private CheckBox _checkboxMultipleAssessments;
		private TextBox _textBoxAccountingText;
		private Label _labelAccountingText;

		#endregion

		#endregion member

		/// <summary>
		/// Actually dispose all used ressources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this._panelContent = new System.Windows.Forms.Panel();
			this._panelContentBottom = new System.Windows.Forms.Panel();
			this._groupBoxBookingAssignment = new System.Windows.Forms.GroupBox();
			this._panelBookingAssignments = new System.Windows.Forms.Panel();
			this._tableLayoutPanelBookingAssignment = new System.Windows.Forms.TableLayoutPanel();
			this._textBoxAccountingText = new System.Windows.Forms.TextBox();
			this._labelAccountingText = new System.Windows.Forms.Label();
			this._textBoxAccountingMemo = new System.Windows.Forms.TextBox();
			this._controlAccountingAmountDifference = new BellaZo.Base.Lib.ControlAccountingAmount();
			this._labelAsessmentDifference = new System.Windows.Forms.Label();
			this._controlAccountingAmount = new BellaZo.Base.Lib.ControlAccountingAmount();
			this._labelAccountingAmount = new System.Windows.Forms.Label();
			this._controlDatePickerAccountingDate = new BellaZo.MelnoFen.Lib.ControlDatePicker();
			this._labelAccountingDate = new System.Windows.Forms.Label();
			this._comboBoxFunctionConfiguration = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
			this._labelFunctionConfiguration = new System.Windows.Forms.Label();
			this._comboBoxAssessmentSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			this._labelAssessmentSchema = new System.Windows.Forms.Label();
            this._checkboxMultipleAssessments = new System.Windows.Forms.CheckBox();
			this._controlAssessmentItemPreSelection = new BellaZo.GARVALIA.Lib.ControlAssessmentItemPreSelection();
			this._panelContent.SuspendLayout();
			this._panelContentBottom.SuspendLayout();
			this._groupBoxBookingAssignment.SuspendLayout();
			this._panelBookingAssignments.SuspendLayout();
			this._tableLayoutPanelBookingAssignment.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._panelContentBottom);
			this._panelContent.Controls.Add(this._controlAssessmentItemPreSelection);
			this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelContent.Location = new System.Drawing.Point(0, 0);
			this._panelContent.Name = "_panelContent";
			this._panelContent.Size = new System.Drawing.Size(570, 435);
			this._panelContent.TabIndex = 0;
			// 
			// _panelContentBottom
			// 
			this._panelContentBottom.Controls.Add(this._groupBoxBookingAssignment);
			this._panelContentBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelContentBottom.Location = new System.Drawing.Point(0, 242);
			this._panelContentBottom.Name = "_panelContentBottom";
			this._panelContentBottom.Size = new System.Drawing.Size(570, 193);
			this._panelContentBottom.TabIndex = 3;
			// 
			// _groupBoxBookingAssignment
			// 
			this._groupBoxBookingAssignment.Controls.Add(this._panelBookingAssignments);
			this._groupBoxBookingAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBoxBookingAssignment.Location = new System.Drawing.Point(0, 0);
			this._groupBoxBookingAssignment.Name = "_groupBoxBookingAssignment";
			this._groupBoxBookingAssignment.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this._groupBoxBookingAssignment.Size = new System.Drawing.Size(570, 193);
			this._groupBoxBookingAssignment.TabIndex = 0;
			this._groupBoxBookingAssignment.TabStop = false;
			this._groupBoxBookingAssignment.Text = "Geschäftsvorfall";
			// 
			// _panelBookingAssignments
			// 
			this._panelBookingAssignments.Controls.Add(this._tableLayoutPanelBookingAssignment);
			this._panelBookingAssignments.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelBookingAssignments.Location = new System.Drawing.Point(6, 16);
			this._panelBookingAssignments.Name = "_panelBookingAssignments";
			this._panelBookingAssignments.Size = new System.Drawing.Size(561, 174);
			this._panelBookingAssignments.TabIndex = 4;
			// 
			// _tableLayoutPanelBookingAssignment
			// 
			this._tableLayoutPanelBookingAssignment.ColumnCount = 3;
			this._tableLayoutPanelBookingAssignment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanelBookingAssignment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 98F));
			this._tableLayoutPanelBookingAssignment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._textBoxAccountingText, 1, 6);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelAccountingText, 0, 6);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._textBoxAccountingMemo, 2, 3);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._controlAccountingAmountDifference, 1, 5);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelAsessmentDifference, 0, 5);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._controlAccountingAmount, 1, 4);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelAccountingAmount, 0, 4);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._controlDatePickerAccountingDate, 1, 3);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelAccountingDate, 0, 3);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._comboBoxFunctionConfiguration, 1, 2);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelFunctionConfiguration, 0, 2);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._comboBoxAssessmentSchema, 1, 1);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._labelAssessmentSchema, 0, 1);
			this._tableLayoutPanelBookingAssignment.Controls.Add(this._checkboxMultipleAssessments, 0, 0);
			this._tableLayoutPanelBookingAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanelBookingAssignment.Location = new System.Drawing.Point(0, 0);
			this._tableLayoutPanelBookingAssignment.Name = "_tableLayoutPanelBookingAssignment";
			this._tableLayoutPanelBookingAssignment.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this._tableLayoutPanelBookingAssignment.RowCount = 8;
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanelBookingAssignment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tableLayoutPanelBookingAssignment.Size = new System.Drawing.Size(561, 174);
			this._tableLayoutPanelBookingAssignment.TabIndex = 15;
			// 
			// _textBoxAccountingText
			// 
			this._textBoxAccountingText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._textBoxAccountingText.BackColor = System.Drawing.Color.White;
			this._tableLayoutPanelBookingAssignment.SetColumnSpan(this._textBoxAccountingText, 2);
			this._textBoxAccountingText.Location = new System.Drawing.Point(104, 150);
			this._textBoxAccountingText.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this._textBoxAccountingText.MaxLength = 100;
			this._textBoxAccountingText.Name = "_textBoxAccountingText";
			this._textBoxAccountingText.Size = new System.Drawing.Size(454, 20);
			this._textBoxAccountingText.TabIndex = 30;
			// 
			// _labelAccountingText
			// 
			this._labelAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelAccountingText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelAccountingText.Location = new System.Drawing.Point(0, 150);
			this._labelAccountingText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this._labelAccountingText.Name = "_labelAccountingText";
			this._labelAccountingText.Size = new System.Drawing.Size(104, 21);
			this._labelAccountingText.TabIndex = 29;
			this._labelAccountingText.Text = "Buchungstext:";
			this._labelAccountingText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _textBoxAccountingMemo
			// 
			this._textBoxAccountingMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._textBoxAccountingMemo.BackColor = System.Drawing.Color.White;
			this._textBoxAccountingMemo.Location = new System.Drawing.Point(208, 78);
			this._textBoxAccountingMemo.Margin = new System.Windows.Forms.Padding(6, 0, 2, 3);
			this._textBoxAccountingMemo.MaxLength = 200;
			this._textBoxAccountingMemo.Multiline = true;
			this._textBoxAccountingMemo.Name = "_textBoxAccountingMemo";
			this._tableLayoutPanelBookingAssignment.SetRowSpan(this._textBoxAccountingMemo, 3);
			this._textBoxAccountingMemo.Size = new System.Drawing.Size(351, 69);
			this._textBoxAccountingMemo.TabIndex = 28;
			// 
			// _controlAccountingAmountDifference
			// 
			this._controlAccountingAmountDifference.AllowInvalidInput = true;
			this._controlAccountingAmountDifference.ContextMain = null;
			this._controlAccountingAmountDifference.DefaultContextMenuStrip = null;
			this._controlAccountingAmountDifference.Location = new System.Drawing.Point(104, 126);
			this._controlAccountingAmountDifference.Margin = new System.Windows.Forms.Padding(0);
			this._controlAccountingAmountDifference.MinimumSize = new System.Drawing.Size(0, 20);
			this._controlAccountingAmountDifference.Name = "_controlAccountingAmountDifference";
			this._controlAccountingAmountDifference.ReadOnly = false;
			this._controlAccountingAmountDifference.Size = new System.Drawing.Size(96, 21);
			this._controlAccountingAmountDifference.TabIndex = 27;
			this._controlAccountingAmountDifference.Unit = null;
			this._controlAccountingAmountDifference.Value = new decimal(new int[] {
			0,
			0,
			0,
			0});
			// 
			// _labelAsessmentDifference
			// 
			this._labelAsessmentDifference.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelAsessmentDifference.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelAsessmentDifference.Location = new System.Drawing.Point(0, 126);
			this._labelAsessmentDifference.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this._labelAsessmentDifference.Name = "_labelAsessmentDifference";
			this._labelAsessmentDifference.Size = new System.Drawing.Size(104, 21);
			this._labelAsessmentDifference.TabIndex = 26;
			this._labelAsessmentDifference.Text = "Differenzbetrag:";
			this._labelAsessmentDifference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _controlAccountingAmount
			// 
			this._controlAccountingAmount.AllowInvalidInput = true;
			this._controlAccountingAmount.ContextMain = null;
			this._controlAccountingAmount.DefaultContextMenuStrip = null;
			this._controlAccountingAmount.Location = new System.Drawing.Point(104, 102);
			this._controlAccountingAmount.Margin = new System.Windows.Forms.Padding(0);
			this._controlAccountingAmount.MinimumSize = new System.Drawing.Size(0, 20);
			this._controlAccountingAmount.Name = "_controlAccountingAmount";
			this._controlAccountingAmount.ReadOnly = false;
			this._controlAccountingAmount.Size = new System.Drawing.Size(96, 21);
			this._controlAccountingAmount.TabIndex = 25;
			this._controlAccountingAmount.Unit = null;
			this._controlAccountingAmount.Value = new decimal(new int[] {
			0,
			0,
			0,
			0});
			// 
			// _labelAccountingAmount
			// 
			this._labelAccountingAmount.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelAccountingAmount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelAccountingAmount.Location = new System.Drawing.Point(0, 102);
			this._labelAccountingAmount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelAccountingAmount.Name = "_labelAccountingAmount";
			this._labelAccountingAmount.Size = new System.Drawing.Size(104, 20);
			this._labelAccountingAmount.TabIndex = 24;
			this._labelAccountingAmount.Text = "Bewertungsbetrag:";
			this._labelAccountingAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _controlDatePickerAccountingDate
			// 
			this._controlDatePickerAccountingDate.Location = new System.Drawing.Point(104, 78);
			this._controlDatePickerAccountingDate.Margin = new System.Windows.Forms.Padding(0);
			this._controlDatePickerAccountingDate.Name = "_controlDatePickerAccountingDate";
			this._controlDatePickerAccountingDate.Size = new System.Drawing.Size(96, 20);
			this._controlDatePickerAccountingDate.TabIndex = 23;
			// 
			// _labelAccountingDate
			// 
			this._labelAccountingDate.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelAccountingDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelAccountingDate.Location = new System.Drawing.Point(0, 78);
			this._labelAccountingDate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelAccountingDate.Name = "_labelAccountingDate";
			this._labelAccountingDate.Size = new System.Drawing.Size(104, 20);
			this._labelAccountingDate.TabIndex = 22;
			this._labelAccountingDate.Text = "Buchungsdatum:";
			this._labelAccountingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _comboBoxFunctionConfiguration
			// 
			this._comboBoxFunctionConfiguration.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
			C1.Win.C1List.AlignHorzEnum.Left};
			this._comboBoxFunctionConfiguration.Captions = new string[] {
			"Geschäftsvorfall"};
			this._comboBoxFunctionConfiguration.Dock = System.Windows.Forms.DockStyle.Left;
			this._comboBoxFunctionConfiguration.DropDownWidth = 250;
			this._comboBoxFunctionConfiguration.Location = new System.Drawing.Point(104, 54);
			this._comboBoxFunctionConfiguration.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxFunctionConfiguration.Name = "_comboBoxFunctionConfiguration";
			this._comboBoxFunctionConfiguration.SelectedIndex = -1;
			this._comboBoxFunctionConfiguration.Size = new System.Drawing.Size(96, 24);
			this._comboBoxFunctionConfiguration.TabIndex = 21;
			this._comboBoxFunctionConfiguration.Widths = new int[] {
			100};
			// 
			// _labelFunctionConfiguration
			// 
			this._labelFunctionConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelFunctionConfiguration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelFunctionConfiguration.Location = new System.Drawing.Point(0, 54);
			this._labelFunctionConfiguration.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelFunctionConfiguration.Name = "_labelFunctionConfiguration";
			this._labelFunctionConfiguration.Size = new System.Drawing.Size(104, 20);
			this._labelFunctionConfiguration.TabIndex = 20;
			this._labelFunctionConfiguration.Text = "Geschäftsvorfall:";
			this._labelFunctionConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _comboBoxAssessmentSchema
			// 
			this._tableLayoutPanelBookingAssignment.SetColumnSpan(this._comboBoxAssessmentSchema, 2);
			this._comboBoxAssessmentSchema.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxAssessmentSchema.Location = new System.Drawing.Point(104, 30);
			this._comboBoxAssessmentSchema.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxAssessmentSchema.MinDropDownWidth = 200;
			this._comboBoxAssessmentSchema.Name = "_comboBoxAssessmentSchema";
			this._comboBoxAssessmentSchema.SelectedIndex = -1;
			this._comboBoxAssessmentSchema.Size = new System.Drawing.Size(457, 24);
			this._comboBoxAssessmentSchema.TabIndex = 19;
			// 
			// _labelAssessmentSchema
			// 
			this._labelAssessmentSchema.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelAssessmentSchema.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelAssessmentSchema.Location = new System.Drawing.Point(0, 30);
			this._labelAssessmentSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelAssessmentSchema.Name = "_labelAssessmentSchema";
			this._labelAssessmentSchema.Size = new System.Drawing.Size(104, 20);
			this._labelAssessmentSchema.TabIndex = 18;
			this._labelAssessmentSchema.Text = "Bewertungsschema:";
			this._labelAssessmentSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _checkboxMultipleAssessments
			// 
            this._tableLayoutPanelBookingAssignment.SetColumnSpan(this._checkboxMultipleAssessments, 3);
            this._checkboxMultipleAssessments.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkboxMultipleAssessments.Location = new System.Drawing.Point(3, 6);
            this._checkboxMultipleAssessments.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._checkboxMultipleAssessments.Name = "_checkboxMultipleAssessments";
            this._checkboxMultipleAssessments.Size = new System.Drawing.Size(558, 24);
            this._checkboxMultipleAssessments.TabIndex = 17;
            this._checkboxMultipleAssessments.Text = "Geschäftsvorfall für alle Bewertungsschemata identisch?";
            this._checkboxMultipleAssessments.UseVisualStyleBackColor = true;
			// 
			// _controlAssessmentItemPreSelection
			// 
			this._controlAssessmentItemPreSelection.ContextMain = null;
			this._controlAssessmentItemPreSelection.DefaultContextMenuStrip = null;
			this._controlAssessmentItemPreSelection.Dock = System.Windows.Forms.DockStyle.Top;
			this._controlAssessmentItemPreSelection.Location = new System.Drawing.Point(0, 0);
			this._controlAssessmentItemPreSelection.Name = "_controlAssessmentItemPreSelection";
			this._controlAssessmentItemPreSelection.Padding = new System.Windows.Forms.Padding(7, 0, 3, 0);
			this._controlAssessmentItemPreSelection.SelectedAssessmentItem = null;
			this._controlAssessmentItemPreSelection.Size = new System.Drawing.Size(570, 242);
			this._controlAssessmentItemPreSelection.TabIndex = 2;
			this._controlAssessmentItemPreSelection.ValueName = "";
			// 
			// ControlAccountMonitoringBooking
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._panelContent);
			this.Name = "ControlAccountMonitoringBooking";
			this.Size = new System.Drawing.Size(570, 435);
			this._panelContent.ResumeLayout(false);
			this._panelContentBottom.ResumeLayout(false);
			this._groupBoxBookingAssignment.ResumeLayout(false);
			this._panelBookingAssignments.ResumeLayout(false);
			this._tableLayoutPanelBookingAssignment.ResumeLayout(false);
			this._tableLayoutPanelBookingAssignment.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
