namespace BellaZo.Base.Lib
{
	partial class FormDialogSelectMandatoryClient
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

		#region Vom Komponenten-Designer generierter Code

		private void InitializeComponent()
		{
			_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			_labelMandatoryClient = new System.Windows.Forms.Label();
			_comboBoxMandatoryClient = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			_panelContent.SuspendLayout();
			_tableLayoutPanel.SuspendLayout();
			base.SuspendLayout();
			// 
			// _panelButtons
			// 
			_panelButtons.Location = new System.Drawing.Point(0, 178);
			_panelButtons.Size = new System.Drawing.Size(598, 40);
			// 
			// _panelContent
			// 
			_panelContent.Controls.Add(_tableLayoutPanel);
			_panelContent.Size = new System.Drawing.Size(598, 178);
			// 
			// _tableLayoutPanel
			// 
			_tableLayoutPanel.ColumnCount = 2;
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel.Controls.Add(_comboBoxMandatoryClient, 1, 0);
			_tableLayoutPanel.Controls.Add(_labelMandatoryClient, 0, 0);
			_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 2;
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel.Size = new System.Drawing.Size(582, 154);
			_tableLayoutPanel.TabIndex = 0;
			// 
			// _labelMandatoryClient
			// 
			_labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelMandatoryClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
			_labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			_labelMandatoryClient.Name = "_labelMandatoryClient";
			_labelMandatoryClient.Size = new System.Drawing.Size(104, 16);
			_labelMandatoryClient.TabIndex = 2;
			_labelMandatoryClient.Text = "Mandant:";
			_labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _comboBoxMandatoryClient
			// 
			_comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
			_comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
			_comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
			_comboBoxMandatoryClient.MinDropDownWidth = 200;
			_comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
			_comboBoxMandatoryClient.SelectedIndex = -1;
			_comboBoxMandatoryClient.Size = new System.Drawing.Size(478, 20);
			_comboBoxMandatoryClient.TabIndex = 3;
			// 
			// FormDialogSelectMandatoryClient
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CanAcceptDialog = true;
			ClientSize = new System.Drawing.Size(598, 240);
			Name = "FormDialogSelectMandatoryClient";
			Text = "Auswahl Mandant";
			_panelContent.ResumeLayout(false);
			_tableLayoutPanel.ResumeLayout(false);
			base.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
		private System.Windows.Forms.Label _labelMandatoryClient;
		private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
	}
}
