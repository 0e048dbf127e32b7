using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    partial class ControlDocumentNumberTypes
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer _splitContainer;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemCreate;
        private ControlDocumentNumberType _controlDocumentNumberType;
        private ControlListNumberNameDescriptionObject _controlDocumentNumberTypeList;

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
            this._controlDocumentNumberTypeList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemCreate = new System.Windows.Forms.ToolStripMenuItem();
            this._controlDocumentNumberType = new ControlDocumentNumberType();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Panel1.Controls.Add(this._controlDocumentNumberTypeList);
            this._splitContainer.Panel2.Controls.Add(this._controlDocumentNumberType);
            this._splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 8);
            this._splitContainer.Size = new System.Drawing.Size(556, 384);
            this._splitContainer.SplitterDistance = 185;
            this._splitContainer.TabIndex = 1;
            //
            // _controlDocumentNumberTypeList
            //
            this._controlDocumentNumberTypeList.AllowSort = true;
            this._controlDocumentNumberTypeList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._controlDocumentNumberTypeList.CheckBoxes = false;
            this._controlDocumentNumberTypeList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[2];
            this._controlDocumentNumberTypeList.ColumnCaptions = new string[2] {
            "Nummer",
            "Name"};
            this._controlDocumentNumberTypeList.ColumnCount = 2;
            this._controlDocumentNumberTypeList.ColumnFormats = new string[2] {
            "number",
            "name"};
            this._controlDocumentNumberTypeList.ColumnNames = new string[2] {
            "number",
            "name"};
            this._controlDocumentNumberTypeList.ColumnWidths = new int[2] {
            60,
            60};
            this._controlDocumentNumberTypeList.ContextMain = null;
            this._controlDocumentNumberTypeList.ContextMenuStrip = this._contextMenuStrip;
            this._controlDocumentNumberTypeList.DefaultContextMenuStrip = null;
            this._controlDocumentNumberTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlDocumentNumberTypeList.Formatter = this._controlDocumentNumberTypeList;
            this._controlDocumentNumberTypeList.ImageList = null;
            this._controlDocumentNumberTypeList.Location = new System.Drawing.Point(0, 0);
            this._controlDocumentNumberTypeList.Name = "_controlDocumentNumberTypeList";
            this._controlDocumentNumberTypeList.Selected = null;
            this._controlDocumentNumberTypeList.Size = new System.Drawing.Size(185, 384);
            this._controlDocumentNumberTypeList.TabIndex = 1;
            this._controlDocumentNumberTypeList.Changed += new System.EventHandler(this._controlDocumentNumberTypeList_Changed);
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
            this._toolStripMenuItemCreate.Text = "Belegart anlegen...";
            this._toolStripMenuItemCreate.Click += new System.EventHandler(this._toolStripMenuItemCreate_Click);
            // 
            // _controlDocumentNumberType
            // 
            this._controlDocumentNumberType.ContextMain = null;
            this._controlDocumentNumberType.DefaultContextMenuStrip = null;
            this._controlDocumentNumberType.DisplayDescription = "";
            this._controlDocumentNumberType.DisplayName = "";
            this._controlDocumentNumberType.DisplayNumber = "";
            this._controlDocumentNumberType.DisplayPattern = "";
            this._controlDocumentNumberType.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlDocumentNumberType.Location = new System.Drawing.Point(4, 0);
            this._controlDocumentNumberType.Name = "_controlDocumentNumberType";
            this._controlDocumentNumberType.ReadOnly = false;
            this._controlDocumentNumberType.Size = new System.Drawing.Size(363, 125);
            this._controlDocumentNumberType.TabIndex = 0;
            this._controlDocumentNumberType.Changed += new System.EventHandler(this._controlDocumentNumberType_Changed);
            // 
            // ControlDocumentNumberTypes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitContainer);
            this.Name = "ControlDocumentNumberTypes";
            this.Size = new System.Drawing.Size(556, 384);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
