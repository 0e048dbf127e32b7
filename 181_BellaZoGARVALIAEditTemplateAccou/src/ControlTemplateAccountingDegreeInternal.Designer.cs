namespace BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal {
	partial class ControlTemplateAccountingDegreeInternal {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTemplateAccountingDegreeInternal));
			this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this._comboBoxAccounts = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
			this._comboBoxAccountTypes = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
			this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this._toolStripActions = new System.Windows.Forms.ToolStrip();
			this._toolStripButtonAddTemplate = new System.Windows.Forms.ToolStripButton();
			this._toolStripContainer.ContentPanel.SuspendLayout();
			this._toolStripContainer.TopToolStripPanel.SuspendLayout();
			this._toolStripContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			this._toolStripActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// _toolStripContainer
			// 
			this._toolStripContainer.ContentPanel.Controls.Add(this._comboBoxAccounts);
			this._toolStripContainer.ContentPanel.Controls.Add(this._comboBoxAccountTypes);
			this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
			this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(864, 266);
			this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this._toolStripContainer.Name = "_toolStripContainer";
			this._toolStripContainer.Size = new System.Drawing.Size(864, 291);
			this._toolStripContainer.TabIndex = 0;
			this._toolStripContainer.Text = "toolStripContainer1";
			this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripActions);
			// 
			// _comboBoxAccounts
			// 
			this._comboBoxAccounts.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._comboBoxAccounts.Captions = new string[] { "Nummer", "Name" };
			this._comboBoxAccounts.DropDownWidth = 218;
			this._comboBoxAccounts.Location = new System.Drawing.Point(203, 22);
			this._comboBoxAccounts.Name = "_comboBoxAccounts";
			this._comboBoxAccounts.SelectedIndex = -1;
			this._comboBoxAccounts.Size = new System.Drawing.Size(216, 16);
			this._comboBoxAccounts.TabIndex = 0;
			this._comboBoxAccounts.TabStop = false;
			this._comboBoxAccounts.Visible = false;
			// 
			// _comboBoxAccountTypes
			// 
			this._comboBoxAccountTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._comboBoxAccountTypes.Captions = new string[] { "Nummer", "Name" };
			this._comboBoxAccountTypes.Location = new System.Drawing.Point(3, 21);
			this._comboBoxAccountTypes.Name = "_comboBoxAccountTypes";
			this._comboBoxAccountTypes.SelectedIndex = -1;
			this._comboBoxAccountTypes.Size = new System.Drawing.Size(196, 16);
			this._comboBoxAccountTypes.TabIndex = 0;
			this._comboBoxAccountTypes.TabStop = false;
			this._comboBoxAccountTypes.Visible = false;
			// 
			// _grid
			// 
			this._grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this._grid.AutoClipboard = true;
			this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
			this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grid.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((C1.Win.C1FlexGrid.EditFlags.UseMouseWheel | C1.Win.C1FlexGrid.EditFlags.EditOnRequest)));
			this._grid.ExtendLastCol = true;
			this._grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this._grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this._grid.Location = new System.Drawing.Point(0, 0);
			this._grid.Name = "_grid";
			this._grid.Rows.Count = 1;
			this._grid.Rows.DefaultSize = 17;
			this._grid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._grid.Size = new System.Drawing.Size(864, 266);
			this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 1;
			// 
			// _toolStripActions
			// 
			this._toolStripActions.Dock = System.Windows.Forms.DockStyle.None;
			this._toolStripActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._toolStripButtonAddTemplate });
			this._toolStripActions.Location = new System.Drawing.Point(3, 0);
			this._toolStripActions.Name = "_toolStripActions";
			this._toolStripActions.Size = new System.Drawing.Size(75, 25);
			this._toolStripActions.TabIndex = 0;
			// 
			// _toolStripButtonAddTemplate
			// 
			this._toolStripButtonAddTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this._toolStripButtonAddTemplate.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonAddTemplate.Image")));
			this._toolStripButtonAddTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._toolStripButtonAddTemplate.Name = "_toolStripButtonAddTemplate";
			this._toolStripButtonAddTemplate.Size = new System.Drawing.Size(65, 22);
			this._toolStripButtonAddTemplate.Text = "Hinzufügen";
			this._toolStripButtonAddTemplate.ToolTipText = "neue Kontierungsvorlage hinzufügen";
			// 
			// ControlTemplateAccountingDegreeInternal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._toolStripContainer);
			this.Name = "ControlTemplateAccountingDegreeInternal";
			this.Size = new System.Drawing.Size(864, 291);
			this._toolStripContainer.ContentPanel.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.PerformLayout();
			this._toolStripContainer.ResumeLayout(false);
			this._toolStripContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			this._toolStripActions.ResumeLayout(false);
			this._toolStripActions.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ToolStripContainer _toolStripContainer;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject _comboBoxAccounts;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject _comboBoxAccountTypes;
		private C1.Win.C1FlexGrid.C1FlexGrid _grid;
		private System.Windows.Forms.ToolStrip _toolStripActions;
		private System.Windows.Forms.ToolStripButton _toolStripButtonAddTemplate;
	}
}
