using C1.Win.C1FlexGrid;

namespace Salary.Base.Controls {
	partial class ControlWeightings {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlWeightings));
			this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			this.SuspendLayout();
			// 
			// _grid
			// 
			this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
			this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
			this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grid.ExtendLastCol = true;
			this._grid.Location = new System.Drawing.Point(0, 0);
			this._grid.Name = "_grid";
			this._grid.Rows.Count = 2;
			this._grid.Rows.DefaultSize = 17;
			this._grid.Size = new System.Drawing.Size(114, 104);
			this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 0;
			this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
			this._grid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this._grid_ValidateEdit);
			// 
			// ControlWeightings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._grid);
			this.Name = "ControlWeightings";
			this.Size = new System.Drawing.Size(114, 104);
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private C1.Win.C1FlexGrid.C1FlexGrid _grid;
	}
}
