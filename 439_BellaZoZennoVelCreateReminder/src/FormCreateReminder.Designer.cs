namespace BellaZo.ZennoVel.CreateReminder
{
    partial class FormCreateReminder
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Vom Code-Generator generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelReportTemplate = new System.Windows.Forms.Panel();
            this._controlChoiceReportTemplate = new BellaZo.MelnoFen.Lib.ControlChoiceReportTemplate();
            this._controlOpenItemList = new BellaZo.Base.ReportsLib.ControlOpenItemList();
            this._panelContent.SuspendLayout();
            this._panelReportTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 445);
            this._panelButtons.Size = new System.Drawing.Size(676, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlOpenItemList);
            this._panelContent.Location = new System.Drawing.Point(0, 46);
            this._panelContent.Padding = new System.Windows.Forms.Padding(8);
            this._panelContent.Size = new System.Drawing.Size(676, 399);
            // 
            // _panelReportTemplate
            // 
            this._panelReportTemplate.Controls.Add(this._controlChoiceReportTemplate);
            this._panelReportTemplate.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelReportTemplate.Location = new System.Drawing.Point(0, 0);
            this._panelReportTemplate.Name = "_panelReportTemplate";
            this._panelReportTemplate.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._panelReportTemplate.Size = new System.Drawing.Size(676, 46);
            this._panelReportTemplate.TabIndex = 3;
            // 
            // _controlChoiceReportTemplate
            // 
            this._controlChoiceReportTemplate.ContextMain = null;
            this._controlChoiceReportTemplate.DefaultContextMenuStrip = null;
            this._controlChoiceReportTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlChoiceReportTemplate.Location = new System.Drawing.Point(8, 16);
            this._controlChoiceReportTemplate.Name = "_controlChoiceReportTemplate";
            this._controlChoiceReportTemplate.Size = new System.Drawing.Size(660, 22);
            this._controlChoiceReportTemplate.TabIndex = 0;
            // 
            // _controlOpenItemList
            // 
            this._controlOpenItemList.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Edit;
            this._controlOpenItemList.ContextMain = null;
            this._controlOpenItemList.DefaultContextMenuStrip = null;
            this._controlOpenItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlOpenItemList.IsClearingSuggestionEnabled = false;
            this._controlOpenItemList.Location = new System.Drawing.Point(8, 8);
            this._controlOpenItemList.Name = "_controlOpenItemList";
            this._controlOpenItemList.Size = new System.Drawing.Size(660, 383);
            this._controlOpenItemList.TabIndex = 0;
            this._controlOpenItemList.VisibleColumns = new string[] {
        "ColumnDummy",
        "ColumnCheck",
        "ColumnNumber",
        "ColumnName",
        "ColumnAmount",
        "ColumnCount",
        "ColumnTermsStart",
        "ColumnTerms"};
            this._controlOpenItemList.Changed += new System.EventHandler(this.ControlOpenItemList_Changed);
            // 
            // FormCreateReminder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(676, 507);
            this.Controls.Add(this._panelReportTemplate);
            this.Name = "FormCreateReminder";
            this.Text = "Mahnung schreiben";
            this.Controls.SetChildIndex(this._panelReportTemplate, 0);
            this.Controls.SetChildIndex(this._panelButtons, 0);
            this.Controls.SetChildIndex(this._panelContent, 0);
            this._panelContent.ResumeLayout(false);
            this._panelReportTemplate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel _panelReportTemplate;
        private MelnoFen.Lib.ControlChoiceReportTemplate _controlChoiceReportTemplate;
        private BellaZo.Base.ReportsLib.ControlOpenItemList _controlOpenItemList;
    }
}
