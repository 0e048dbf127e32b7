namespace BellaZo.Payroll.EditPayrolls
{
    partial class ControlPayrolls
    {
        
        private System.ComponentModel.IContainer components = null;
        
        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private BellaZo.MelnoFen.Lib.ComponentDataChainDeletedObjectFilter _deletionFilter;
        private BellaZo.MelnoFen.Lib.ComponentDataChainChangedObjectUpdate _changeObserver;

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPayrolls));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._deletionFilter = new BellaZo.MelnoFen.Lib.ComponentDataChainDeletedObjectFilter(this.components);
            this._changeObserver = new BellaZo.MelnoFen.Lib.ComponentDataChainChangedObjectUpdate(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 2;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Rows.Fixed = 2;
            this._grid.Size = new System.Drawing.Size(554, 343);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.RowColChange += new System.EventHandler(this._grid_RowColChange);
            this._grid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
            // 
            // _deletionFilter
            // 
            this._deletionFilter.Next = this._changeObserver;
            this._changeObserver.Next = null;
            this._changeObserver.ToAdd += new BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.Chain_ToAdd);
            this._changeObserver.ToAddRange += new BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.Chain_ToAddRange);
            this._changeObserver.ToRemove += new BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.Chain_ToRemove);
            this._changeObserver.ToUpdate += new BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.Chain_ToUpdate);
            // 
            // ControlPayrolls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grid);
            this.Name = "ControlPayrolls";
            this.Size = new System.Drawing.Size(554, 343);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
