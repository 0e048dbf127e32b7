namespace BellaZo.Base.Lib
{
	partial class FormCreateEditTag
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._controlTag = new BellaZo.Base.Lib.ControlTag();
			this._panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._controlTag);
			// 
			// _controlTag
			// 
			this._controlTag.ContextMain = null;
			this._controlTag.DefaultContextMenuStrip = null;
			this._controlTag.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlTag.Location = new System.Drawing.Point(8, 16);
			this._controlTag.Margin = new System.Windows.Forms.Padding(4);
			this._controlTag.Name = "_controlTag";
			this._controlTag.Size = new System.Drawing.Size(418, 100);
			this._controlTag.TabIndex = 0;
			// 
			// FormCreateEditTag
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(434, 186);
			this.Name = "FormCreateEditTag";
			this.Text = "Merkmal anlegen";
			this._panelContent.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private ControlTag _controlTag;
	}
}
