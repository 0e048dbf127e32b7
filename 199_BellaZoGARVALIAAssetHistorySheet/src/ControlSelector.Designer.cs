namespace BellaZo.GARVALIA.AssetHistorySheet
{
    using System.Windows.Forms;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Base.Lib;
    using BellaZo.Mapping.Lib;
    using BellaZo.GARVALIA.Lib;

    partial class ControlSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelTransactionData = new System.Windows.Forms.Label();
            this._comboBoxRowSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelRowSchema = new System.Windows.Forms.Label();
            this._controlNavigatorProceedingAssessmentSchema = new BellaZo.GARVALIA.Lib.ControlNavigatorProceedingAssessmentSchema();
            this._controlTransactionDataEnum = new BellaZo.Base.Lib.ControlTransactionDataEnum();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelTransactionData, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRowSchema, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelRowSchema, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._controlNavigatorProceedingAssessmentSchema, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlTransactionDataEnum, 1, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(651, 99);
            this._tableLayoutPanel.TabIndex = 2;
            // 
            // _labelTransactionData
            // 
            this._labelTransactionData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelTransactionData.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelTransactionData.Location = new System.Drawing.Point(0, 72);
            this._labelTransactionData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelTransactionData.Name = "_labelTransactionData";
            this._labelTransactionData.Size = new System.Drawing.Size(104, 20);
            this._labelTransactionData.TabIndex = 5;
            this._labelTransactionData.Text = "Grundlage:";
            this._labelTransactionData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxRowSchema
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxRowSchema, 2);
            this._comboBoxRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRowSchema.Location = new System.Drawing.Point(104, 49);
            this._comboBoxRowSchema.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this._comboBoxRowSchema.MinDropDownWidth = 7;
            this._comboBoxRowSchema.Name = "_comboBoxRowSchema";
            this._comboBoxRowSchema.SelectedIndex = -1;
            this._comboBoxRowSchema.Size = new System.Drawing.Size(547, 23);
            this._comboBoxRowSchema.TabIndex = 4;
            // 
            // _labelRowSchema
            // 
            this._labelRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelRowSchema.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelRowSchema.Location = new System.Drawing.Point(0, 48);
            this._labelRowSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRowSchema.Name = "_labelRowSchema";
            this._labelRowSchema.Size = new System.Drawing.Size(104, 20);
            this._labelRowSchema.TabIndex = 3;
            this._labelRowSchema.Text = "Zeilenschema:";
            this._labelRowSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNavigatorProceedingAssessmentSchema
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlNavigatorProceedingAssessmentSchema, 3);
            this._controlNavigatorProceedingAssessmentSchema.ContextMain = null;
            this._controlNavigatorProceedingAssessmentSchema.DefaultContextMenuStrip = null;
            this._controlNavigatorProceedingAssessmentSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigatorProceedingAssessmentSchema.Location = new System.Drawing.Point(0, 0);
            this._controlNavigatorProceedingAssessmentSchema.Margin = new System.Windows.Forms.Padding(0);
            this._controlNavigatorProceedingAssessmentSchema.Name = "_controlNavigatorProceedingAssessmentSchema";
            this._tableLayoutPanel.SetRowSpan(this._controlNavigatorProceedingAssessmentSchema, 2);
            this._controlNavigatorProceedingAssessmentSchema.SelectedAssessmentSchema = null;
            this._controlNavigatorProceedingAssessmentSchema.SelectProceeding = null;
            this._controlNavigatorProceedingAssessmentSchema.Size = new System.Drawing.Size(651, 48);
            this._controlNavigatorProceedingAssessmentSchema.TabIndex = 0;
            // 
            // _controlTransactionDataEnum
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlTransactionDataEnum, 2);
            this._controlTransactionDataEnum.ContextMain = null;
            this._controlTransactionDataEnum.DefaultContextMenuStrip = null;
            this._controlTransactionDataEnum.Dock = System.Windows.Forms.DockStyle.Left;
            this._controlTransactionDataEnum.Location = new System.Drawing.Point(104, 75);
            this._controlTransactionDataEnum.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._controlTransactionDataEnum.Name = "_controlTransactionDataEnum";
            this._controlTransactionDataEnum.Size = new System.Drawing.Size(281, 18);
            this._controlTransactionDataEnum.TabIndex = 6;
            // 
            // ControlSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlNavigator";
            this.Size = new System.Drawing.Size(651, 99);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private TableLayoutPanel _tableLayoutPanel;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxRowSchema;
        private Label _labelRowSchema;
        private ControlNavigatorProceedingAssessmentSchema _controlNavigatorProceedingAssessmentSchema;
        private Label _labelTransactionData;
        private ControlTransactionDataEnum _controlTransactionDataEnum;
    }
}
