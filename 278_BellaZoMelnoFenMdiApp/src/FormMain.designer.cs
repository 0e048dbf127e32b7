using System.Windows.Forms;

namespace BellaZo.MelnoFen.MdiApp
{
  partial class FormMain
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this._menuStrip = new System.Windows.Forms.MenuStrip();
            this._splashTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _menuStrip
            // 
            this._menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this._menuStrip.Location = new System.Drawing.Point(0, 0);
            this._menuStrip.Name = "_menuStrip";
            this._menuStrip.Size = new System.Drawing.Size(1505, 4);
            this._menuStrip.TabIndex = 3;
            this._menuStrip.Text = "_menuStrip";
            // 
            // _splashTimer
            // 
            this._splashTimer.Tick += new System.EventHandler(this.SplashTimer_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1505, 717);
            this.Controls.Add(this._menuStrip);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this._menuStrip;
            this.Name = "FormMain";
            this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion
  }
}
