using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BellaZo.MelnoFen.ShowProgress
{
  partial class FormProgress
  {
    private IContainer components = null;


    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }


    #region Vom Windows Form-Designer generierter Code

    private void InitializeComponent()
    {
      this._panel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // _panel
      // 
      this._panel.AutoScroll = true;
      this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panel.Location = new System.Drawing.Point(0, 0);
      this._panel.Name = "_panel";
      this._panel.Padding = new System.Windows.Forms.Padding(4);
      this._panel.Size = new System.Drawing.Size(384, 240);
      this._panel.TabIndex = 3;
      // 
      // FormProgress
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(384, 262);
      this.Controls.Add(this._panel);
      this.MinimumSize = new System.Drawing.Size(400, 300);
      this.Name = "FormProgress";
      this.Text = "Fortschrittsanzeige";
      this.Controls.SetChildIndex(this._panel, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Panel _panel;
  }
}
