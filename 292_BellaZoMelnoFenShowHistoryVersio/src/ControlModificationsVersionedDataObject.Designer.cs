namespace BellaZo.MelnoFen.ShowHistoryVersionedDataObject
{
    partial class ControlModificationsVersionedDataObject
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlModificationsVersionedDataObject));
            this._c1FlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this._c1FlexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _c1FlexGrid
            // 
            this._c1FlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._c1FlexGrid.AllowEditing = false;
            this._c1FlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this._c1FlexGrid.AutoResize = true;
            this._c1FlexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._c1FlexGrid.ColumnInfo = resources.GetString("_c1FlexGrid.ColumnInfo");
            this._c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._c1FlexGrid.ExtendLastCol = true;
            this._c1FlexGrid.Location = new System.Drawing.Point(0, 0);
            this._c1FlexGrid.Name = "_c1FlexGrid";
            this._c1FlexGrid.Rows.Count = 1;
            this._c1FlexGrid.Rows.DefaultSize = 19;
            this._c1FlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this._c1FlexGrid.Size = new System.Drawing.Size(269, 200);
            this._c1FlexGrid.StyleInfo = resources.GetString("_c1FlexGrid.StyleInfo");
            this._c1FlexGrid.TabIndex = 0;
            this._c1FlexGrid.RowColChange += new System.EventHandler(this._c1FlexGrid_RowColChange);
            // 
            // ControlModificationsVersionedDataObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._c1FlexGrid);
            this.Name = "ControlModificationsVersionedDataObject";
            this.Size = new System.Drawing.Size(269, 200);
            ((System.ComponentModel.ISupportInitialize)(this._c1FlexGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid _c1FlexGrid;
    }
}
