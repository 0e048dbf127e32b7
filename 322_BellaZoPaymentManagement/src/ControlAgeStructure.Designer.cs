namespace BellaZo.Payment.Management {
    partial class ControlAgeStructure {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelˆscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._grid = new BellaZo.Base.Lib.ControlSubtotalGrid();
            this.SuspendLayout();
            this._grid.CaptionName = "Alter (Tage)";
            this._grid.CaptionNumber = "Datum";
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Special;
            this._grid.ContextMain = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EnableRemarks = true;
            this._grid.ExtraHeaders = 1;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.PreSetColumnsFixed = true;
            this._grid.RootSymbol = null;
            this._grid.Size = new System.Drawing.Size(758, 382);
            this._grid.TabIndex = 0;
            this._grid.TextColorZero = System.Drawing.Color.Black;
            this._grid.VisibleRemarks = true;
            // 
            // ControlAgeStructure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._grid);
            this.Name = "ControlAgeStructure";
            this.Size = new System.Drawing.Size(758, 382);
            this.ResumeLayout(false);
        }

        private BellaZo.Base.Lib.ControlSubtotalGrid _grid;
    }
}
