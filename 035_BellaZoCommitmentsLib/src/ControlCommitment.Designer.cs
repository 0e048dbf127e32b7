namespace BellaZo.Commitments.Lib
{
    partial class ControlCommitment
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (_strategy != null)
                _strategy.Dispose();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlAssignments = new BellaZo.Commitments.Lib.ControlAssignments();
            this._controlCommitmentData = new BellaZo.Commitments.Lib.ControlCommitmentData();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._controlAssignments, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._controlCommitmentData, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 8;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(640, 400);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _controlAssignments
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlAssignments, 2);
            this._controlAssignments.ContextMain = null;
            this._controlAssignments.DefaultContextMenuStrip = null;
            this._controlAssignments.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAssignments.Location = new System.Drawing.Point(0, 176);
            this._controlAssignments.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._controlAssignments.MinimumSize = new System.Drawing.Size(450, 50);
            this._controlAssignments.Name = "_controlAssignments";
            this._controlAssignments.ReadOnly = false;
            this._controlAssignments.Size = new System.Drawing.Size(640, 224);
            this._controlAssignments.TabIndex = 1;
            this._controlAssignments.Changed += new System.EventHandler(this.component_Changed);
            // 
            // _controlCommitmentData
            // 
            this._controlCommitmentData.AccountingText = "";
            this._controlCommitmentData.AccountingTextTemplates = new string[0];
            this._controlCommitmentData.AutoScroll = true;
            this._tableLayoutPanel.SetColumnSpan(this._controlCommitmentData, 2);
            this._controlCommitmentData.CommitmentName = "";
            this._controlCommitmentData.ContextMain = null;
            this._controlCommitmentData.DefaultContextMenuStrip = null;
            this._controlCommitmentData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlCommitmentData.DocumentNumber = "";
            this._controlCommitmentData.DocumentType = null;
            this._controlCommitmentData.Location = new System.Drawing.Point(0, 0);
            this._controlCommitmentData.Margin = new System.Windows.Forms.Padding(0);
            this._controlCommitmentData.Memo = "";
            this._controlCommitmentData.MinimumSize = new System.Drawing.Size(400, 116);
            this._controlCommitmentData.Name = "_controlCommitmentData";
            this._controlCommitmentData.Number = "";
            this._controlCommitmentData.ReadOnly = false;
            this._tableLayoutPanel.SetRowSpan(this._controlCommitmentData, 7);
            this._controlCommitmentData.Size = new System.Drawing.Size(640, 168);
            this._controlCommitmentData.TabIndex = 0;
            this._controlCommitmentData.CompleteEnterPressed += new System.EventHandler(this.ControlCommitmentData_CompleteEnterPressed);
            this._controlCommitmentData.Changed += new System.EventHandler(this.component_Changed);
            // 
            // ControlCommitment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlCommitment";
            this.Size = new System.Drawing.Size(640, 400);
            this.Load += new System.EventHandler(this.ControlCommitment_Load);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ControlCommitmentData _controlCommitmentData;
        private ControlAssignments _controlAssignments;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    }
}
