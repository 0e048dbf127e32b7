namespace BellaZo.GARVALIA.Lib
{
    partial class ControlAssessmentItemPreSelection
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
            this._splitContainerTop = new System.Windows.Forms.SplitContainer();
            this._comboBoxProceeding = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelProceeding = new System.Windows.Forms.Label();
            this._radioButtonNewSubordinate = new System.Windows.Forms.RadioButton();
            this._radioButtonExisting = new System.Windows.Forms.RadioButton();
            this._radioButtonNew = new System.Windows.Forms.RadioButton();
            this._labelAssessmentItem = new System.Windows.Forms.Label();
            this._splitContainerBottom = new System.Windows.Forms.SplitContainer();
            this._comboBoxAssessmentItem = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._panelSplitBottomPanel2 = new System.Windows.Forms.Panel();
            this._controlAssessmentItemSubordinate = new BellaZo.GARVALIA.Lib.ControlAssessmentItemSubordinate();
            this._splitContainerOnPanel2Bottom = new System.Windows.Forms.SplitContainer();
            this._controlNumberNameDescription = new BellaZo.GARVALIA.Lib.ControlNumberNameDescription();
            this._panelContentInventoryCard = new System.Windows.Forms.Panel();
            this._checkBoxCreateInventoryCard = new System.Windows.Forms.CheckBox();
            this._panelAccountClass = new System.Windows.Forms.Panel();
            this._comboBoxAccountClass = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAccountClass = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerTop)).BeginInit();
            this._splitContainerTop.Panel1.SuspendLayout();
            this._splitContainerTop.Panel2.SuspendLayout();
            this._splitContainerTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerBottom)).BeginInit();
            this._splitContainerBottom.Panel1.SuspendLayout();
            this._splitContainerBottom.Panel2.SuspendLayout();
            this._splitContainerBottom.SuspendLayout();
            this._panelSplitBottomPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerOnPanel2Bottom)).BeginInit();
            this._splitContainerOnPanel2Bottom.Panel1.SuspendLayout();
            this._splitContainerOnPanel2Bottom.Panel2.SuspendLayout();
            this._splitContainerOnPanel2Bottom.SuspendLayout();
            this._panelContentInventoryCard.SuspendLayout();
            this._panelAccountClass.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainerTop
            // 
            this._splitContainerTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._splitContainerTop.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainerTop.IsSplitterFixed = true;
            this._splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this._splitContainerTop.Name = "_splitContainerTop";
            this._splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainerTop.Panel1
            // 
            this._splitContainerTop.Panel1.Controls.Add(this._comboBoxProceeding);
            this._splitContainerTop.Panel1.Controls.Add(this._labelProceeding);
            // 
            // _splitContainerTop.Panel2
            // 
            this._splitContainerTop.Panel2.Controls.Add(this._radioButtonNewSubordinate);
            this._splitContainerTop.Panel2.Controls.Add(this._radioButtonExisting);
            this._splitContainerTop.Panel2.Controls.Add(this._radioButtonNew);
            this._splitContainerTop.Panel2.Controls.Add(this._labelAssessmentItem);
            this._splitContainerTop.Size = new System.Drawing.Size(557, 64);
            this._splitContainerTop.SplitterDistance = 30;
            this._splitContainerTop.SplitterWidth = 1;
            this._splitContainerTop.TabIndex = 0;
            // 
            // _comboBoxProceeding
            // 
            this._comboBoxProceeding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxProceeding.Location = new System.Drawing.Point(103, 5);
            this._comboBoxProceeding.MinDropDownWidth = 200;
            this._comboBoxProceeding.Name = "_comboBoxProceeding";
            this._comboBoxProceeding.ReadOnly = true;
            this._comboBoxProceeding.SelectedIndex = -1;
            this._comboBoxProceeding.Size = new System.Drawing.Size(454, 21);
            this._comboBoxProceeding.TabIndex = 2;
            this._comboBoxProceeding.TabStop = false;
            // 
            // _labelProceeding
            // 
            this._labelProceeding.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelProceeding.Location = new System.Drawing.Point(0, 5);
            this._labelProceeding.Name = "_labelProceeding";
            this._labelProceeding.Size = new System.Drawing.Size(102, 21);
            this._labelProceeding.TabIndex = 1;
            this._labelProceeding.Text = "Verfahren:";
            this._labelProceeding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _radioButtonNewSubordinate
            // 
            this._radioButtonNewSubordinate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonNewSubordinate.Location = new System.Drawing.Point(328, 9);
            this._radioButtonNewSubordinate.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonNewSubordinate.Name = "_radioButtonNewSubordinate";
            this._radioButtonNewSubordinate.Size = new System.Drawing.Size(149, 20);
            this._radioButtonNewSubordinate.TabIndex = 6;
            this._radioButtonNewSubordinate.Text = "anlegen untergeordnet";
            // 
            // _radioButtonExisting
            // 
            this._radioButtonExisting.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonExisting.Location = new System.Drawing.Point(208, 8);
            this._radioButtonExisting.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonExisting.Name = "_radioButtonExisting";
            this._radioButtonExisting.Size = new System.Drawing.Size(92, 20);
            this._radioButtonExisting.TabIndex = 5;
            this._radioButtonExisting.Text = "auswählen";
            // 
            // _radioButtonNew
            // 
            this._radioButtonNew.Checked = true;
            this._radioButtonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonNew.Location = new System.Drawing.Point(105, 8);
            this._radioButtonNew.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonNew.Name = "_radioButtonNew";
            this._radioButtonNew.Size = new System.Drawing.Size(93, 20);
            this._radioButtonNew.TabIndex = 4;
            this._radioButtonNew.TabStop = true;
            this._radioButtonNew.Text = "anlegen";
            // 
            // _labelAssessmentItem
            // 
            this._labelAssessmentItem.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelAssessmentItem.Location = new System.Drawing.Point(0, 7);
            this._labelAssessmentItem.Name = "_labelAssessmentItem";
            this._labelAssessmentItem.Size = new System.Drawing.Size(104, 20);
            this._labelAssessmentItem.TabIndex = 3;
            this._labelAssessmentItem.Text = "Bewertungsposten:";
            this._labelAssessmentItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _splitContainerBottom
            // 
            this._splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainerBottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainerBottom.IsSplitterFixed = true;
            this._splitContainerBottom.Location = new System.Drawing.Point(0, 64);
            this._splitContainerBottom.Name = "_splitContainerBottom";
            this._splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainerBottom.Panel1
            // 
            this._splitContainerBottom.Panel1.Controls.Add(this._comboBoxAssessmentItem);
            // 
            // _splitContainerBottom.Panel2
            // 
            this._splitContainerBottom.Panel2.Controls.Add(this._panelSplitBottomPanel2);
            this._splitContainerBottom.Panel2.Controls.Add(this._splitContainerOnPanel2Bottom);
            this._splitContainerBottom.Size = new System.Drawing.Size(557, 176);
            this._splitContainerBottom.SplitterDistance = 25;
            this._splitContainerBottom.SplitterWidth = 1;
            this._splitContainerBottom.TabIndex = 7;
            // 
            // _comboBoxAssessmentItem
            // 
            this._comboBoxAssessmentItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxAssessmentItem.Location = new System.Drawing.Point(3, 2);
            this._comboBoxAssessmentItem.MinDropDownWidth = 200;
            this._comboBoxAssessmentItem.Name = "_comboBoxAssessmentItem";
            this._comboBoxAssessmentItem.SelectedIndex = -1;
            this._comboBoxAssessmentItem.Size = new System.Drawing.Size(550, 21);
            this._comboBoxAssessmentItem.TabIndex = 8;
            this._comboBoxAssessmentItem.TabStop = false;
            // 
            // _panelSplitBottomPanel2
            // 
            this._panelSplitBottomPanel2.Controls.Add(this._controlAssessmentItemSubordinate);
            this._panelSplitBottomPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelSplitBottomPanel2.Location = new System.Drawing.Point(0, 0);
            this._panelSplitBottomPanel2.Name = "_panelSplitBottomPanel2";
            this._panelSplitBottomPanel2.Size = new System.Drawing.Size(557, 150);
            this._panelSplitBottomPanel2.TabIndex = 6;
            // 
            // _controlAssessmentItemSubordinate
            // 
            this._controlAssessmentItemSubordinate.ContextMain = null;
            this._controlAssessmentItemSubordinate.DefaultContextMenuStrip = null;
            this._controlAssessmentItemSubordinate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAssessmentItemSubordinate.EnforceUniqueNumber = true;
            this._controlAssessmentItemSubordinate.Location = new System.Drawing.Point(0, 0);
            this._controlAssessmentItemSubordinate.Name = "_controlAssessmentItemSubordinate";
            this._controlAssessmentItemSubordinate.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._controlAssessmentItemSubordinate.Size = new System.Drawing.Size(557, 150);
            this._controlAssessmentItemSubordinate.TabIndex = 1;
            this._controlAssessmentItemSubordinate.ValueName = "";
            // 
            // _splitContainerOnPanel2Bottom
            // 
            this._splitContainerOnPanel2Bottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainerOnPanel2Bottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainerOnPanel2Bottom.IsSplitterFixed = true;
            this._splitContainerOnPanel2Bottom.Location = new System.Drawing.Point(0, 0);
            this._splitContainerOnPanel2Bottom.Name = "_splitContainerOnPanel2Bottom";
            this._splitContainerOnPanel2Bottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainerOnPanel2Bottom.Panel1
            // 
            this._splitContainerOnPanel2Bottom.Panel1.Controls.Add(this._controlNumberNameDescription);
            // 
            // _splitContainerOnPanel2Bottom.Panel2
            // 
            this._splitContainerOnPanel2Bottom.Panel2.Controls.Add(this._panelContentInventoryCard);
            this._splitContainerOnPanel2Bottom.Panel2.Controls.Add(this._panelAccountClass);
            this._splitContainerOnPanel2Bottom.Size = new System.Drawing.Size(557, 150);
            this._splitContainerOnPanel2Bottom.SplitterDistance = 73;
            this._splitContainerOnPanel2Bottom.SplitterWidth = 1;
            this._splitContainerOnPanel2Bottom.TabIndex = 7;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.EnforceUniqueNumber = true;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.Size = new System.Drawing.Size(557, 73);
            this._controlNumberNameDescription.TabIndex = 10;
            // 
            // _panelContentInventoryCard
            // 
            this._panelContentInventoryCard.Controls.Add(this._checkBoxCreateInventoryCard);
            this._panelContentInventoryCard.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelContentInventoryCard.Location = new System.Drawing.Point(0, 28);
            this._panelContentInventoryCard.Name = "_panelContentInventoryCard";
            this._panelContentInventoryCard.Size = new System.Drawing.Size(557, 25);
            this._panelContentInventoryCard.TabIndex = 6;
            // 
            // _checkBoxCreateInventoryCard
            // 
            this._checkBoxCreateInventoryCard.Checked = true;
            this._checkBoxCreateInventoryCard.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxCreateInventoryCard.Location = new System.Drawing.Point(3, 4);
            this._checkBoxCreateInventoryCard.Name = "_checkBoxCreateInventoryCard";
            this._checkBoxCreateInventoryCard.Size = new System.Drawing.Size(198, 17);
            this._checkBoxCreateInventoryCard.TabIndex = 6;
            this._checkBoxCreateInventoryCard.Text = "Inventarkarte anlegen?";
            this._checkBoxCreateInventoryCard.UseVisualStyleBackColor = true;
            // 
            // _panelAccountClass
            // 
            this._panelAccountClass.Controls.Add(this._comboBoxAccountClass);
            this._panelAccountClass.Controls.Add(this._labelAccountClass);
            this._panelAccountClass.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelAccountClass.Location = new System.Drawing.Point(0, 0);
            this._panelAccountClass.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._panelAccountClass.Name = "_panelAccountClass";
            this._panelAccountClass.Size = new System.Drawing.Size(557, 28);
            this._panelAccountClass.TabIndex = 5;
            // 
            // _comboBoxAccountClass
            // 
            this._comboBoxAccountClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxAccountClass.Location = new System.Drawing.Point(104, 4);
            this._comboBoxAccountClass.MinDropDownWidth = 200;
            this._comboBoxAccountClass.Name = "_comboBoxAccountClass";
            this._comboBoxAccountClass.SelectedIndex = -1;
            this._comboBoxAccountClass.Size = new System.Drawing.Size(453, 21);
            this._comboBoxAccountClass.TabIndex = 3;
            // 
            // _labelAccountClass
            // 
            this._labelAccountClass.AutoSize = true;
            this._labelAccountClass.Location = new System.Drawing.Point(0, 8);
            this._labelAccountClass.Name = "_labelAccountClass";
            this._labelAccountClass.Size = new System.Drawing.Size(74, 13);
            this._labelAccountClass.TabIndex = 2;
            this._labelAccountClass.Text = "Kontenklasse:";
            // 
            // ControlAssessmentItemPreSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitContainerBottom);
            this.Controls.Add(this._splitContainerTop);
            this.Name = "ControlAssessmentItemPreSelection";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.Size = new System.Drawing.Size(560, 240);
            this._splitContainerTop.Panel1.ResumeLayout(false);
            this._splitContainerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerTop)).EndInit();
            this._splitContainerTop.ResumeLayout(false);
            this._splitContainerBottom.Panel1.ResumeLayout(false);
            this._splitContainerBottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerBottom)).EndInit();
            this._splitContainerBottom.ResumeLayout(false);
            this._panelSplitBottomPanel2.ResumeLayout(false);
            this._splitContainerOnPanel2Bottom.Panel1.ResumeLayout(false);
            this._splitContainerOnPanel2Bottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerOnPanel2Bottom)).EndInit();
            this._splitContainerOnPanel2Bottom.ResumeLayout(false);
            this._panelContentInventoryCard.ResumeLayout(false);
            this._panelAccountClass.ResumeLayout(false);
            this._panelAccountClass.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer _splitContainerTop;
        private System.Windows.Forms.RadioButton _radioButtonNewSubordinate;
        private System.Windows.Forms.RadioButton _radioButtonExisting;
        private System.Windows.Forms.RadioButton _radioButtonNew;
        private System.Windows.Forms.Label _labelAssessmentItem;
        private System.Windows.Forms.SplitContainer _splitContainerBottom;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentItem;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
        private System.Windows.Forms.Label _labelProceeding;
        private System.Windows.Forms.SplitContainer _splitContainerOnPanel2Bottom;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Panel _panelContentInventoryCard;
        private System.Windows.Forms.CheckBox _checkBoxCreateInventoryCard;
        private System.Windows.Forms.Panel _panelAccountClass;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAccountClass;
        private System.Windows.Forms.Label _labelAccountClass;
        private System.Windows.Forms.Panel _panelSplitBottomPanel2;
        private ControlAssessmentItemSubordinate _controlAssessmentItemSubordinate;
    }
}
