namespace Salary.Base.Controls {
	partial class ControlEmployees {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._comboBoxEmployee = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            this._labelEmployee = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _comboBoxEmployee
            // 
            this._comboBoxEmployee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxEmployee.Captions = new string[] {
        "Personalnummer"};
            this._comboBoxEmployee.Location = new System.Drawing.Point(104, 0);
            this._comboBoxEmployee.Name = "_comboBoxEmployee";
            this._comboBoxEmployee.SelectedIndex = -1;
            this._comboBoxEmployee.Size = new System.Drawing.Size(96, 21);
            this._comboBoxEmployee.TabIndex = 11;
            this._comboBoxEmployee.SelectedChanged += new System.EventHandler(this._comboBoxEmployee_SelectedChanged);
            this._comboBoxEmployee.Changed += new System.EventHandler(this._comboBoxEmployee_Changed);
            // 
            // _labelEmployee
            // 
            this._labelEmployee.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelEmployee.Location = new System.Drawing.Point(0, 0);
            this._labelEmployee.Name = "_labelEmployee";
            this._labelEmployee.Size = new System.Drawing.Size(104, 24);
            this._labelEmployee.TabIndex = 10;
            this._labelEmployee.Text = "&Personalnummer:";
            this._labelEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlEmployees
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._comboBoxEmployee);
            this.Controls.Add(this._labelEmployee);
            this.Name = "ControlEmployees";
            this.Size = new System.Drawing.Size(200, 23);
            this.ResumeLayout(false);

		}

        #endregion
        private BellaZo.MelnoFen.Lib.ComboBoxMelnoFen _comboBoxEmployee;
        private System.Windows.Forms.Label _labelEmployee;

    }
}
