namespace BellaZo.Base.ReportBalances
{
    partial class FormBalances
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Lib.ControlSubtotalGrid _controlSubtotalGrid;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private Lib.ToolStripValueColors _toolStripValueColors;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._controlSubtotalGrid = new global::BellaZo.Base.Lib.ControlSubtotalGrid();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._toolStripValueColors = new global::BellaZo.Base.Lib.ToolStripValueColors();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ControlSubtotalGrid
            // 
            this._controlSubtotalGrid.AutoHideEmptyColumns = true;
            this._controlSubtotalGrid.ContextCategory = global::BellaZo.MelnoFen.Lib.ContextFunctionCategory.None;
            this._controlSubtotalGrid.ContextMain = null;
            this._controlSubtotalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSubtotalGrid.EnableRemarks = true;
            this._controlSubtotalGrid.Location = new System.Drawing.Point(0, 0);
            this._controlSubtotalGrid.Name = "_controlSubtotalGrid";
            this._controlSubtotalGrid.NullValueVisibility = global::BellaZo.Base.Lib.NullValueVisibility.All;
            this._controlSubtotalGrid.PreSetColumnsFixed = true;
            this._controlSubtotalGrid.RootSymbol = null;
            this._controlSubtotalGrid.Size = new System.Drawing.Size(768, 491);
            this._controlSubtotalGrid.TabIndex = 3;
            this._controlSubtotalGrid.TextColorZero = global::System.Drawing.Color.Black;
            this._controlSubtotalGrid.VisibleColumns = new string[] {
        "ColumnNumber",
        "ColumnName",
        "ColumnRemarks"};
            this._controlSubtotalGrid.VisibleRemarks = true;
            // 
            // _ToolStripContainer
            // 
            // 
            // _ToolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._controlSubtotalGrid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(768, 491);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._toolStripContainer.Size = new System.Drawing.Size(784, 540);
            this._toolStripContainer.TabIndex = 4;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _ToolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripValueColors);
            // 
            // _ToolStripValueColors
            // 
            this._toolStripValueColors.Control = this._controlSubtotalGrid;
            this._toolStripValueColors.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripValueColors.Location = new System.Drawing.Point(3, 0);
            this._toolStripValueColors.Name = "_toolStripValueColors";
            this._toolStripValueColors.Size = new System.Drawing.Size(145, 25);
            this._toolStripValueColors.TabIndex = 0;
            // 
            // FormBalances
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this._toolStripContainer);
            this.Name = "FormBalances";
            this.Text = "Saldenanzeige";
            this.Controls.SetChildIndex(this._toolStripContainer, 0);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
