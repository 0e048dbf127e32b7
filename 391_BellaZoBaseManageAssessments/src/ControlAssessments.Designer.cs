namespace BellaZo.Base.ManageAssessments
{
    partial class ControlAssessments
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
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._controlAssessmentList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemCreate = new System.Windows.Forms.ToolStripMenuItem();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._contextMenuStrip.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            this._splitContainer.Panel1.Controls.Add(this._controlAssessmentList);
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.Controls.Add(this._controlNumberNameDescription);
            this._splitContainer.Size = new System.Drawing.Size(670, 428);
            this._splitContainer.SplitterDistance = 223;
            this._splitContainer.TabIndex = 0;
            // 
            // _controlAssessmentList
            // 
            this._controlAssessmentList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._controlAssessmentList.CheckBoxes = false;
            this._controlAssessmentList.ContextMain = null;
            this._controlAssessmentList.ContextMenuStrip = this._contextMenuStrip;
            this._controlAssessmentList.DefaultContextMenuStrip = null;
            this._controlAssessmentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAssessmentList.ImageList = null;
            this._controlAssessmentList.Location = new System.Drawing.Point(0, 0);
            this._controlAssessmentList.Name = "_controlAssessmentList";
            this._controlAssessmentList.Selected = null;
            this._controlAssessmentList.Size = new System.Drawing.Size(223, 428);
            this._controlAssessmentList.TabIndex = 2;
            this._controlAssessmentList.Changed += new System.EventHandler(this.ControlAssessmentList_Changed);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemCreate});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(232, 26);
            // 
            // _toolStripMenuItemCreate
            // 
            this._toolStripMenuItemCreate.Enabled = false;
            this._toolStripMenuItemCreate.Name = "_toolStripMenuItemCreate";
            this._toolStripMenuItemCreate.Size = new System.Drawing.Size(231, 22);
            this._toolStripMenuItemCreate.Text = "Bewertungsschema anlegen...";
            this._toolStripMenuItemCreate.Click += new System.EventHandler(this._toolStripMenuItemCreate_Click);
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AllowTags = true;
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.MinimumSize = new System.Drawing.Size(206, 90);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.Size = new System.Drawing.Size(443, 428);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlAssessmentData_Changed);
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._splitContainer);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(670, 428);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(670, 453);
            this._toolStripContainer.TabIndex = 1;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // ControlAssessments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._toolStripContainer);
            this.Name = "ControlAssessments";
            this.Size = new System.Drawing.Size(670, 453);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._contextMenuStrip.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject _controlAssessmentList;
        private System.Windows.Forms.SplitContainer _splitContainer;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemCreate;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
    }
}
