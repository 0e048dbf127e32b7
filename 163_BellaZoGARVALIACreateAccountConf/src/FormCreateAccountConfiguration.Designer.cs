using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAccountConfiguration
{
	public partial class FormCreateAccountConfiguration : BellaZo.MelnoFen.Lib.FormDialog
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel _panelControlAccountConfiguration;
		private BellaZo.GARVALIA.Lib.ControlAccountConfiguration _controlAccountConfiguration;
		private System.Windows.Forms.Panel _panelProceeding;
		private System.Windows.Forms.GroupBox _groupBoxProceeding;
		private BellaZo.GARVALIA.Lib.ControlNumberNameDescription _controlNumberNameDescription;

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
			this.components = new System.ComponentModel.Container();
			this._panelProceeding = new System.Windows.Forms.Panel();
			this._groupBoxProceeding = new System.Windows.Forms.GroupBox();
			this._panelControlAccountConfiguration = new System.Windows.Forms.Panel();
			this._controlAccountConfiguration = new BellaZo.GARVALIA.Lib.ControlAccountConfiguration();
			this._controlNumberNameDescription = new BellaZo.GARVALIA.Lib.ControlNumberNameDescription();
			this._panelContent.SuspendLayout();
			this._panelProceeding.SuspendLayout();
			this._groupBoxProceeding.SuspendLayout();
			this._panelControlAccountConfiguration.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 412);
			this._panelButtons.Size = new System.Drawing.Size(631, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._panelControlAccountConfiguration);
			this._panelContent.Controls.Add(this._panelProceeding);
			this._panelContent.Size = new System.Drawing.Size(631, 412);
			// 
			// _panelProceeding
			// 
			this._panelProceeding.Controls.Add(this._groupBoxProceeding);
			this._panelProceeding.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelProceeding.Location = new System.Drawing.Point(8, 16);
			this._panelProceeding.Name = "_panelProceeding";
			this._panelProceeding.Size = new System.Drawing.Size(615, 102);
			this._panelProceeding.TabIndex = 0;
			// 
			// _groupBoxProceeding
			// 
			this._groupBoxProceeding.Controls.Add(this._controlNumberNameDescription);
			this._groupBoxProceeding.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBoxProceeding.Location = new System.Drawing.Point(0, 0);
			this._groupBoxProceeding.Name = "_groupBoxProceeding";
			this._groupBoxProceeding.Size = new System.Drawing.Size(615, 102);
			this._groupBoxProceeding.TabIndex = 0;
			this._groupBoxProceeding.TabStop = false;
			this._groupBoxProceeding.Text = "Verfahren";
			// 
			// _panelControlAccountConfiguration
			// 
			this._panelControlAccountConfiguration.Controls.Add(this._controlAccountConfiguration);
			this._panelControlAccountConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelControlAccountConfiguration.Location = new System.Drawing.Point(8, 118);
			this._panelControlAccountConfiguration.Name = "_panelControlAccountConfiguration";
			this._panelControlAccountConfiguration.Size = new System.Drawing.Size(615, 286);
			this._panelControlAccountConfiguration.TabIndex = 2;
			// 
			// _controlAccountConfiguration
			// 
			this._controlAccountConfiguration.AccountConfiguration = null;
			this._controlAccountConfiguration.ContextMain = null;
			this._controlAccountConfiguration.DefaultContextMenuStrip = null;
			this._controlAccountConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountConfiguration.LabelWidth = 164;
			this._controlAccountConfiguration.Location = new System.Drawing.Point(0, 0);
			this._controlAccountConfiguration.Name = "_controlAccountConfiguration";
			this._controlAccountConfiguration.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this._controlAccountConfiguration.Size = new System.Drawing.Size(615, 286);
			this._controlAccountConfiguration.TabIndex = 1;
			// 
			// _controlNumberNameDescription
			// 
			this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
			this._controlNumberNameDescription.ContextMain = null;
			this._controlNumberNameDescription.DefaultContextMenuStrip = null;
			this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlNumberNameDescription.EnforceUniqueNumber = true;
			this._controlNumberNameDescription.LabelWidth = 164;
			this._controlNumberNameDescription.Location = new System.Drawing.Point(3, 16);
			this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
			this._controlNumberNameDescription.Size = new System.Drawing.Size(609, 83);
			this._controlNumberNameDescription.TabIndex = 0;
			// 
			// FormCreateAccountConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(631, 474);
			this.Name = "FormCreateAccountConfiguration";
			this.Text = "Kontenkonfiguration anlegen";
			this._panelContent.ResumeLayout(false);
			this._panelProceeding.ResumeLayout(false);
			this._groupBoxProceeding.ResumeLayout(false);
			this._panelControlAccountConfiguration.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
