namespace BellaZo.Commitments.Management
{
    partial class FormManagement
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Button _buttonSave;
        private BellaZo.MelnoFen.Lib.ControlExtensionContextContainer _controlExtensionContextContainer;
        private BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree _controlTree;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.SplitContainer _splitContainer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._controlTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
            this._controlExtensionContextContainer = new BellaZo.MelnoFen.Lib.ControlExtensionContextContainer();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonSave = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Panel1.Controls.Add(this._controlTree);
            this._splitContainer.Panel1MinSize = 200;
            this._splitContainer.Panel2.Controls.Add(this._controlExtensionContextContainer);
            this._splitContainer.Panel2.Controls.Add(this._panelButtons);
            this._splitContainer.Size = new System.Drawing.Size(892, 571);
            this._splitContainer.SplitterDistance = 264;
            this._splitContainer.TabIndex = 1;
            // 
            // _controlTree
            // 
            this._controlTree.AutoCreateMenuForContext = true;
            this._controlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTree.Location = new System.Drawing.Point(0, 0);
            this._controlTree.Name = "_controlTree";
            this._controlTree.Size = new System.Drawing.Size(264, 571);
            this._controlTree.TabIndex = 0;
            this._controlTree.Changed += new System.EventHandler(this.ControlTree_Changed);
            // 
            // _controlExtensionContextContainer
            // 
            this._controlExtensionContextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExtensionContextContainer.Location = new System.Drawing.Point(0, 0);
            this._controlExtensionContextContainer.Name = "_controlExtensionContextContainer";
            this._controlExtensionContextContainer.Size = new System.Drawing.Size(624, 531);
            this._controlExtensionContextContainer.TabIndex = 0;
            this._controlExtensionContextContainer.Changed += new System.EventHandler(this.ControlExtensionContextContainer_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 531);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(4);
            this._panelButtons.Size = new System.Drawing.Size(624, 40);
            this._panelButtons.TabIndex = 1;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonSave);
            this._flowLayoutPanel.Controls.Add(this._buttonCancel);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(616, 32);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // _buttonSave
            // 
            this._buttonSave.Enabled = false;
            this._buttonSave.Location = new System.Drawing.Point(517, 3);
            this._buttonSave.Name = "_buttonSave";
            this._buttonSave.Size = new System.Drawing.Size(96, 24);
            this._buttonSave.TabIndex = 0;
            this._buttonSave.Text = "Übernehmen";
            this._buttonSave.UseVisualStyleBackColor = true;
            this._buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Enabled = false;
            this._buttonCancel.Location = new System.Drawing.Point(415, 3);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(96, 24);
            this._buttonCancel.TabIndex = 1;
            this._buttonCancel.Text = "Zurücksetzen";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // FormManagement
            // 
            this.ClientSize = new System.Drawing.Size(892, 571);
            this.Controls.Add(this._splitContainer);
            this.Name = "FormManagement";
            this.Text = "Verpflichtungen";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormManagement_FormClosed);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
