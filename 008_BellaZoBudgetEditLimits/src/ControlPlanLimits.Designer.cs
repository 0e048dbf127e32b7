namespace BellaZo.Budget.EditLimits
{
    partial class ControlPlanLimits
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPlanLimits));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelGroup = new System.Windows.Forms.Label();
            this._comboBoxGroup = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._componentSearch = new BellaZo.MelnoFen.Lib.ComponentSearch(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._grid.AllowMergingFixed = C1.Win.C1FlexGrid.AllowMergingEnum.RestrictRows;
            this._grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this._grid.AutoClipboard = true;
            this._grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._tableLayoutPanel.SetColumnSpan(this._grid, 2);
            this._grid.ContextMenuStrip = this._contextMenuStrip;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EditOptions = C1.Win.C1FlexGrid.EditFlags.CycleOnDoubleClick | C1.Win.C1FlexGrid.EditFlags.MultiCheck | C1.Win.C1FlexGrid.EditFlags.UseMnemonic | C1.Win.C1FlexGrid.EditFlags.ExitOnLeftRightKeys | C1.Win.C1FlexGrid.EditFlags.DelayedCommit | C1.Win.C1FlexGrid.EditFlags.UseNumericEditor;
            this._grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._grid.Location = new System.Drawing.Point(0, 24);
            this._grid.Margin = new System.Windows.Forms.Padding(0);
            this._grid.Name = "_grid";
            this._grid.PreserveEditMode = true;
            this._grid.Rows.Count = 2;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Rows.Fixed = 2;
            this._grid.Size = new System.Drawing.Size(427, 317);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 2;
            this._grid.Tree.Column = 0;
            this._grid.Tree.Indent = 12;
            this._grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(166, 48);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelGroup, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._grid, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxGroup, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(427, 341);
            this._tableLayoutPanel.TabIndex = 3;
            // 
            // _labelGroup
            // 
            this._labelGroup.AutoSize = true;
            this._labelGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelGroup.Location = new System.Drawing.Point(4, 0);
            this._labelGroup.Margin = new System.Windows.Forms.Padding(4, 0, 0, 4);
            this._labelGroup.Name = "_labelGroup";
            this._labelGroup.Size = new System.Drawing.Size(100, 20);
            this._labelGroup.TabIndex = 1;
            this._labelGroup.Text = "Gruppierung:";
            this._labelGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxGroup
            // 
            this._comboBoxGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxGroup.Location = new System.Drawing.Point(104, 0);
            this._comboBoxGroup.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxGroup.MinDropDownWidth = 200;
            this._comboBoxGroup.Name = "_comboBoxGroup";
            this._comboBoxGroup.SelectedIndex = -1;
            this._comboBoxGroup.Size = new System.Drawing.Size(323, 24);
            this._comboBoxGroup.TabIndex = 2;
            this._comboBoxGroup.SelectedChanged += new System.EventHandler(this._comboBoxGroup_SelectedChanged);
            // 
            // _componentSearch
            // 
            this._componentSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this._componentSearch.NotifyFailedSearch = false;
            this._componentSearch.ToolStrip = this._contextMenuStrip;
            // 
            // ControlPlanLimits
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlPlanLimits";
            this.Size = new System.Drawing.Size(427, 341);
            this.VisibleChanged += new System.EventHandler(this.ControlPlanLimits_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelGroup;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private BellaZo.MelnoFen.Lib.ComponentSearch _componentSearch;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxGroup;
    }
}
