namespace BellaZo.Payroll.EditPayrolls
{
    partial class ControlPayrollData
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPayrollData));
			this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this._comboBox = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
			this._groupBoxBase = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this._comboBoxPersonnelGroup = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._labelPeriod = new System.Windows.Forms.Label();
			this._comboBoxEmployee = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			this._numericUpDownCausationRate = new System.Windows.Forms.NumericUpDown();
			this._groupBoxWage = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			this._groupBoxBase.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numericUpDownCausationRate)).BeginInit();
			this._groupBoxWage.SuspendLayout();
			this.SuspendLayout();
			// 
			// _grid
			// 
			this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
			this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Inset;
			this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
			this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grid.Location = new System.Drawing.Point(3, 16);
			this._grid.Name = "_grid";
			this._grid.Rows.Count = 1;
			this._grid.Rows.DefaultSize = 17;
			this._grid.Size = new System.Drawing.Size(723, 227);
			this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 2;
			this._grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_BeforeEdit);
			this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
			this._grid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this._grid_ValidateEdit);
			// 
			// _comboBox
			// 
			this._comboBox.Captions = new string[] {
        "Nummer",
        "Name"};
			this._comboBox.Location = new System.Drawing.Point(314, 169);
			this._comboBox.Name = "_comboBox";
			this._comboBox.SelectedIndex = -1;
			this._comboBox.Size = new System.Drawing.Size(100, 20);
			this._comboBox.TabIndex = 3;
			this._comboBox.Visible = false;
			// 
			// _groupBoxBase
			// 
			this._groupBoxBase.Controls.Add(this.tableLayoutPanel1);
			this._groupBoxBase.Dock = System.Windows.Forms.DockStyle.Top;
			this._groupBoxBase.Location = new System.Drawing.Point(0, 0);
			this._groupBoxBase.Name = "_groupBoxBase";
			this._groupBoxBase.Padding = new System.Windows.Forms.Padding(4);
			this._groupBoxBase.Size = new System.Drawing.Size(729, 113);
			this._groupBoxBase.TabIndex = 4;
			this._groupBoxBase.TabStop = false;
			this._groupBoxBase.Text = "Basisdaten";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._comboBoxPersonnelGroup, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this._labelPeriod, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this._comboBoxEmployee, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this._numericUpDownCausationRate, 1, 3);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 17);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(721, 92);
			this.tableLayoutPanel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(154, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Periode";
			// 
			// _comboBoxPersonnelGroup
			// 
			this._comboBoxPersonnelGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxPersonnelGroup.Location = new System.Drawing.Point(160, 48);
			this._comboBoxPersonnelGroup.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxPersonnelGroup.MinDropDownWidth = 200;
			this._comboBoxPersonnelGroup.Name = "_comboBoxPersonnelGroup";
			this._comboBoxPersonnelGroup.SelectedIndex = -1;
			this._comboBoxPersonnelGroup.Size = new System.Drawing.Size(561, 24);
			this._comboBoxPersonnelGroup.TabIndex = 1;
			this._comboBoxPersonnelGroup.Changed += new System.EventHandler(this.ComboBoxPersonnelGroup_Changed);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(3, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(154, 24);
			this.label2.TabIndex = 0;
			this.label2.Text = "Mitarbeiter";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Location = new System.Drawing.Point(3, 72);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(154, 24);
			this.label4.TabIndex = 0;
			this.label4.Text = "Kalkulatorischer Stundensatz";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label3.Location = new System.Drawing.Point(3, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(154, 24);
			this.label3.TabIndex = 0;
			this.label3.Text = "Personalgruppe";
			// 
			// _labelPeriod
			// 
			this._labelPeriod.AutoSize = true;
			this._labelPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelPeriod.Location = new System.Drawing.Point(160, 0);
			this._labelPeriod.Margin = new System.Windows.Forms.Padding(0);
			this._labelPeriod.Name = "_labelPeriod";
			this._labelPeriod.Size = new System.Drawing.Size(561, 24);
			this._labelPeriod.TabIndex = 2;
			this._labelPeriod.Text = "n/a";
			// 
			// _comboBoxEmployee
			// 
			this._comboBoxEmployee.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxEmployee.Location = new System.Drawing.Point(160, 24);
			this._comboBoxEmployee.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxEmployee.MinDropDownWidth = 200;
			this._comboBoxEmployee.Name = "_comboBoxEmployee";
			this._comboBoxEmployee.ReadOnly = true;
			this._comboBoxEmployee.SelectedIndex = -1;
			this._comboBoxEmployee.Size = new System.Drawing.Size(561, 24);
			this._comboBoxEmployee.TabIndex = 3;
			// 
			// _numericUpDownCausationRate
			// 
			this._numericUpDownCausationRate.DecimalPlaces = 2;
			this._numericUpDownCausationRate.Location = new System.Drawing.Point(160, 72);
			this._numericUpDownCausationRate.Margin = new System.Windows.Forms.Padding(0);
			this._numericUpDownCausationRate.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
			this._numericUpDownCausationRate.Name = "_numericUpDownCausationRate";
			this._numericUpDownCausationRate.Size = new System.Drawing.Size(96, 20);
			this._numericUpDownCausationRate.TabIndex = 4;
			this._numericUpDownCausationRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this._numericUpDownCausationRate.ValueChanged += new System.EventHandler(this.NumericUpDownCausationRate_ValueChanged);
			// 
			// _groupBoxWage
			// 
			this._groupBoxWage.Controls.Add(this._grid);
			this._groupBoxWage.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBoxWage.Location = new System.Drawing.Point(0, 113);
			this._groupBoxWage.Name = "_groupBoxWage";
			this._groupBoxWage.Size = new System.Drawing.Size(729, 246);
			this._groupBoxWage.TabIndex = 5;
			this._groupBoxWage.TabStop = false;
			this._groupBoxWage.Text = "Lohnposten";
			// 
			// ControlPayrollData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._groupBoxWage);
			this.Controls.Add(this._groupBoxBase);
			this.Controls.Add(this._comboBox);
			this.Name = "ControlPayrollData";
			this.Size = new System.Drawing.Size(729, 359);
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			this._groupBoxBase.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numericUpDownCausationRate)).EndInit();
			this._groupBoxWage.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject _comboBox;
		private System.Windows.Forms.GroupBox _groupBoxBase;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxPersonnelGroup;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label _labelPeriod;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxEmployee;
		private System.Windows.Forms.GroupBox _groupBoxWage;
		private System.Windows.Forms.NumericUpDown _numericUpDownCausationRate;
    }
}
