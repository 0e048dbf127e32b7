namespace BellaZo.Base.BookLib
{
  partial class ControlBookGrid
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
      this._comboBoxAccountType = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._comboBoxAccount = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._comboBoxOpenItem = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._comboBoxAccountingUnit = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
      this._panelMultilineText = new System.Windows.Forms.Panel();
      this._textBox = new System.Windows.Forms.TextBox();
      this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._buttonCancel = new System.Windows.Forms.Button();
      this._buttonOk = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
      this._panelMultilineText.SuspendLayout();
      this._flowLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _grid
      // 
      this._grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Custom;
      this._grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this._grid.ColumnInfo = "17,0,0,0,0,85,Columns:" +
        "0{Width:45;Caption:\"Soll;Kontenart;Nr.\";}\t" +
        "1{Width:110;Caption:\"Soll;Kontenart;Bezeichnung\";}\t" +
        "2{Width:65;Caption:\"Soll;Konto;Nr.\";}\t" +
        "3{Width:150;Caption:\"Soll;Konto;Bezeichnung\";}\t" +
        "4{Width:90;Caption:\"Soll;Betrag;Betrag\";TextAlign:RightCenter;}\t" +
        "5{Width:45;Caption:\"Haben;Kontenart;Nr.\";}\t" +
        "6{Width:110;Caption:\"Haben;Kontenart;Bezeichnung\";}\t" +
        "7{Width:65;Caption:\"Haben;Konto;Nr.\";}\t" +
        "8{Width:150;Caption:\"Haben;Konto;Bezeichnung\";}\t" +
        "9{Width:90;Caption:\"Haben;Betrag;Betrag\";TextAlign:RightCenter;}\t" +
        "10{Width:45;Caption:\"Buchungseinheit;Buchungseinheit;Nr.\";}\t" +
        "11{Width:80;Caption:\"Buchungseinheit;Buchungseinheit;Bezeichnung\";}\t" +
        "12{Width:90;Caption:\"Buchungseinheit;Buchungseinheit;Faktor\";TextAlign:RightCenter;}\t" +
        "13{Width:70;Caption:\"Buchungseinheit;Buchungseinheit;Menge\";TextAlign:RightCenter;}\t" +
        "14{Width:75;Caption:\"Zahlungskonditionen;Zahlungskonditionen;Beginn\";}\t" +
        "15{Width:100;Caption:\"Zahlungskonditionen;Zahlungskonditionen;Konditionen\";}\t" +
        "16{Width:150;Caption:\"Anmerkung;Anmerkung;Anmerkung\";}\t";
      this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._grid.ExtendLastCol = true;
      this._grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this._grid.Location = new System.Drawing.Point(0, 0);
      this._grid.Name = "_grid";
      this._grid.Rows.Count = 3;
      this._grid.Rows.Fixed = 3;
      this._grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
      this._grid.Size = new System.Drawing.Size(900, 250);
      this._grid.TabIndex = 0;
      this._grid.Tree.Column = 0;
      this._grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.None;
      this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
      this._grid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterResizeColumn);
      this._grid.EnterCell += new System.EventHandler(this._grid_EnterCell);
      this._grid.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this._grid_KeyDownEdit);
      this._grid.RowColChange += new System.EventHandler(this._grid_RowColChange);
      this._grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this._grid_KeyDown);
      this._grid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._grid_KeyPress);
      // 
      // _comboBoxAccountType
      // 
      this._comboBoxAccountType.Captions = new string[] { "Nr.", "Bezeichnung" };
      this._comboBoxAccountType.Name = "_comboBoxAccountType";
      this._comboBoxAccountType.Visible = false;
      this._comboBoxAccountType.Widths = new int[] { 60, 200 };
      // 
      // _comboBoxAccount
      // 
      this._comboBoxAccount.Captions = new string[] { "Nr.", "Bezeichnung", "Saldo" };
      this._comboBoxAccount.DisplayLimit = 20;
      this._comboBoxAccount.Name = "_comboBoxAccount";
      this._comboBoxAccount.Visible = false;
      this._comboBoxAccount.Widths = new int[] { 70, 200, 90 };
      // 
      // _comboBoxOpenItem
      // 
      this._comboBoxOpenItem.Captions = new string[] { "Nr.", "Bezeichnung", "Saldo", "Beginn", "Konditionen" };
      this._comboBoxOpenItem.DisplayLimit = 20;
      this._comboBoxOpenItem.Name = "_comboBoxOpenItem";
      this._comboBoxOpenItem.Visible = false;
      this._comboBoxOpenItem.Widths = new int[] { 70, 200, 90, 75, 100 };
      // 
      // _comboBoxAccountingUnit
      // 
      this._comboBoxAccountingUnit.Captions = new string[] { "Nr.", "Bezeichnung", "Faktor" };
      this._comboBoxAccountingUnit.Name = "_comboBoxAccountingUnit";
      this._comboBoxAccountingUnit.Visible = false;
      this._comboBoxAccountingUnit.Widths = new int[] { 60, 150, 80 };
      // 
      // _panelMultilineText
      // 
      this._panelMultilineText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._panelMultilineText.Controls.Add(this._textBox);
      this._panelMultilineText.Controls.Add(this._flowLayoutPanel);
      this._panelMultilineText.Location = new System.Drawing.Point(0, 0);
      this._panelMultilineText.Name = "_panelMultilineText";
      this._panelMultilineText.Size = new System.Drawing.Size(240, 120);
      this._panelMultilineText.TabIndex = 1;
      this._panelMultilineText.Visible = false;
      this._panelMultilineText.Leave += new System.EventHandler(this._panelMultilineText_Leave);
      // 
      // _textBox
      // 
      this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBox.MaxLength = 200;
      this._textBox.Multiline = true;
      this._textBox.Name = "_textBox";
      this._textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._textBox.TabIndex = 0;
      // 
      // _flowLayoutPanel
      // 
      this._flowLayoutPanel.AutoSize = true;
      this._flowLayoutPanel.Controls.Add(this._buttonCancel);
      this._flowLayoutPanel.Controls.Add(this._buttonOk);
      this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this._flowLayoutPanel.Name = "_flowLayoutPanel";
      this._flowLayoutPanel.TabIndex = 1;
      // 
      // _buttonCancel
      // 
      this._buttonCancel.Name = "_buttonCancel";
      this._buttonCancel.Size = new System.Drawing.Size(75, 23);
      this._buttonCancel.TabIndex = 1;
      this._buttonCancel.Text = "Abbrechen";
      this._buttonCancel.UseVisualStyleBackColor = true;
      this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
      // 
      // _buttonOk
      // 
      this._buttonOk.Name = "_buttonOk";
      this._buttonOk.Size = new System.Drawing.Size(75, 23);
      this._buttonOk.TabIndex = 0;
      this._buttonOk.Text = "OK";
      this._buttonOk.UseVisualStyleBackColor = true;
      this._buttonOk.Click += new System.EventHandler(this._buttonOk_Click);
      // 
      // ControlBookGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._panelMultilineText);
      this.Controls.Add(this._grid);
      this.Name = "ControlBookGrid";
      this.Size = new System.Drawing.Size(900, 250);
      ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
      this._flowLayoutPanel.ResumeLayout(false);
      this._panelMultilineText.ResumeLayout(false);
      this._panelMultilineText.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
