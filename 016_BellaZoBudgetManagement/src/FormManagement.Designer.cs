namespace BellaZo.Budget.Management
{
    partial class FormManagement
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree _controlTree;

        /// <summary>
        /// Die zu verwendende Instanz des SplitContainers
        /// </summary>
        private System.Windows.Forms.SplitContainer _splitContainer;
        
        private BellaZo.MelnoFen.Lib.ControlExtensionContextContainer _controlContainer;

        private System.Windows.Forms.Panel _panelDetail;

        private System.Windows.Forms.Panel _panelNavigator;

        private BellaZo.Budget.Lib.ControlNavigator _controlNavigator;

        private System.Windows.Forms.Panel _panelButtons;

        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;

        private System.Windows.Forms.Button _buttonSave;

        private System.Windows.Forms.Button _buttonCancel;

        private System.Windows.Forms.ImageList _imageList;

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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManagement));
            this._controlTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._panelDetail = new System.Windows.Forms.Panel();
            this._controlContainer = new BellaZo.MelnoFen.Lib.ControlExtensionContextContainer();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonSave = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._panelNavigator = new System.Windows.Forms.Panel();
            this._controlNavigator = new BellaZo.Budget.Lib.ControlNavigator();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._panelDetail.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._panelNavigator.SuspendLayout();
            this.SuspendLayout();
            // 
            // _controlTree
            // 
            this._controlTree.AllowDrop = true;
            this._controlTree.CheckBoxes = false;
            this._controlTree.ContextMain = null;
            this._controlTree.DefaultContextMenuStrip = null;
            this._controlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTree.ImageIndex = null;
            this._controlTree.ImageList = this._imageList;
            this._controlTree.Location = new System.Drawing.Point(0, 0);
            this._controlTree.Name = "_controlTree";
            this._controlTree.ReadOnly = false;
            this._controlTree.Size = new System.Drawing.Size(419, 659);
            this._controlTree.TabIndex = 3;
            this._controlTree.Changed += new System.EventHandler(this.ControlTree_Changed);
            this._controlTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlTree_DragDrop);
            this._controlTree.DragOver += new System.Windows.Forms.DragEventHandler(this.ControlTree_DragOver);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "plan.png");
            this._imageList.Images.SetKeyName(1, "row.png");
            this._imageList.Images.SetKeyName(2, "position.png");
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            this._splitContainer.Panel1.Controls.Add(this._controlTree);
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.Controls.Add(this._panelDetail);
            this._splitContainer.Panel2.Controls.Add(this._panelButtons);
            this._splitContainer.Panel2.Controls.Add(this._panelNavigator);
            this._splitContainer.Size = new System.Drawing.Size(1264, 659);
            this._splitContainer.SplitterDistance = 419;
            this._splitContainer.TabIndex = 4;
            // 
            // _panelDetail
            // 
            this._panelDetail.Controls.Add(this._controlContainer);
            this._panelDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelDetail.Location = new System.Drawing.Point(0, 93);
            this._panelDetail.Name = "_panelDetail";
            this._panelDetail.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._panelDetail.Size = new System.Drawing.Size(841, 526);
            this._panelDetail.TabIndex = 2;
            // 
            // _controlContainer
            // 
            this._controlContainer.AllowChangeModifiedExtension = false;
            this._controlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlContainer.Location = new System.Drawing.Point(0, 8);
            this._controlContainer.Name = "_controlContainer";
            this._controlContainer.Size = new System.Drawing.Size(841, 518);
            this._controlContainer.TabIndex = 0;
            this._controlContainer.Changed += new System.EventHandler(this.ControlContainer_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 619);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(4);
            this._panelButtons.Size = new System.Drawing.Size(841, 40);
            this._panelButtons.TabIndex = 4;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonSave);
            this._flowLayoutPanel.Controls.Add(this._buttonCancel);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(833, 32);
            this._flowLayoutPanel.TabIndex = 1;
            // 
            // _buttonSave
            // 
            this._buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonSave.Location = new System.Drawing.Point(734, 3);
            this._buttonSave.Name = "_buttonSave";
            this._buttonSave.Size = new System.Drawing.Size(96, 24);
            this._buttonSave.TabIndex = 2;
            this._buttonSave.Text = "Übernehmen";
            this._buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonCancel.Location = new System.Drawing.Point(632, 3);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(96, 24);
            this._buttonCancel.TabIndex = 1;
            this._buttonCancel.Text = "Zurücksetzen";
            this._buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // _panelNavigator
            // 
            this._panelNavigator.Controls.Add(this._controlNavigator);
            this._panelNavigator.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelNavigator.Location = new System.Drawing.Point(0, 0);
            this._panelNavigator.Name = "_panelNavigator";
            this._panelNavigator.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._panelNavigator.Size = new System.Drawing.Size(841, 93);
            this._panelNavigator.TabIndex = 1;
            // 
            // _controlNavigator
            // 
            this._controlNavigator.ContextMain = null;
            this._controlNavigator.DefaultContextMenuStrip = null;
            this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigator.Location = new System.Drawing.Point(8, 16);
            this._controlNavigator.Name = "_controlNavigator";
            this._controlNavigator.Plan = null;
            this._controlNavigator.Position = null;
            this._controlNavigator.Row = null;
            this._controlNavigator.Size = new System.Drawing.Size(825, 69);
            this._controlNavigator.TabIndex = 0;
            this._controlNavigator.Changed += new System.EventHandler(this.ControlNavigator_Changed);
            // 
            // FormManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._splitContainer);
            this.Name = "FormManagement";
            this.Text = "Budgetverwaltung";
            this.Controls.SetChildIndex(this._splitContainer, 0);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this._panelDetail.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._panelNavigator.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
