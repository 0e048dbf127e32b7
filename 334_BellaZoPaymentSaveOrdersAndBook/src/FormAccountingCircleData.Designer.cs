using BellaZo.Base.Controls;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.SaveOrdersAndBook {

	partial class FormAccountingCircleData {
		System.ComponentModel.IContainer components = null;
		ControlAccountingCircle _controlAccountingCircle;
		System.Windows.Forms.CheckBox _checkBoxMinimizeCircles;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this._controlAccountingCircle = new ControlAccountingCircle();
			this._checkBoxMinimizeCircles = new System.Windows.Forms.CheckBox();
			this._panelContent.SuspendLayout();
			this.SuspendLayout();
			//
			// _DialogButtonsPanel
			//
			this._panelButtons.Location = new System.Drawing.Point(0, 140);
			this._panelButtons.Size = new System.Drawing.Size(438, 40);
			//
			// _DialogContentPanel
			//
			this._panelContent.Controls.Add(this._checkBoxMinimizeCircles);
			this._panelContent.Controls.Add(this._controlAccountingCircle);
			this._panelContent.Size = new System.Drawing.Size(438, 140);
			//
			// _controlAccountingCircle
			//
			this._controlAccountingCircle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountingCircle.DocumentNumber = "";
			this._controlAccountingCircle.DocumentType = null;
			this._controlAccountingCircle.Location = new System.Drawing.Point(8, 16);
			this._controlAccountingCircle.Memo = "";
			this._controlAccountingCircle.Name = "_controlAccountingCircle";
			this._controlAccountingCircle.ReadOnlyAccountingUnit = true;
			this._controlAccountingCircle.ReadOnlyAssessment = true;
			this._controlAccountingCircle.ReadOnlyDocumentType = true;
			this._controlAccountingCircle.ReadOnlyMandatoryClient = true;
			this._controlAccountingCircle.ReadOnlyMemo = true;
			this._controlAccountingCircle.ShowMemo = false;
			this._controlAccountingCircle.Size = new System.Drawing.Size(422, 116);
			this._controlAccountingCircle.TabIndex = 0;
			this._controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextTemplates = new string[0];
			this._controlAccountingCircle.VisibleAssessment = false;
			this._controlAccountingCircle.VisibleDocumentType = false;
			this._controlAccountingCircle.VisibleMandatoryClient = false;
			this._controlAccountingCircle.Changed += new System.EventHandler(this.controlAccountingCircle_Changed);
			//
			// _checkBoxMinimizeCircles
			//
			this._checkBoxMinimizeCircles.AutoSize = true;
			this._checkBoxMinimizeCircles.Location = new System.Drawing.Point(112, 99);
			this._checkBoxMinimizeCircles.Name = "_checkBoxMinimizeCircles";
			this._checkBoxMinimizeCircles.Size = new System.Drawing.Size(165, 17);
			this._checkBoxMinimizeCircles.TabIndex = 1;
			this._checkBoxMinimizeCircles.Text = "Buchungen zusammenfassen";
			this._checkBoxMinimizeCircles.UseVisualStyleBackColor = true;
			//
			// FormAccountingCircleData
			//
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(438, 202);
			this.MinimumSize = new System.Drawing.Size(444, 230);
			this.Name = "FormAccountingCircleData";
			this.Text = "Zahlungsverkehr";
			this._panelContent.ResumeLayout(false);
			this._panelContent.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
