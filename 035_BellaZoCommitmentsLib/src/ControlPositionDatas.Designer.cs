using C1.Win.C1FlexGrid;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Commitments.Lib
{
    partial class ControlPositionDatas
    {
        private C1FlexGrid _grid;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            SetEvents(false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlPositionDatas));
            this._grid = new C1FlexGrid();
            ((ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowMerging = AllowMergingEnum.FixedOnly;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.KeyActionEnter = KeyActionEnum.None;
            this._grid.Location = new Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 2;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Rows.Fixed = 2;
            this._grid.SelectionMode = SelectionModeEnum.Row;
            this._grid.Size = new Size(850, 436);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.RowColChange += new System.EventHandler(this.Grid_RowColChange);
            this._grid.StartEdit += new RowColEventHandler(this._grid_StartEdit);
            this._grid.AfterEdit += new RowColEventHandler(this._grid_AfterEdit);
            this._grid.LeaveEdit += new RowColEventHandler(this._grid_LeaveEdit);
            this._grid.KeyDownEdit += new KeyEditEventHandler(this._grid_KeyDownEdit);
            this._grid.KeyUpEdit += new KeyEditEventHandler(this._grid_KeyUpEdit);
            this._grid.AfterAddRow += new RowColEventHandler(this._grid_AfterAddRow);
            this._grid.KeyDown += new KeyEventHandler(this._grid_KeyDown);
            this._grid.Leave += new System.EventHandler(this._grid_Leave);
            // 
            // ControlPositionDatas
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this._grid);
            this.Name = "ControlPositionDatas";
            this.Size = new Size(850, 436);
            ((ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
