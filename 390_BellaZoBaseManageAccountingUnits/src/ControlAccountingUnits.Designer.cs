namespace BellaZo.Base.ManageAccountingUnits
{
    partial class ControlAccountingUnits
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer _splitContainer;
        private BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject _controlAccountingUnitList;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemCreate;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Label _labelAbbreviation;
        private System.Windows.Forms.TextBox _textBoxAbbreviation;
        private System.Windows.Forms.Label _labelFactor;
        private System.Windows.Forms.TextBox _textBoxFactor;
        private System.Windows.Forms.Label _labelExponent;
        private System.Windows.Forms.TextBox _textBoxExponent;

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
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._controlAccountingUnitList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemCreate = new System.Windows.Forms.ToolStripMenuItem();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._labelAbbreviation = new System.Windows.Forms.Label();
            this._textBoxAbbreviation = new System.Windows.Forms.TextBox();
            this._labelFactor = new System.Windows.Forms.Label();
            this._textBoxFactor = new System.Windows.Forms.TextBox();
            this._labelExponent = new System.Windows.Forms.Label();
            this._textBoxExponent = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._contextMenuStrip.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Panel1.Controls.Add(this._controlAccountingUnitList);
            this._splitContainer.Panel2.Controls.Add(this._tableLayoutPanel);
            this._splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 8);
            this._splitContainer.Size = new System.Drawing.Size(556, 384);
            this._splitContainer.SplitterDistance = 185;
            this._splitContainer.TabIndex = 1;
            // 
            // _controlAccountingUnitList
            // 
            this._controlAccountingUnitList.AllowSort = true;
            this._controlAccountingUnitList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._controlAccountingUnitList.CheckBoxes = false;
            this._controlAccountingUnitList.ColumnCaptions = new string[2] {
            "Nummer",
            "Name"};
            this._controlAccountingUnitList.ColumnCount = 2;
            this._controlAccountingUnitList.ColumnFormats = new string[2] {
            "number",
            "name"};
            this._controlAccountingUnitList.ColumnWidths = new int[2] {
            60,
            120};
            this._controlAccountingUnitList.ContextMain = null;
            this._controlAccountingUnitList.ContextMenuStrip = this._contextMenuStrip;
            this._controlAccountingUnitList.DefaultContextMenuStrip = null;
            this._controlAccountingUnitList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountingUnitList.Location = new System.Drawing.Point(0, 0);
            this._controlAccountingUnitList.Name = "_controlAccountingUnitList";
            this._controlAccountingUnitList.Size = new System.Drawing.Size(185, 384);
            this._controlAccountingUnitList.TabIndex = 0;
            this._controlAccountingUnitList.Changed += new System.EventHandler(this._controlAccountingUnitList_Changed);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemCreate});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(217, 26);
            // 
            // _toolStripMenuItemCreate
            // 
            this._toolStripMenuItemCreate.Name = "_toolStripMenuItemCreate";
            this._toolStripMenuItemCreate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this._toolStripMenuItemCreate.Size = new System.Drawing.Size(216, 22);
            this._toolStripMenuItemCreate.Text = "Einheit anlegen...";
            this._toolStripMenuItemCreate.Click += new System.EventHandler(this._toolStripMenuItemCreate_Click);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAbbreviation, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._textBoxAbbreviation, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelFactor, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._textBoxFactor, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelExponent, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._textBoxExponent, 1, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._tableLayoutPanel.Location = new System.Drawing.Point(4, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(363, 192);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _controlNumberNameDescription
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.DisplayDescription = "";
            this._controlNumberNameDescription.DisplayName = "";
            this._controlNumberNameDescription.DisplayNumber = "";
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.ReadOnly = false;
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlValue_Changed);
            // 
            // _labelAbbreviation
            // 
            this._labelAbbreviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAbbreviation.Name = "_labelAbbreviation";
            this._labelAbbreviation.TabIndex = 1;
            this._labelAbbreviation.Text = "&Kürzel:";
            this._labelAbbreviation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxAbbreviation
            // 
            this._textBoxAbbreviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxAbbreviation.Name = "_textBoxAbbreviation";
            this._textBoxAbbreviation.TabIndex = 2;
            this._textBoxAbbreviation.TextChanged += new System.EventHandler(this._controlValue_Changed);
            // 
            // _labelFactor
            // 
            this._labelFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFactor.Name = "_labelFactor";
            this._labelFactor.TabIndex = 3;
            this._labelFactor.Text = "&Faktor:";
            this._labelFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxFactor
            // 
            this._textBoxFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxFactor.Name = "_textBoxFactor";
            this._textBoxFactor.TabIndex = 4;
            this._textBoxFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._textBoxFactor.TextChanged += new System.EventHandler(this._controlValue_Changed);
            // 
            // _labelExponent
            // 
            this._labelExponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelExponent.Name = "_labelExponent";
            this._labelExponent.TabIndex = 5;
            this._labelExponent.Text = "Nachkommastellen:";
            this._labelExponent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxExponent
            // 
            this._textBoxExponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxExponent.Name = "_textBoxExponent";
            this._textBoxExponent.ReadOnly = true;
            this._textBoxExponent.TabIndex = 6;
            this._textBoxExponent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ControlAccountingUnits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitContainer);
            this.Name = "ControlAccountingUnits";
            this.Size = new System.Drawing.Size(556, 384);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._contextMenuStrip.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
