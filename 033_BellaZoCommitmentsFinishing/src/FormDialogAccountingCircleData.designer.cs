namespace BellaZo.Commitments.Finishing
{
    partial class FormDialogAccountingCircleData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelAdditionalData;

        private BellaZo.Base.Controls.ControlAccountingCircle _controlAccountingCircle;
        private System.Windows.Forms.NumericUpDown _numericUpDownPositionQuantity;
        private System.Windows.Forms.Label _labelQuantity;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanelAdditionalData = new System.Windows.Forms.TableLayoutPanel();
            this._controlAccountingCircle = new BellaZo.Base.Controls.ControlAccountingCircle();
            this._numericUpDownPositionQuantity = new System.Windows.Forms.NumericUpDown();
            this._labelQuantity = new System.Windows.Forms.Label();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanelAdditionalData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPositionQuantity)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 177);
            this._panelButtons.Size = new System.Drawing.Size(634, 40);
            this._panelButtons.TabIndex = 7;
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanelAdditionalData);
            this._panelContent.Size = new System.Drawing.Size(634, 177);
            this._panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanelAdditionalData
            // 
            this._tableLayoutPanelAdditionalData.ColumnCount = 4;
            this._tableLayoutPanelAdditionalData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelAdditionalData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelAdditionalData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this._tableLayoutPanelAdditionalData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelAdditionalData.Controls.Add(this._controlAccountingCircle, 0, 0);
            this._tableLayoutPanelAdditionalData.Controls.Add(this._numericUpDownPositionQuantity, 1, 5);
            this._tableLayoutPanelAdditionalData.Controls.Add(this._labelQuantity, 0, 5);
            this._tableLayoutPanelAdditionalData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelAdditionalData.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanelAdditionalData.Name = "_tableLayoutPanelAdditionalData";
            this._tableLayoutPanelAdditionalData.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this._tableLayoutPanelAdditionalData.RowCount = 7;
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanelAdditionalData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanelAdditionalData.Size = new System.Drawing.Size(618, 153);
            this._tableLayoutPanelAdditionalData.TabIndex = 0;
            // 
            // _controlAccountingCircle
            // 
            this._tableLayoutPanelAdditionalData.SetColumnSpan(this._controlAccountingCircle, 4);
            this._controlAccountingCircle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountingCircle.DocumentNumber = "";
            this._controlAccountingCircle.DocumentType = null;
            this._controlAccountingCircle.Location = new System.Drawing.Point(0, 7);
            this._controlAccountingCircle.Margin = new System.Windows.Forms.Padding(0, 3, 3, 4);
            this._controlAccountingCircle.Memo = "";
            this._controlAccountingCircle.Name = "_controlAccountingCircle";
            this._tableLayoutPanelAdditionalData.SetRowSpan(this._controlAccountingCircle, 5);
            this._controlAccountingCircle.Size = new System.Drawing.Size(615, 117);
            this._controlAccountingCircle.TabIndex = 0;
            this._controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
            this._controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
            this._controlAccountingCircle.TextTemplates = new string[0];
            this._controlAccountingCircle.VisibleAssessment = false;
            this._controlAccountingCircle.VisibleMandatoryClient = false;
            this._controlAccountingCircle.Changed += new System.EventHandler(this._controlAccountingCircle_Changed);
            // 
            // _numericUpDownPositionQuantity
            // 
            this._numericUpDownPositionQuantity.Dock = System.Windows.Forms.DockStyle.Fill;
            this._numericUpDownPositionQuantity.Location = new System.Drawing.Point(104, 128);
            this._numericUpDownPositionQuantity.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this._numericUpDownPositionQuantity.Name = "_numericUpDownPositionQuantity";
            this._numericUpDownPositionQuantity.Size = new System.Drawing.Size(96, 20);
            this._numericUpDownPositionQuantity.TabIndex = 2;
            this._numericUpDownPositionQuantity.ValueChanged += new System.EventHandler(this._numericUpDownPositionQuantity_ValueChanged);
            // 
            // _labelQuantity
            // 
            this._labelQuantity.AutoSize = true;
            this._labelQuantity.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelQuantity.Location = new System.Drawing.Point(0, 132);
            this._labelQuantity.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this._labelQuantity.Name = "_labelQuantity";
            this._labelQuantity.Size = new System.Drawing.Size(104, 20);
            this._labelQuantity.TabIndex = 1;
            this._labelQuantity.Text = "Anzahl:";
            // 
            // FormDialogAccountingCircleData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(634, 239);
            this.MinimumSize = new System.Drawing.Size(600, 200);
            this.Name = "FormDialogAccountingCircleData";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanelAdditionalData.ResumeLayout(false);
            this._tableLayoutPanelAdditionalData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPositionQuantity)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
