namespace BellaZo.Base.ReportCrossTable
{
    partial class ControlCrossTable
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
            components = new System.ComponentModel.Container();
            _grid = new Lib.ControlSubtotalGrid();
            _contextMenuStripRow = new System.Windows.Forms.ContextMenuStrip(components);
            _toolStripMenuItemRow = new System.Windows.Forms.ToolStripMenuItem();
            _contextRow = new MelnoFen.Lib.Context(components);
            _contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _toolStripMenuItemCol = new System.Windows.Forms.ToolStripMenuItem();
            _contextMenuStripCol = new System.Windows.Forms.ContextMenuStrip(components);
            _contextCol = new MelnoFen.Lib.Context(components);
            _contextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _grid
            // 
            _grid.AutoHideEmptyColumns = true;
            _grid.ContextCategory = MelnoFen.Lib.ContextFunctionCategory.GRID;
            _grid.ContextMain = null;
            _grid.Dock = System.Windows.Forms.DockStyle.Fill;
            _grid.EnableRemarks = false;
            _grid.ExtraHeaders = 1;
            _grid.Location = new System.Drawing.Point(0, 0);
            _grid.Name = "_grid";
            _grid.NullValueVisibility = Base.Lib.NullValueVisibility.All;
            _grid.PreSetColumnsFixed = true;
            _grid.RootSymbol = null;
            _grid.Size = new System.Drawing.Size(767, 382);
            _grid.TabIndex = 0;
            _grid.TextColorNegative = System.Drawing.SystemColors.ControlText;
            _grid.TextColorPositive = System.Drawing.SystemColors.ControlText;
            _grid.TextColorZero = System.Drawing.Color.Black;
            _grid.VisibleColumns = new System.String[] { };
            _grid.VisibleRemarks = false;
            _grid.SelectedChanged += _grid_SelectedChanged;
            _grid.PropertyChanged += _grid_PropertyChanged;
            // 
            // _contextMenuStripRow
            // 
            _contextMenuStripRow.Name = "_contextMenuStripCol";
            _contextMenuStripRow.OwnerItem = _toolStripMenuItemRow;
            _contextMenuStripRow.Size = new System.Drawing.Size(61, 4);
            // 
            // _toolStripMenuItemRow
            // 
            _toolStripMenuItemRow.DropDown = _contextMenuStripRow;
            _toolStripMenuItemRow.Name = "_toolStripMenuItemRow";
            _toolStripMenuItemRow.Size = new System.Drawing.Size(106, 22);
            _toolStripMenuItemRow.Text = "Zeile";
            // 
            // _contextRow
            // 
            _contextRow.Category = MelnoFen.Lib.ContextFunctionCategory.GRID;
            _contextRow.Main = null;
            _contextRow.ToolStrip = _contextMenuStripRow;
            // 
            // _contextMenuStrip
            // 
            _contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _toolStripMenuItemRow, _toolStripMenuItemCol });
            _contextMenuStrip.Name = "_contextMenuStrip";
            _contextMenuStrip.Size = new System.Drawing.Size(107, 48);
            // 
            // _toolStripMenuItemCol
            // 
            _toolStripMenuItemCol.DropDown = _contextMenuStripCol;
            _toolStripMenuItemCol.Name = "_toolStripMenuItemCol";
            _toolStripMenuItemCol.Size = new System.Drawing.Size(106, 22);
            _toolStripMenuItemCol.Text = "Spalte";
            // 
            // _contextMenuStripCol
            // 
            _contextMenuStripCol.Name = "_contextMenuStripCol";
            _contextMenuStripCol.OwnerItem = _toolStripMenuItemCol;
            _contextMenuStripCol.Size = new System.Drawing.Size(61, 4);
            // 
            // _contextCol
            // 
            _contextCol.Category = MelnoFen.Lib.ContextFunctionCategory.GRID;
            _contextCol.Main = null;
            _contextCol.ToolStrip = _contextMenuStripCol;
            // 
            // ControlCrossTable
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(_grid);
            Name = "ControlCrossTable";
            Size = new System.Drawing.Size(767, 382);
            _contextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Lib.ControlSubtotalGrid _grid;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStripRow;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemRow;
        private MelnoFen.Lib.Context _contextRow;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemCol;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStripCol;
        private MelnoFen.Lib.Context _contextCol;
    }
}
