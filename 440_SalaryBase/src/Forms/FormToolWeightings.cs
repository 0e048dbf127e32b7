/*
 * Tool window that hosts a ControlWeightings control filling its content panel; Add passes each
 * weighting straight through to that control.
 */
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

using Salary.Base.Classes;
using Salary.Base.Controls;

namespace Salary.Base.Forms {
	public class FormToolWeightings : FormTool {
        private Salary.Base.Controls.ControlWeightings _controlWeightings;
        private System.ComponentModel.IContainer components;

		#region Constructors (1)

		public FormToolWeightings() {
            InitializeComponent();
        }

		#endregion Constructors

		#region Methods (3)

		// Public Methods (1) 

        public void Add(Weighting weighting) {
            // No checks happen here; the control alone decides how a weighting is added.
            _controlWeightings.Add(weighting);
        }

		// Protected Methods (1) 

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

		// Private Methods (1) 

        private void InitializeComponent() {
            this._controlWeightings = new Salary.Base.Controls.ControlWeightings();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlWeightings);
            this._panelContent.Size = new System.Drawing.Size(214, 188);
            // 
            // _controlWeightings
            // 
            this._controlWeightings.ContextMain = null;
            this._controlWeightings.DefaultContextMenuStrip = null;
            this._controlWeightings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlWeightings.Location = new System.Drawing.Point(8, 8);
            this._controlWeightings.Name = "_controlWeightings";
            this._controlWeightings.Size = new System.Drawing.Size(198, 172);
            this._controlWeightings.TabIndex = 0;
            // 
            // FormToolWeightings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(214, 188);
            this.MinimumSize = new System.Drawing.Size(220, 220);
            this.Name = "FormToolWeightings";
            this.Text = "Gewichtungen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion Methods
    }
}
