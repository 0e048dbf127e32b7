using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoFen.History.Controls
{
    partial class ControlModifications : BellaZo.MelnoFen.Lib.ControlStandard
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private C1.Win.C1FlexGrid.C1FlexGrid _grid;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlModifications));
            _grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();
            // 
            // _grid
            // 
            _grid.AutoResize = true;
            _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            _grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            _grid.Dock = DockStyle.Fill;
            _grid.ExtendLastCol = true;
            _grid.Location = new Point(0, 0);
            _grid.Name = "_grid";
            _grid.Rows.Count = 1;
            _grid.Rows.DefaultSize = 17;
            _grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            _grid.Size = new Size(600, 200);
            _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            _grid.TabIndex = 0;
            _grid.RowColChange += new EventHandler(_grid_RowColChange);
            // 
            // ControlModifications
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(_grid);
            Name = "ControlModifications";
            Size = new Size(600, 200);
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
