namespace BellaZo.Base.ReportProtocol
{
    partial class FormTmp
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private BellaZo.Base.Lib.ToolStripColumnVisibility _toolStripColumnVisibility;
        private MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
        private Lib.ToolStripCancelation _toolStripCancelation;
        private Lib.ToolStripAccountDegrees _toolStripAccountDegrees;
        private Lib.ToolStripCompressed _toolStripCompressed;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this._toolStripManagementFormUserSettings = new MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new Lib.ToolStripColumnVisibility();
            this._toolStripAccountDegrees = new BellaZo.Base.Lib.ToolStripAccountDegrees(this.components);
            this._toolStripCancelation = new BellaZo.Base.Lib.ToolStripCancelation(this.components);
            this._toolStripCompressed = new BellaZo.Base.Lib.ToolStripCompressed(this.components);
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this._toolStripCompressed);
            this.toolStripContainer1.ContentPanel.Controls.Add(this._toolStripCancelation);
            this.toolStripContainer1.ContentPanel.Controls.Add(this._toolStripAccountDegrees);
            this.toolStripContainer1.ContentPanel.Controls.Add(this._toolStripColumnVisibility);
            this.toolStripContainer1.ContentPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1987, 59);
            this.toolStripContainer1.ContentPanel.Load += new System.EventHandler(this.toolStripContainer1_ContentPanel_Load);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1987, 84);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // _toolStripManagementFormUserSettings
            // 
            this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this._toolStripManagementFormUserSettings.ImageScalingSize = new System.Drawing.Size(28, 28);
            this._toolStripManagementFormUserSettings.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(0, 0);
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(147, 59);
            this._toolStripManagementFormUserSettings.TabIndex = 16;
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = null;
            this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.Left;
            this._toolStripColumnVisibility.ImageScalingSize = new System.Drawing.Size(28, 28);
            this._toolStripColumnVisibility.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripColumnVisibility.Location = new System.Drawing.Point(147, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new System.Drawing.Size(124, 59);
            this._toolStripColumnVisibility.TabIndex = 17;
            // 
            // _toolStripAccountDegrees
            // 
            this._toolStripAccountDegrees.Control = null;
            this._toolStripAccountDegrees.Dock = System.Windows.Forms.DockStyle.Left;
            this._toolStripAccountDegrees.ImageScalingSize = new System.Drawing.Size(28, 28);
            this._toolStripAccountDegrees.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripAccountDegrees.Location = new System.Drawing.Point(271, 0);
            this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            this._toolStripAccountDegrees.Size = new System.Drawing.Size(445, 59);
            this._toolStripAccountDegrees.TabIndex = 18;
            // 
            // _toolStripCancelation
            // 
            this._toolStripCancelation.Control = null;
            this._toolStripCancelation.Dock = System.Windows.Forms.DockStyle.Left;
            this._toolStripCancelation.ImageScalingSize = new System.Drawing.Size(28, 28);
            this._toolStripCancelation.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripCancelation.Location = new System.Drawing.Point(716, 0);
            this._toolStripCancelation.Name = "_toolStripCancelation";
            this._toolStripCancelation.Size = new System.Drawing.Size(251, 59);
            this._toolStripCancelation.TabIndex = 19;
            // 
            // _toolStripCompressed
            // 
            this._toolStripCompressed.Control = null;
            this._toolStripCompressed.Dock = System.Windows.Forms.DockStyle.Left;
            this._toolStripCompressed.ImageScalingSize = new System.Drawing.Size(28, 28);
            this._toolStripCompressed.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripCompressed.Location = new System.Drawing.Point(967, 0);
            this._toolStripCompressed.Name = "_toolStripCompressed";
            this._toolStripCompressed.Size = new System.Drawing.Size(173, 59);
            this._toolStripCompressed.TabIndex = 20;
            // 
            // FormTmp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1987, 450);
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "FormTmp";
            this.Text = "FormTmp";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
