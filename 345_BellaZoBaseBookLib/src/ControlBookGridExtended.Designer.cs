namespace BellaZo.Base.BookLib
{
    partial class ControlBookGridExtended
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemShowAccountTypeName = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowAccountName = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowTermsOfPayment = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowAccountingUnit = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowText = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemBreak = new System.Windows.Forms.ToolStripSeparator();
            this._toolStripMenuItemPercentHandling = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemAsk = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemGross = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this._grid = new BellaZo.Base.BookLib.ControlBookGrid();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemShowAccountTypeName,
            this._toolStripMenuItemShowAccountName,
            this._toolStripMenuItemShowTermsOfPayment,
            this._toolStripMenuItemShowAccountingUnit,
            this._toolStripMenuItemShowText,
            this._toolStripMenuItemBreak,
            this._toolStripMenuItemPercentHandling});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(281, 142);
            // 
            // _toolStripMenuItemShowAccountTypeName
            // 
            this._toolStripMenuItemShowAccountTypeName.Checked = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountTypeName;
            this._toolStripMenuItemShowAccountTypeName.CheckOnClick = true;
            this._toolStripMenuItemShowAccountTypeName.Name = "_toolStripMenuItemShowAccountTypeName";
            this._toolStripMenuItemShowAccountTypeName.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this._toolStripMenuItemShowAccountTypeName.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemShowAccountTypeName.Text = "Kontenartennamen anzeigen";
            this._toolStripMenuItemShowAccountTypeName.CheckedChanged += new System.EventHandler(this._toolStripMenuItemShowAccountTypeName_Click);
            // 
            // _toolStripMenuItemShowAccountName
            // 
            this._toolStripMenuItemShowAccountName.Checked = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountName;
            this._toolStripMenuItemShowAccountName.CheckOnClick = true;
            this._toolStripMenuItemShowAccountName.Name = "_toolStripMenuItemShowAccountName";
            this._toolStripMenuItemShowAccountName.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this._toolStripMenuItemShowAccountName.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemShowAccountName.Text = "Kontennamen anzeigen";
            this._toolStripMenuItemShowAccountName.CheckedChanged += new System.EventHandler(this._toolStripMenuItemShowAccountName_CheckChanged);
            // 
            // _toolStripMenuItemShowTermsOfPayment
            // 
            this._toolStripMenuItemShowTermsOfPayment.Checked = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowTerms;
            this._toolStripMenuItemShowTermsOfPayment.CheckOnClick = true;
            this._toolStripMenuItemShowTermsOfPayment.Name = "_toolStripMenuItemShowTermsOfPayment";
            this._toolStripMenuItemShowTermsOfPayment.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this._toolStripMenuItemShowTermsOfPayment.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemShowTermsOfPayment.Text = "Zahlungskonditionen anzeigen";
            this._toolStripMenuItemShowTermsOfPayment.CheckedChanged += new System.EventHandler(this._toolStripMenuItemShowTermsOfPayment_Click);
            // 
            // _toolStripMenuItemShowAccountingUnit
            // 
            this._toolStripMenuItemShowAccountingUnit.Checked = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountingUnit;
            this._toolStripMenuItemShowAccountingUnit.CheckOnClick = true;
            this._toolStripMenuItemShowAccountingUnit.Name = "_toolStripMenuItemShowAccountingUnit";
            this._toolStripMenuItemShowAccountingUnit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this._toolStripMenuItemShowAccountingUnit.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemShowAccountingUnit.Text = "Buchungseinheiten anzeigen";
            this._toolStripMenuItemShowAccountingUnit.CheckedChanged += new System.EventHandler(this._toolStripMenuItemShowAccountingUnit_CheckedChanged);
            // 
            // _toolStripMenuItemShowText
            // 
            this._toolStripMenuItemShowText.Checked = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowText;
            this._toolStripMenuItemShowText.CheckOnClick = true;
            this._toolStripMenuItemShowText.Name = "_toolStripMenuItemShowText";
            this._toolStripMenuItemShowText.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this._toolStripMenuItemShowText.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemShowText.Text = "Anmerkungen anzeigen";
            this._toolStripMenuItemShowText.CheckedChanged += new System.EventHandler(this._toolStripMenuItemShowText_CheckedChanged);
            // 
            // _toolStripMenuItemBreak
            // 
            this._toolStripMenuItemBreak.Name = "_toolStripMenuItemBreak";
            this._toolStripMenuItemBreak.Size = new System.Drawing.Size(277, 6);
            // 
            // _toolStripMenuItemPercentHandling
            // 
            this._toolStripMenuItemPercentHandling.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemAsk,
            this._toolStripMenuItemGross,
            this._toolStripMenuItemClear});
            this._toolStripMenuItemPercentHandling.Name = "_toolStripMenuItemPercentHandling";
            this._toolStripMenuItemPercentHandling.Size = new System.Drawing.Size(280, 22);
            this._toolStripMenuItemPercentHandling.Text = "Prozentsatzberechnung";
            // 
            // _toolStripMenuItemAsk
            // 
            this._toolStripMenuItemAsk.Checked = true;
            this._toolStripMenuItemAsk.CheckState = System.Windows.Forms.CheckState.Checked;
            this._toolStripMenuItemAsk.Name = "_toolStripMenuItemAsk";
            this._toolStripMenuItemAsk.Size = new System.Drawing.Size(136, 22);
            this._toolStripMenuItemAsk.Text = "Nachfragen";
            this._toolStripMenuItemAsk.Click += new System.EventHandler(this._toolStripMenuItemAsk_Click);
            // 
            // _toolStripMenuItemGross
            // 
            this._toolStripMenuItemGross.Name = "_toolStripMenuItemGross";
            this._toolStripMenuItemGross.Size = new System.Drawing.Size(136, 22);
            this._toolStripMenuItemGross.Text = "Brutto";
            this._toolStripMenuItemGross.Click += new System.EventHandler(this._toolStripMenuItemGross_Click);
            // 
            // _toolStripMenuItemClear
            // 
            this._toolStripMenuItemClear.Name = "_toolStripMenuItemClear";
            this._toolStripMenuItemClear.Size = new System.Drawing.Size(136, 22);
            this._toolStripMenuItemClear.Text = "Netto";
            this._toolStripMenuItemClear.Click += new System.EventHandler(this._toolStripMenuItemClear_Click);
            // 
            // _grid
            // 
            this._grid.AllowManageRules = false;
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Transaction;
            this._grid.ContextMain = null;
            this._grid.ContextMenuStrip = this._contextMenuStrip;
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthDebitAmount", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthDebitAmount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthDebitAccountTypeNumber", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthDebitAccountTypeNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthDebitAccountTypeName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthDebitAccountTypeName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthDebitAccountNumber", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthDebitAccountNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthDebitAccountName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthDebitAccountName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthCreditAmount", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthCreditAmount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthCreditAccountTypeNumber", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthCreditAccountTypeNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthCreditAccountTypeName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthCreditAccountTypeName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthCreditAccountNumber", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthCreditAccountNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthCreditAccountName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthCreditAccountName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("ShowText", global::BellaZo.Base.BookLib.Properties.Settings.Default, "ShowText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("ShowTerms", global::BellaZo.Base.BookLib.Properties.Settings.Default, "ShowTerms", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("ShowAccountTypeName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "ShowAccountTypeName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("ShowAccountName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "ShowAccountName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("PercentHandling", global::BellaZo.Base.BookLib.Properties.Settings.Default, "PercentHandling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("ShowAccountingUnit", global::BellaZo.Base.BookLib.Properties.Settings.Default, "ShowAccountingUnit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthAccountingUnitFactor", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthAccountingUnitFactor", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthAccountingUnitName", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthAccountingUnitName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthAccountingUnitNumber", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthAccountingUnitNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DataBindings.Add(new System.Windows.Forms.Binding("WidthAccountingUnitQuantity", global::BellaZo.Base.BookLib.Properties.Settings.Default, "WidthAccountingUnitQuantity", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._grid.DefaultContextMenuStrip = null;
            this._grid.DefaultOpenItemName = null;
            this._grid.DefaultOpenItemNumber = "";
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.DocumentDate = new System.DateTime(2009, 3, 20, 0, 0, 0, 0);
            this._grid.IgnoreOpenItems = false;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.PercentHandling = BellaZo.Base.Lib.PercentHandling.Ask;
            this._grid.ShowAccountingUnit = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountingUnit;
            this._grid.ShowAccountName = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountName;
            this._grid.ShowAccountTypeName = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowAccountTypeName;
            this._grid.ShowTerms = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowTerms;
            this._grid.ShowText = global::BellaZo.Base.BookLib.Properties.Settings.Default.ShowText;
            this._grid.Size = new System.Drawing.Size(1033, 259);
            this._grid.TabIndex = 1;
            this._grid.WidthAccountingUnitFactor = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthAccountingUnitFactor;
            this._grid.WidthAccountingUnitName = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthAccountingUnitName;
            this._grid.WidthAccountingUnitNumber = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthAccountingUnitNumber;
            this._grid.WidthAccountingUnitQuantity = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthAccountingUnitQuantity;
            this._grid.WidthCreditAccountName = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthCreditAccountName;
            this._grid.WidthCreditAccountNumber = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthCreditAccountNumber;
            this._grid.WidthCreditAccountTypeName = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthCreditAccountTypeName;
            this._grid.WidthCreditAccountTypeNumber = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthCreditAccountTypeNumber;
            this._grid.WidthCreditAmount = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthCreditAmount;
            this._grid.WidthDebitAccountName = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthDebitAccountName;
            this._grid.WidthDebitAccountNumber = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthDebitAccountNumber;
            this._grid.WidthDebitAccountTypeName = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthDebitAccountTypeName;
            this._grid.WidthDebitAccountTypeNumber = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthDebitAccountTypeNumber;
            this._grid.WidthDebitAmount = global::BellaZo.Base.BookLib.Properties.Settings.Default.WidthDebitAmount;
            // 
            // ControlBookGridExtended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grid);
            this.Name = "ControlBookGridExtended";
            this.Size = new System.Drawing.Size(1033, 259);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ControlBookGrid _grid;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemShowAccountTypeName;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemShowAccountName;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemShowTermsOfPayment;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemShowText;
        private System.Windows.Forms.ToolStripSeparator _toolStripMenuItemBreak;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemPercentHandling;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemAsk;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemGross;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemClear;
        private System.Windows.Forms.ToolStripMenuItem _toolStripMenuItemShowAccountingUnit;
    }
}
