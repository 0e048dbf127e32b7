namespace BellaZo.Commitments.Lib
{
    public partial class ControlCommitmentType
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
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlAccountingSidePosition = new BellaZo.Base.Lib.ControlAccountingSide();
            this._controlAccountingSideCommitment = new BellaZo.Base.Lib.ControlAccountingSide();
            this._labelAccountTypePosition = new System.Windows.Forms.Label();
            this._comboBoxAccountTypePosition = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAccountTypeCommitment = new System.Windows.Forms.Label();
            this._comboBoxAccountTypeCommitment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelMandatoryClient
            // 
            this._labelMandatoryClient.AutoSize = true;
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 72);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Size = new System.Drawing.Size(120, 20);
            this._labelMandatoryClient.TabIndex = 5;
            this._labelMandatoryClient.Text = "Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxMandatoryClient, 4);
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(120, 72);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(480, 24);
            this._comboBoxMandatoryClient.TabIndex = 6;
            this._comboBoxMandatoryClient.SelectedChanged += new System.EventHandler(this._comboBoxMandatoryClient_SelectedChanged);
            // 
            // _controlAccountingSidePosition
            // 
            this._controlAccountingSidePosition.ContextMain = null;
            this._controlAccountingSidePosition.DefaultContextMenuStrip = null;
            this._controlAccountingSidePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountingSidePosition.Location = new System.Drawing.Point(432, 120);
            this._controlAccountingSidePosition.Margin = new System.Windows.Forms.Padding(0);
            this._controlAccountingSidePosition.Name = "_controlAccountingSidePosition";
            this._controlAccountingSidePosition.Selected = BellaZo.Base.Lib.AccountingSide.Undefined;
            this._controlAccountingSidePosition.ShowNone = false;
            this._controlAccountingSidePosition.Size = new System.Drawing.Size(168, 24);
            this._controlAccountingSidePosition.TabIndex = 12;
            this._controlAccountingSidePosition.Changed += new System.EventHandler(this.controlAccountingSidePosition_Changed);
            // 
            // _controlAccountingSideCommitment
            // 
            this._controlAccountingSideCommitment.ContextMain = null;
            this._controlAccountingSideCommitment.DefaultContextMenuStrip = null;
            this._controlAccountingSideCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountingSideCommitment.Location = new System.Drawing.Point(432, 96);
            this._controlAccountingSideCommitment.Margin = new System.Windows.Forms.Padding(0);
            this._controlAccountingSideCommitment.Name = "_controlAccountingSideCommitment";
            this._controlAccountingSideCommitment.Selected = BellaZo.Base.Lib.AccountingSide.Undefined;
            this._controlAccountingSideCommitment.ShowNone = false;
            this._controlAccountingSideCommitment.Size = new System.Drawing.Size(168, 24);
            this._controlAccountingSideCommitment.TabIndex = 9;
            this._controlAccountingSideCommitment.Changed += new System.EventHandler(this._controlAccountingSideCommitment_Changed);
            // 
            // _labelAccountTypePosition
            // 
            this._labelAccountTypePosition.AutoEllipsis = true;
            this._labelAccountTypePosition.AutoSize = true;
            this._labelAccountTypePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountTypePosition.Location = new System.Drawing.Point(0, 120);
            this._labelAccountTypePosition.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountTypePosition.Name = "_labelAccountTypePosition";
            this._labelAccountTypePosition.Size = new System.Drawing.Size(120, 20);
            this._labelAccountTypePosition.TabIndex = 10;
            this._labelAccountTypePosition.Text = "Kontenart (Positionen):";
            this._labelAccountTypePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAccountTypePosition
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxAccountTypePosition, 2);
            this._comboBoxAccountTypePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountTypePosition.Location = new System.Drawing.Point(120, 120);
            this._comboBoxAccountTypePosition.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAccountTypePosition.MinDropDownWidth = 200;
            this._comboBoxAccountTypePosition.Name = "_comboBoxAccountTypePosition";
            this._comboBoxAccountTypePosition.SelectedIndex = -1;
            this._comboBoxAccountTypePosition.Size = new System.Drawing.Size(304, 24);
            this._comboBoxAccountTypePosition.TabIndex = 11;
            this._comboBoxAccountTypePosition.Changed += new System.EventHandler(this._comboBoxAccountTypePosition_Changed);
            // 
            // _labelAccountTypeCommitment
            // 
            this._labelAccountTypeCommitment.AutoSize = true;
            this._labelAccountTypeCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountTypeCommitment.Location = new System.Drawing.Point(0, 96);
            this._labelAccountTypeCommitment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountTypeCommitment.Name = "_labelAccountTypeCommitment";
            this._labelAccountTypeCommitment.Size = new System.Drawing.Size(120, 20);
            this._labelAccountTypeCommitment.TabIndex = 7;
            this._labelAccountTypeCommitment.Text = "Kontenart:";
            this._labelAccountTypeCommitment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAccountTypeCommitment
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxAccountTypeCommitment, 2);
            this._comboBoxAccountTypeCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountTypeCommitment.Location = new System.Drawing.Point(120, 96);
            this._comboBoxAccountTypeCommitment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAccountTypeCommitment.MinDropDownWidth = 200;
            this._comboBoxAccountTypeCommitment.Name = "_comboBoxAccountTypeCommitment";
            this._comboBoxAccountTypeCommitment.SelectedIndex = -1;
            this._comboBoxAccountTypeCommitment.Size = new System.Drawing.Size(304, 24);
            this._comboBoxAccountTypeCommitment.TabIndex = 8;
            this._comboBoxAccountTypeCommitment.Changed += new System.EventHandler(this._comboBoxAccountTypeCommitment_Changed);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 168F));
            this._tableLayoutPanel.Controls.Add(this._controlAccountingSidePosition, 4, 5);
            this._tableLayoutPanel.Controls.Add(this._controlAccountingSideCommitment, 4, 4);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._labelAccountTypePosition, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._labelAccountTypeCommitment, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountTypeCommitment, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountTypePosition, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(600, 145);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 5);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.LabelWidth = 120;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(600, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // ControlCommitmentType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.LabelWidth = 120;
            this.Name = "ControlCommitmentType";
            this.Size = new System.Drawing.Size(600, 145);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAccountTypeCommitment;
        private System.Windows.Forms.Label _labelAccountTypePosition;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAccountTypePosition;
        private System.Windows.Forms.Label _labelAccountTypeCommitment;
        private BellaZo.Base.Lib.ControlAccountingSide _controlAccountingSideCommitment;
        private BellaZo.Base.Lib.ControlAccountingSide _controlAccountingSidePosition;
        private System.Windows.Forms.Label _labelMandatoryClient;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
    }
}
