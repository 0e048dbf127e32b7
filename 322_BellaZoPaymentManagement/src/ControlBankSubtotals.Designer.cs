namespace BellaZo.Payment.Management
{
  partial class ControlBankSubtotals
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBankSubtotals));
      this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
      ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
      this.SuspendLayout();
      // 
      // _grid
      // 
      this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
      this._grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this._grid.AutoClipboard = true;
      this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Sunken3D;
      this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
      this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._grid.Location = new System.Drawing.Point(0, 0);
      this._grid.Name = "_grid";
      this._grid.Rows.Count = 3;
      this._grid.Rows.DefaultSize = 17;
      this._grid.Rows.Fixed = 2;
      this._grid.Size = new System.Drawing.Size(800, 100);
      this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
      this._grid.TabIndex = 0;
      this._grid.RowColChange += new System.EventHandler(this._grid_RowColChange);
      // 
      // ControlBankSubtotals
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._grid);
      this.Name = "ControlBankSubtotals";
      this.Size = new System.Drawing.Size(800, 100);
      ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private C1.Win.C1FlexGrid.C1FlexGrid _grid;

  }
}
