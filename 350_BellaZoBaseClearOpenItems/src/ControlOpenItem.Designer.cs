namespace BellaZo.Base.ClearOpenItems
{
    partial class ControlOpenItem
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
            this._tableLayoutPanel0 = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxOpenItems = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelOpenItemChoice = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._radioButtonOpenItemUseExisting = new System.Windows.Forms.RadioButton();
            this._radioButtonOpenItemNew = new System.Windows.Forms.RadioButton();
            this._labelOpenItem = new System.Windows.Forms.Label();
            this._tableLayoutPanel0.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel0
            // 
            this._tableLayoutPanel0.ColumnCount = 3;
            this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel0.Controls.Add(this._comboBoxOpenItems, 1, 4);
            this._tableLayoutPanel0.Controls.Add(this._labelOpenItemChoice, 0, 4);
            this._tableLayoutPanel0.Controls.Add(this._controlNumberNameDescription, 0, 1);
            this._tableLayoutPanel0.Controls.Add(this._radioButtonOpenItemUseExisting, 2, 0);
            this._tableLayoutPanel0.Controls.Add(this._radioButtonOpenItemNew, 1, 0);
            this._tableLayoutPanel0.Controls.Add(this._labelOpenItem, 0, 0);
            this._tableLayoutPanel0.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel0.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel0.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel0.Name = "_tableLayoutPanel0";
            this._tableLayoutPanel0.RowCount = 6;
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel0.Size = new System.Drawing.Size(456, 123);
            this._tableLayoutPanel0.TabIndex = 0;
            // 
            // _comboBoxOpenItems
            // 
            this._tableLayoutPanel0.SetColumnSpan(this._comboBoxOpenItems, 2);
            this._comboBoxOpenItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxOpenItems.Location = new System.Drawing.Point(104, 96);
            this._comboBoxOpenItems.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxOpenItems.MinDropDownWidth = 200;
            this._comboBoxOpenItems.Name = "_comboBoxOpenItems";
            this._comboBoxOpenItems.SelectedIndex = -1;
            this._comboBoxOpenItems.Size = new System.Drawing.Size(352, 24);
            this._comboBoxOpenItems.TabIndex = 9;
            // 
            // _labelOpenItemChoice
            // 
            this._labelOpenItemChoice.AutoSize = true;
            this._labelOpenItemChoice.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelOpenItemChoice.Location = new System.Drawing.Point(0, 96);
            this._labelOpenItemChoice.Margin = new System.Windows.Forms.Padding(0);
            this._labelOpenItemChoice.Name = "_labelOpenItemChoice";
            this._labelOpenItemChoice.Size = new System.Drawing.Size(104, 24);
            this._labelOpenItemChoice.TabIndex = 8;
            this._labelOpenItemChoice.Text = "Auswahl:";
            this._labelOpenItemChoice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel0.SetColumnSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 24);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.NumberMaxLength = 32;
            this._tableLayoutPanel0.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(456, 72);
            this._controlNumberNameDescription.TabIndex = 7;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            // 
            // _radioButtonOpenItemUseExisting
            // 
            this._radioButtonOpenItemUseExisting.AutoSize = true;
            this._radioButtonOpenItemUseExisting.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonOpenItemUseExisting.Location = new System.Drawing.Point(208, 0);
            this._radioButtonOpenItemUseExisting.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonOpenItemUseExisting.Name = "_radioButtonOpenItemUseExisting";
            this._radioButtonOpenItemUseExisting.Size = new System.Drawing.Size(248, 24);
            this._radioButtonOpenItemUseExisting.TabIndex = 6;
            this._radioButtonOpenItemUseExisting.Text = "bestehenden verwenden";
            this._radioButtonOpenItemUseExisting.UseVisualStyleBackColor = true;
            // 
            // _radioButtonOpenItemNew
            // 
            this._radioButtonOpenItemNew.AutoSize = true;
            this._radioButtonOpenItemNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonOpenItemNew.Location = new System.Drawing.Point(104, 0);
            this._radioButtonOpenItemNew.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonOpenItemNew.Name = "_radioButtonOpenItemNew";
            this._radioButtonOpenItemNew.Size = new System.Drawing.Size(104, 24);
            this._radioButtonOpenItemNew.TabIndex = 5;
            this._radioButtonOpenItemNew.Text = "neu anlegen";
            this._radioButtonOpenItemNew.UseVisualStyleBackColor = true;
            // 
            // _labelOpenItem
            // 
            this._labelOpenItem.AutoSize = true;
            this._labelOpenItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelOpenItem.Location = new System.Drawing.Point(0, 0);
            this._labelOpenItem.Margin = new System.Windows.Forms.Padding(0);
            this._labelOpenItem.Name = "_labelOpenItem";
            this._labelOpenItem.Size = new System.Drawing.Size(104, 24);
            this._labelOpenItem.TabIndex = 4;
            this._labelOpenItem.Text = "Offener Posten:";
            this._labelOpenItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlOpenItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel0);
            this.Name = "ControlOpenItem";
            this.Size = new System.Drawing.Size(456, 123);
            this._tableLayoutPanel0.ResumeLayout(false);
            this._tableLayoutPanel0.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel0;
        private System.Windows.Forms.Label _labelOpenItem;
        private System.Windows.Forms.RadioButton _radioButtonOpenItemNew;
        private System.Windows.Forms.RadioButton _radioButtonOpenItemUseExisting;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Label _labelOpenItemChoice;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxOpenItems;
    }
}
