namespace BellaZo.Base.TransferBalance
{
	partial class FormTransfer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._controlAccountingCircle = new BellaZo.Base.Controls.ControlAccountingCircle();
			this._controlNavigator = new BellaZo.Base.Lib.ControlNavigator();
			this._numericUpDown = new System.Windows.Forms.NumericUpDown();
			this._label = new System.Windows.Forms.Label();
			this._panelContent.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 216);
			this._panelButtons.Size = new System.Drawing.Size(594, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this.tableLayoutPanel1);
			this._panelContent.Size = new System.Drawing.Size(594, 216);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this._controlAccountingCircle, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._controlNavigator, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this._numericUpDown, 1, 7);
			this.tableLayoutPanel1.Controls.Add(this._label, 0, 7);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 9;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(578, 192);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// _controlAccountingCircle
			// 
			this.tableLayoutPanel1.SetColumnSpan(this._controlAccountingCircle, 2);
			this._controlAccountingCircle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountingCircle.DocumentNumber = "";
			this._controlAccountingCircle.DocumentType = null;
			this._controlAccountingCircle.Location = new System.Drawing.Point(0, 0);
			this._controlAccountingCircle.Margin = new System.Windows.Forms.Padding(0);
			this._controlAccountingCircle.Memo = "";
			this._controlAccountingCircle.Name = "_controlAccountingCircle";
			this.tableLayoutPanel1.SetRowSpan(this._controlAccountingCircle, 5);
			this._controlAccountingCircle.Size = new System.Drawing.Size(578, 120);
			this._controlAccountingCircle.TabIndex = 0;
			this._controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextTemplates = new string[0];
			this._controlAccountingCircle.VisibleMandatoryClient = false;
			this._controlAccountingCircle.Changed += new System.EventHandler(this._controlAccountingCircle_Changed);
			// 
			// _controlNavigator
			// 
			this._controlNavigator.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
			this._controlNavigator.AutoCreateMenuForContext = false;
			this.tableLayoutPanel1.SetColumnSpan(this._controlNavigator, 2);
			this._controlNavigator.ContextMain = null;
			this._controlNavigator.DefaultContextMenuStrip = null;
			this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlNavigator.Location = new System.Drawing.Point(0, 120);
			this._controlNavigator.Margin = new System.Windows.Forms.Padding(0);
			this._controlNavigator.Name = "_controlNavigator";
			this.tableLayoutPanel1.SetRowSpan(this._controlNavigator, 2);
			this._controlNavigator.ShowAccountDegree = false;
			this._controlNavigator.ShowMandatoryClient = false;
			this._controlNavigator.Size = new System.Drawing.Size(578, 48);
			this._controlNavigator.TabIndex = 1;
			this._controlNavigator.TextLabelAccountType = "Konten&art:";
			this._controlNavigator.AccountChanged += new System.EventHandler(this._controlNavigator_AccountChanged);
			// 
			// _numericUpDown
			// 
			this._numericUpDown.DecimalPlaces = 2;
			this._numericUpDown.Location = new System.Drawing.Point(104, 168);
			this._numericUpDown.Margin = new System.Windows.Forms.Padding(0);
			this._numericUpDown.Name = "_numericUpDown";
			this._numericUpDown.Size = new System.Drawing.Size(96, 20);
			this._numericUpDown.TabIndex = 3;
			this._numericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this._numericUpDown.ThousandsSeparator = true;
			this._numericUpDown.ValueChanged += new System.EventHandler(this._numericUpDown_ValueChanged);
			// 
			// _label
			// 
			this._label.AutoSize = true;
			this._label.Dock = System.Windows.Forms.DockStyle.Fill;
			this._label.Location = new System.Drawing.Point(0, 168);
			this._label.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(104, 20);
			this._label.TabIndex = 2;
			this._label.Text = "Betrag:";
			this._label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormTransfer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(594, 278);
			this.Name = "FormTransfer";
			this.Text = "Umbuchen";
			this._panelContent.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private BellaZo.Base.Controls.ControlAccountingCircle _controlAccountingCircle;
		private BellaZo.Base.Lib.ControlNavigator _controlNavigator;
		private System.Windows.Forms.NumericUpDown _numericUpDown;
		private System.Windows.Forms.Label _label;
	}
}
