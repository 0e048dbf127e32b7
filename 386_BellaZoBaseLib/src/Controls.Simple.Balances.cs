/*
 * Shows account balances in a C1FlexGrid, with a check box on each row and a closing sum row. Set
 * stores the balances and calls UpdateGrid, which adds one row per non-zero balance through AddRow
 * and then a merged total through AddSubtotalRow. Ticking or unticking a row updates the selection
 * that GetSelected returns and switches that row's style. Moving the grid cursor updates the
 * shared Context. Clear empties the grid rows, merges, row map and selection but keeps the stored
 * balances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
   public class ControlSimpleBalanceList : MelnoFen.Lib.ControlStandard,
      MelnoFen.Lib.ISimpleSearch
   {
      /// <summary>
      /// These column indexes must match the layout loaded from the _grid.ColumnInfo resource. In
      /// the subtotal row, columns 0 and 1 are merged, and so are 2 to 4.
      /// </summary>
      private const int _COLUMN_INDEX_DUMMY = 0;
      private const int _COLUMN_INDEX_CHECK = 1;
      private const int _COLUMN_INDEX_NUMBER = 2;
      private const int _COLUMN_INDEX_NAME = 3;
      private const int _COLUMN_INDEX_DESCRIPTION = 4;
      private const int _COLUMN_INDEX_BALANCE = 5;
      private const int _COLUMN_INDEX_COUNT = 6;
      private const int _COLUMN_INDEX_TERMS_START = 7;
      private const int _COLUMN_INDEX_TERMS = 8;

      private int _progress;

      /// <summary>
      /// Holds every balance passed to Set, including zero amounts that UpdateGrid skips. Clear
      /// leaves it intact, so a rebuild can read it again.
      /// </summary>
      private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();
      /// <summary>
      /// Maps each displayed balance to its grid row. AddRow fills it and Clear empties it, and
      /// Dictionary.Add throws if the same balance is added twice.
      /// </summary>
      private readonly Dictionary<SimpleBalance, Row> _rows = new Dictionary<SimpleBalance, Row>();
      /// <summary>
      /// Holds the ticked balances in the order they were ticked.
      /// </summary>
      private readonly List<SimpleBalance> _selected = new List<SimpleBalance>();

      /// <summary>
      ///    Ereignis tritt ein, wenn sich Fortschritt geändert hat.
      /// </summary>
      public event EventHandler ProgressChanged;

      public ControlSimpleBalanceList()
         => InitializeComponent();

      public IAccountingUnit AccountingUnit { get; set; }

      /// <summary>
      ///    Ruft den Wert des Fortschritts ab oder legt diesen fest.
      /// </summary>
      public int Progress
      {
         get => _progress;
         protected set
         {
            // True only when the value actually changes, so setting the same value again raises no
            // event.
            var oldValue = _progress != value;

            _progress = value;

            if (oldValue)
               OnProgressChanged();
         }
      }

      /// <summary>
      ///    Ruft die selektierten Kontostände ab.
      /// </summary>
      /// <returns>Die selektierten Kontostände.</returns>
      public IEnumerable<SimpleBalance> GetSelected()
         => _selected.AsEnumerable();

      /// <summary>
      ///    Behandelt den Fortschritt geändert Ereignis.
      /// </summary>
      protected void OnProgressChanged()
         => ProgressChanged?.Invoke(this, EventArgs.Empty);

      private void _grid_AfterEdit(object sender, RowColEventArgs e)
      {
         // The cast expects a SimpleBalance in UserData. The subtotal row has none, but it is not
         // editable.
         var row = _grid.Rows[e.Row];
         var balance = (SimpleBalance) row.UserData;

         // The Contains check keeps a balance from being listed twice when its ticked cell is
         // edited again.
         if ((bool) row[_COLUMN_INDEX_CHECK] && !_selected.Contains(balance))
            _selected.Add(balance);
         else if (!(bool) row[_COLUMN_INDEX_CHECK])
            _selected.Remove(balance);

         UpdateStyle(row);
         OnChanged();
      }

      private void _grid_SelChange(object sender, EventArgs e)
         => UpdateContext();

      /// <summary>
      ///    Sucht den angegebenen Text.
      /// </summary>
      /// <param name="text">Der Suchtext.</param>
      /// <returns><c>true</c>, wenn der Text gefunden wurde, andernfalls <c>false</c>.</returns>
      public bool Search(string text)
         => _grid.Search(text);

      /// <summary>
      ///    Bricht das Aktualisieren ab.
      /// </summary>
      public void Cancel()
         => _backgroundWorker.CancelAsync();

      /// <summary>
      ///    Löscht alle Formelemente.
      /// </summary>
      public void Clear()
      {
         if (_backgroundWorker.IsBusy)
            _backgroundWorker.CancelAsync();

         // A count of 1 keeps only the fixed header row and drops every data row and the subtotal
         // row.
         _grid.Rows.Count = 1;
         // Merges are index-based, so they must be cleared along with the rows. Otherwise they
         // would apply to new rows at the same indexes.
         _grid.MergedRanges.Clear();

         _rows.Clear();
         _selected.Clear();
      }

      /// <summary>
      ///    Stellt die angegebenen Kontostände ein.
      /// </summary>
      /// <param name="balances">Die anzuzeigenden Kontostände.</param>
      public void Set(IEnumerable<SimpleBalance> balances)
      {
         Clear();

         _balances.Clear();
         _balances.AddRange(balances);

         UpdateGrid();
      }

      private void AddRow(SimpleBalance balance)
      {
         var row = _grid.Rows.Add();

         row[_COLUMN_INDEX_CHECK] = false;
         row[_COLUMN_INDEX_NUMBER] = balance.Account.Number;
         row[_COLUMN_INDEX_NAME] = balance.Account.Name;
         row[_COLUMN_INDEX_DESCRIPTION] = balance.Account.Description;
         row[_COLUMN_INDEX_BALANCE] = balance.DefaultAccountingUnit.ToString(balance.Amount);
         // Counts the stored balances with this exact amount, including this balance itself. For
         // amounts 10, 10 and 5 the rows show 2, 2 and 1.
         row[_COLUMN_INDEX_COUNT] = _balances.Count(d => d.Amount == balance.Amount);

         // The term columns are filled only when the first account is an open-item account. The
         // cast below also requires that account to implement ITermOfPaymentAccount, or it throws
         // InvalidCastException.
         if (balance.Accounts[0] is IOpenItemAccount account)
         {
            row[_COLUMN_INDEX_TERMS_START] = account.TermsStart;
            row[_COLUMN_INDEX_TERMS] = TermOfPayment.ToString(((ITermOfPaymentAccount) account).GetAvailableTerms());
         }

         // UserData links the row back to its balance for _grid_AfterEdit and UpdateContext.
         row.UserData = balance;

         _rows.Add(balance, row);
      }

      private void AddSubtotalRow(string caption, decimal amount, string styleName)
      {
         var row = _grid.Rows.Add();

         row[_COLUMN_INDEX_NUMBER] = caption;
         row[_COLUMN_INDEX_NAME] = caption;
         row[_COLUMN_INDEX_DESCRIPTION] = caption;
         // Formats the sum with the control's own AccountingUnit, which must be set before Set is
         // called. Data rows use each balance's DefaultAccountingUnit instead.
         row[_COLUMN_INDEX_BALANCE] = AccountingUnit.ToString(amount);
         row.Style = _grid.Styles[styleName];
         row.AllowMerging = true;
         row.AllowEditing = false;

         // AllowMerging is Custom, so only these explicit ranges merge. The caption written into
         // columns 2 to 4 therefore appears once across them.
         _grid.MergedRanges.Add(_grid.GetCellRange(row.Index, 0, row.Index, 1));
         _grid.MergedRanges.Add(_grid.GetCellRange(row.Index, 2, row.Index, 4));
      }

      private void UpdateContext()
      {
         // Indexes below Rows.Fixed are header rows, so the context is cleared while the cursor
         // sits on the header.
         if (_grid.Row >= _grid.Rows.Fixed && _grid.Rows[_grid.Row].UserData is IOpenItemAccount account)
            Context.Set(account);
         else
            Context.Clear<IOpenItemAccount>();
      }

      private void UpdateGrid()
      {
         _grid.BeginUpdate();

         // Clear runs inside BeginUpdate, so the emptied grid is not redrawn before the new rows
         // arrive.
         Clear();

         // Adds up the non-zero amounts for the sum row. The sum row is appended after the loop
         // even when no balance is shown, with a sum of 0 in that case.
         var sum = 0M;

         foreach (var balance in _balances)
         {
            if (balance.Amount == decimal.Zero)
               continue;

            AddRow(balance);
            sum += balance.Amount;
         }

         // Zwischensumme
         AddSubtotalRow(Properties.Resources.Sum, sum, "Subtotal1");

         _grid.EndUpdate();
      }

      private void UpdateStyle(Row row)
      {
         if ((bool) row[_COLUMN_INDEX_CHECK])
            row.Style = _grid.Styles["Selection"];
         else
            row.Style = _grid.Styles["Normal"];
      }

      #region Windows Designer

      /// <summary>
      ///    Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      private C1.Win.C1FlexGrid.C1FlexGrid _grid;
      private System.ComponentModel.BackgroundWorker _backgroundWorker;

      /// <summary>
      ///    Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">
      ///    True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.
      /// </param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();

         base.Dispose(disposing);
      }

      /// <summary>
      ///    Erforderliche Methode für die Designerunterstützung.
      ///    Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSimpleBalanceList));
         _grid = new C1.Win.C1FlexGrid.C1FlexGrid();
         _backgroundWorker = new System.ComponentModel.BackgroundWorker();
         ((System.ComponentModel.ISupportInitialize) (_grid)).BeginInit();
         SuspendLayout();
         // 
         // _grid
         // 
         _grid.AllowDragging = AllowDraggingEnum.None;
         _grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Custom;
         _grid.AutoClipboard = true;
         _grid.BackColor = System.Drawing.Color.White;
         _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
         _grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
         _grid.Dock = System.Windows.Forms.DockStyle.Fill;
         _grid.ExtendLastCol = true;
         _grid.Location = new System.Drawing.Point(0, 0);
         _grid.Name = "_grid";
         _grid.Rows.Count = 1;
         _grid.Rows.DefaultSize = 17;
         _grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
         _grid.Size = new System.Drawing.Size(400, 400);
         _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
         _grid.TabIndex = 0;
         _grid.SelChange += new System.EventHandler(_grid_SelChange);
         _grid.AfterEdit += _grid_AfterEdit;
         // 
         // _backgroundWorker
         // 
         _backgroundWorker.WorkerReportsProgress = true;
         _backgroundWorker.WorkerSupportsCancellation = true;
         //
         // ControlSimpleBalanceList
         //
         AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         Controls.Add(_grid);
         Name = "ControlSimpleBalanceList";
         Size = new System.Drawing.Size(400, 400);
         ((System.ComponentModel.ISupportInitialize) (_grid)).EndInit();
         ResumeLayout(false);
      }

      #endregion
   }
}
