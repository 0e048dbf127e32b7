/*
 * A modal dialog that lists the gross and net amounts of two accounts, plus their column sums, in
 * a three-column list, then asks the user which amount to calculate with. The Netto button closes
 * it with DialogResult.Yes and the Brutto button with DialogResult.No, so the caller reads the
 * choice from the ShowDialog result.
 */
using System.Windows.Forms;

namespace BellaZo.Base.Lib { 
	public class FormDialogPercentCalculation: Form { 
		public FormDialogPercentCalculation(IMainAccount source, decimal sourceGross, decimal sourceClear, IMainAccount split, decimal splitGross, decimal splitClear) {
			InitializeComponent();

			if (source == null) { 
				throw new System.ArgumentNullException("source");
			}

			if (split == null) {
				throw new System.ArgumentNullException("split");
			}

			// Each row holds the account text, gross and net. "#,##0.00" groups thousands and
			// rounds to two decimals in the current culture, so 1234.5 shows as 1,234.50 under an
			// English culture.
			_listView.Items.Add(new System.Windows.Forms.ListViewItem(new string[] { source.ToString(), sourceGross.ToString("#,##0.00"), sourceClear.ToString("#,##0.00") }));
			_listView.Items.Add(new System.Windows.Forms.ListViewItem(new string[] { split.ToString(), splitGross.ToString("#,##0.00"), splitClear.ToString("#,##0.00") }));
			// The totals row adds the gross and net columns separately, so gross amounts of 100
			// and 50 show as 150.00.
			_listView.Items.Add(new System.Windows.Forms.ListViewItem(new string[] { "Summe", (sourceGross+splitGross).ToString("#,##0.00"), (sourceClear + splitClear).ToString("#,##0.00") }));
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this._panelButtons = new System.Windows.Forms.Panel();
			this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._buttonClear = new System.Windows.Forms.Button();
			this._buttonGross = new System.Windows.Forms.Button();
			this._panelContent = new System.Windows.Forms.Panel();
			this._listView = new System.Windows.Forms.ListView();
			this._columnHeaderAccount = new System.Windows.Forms.ColumnHeader();
			this._columnHeaderGross = new System.Windows.Forms.ColumnHeader();
			this._columnHeaderClear = new System.Windows.Forms.ColumnHeader();
			this._panelButtons.SuspendLayout();
			this._flowLayoutPanel.SuspendLayout();
			this._panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Controls.Add(this._flowLayoutPanel);
			this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._panelButtons.Location = new System.Drawing.Point(0, 156);
			this._panelButtons.Name = "_panelButtons";
			this._panelButtons.Padding = new System.Windows.Forms.Padding(4);
			this._panelButtons.Size = new System.Drawing.Size(432, 40);
			this._panelButtons.TabIndex = 3;
			// 
			// _flowLayoutPanel
			// 
			this._flowLayoutPanel.Controls.Add(this._buttonClear);
			this._flowLayoutPanel.Controls.Add(this._buttonGross);
			this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this._flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
			this._flowLayoutPanel.Name = "_flowLayoutPanel";
			this._flowLayoutPanel.Size = new System.Drawing.Size(424, 32);
			this._flowLayoutPanel.TabIndex = 1;
			// 
			// _buttonClear
			// 
			this._buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._buttonClear.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this._buttonClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonClear.Location = new System.Drawing.Point(325, 3);
			this._buttonClear.Name = "_buttonClear";
			this._buttonClear.Size = new System.Drawing.Size(96, 24);
			this._buttonClear.TabIndex = 4;
			this._buttonClear.Text = "Netto";
			// 
			// _buttonGross
			// 
			this._buttonGross.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._buttonGross.DialogResult = System.Windows.Forms.DialogResult.No;
			this._buttonGross.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonGross.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonGross.Location = new System.Drawing.Point(223, 3);
			this._buttonGross.Name = "_buttonGross";
			this._buttonGross.Size = new System.Drawing.Size(96, 24);
			this._buttonGross.TabIndex = 3;
			this._buttonGross.Text = "Brutto";
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._listView);
			this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelContent.Location = new System.Drawing.Point(0, 0);
			this._panelContent.Name = "_panelContent";
			this._panelContent.Padding = new System.Windows.Forms.Padding(8);
			this._panelContent.Size = new System.Drawing.Size(432, 156);
			this._panelContent.TabIndex = 4;
			// 
			// _listView
			// 
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnHeaderAccount,
            this._columnHeaderGross,
            this._columnHeaderClear});
			this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listView.Location = new System.Drawing.Point(8, 8);
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(416, 140);
			this._listView.TabIndex = 1;
			this._listView.UseCompatibleStateImageBehavior = false;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// _columnHeaderAccount
			// 
			this._columnHeaderAccount.Text = "Konto";
			this._columnHeaderAccount.Width = 210;
			// 
			// _columnHeaderGross
			// 
			this._columnHeaderGross.Text = "Brutto";
			this._columnHeaderGross.Width = 100;
			// 
			// _columnHeaderClear
			// 
			this._columnHeaderClear.Text = "Netto";
			this._columnHeaderClear.Width = 100;
			// 
			// FormDialogPercentCalculation
			// 
			this.ClientSize = new System.Drawing.Size(432, 196);
			this.Controls.Add(this._panelContent);
			this.Controls.Add(this._panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FormDialogPercentCalculation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswahl der Berechnungsmethode";
			this._panelButtons.ResumeLayout(false);
			this._flowLayoutPanel.ResumeLayout(false);
			this._panelContent.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _panelButtons;
		private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
		private System.Windows.Forms.Button _buttonClear;
		private System.Windows.Forms.Button _buttonGross;
		private System.Windows.Forms.Panel _panelContent;
		private System.Windows.Forms.ListView _listView;
		private System.Windows.Forms.ColumnHeader _columnHeaderAccount;
		private System.Windows.Forms.ColumnHeader _columnHeaderGross;
		private System.Windows.Forms.ColumnHeader _columnHeaderClear;
	}
}
