namespace BellaZo.Base.ReportAccountingCircleTags
{
	partial class FormTags
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel _panelButtons;
		private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
		private System.Windows.Forms.Button _buttonClose;
		private System.Windows.Forms.Panel _panelContent;
		private MelnoFen.Lib.ControlUserDeletableObjectList _controlList;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._panelButtons = new System.Windows.Forms.Panel();
			this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._buttonClose = new System.Windows.Forms.Button();
			this._panelContent = new System.Windows.Forms.Panel();
			this._controlList = new MelnoFen.Lib.ControlUserDeletableObjectList();
			this._panelButtons.SuspendLayout();
			this._flowLayoutPanel.SuspendLayout();
			this._panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Controls.Add(this._flowLayoutPanel);
			this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._panelButtons.Location = new System.Drawing.Point(0, 299);
			this._panelButtons.Name = "_panelButtons";
			this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
			this._panelButtons.Size = new System.Drawing.Size(1022, 40);
			this._panelButtons.TabIndex = 38;
			// 
			// _flowLayoutPanel
			// 
			this._flowLayoutPanel.Controls.Add(this._buttonClose);
			this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this._flowLayoutPanel.Location = new System.Drawing.Point(0, 4);
			this._flowLayoutPanel.Name = "_flowLayoutPanel";
			this._flowLayoutPanel.Size = new System.Drawing.Size(1018, 32);
			this._flowLayoutPanel.TabIndex = 0;
			// 
			// _buttonClose
			// 
			this._buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonClose.Location = new System.Drawing.Point(919, 3);
			this._buttonClose.Name = "_buttonClose";
			this._buttonClose.Size = new System.Drawing.Size(96, 24);
			this._buttonClose.TabIndex = 24;
			this._buttonClose.Text = "&Schließen";
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._controlList);
			this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelContent.Location = new System.Drawing.Point(0, 0);
			this._panelContent.Name = "_panelContent";
			this._panelContent.Padding = new System.Windows.Forms.Padding(4, 8, 4, 4);
			this._panelContent.Size = new System.Drawing.Size(1022, 299);
			this._panelContent.TabIndex = 39;
			// 
			// _controlList
			// 
			this._controlList.CheckBoxes = false;
			this._controlList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
		System.Windows.Forms.HorizontalAlignment.Left,
		System.Windows.Forms.HorizontalAlignment.Left,
		System.Windows.Forms.HorizontalAlignment.Left,
		System.Windows.Forms.HorizontalAlignment.Left,
		System.Windows.Forms.HorizontalAlignment.Left};
			this._controlList.ColumnCaptions = new string[] {
		"Merkmal / Auszeichnung",
		"ausgezeichnet am",
		"ausgezeichnet von",
		"gelöscht am",
		"gelöscht von "};
			this._controlList.ColumnCount = 5;
			this._controlList.ColumnFormats = new string[] {
		"colTag",
		"colTimeCreation",
		"colUserCreation",
		"colTimeDeletion",
		"colUserDeletion"};
			this._controlList.ColumnNames = new string[] {
		"colTag",
		"colTimeCreation",
		"colUserCreation",
		"colTimeDeletion",
		"colUserDeletion"};
			this._controlList.ColumnWidths = new int[] {
		400,
		124,
		180,
		124,
		180};
			this._controlList.ContextMain = null;
			this._controlList.DefaultContextMenuStrip = null;
			this._controlList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlList.Formatter = null;
			this._controlList.ImageList = null;
			this._controlList.Location = new System.Drawing.Point(4, 8);
			this._controlList.Name = "_controlList";
			this._controlList.OrderingColumn = "colTimeCreation";
			this._controlList.Selected = null;
			this._controlList.Size = new System.Drawing.Size(1014, 287);
			this._controlList.TabIndex = 0;
			// 
			// FormTags
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1022, 361);
			this.Controls.Add(this._panelContent);
			this.Controls.Add(this._panelButtons);
			this.MinimumSize = new System.Drawing.Size(800, 400);
			this.Name = "FormTags";
			this.Text = "Merkmale / Auszeichnungen";
			this.Controls.SetChildIndex(this._panelButtons, 0);
			this.Controls.SetChildIndex(this._panelContent, 0);
			this._panelButtons.ResumeLayout(false);
			this._flowLayoutPanel.ResumeLayout(false);
			this._panelContent.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
