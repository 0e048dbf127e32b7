namespace BellaZo.Base.Lib
{
    partial class ControlSelectAccounts
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject _controlList;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private ControlNavigator _controlNavigator;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Button _buttonRemove;
        private System.Windows.Forms.Button _buttonAdd;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._controlList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            this._controlNavigator = new ControlNavigator();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonRemove = new System.Windows.Forms.Button();
            this._buttonAdd = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _controlList
            // 
            this._controlList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._controlList.AutoCreateMenuForContext = false;
            this._controlList.CheckBoxes = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlList, 2);
            this._controlList.ContextMain = null;
            this._controlList.DefaultContextMenuStrip = null;
            this._controlList.ImageList = null;
            this._controlList.Location = new System.Drawing.Point(0, 123);
            this._controlList.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._controlList.MultiSelect = true;
            this._controlList.Name = "_controlList";
            this._controlList.Selected = null;
            this._controlList.Size = new System.Drawing.Size(400, 277);
            this._controlList.TabIndex = 2;
            this._controlList.Changed += new System.EventHandler(this._controlList_Changed);
            // 
            // _controlNavigator
            // 
            this._controlNavigator.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            this._controlNavigator.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlNavigator, 2);
            this._controlNavigator.ContextMain = null;
            this._controlNavigator.DefaultContextMenuStrip = null;
            this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigator.Location = new System.Drawing.Point(0, 0);
            this._controlNavigator.Margin = new System.Windows.Forms.Padding(0);
            this._controlNavigator.Name = "_controlNavigator";
            this._tableLayoutPanel.SetRowSpan(this._controlNavigator, 4);
            this._controlNavigator.Size = new System.Drawing.Size(400, 96);
            this._controlNavigator.TabIndex = 0;
            this._controlNavigator.TextLabelAccountType = "Konten&art:";
            this._controlNavigator.AccountChanged += new System.EventHandler(this._controlNavigator_AccountChanged);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._controlNavigator, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlList, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._flowLayoutPanel, 1, 4);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 6;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 400);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonRemove);
            this._flowLayoutPanel.Controls.Add(this._buttonAdd);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(104, 96);
            this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(296, 24);
            this._flowLayoutPanel.TabIndex = 1;
            // 
            // _buttonRemove
            // 
            this._buttonRemove.Enabled = false;
            this._buttonRemove.Location = new System.Drawing.Point(272, 0);
            this._buttonRemove.Margin = new System.Windows.Forms.Padding(8, 0, 0, 4);
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Size = new System.Drawing.Size(24, 20);
            this._buttonRemove.TabIndex = 1;
            this._buttonRemove.Text = "-";
            this._buttonRemove.UseVisualStyleBackColor = true;
            this._buttonRemove.Click += new System.EventHandler(this._buttonRemove_Click);
            // 
            // _buttonAdd
            // 
            this._buttonAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonAdd.Enabled = false;
            this._buttonAdd.Location = new System.Drawing.Point(240, 0);
            this._buttonAdd.Margin = new System.Windows.Forms.Padding(8, 0, 0, 4);
            this._buttonAdd.Name = "_buttonAdd";
            this._buttonAdd.Size = new System.Drawing.Size(24, 20);
            this._buttonAdd.TabIndex = 0;
            this._buttonAdd.Text = "+";
            this._buttonAdd.UseVisualStyleBackColor = true;
            this._buttonAdd.Click += new System.EventHandler(this._buttonAdd_Click);
            // 
            // ControlSelectAccounts
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlSelectAccounts";
            this.Size = new System.Drawing.Size(400, 400);
            this._tableLayoutPanel.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
