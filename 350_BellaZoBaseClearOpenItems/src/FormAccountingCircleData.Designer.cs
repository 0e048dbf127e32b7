namespace BellaZo.Base.ClearOpenItems
{
	partial class FormAccountingCircleData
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

		#region private Variablen

		private bool _needOpenItem;
		private System.DateTime _minAccountingDate = System.DateTime.MinValue;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel0;
		private Controls.ControlAccountingCircle _controlAccountingCircle;
		private ControlOpenItem _controlOpenItem;
		#endregion private Variablen

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._tableLayoutPanel0 = new System.Windows.Forms.TableLayoutPanel();
			this._controlAccountingCircle = new BellaZo.Base.Controls.ControlAccountingCircle();
			this._controlOpenItem = new BellaZo.Base.ClearOpenItems.ControlOpenItem();
			this._panelContent.SuspendLayout();
			this._tableLayoutPanel0.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 323);
			this._panelButtons.Size = new System.Drawing.Size(454, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._tableLayoutPanel0);
			this._panelContent.Size = new System.Drawing.Size(454, 323);
			// 
			// _tableLayoutPanel0
			// 
			this._tableLayoutPanel0.ColumnCount = 3;
			this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel0.Controls.Add(this._controlAccountingCircle, 0, 0);
			this._tableLayoutPanel0.Controls.Add(this._controlOpenItem, 0, 8);
			this._tableLayoutPanel0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel0.Location = new System.Drawing.Point(8, 16);
			this._tableLayoutPanel0.Margin = new System.Windows.Forms.Padding(0);
			this._tableLayoutPanel0.Name = "_tableLayoutPanel0";
			this._tableLayoutPanel0.RowCount = 14;
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel0.Size = new System.Drawing.Size(438, 299);
			this._tableLayoutPanel0.TabIndex = 0;
			// 
			// _controlAccountingCircle
			// 
			this._tableLayoutPanel0.SetColumnSpan(this._controlAccountingCircle, 3);
			this._controlAccountingCircle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountingCircle.DocumentNumber = "";
			this._controlAccountingCircle.DocumentType = null;
			this._controlAccountingCircle.Location = new System.Drawing.Point(3, 3);
			this._controlAccountingCircle.Memo = "";
			this._controlAccountingCircle.Name = "_controlAccountingCircle";
			this._controlAccountingCircle.ReadOnlyAccountingUnit = true;
			this._tableLayoutPanel0.SetRowSpan(this._controlAccountingCircle, 8);
			this._controlAccountingCircle.ShowMemo = false;
			this._controlAccountingCircle.Size = new System.Drawing.Size(432, 170);
			this._controlAccountingCircle.TabIndex = 2;
			this._controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextTemplates = new string[0];
			// 
			// _controlOpenItem
			// 
			this._tableLayoutPanel0.SetColumnSpan(this._controlOpenItem, 3);
			this._controlOpenItem.ContextMain = null;
			this._controlOpenItem.DefaultContextMenuStrip = null;
			this._controlOpenItem.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlOpenItem.Location = new System.Drawing.Point(3, 179);
			this._controlOpenItem.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this._controlOpenItem.Name = "_controlOpenItem";
			this._controlOpenItem.OpenItemDescription = "";
			this._controlOpenItem.OpenItemName = "";
			this._controlOpenItem.OpenItemNumber = "";
			this._tableLayoutPanel0.SetRowSpan(this._controlOpenItem, 5);
			this._controlOpenItem.Size = new System.Drawing.Size(432, 117);
			this._controlOpenItem.TabIndex = 3;
			// 
			// FormAccountingCircleData
			// 
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(454, 385);
			this.Name = "FormAccountingCircleData";
			this.Text = "Offene Posten buchen";
			this._panelContent.ResumeLayout(false);
			this._tableLayoutPanel0.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion Vom Windows Form-Designer generierter Code
	}
}
