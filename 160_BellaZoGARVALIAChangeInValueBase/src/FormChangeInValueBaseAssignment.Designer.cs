using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.ChangeInValueBaseAssignment {
public partial class FormChangeInValueBaseAssignment {
private System.ComponentModel.IContainer components;

private ControlAssessmentItemClassification _controlAssessmentItemClassification;

private ControlChangeInValueBase _controlChangeInValueBase;

private Panel _panelExtendFunction;

private CheckBox _checkBoxExtendedFunction;

private Label _labelExtentedFunction;

protected override void Dispose(bool disposing) {
	if (disposing && this.components != null) {
		this.components.Dispose();
		}

	base.Dispose(disposing);
}

private void InitializeComponent() {
	this.components = new System.ComponentModel.Container();
	_panelExtendFunction = new Panel();
	_checkBoxExtendedFunction = new CheckBox();
	_labelExtentedFunction = new Label();
	_controlChangeInValueBase = new ControlChangeInValueBase();
	_controlAssessmentItemClassification = new ControlAssessmentItemClassification();
	_panelContent.SuspendLayout();
	_panelExtendFunction.SuspendLayout();
	base.SuspendLayout();

	_panelButtons.Location = new System.Drawing.Point(0, 291);
	_panelButtons.Size = new System.Drawing.Size( 584, 40 );
	
	_panelContent.Controls.Add(_panelExtendFunction);
	_panelContent.Controls.Add(_controlChangeInValueBase);
	_panelContent.Controls.Add(_controlAssessmentItemClassification);
	_panelContent.Size = new System.Drawing.Size( 584, 291 );

	_panelExtendFunction.Controls.Add(_checkBoxExtendedFunction);
	_panelExtendFunction.Controls.Add(_labelExtentedFunction);
	_panelExtendFunction.Dock = DockStyle.Fill;
	_panelExtendFunction.Location = new System.Drawing.Point(8, 232);
	_panelExtendFunction.Name = "_panelExtendFunction";
	_panelExtendFunction.Size = new System.Drawing.Size(568, 51);
	_panelExtendFunction.TabIndex = 2;

	_checkBoxExtendedFunction.Location = new System.Drawing.Point(4, 19);
	_checkBoxExtendedFunction.Name = "_checkBoxExtendedFunction";
	_checkBoxExtendedFunction.Size = new System.Drawing.Size(117, 24);
	_checkBoxExtendedFunction.TabIndex = 23;
	_checkBoxExtendedFunction.Text = "anwenden?";
	_checkBoxExtendedFunction.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
	_checkBoxExtendedFunction.UseVisualStyleBackColor = true;
	_checkBoxExtendedFunction.Enabled = false;

	_labelExtentedFunction.AutoSize = true;
	_labelExtentedFunction.Location = new System.Drawing.Point(4, 3);
	_labelExtentedFunction.Name = "_labelExtentedFunction";
	_labelExtentedFunction.Size = new System.Drawing.Size(201, 13);
	_labelExtentedFunction.TabIndex = 22;
	_labelExtentedFunction.Text = "Festlegung auf alle Bewertungsschemata";
	
	_controlChangeInValueBase.ChangeInValueBase = null;
	_controlChangeInValueBase.ContextMain = null;
	_controlChangeInValueBase.DefaultContextMenuStrip = null;
	_controlChangeInValueBase.Dock = DockStyle.Top;
	_controlChangeInValueBase.Location = new System.Drawing.Point(8, 88);
	_controlChangeInValueBase.Name = "_controlChangeInValueBase";
	_controlChangeInValueBase.Size = new System.Drawing.Size(568, 144);
	_controlChangeInValueBase.TabIndex = 1;

	_controlAssessmentItemClassification.AllowAssessmentItemSubordinate = false;
	_controlAssessmentItemClassification.AllowMultipleAssessmentItems = false;
	_controlAssessmentItemClassification.ContextMain = null;
	_controlAssessmentItemClassification.DefaultContextMenuStrip = null;
	_controlAssessmentItemClassification.Dock = DockStyle.Top;
	_controlAssessmentItemClassification.EnforceFunctionConfiguration = true;
	_controlAssessmentItemClassification.IsProceedingSelectable = false;
	_controlAssessmentItemClassification.Location = new System.Drawing.Point(8, 16);
	_controlAssessmentItemClassification.Name = "_controlAssessmentItemClassification";
	_controlAssessmentItemClassification.Size = new System.Drawing.Size(568, 72);
	_controlAssessmentItemClassification.TabIndex = 0;

	base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
	base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	base.CanAcceptDialog = true;
	base.ClientSize = new System.Drawing.Size(584, 353);
	base.MinimumSize = new System.Drawing.Size(594, 392);
	base.Name = "FormChangeInValueBaseAssignment";
	this.Text = "Festlegung Basiswerte Wertänderung";
	_panelContent.ResumeLayout(false);
	_panelExtendFunction.ResumeLayout(false);
	_panelExtendFunction.PerformLayout();
	base.ResumeLayout(false);
}
}
}
