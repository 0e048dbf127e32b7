using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using System.Resources;
using System.Drawing.Imaging;

namespace BellaZo.Budget.EditLimits;

partial class ControlLimits
{
  #region Framework - Erzeugt mit Forms-Designer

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
    components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlLimits));
    _grid = new C1.Win.C1FlexGrid.C1FlexGrid();
    ((System.ComponentModel.ISupportInitialize)(_grid)).BeginInit();
    SuspendLayout();
    // 
    // _grid
    // 
    _grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
    _grid.AllowMerging = AllowMergingEnum.Custom;
    _grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
    _grid.AutoClipboard = true;
    _grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
    _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
    _grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
    _grid.Dock = System.Windows.Forms.DockStyle.Fill;
    _grid.EditOptions = C1.Win.C1FlexGrid.EditFlags.MultiCheck | C1.Win.C1FlexGrid.EditFlags.CycleOnDoubleClick | C1.Win.C1FlexGrid.EditFlags.UseMnemonic | C1.Win.C1FlexGrid.EditFlags.ExitOnLeftRightKeys;
    _grid.Location = new System.Drawing.Point(0, 0);
    _grid.Margin = new System.Windows.Forms.Padding(0);
    _grid.Name = "_grid";
    _grid.Rows.Count = 2;
    _grid.Rows.DefaultSize = 17;
    _grid.Rows.Fixed = 2;
    _grid.Size = new System.Drawing.Size(400, 200);
    _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
    _grid.TabIndex = 3;
    _grid.Tree.Column = 0;
    _grid.Tree.Indent = 12;
    _grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
    _grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(_grid_AfterEdit);
    // 
    // ControlLimits
    // 
    AutoCreateMenuForContext = false;
    AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(_grid);
    Name = "ControlLimits";
    Size = new System.Drawing.Size(400, 200);
    ((System.ComponentModel.ISupportInitialize)(_grid)).EndInit();
    ResumeLayout(false);

  }

  #endregion
  #region Felder - Erzeugt mit Forms-Designer

  private System.ComponentModel.IContainer components;
  private C1FlexGrid _grid;

  #endregion
}
