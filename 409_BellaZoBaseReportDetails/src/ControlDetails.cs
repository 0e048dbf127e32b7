/*
 * A WinForms control that lists accounting circles and their balances in a flex grid, between an
 * optional opening total row and a closing total row. Show stores the details and their accounting
 * unit and calls Rebuild. Rebuild filters and orders the details through GetDetails, writes one
 * row per detail through AddRow and adds up the amounts. Changing either cancellation setting also
 * rebuilds. Columns added through AddRange map to proxies that fill row values and can pick the
 * default context function when the current cell changes, and that function and the current circle
 * are pushed into the shared Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportDetails
{
    public class ControlDetails : ControlStandard, ISettingCancelation, ISettingColumns, IControlReportAccountingCircle, ISimpleSearch, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Maps each grid column created by AddRange to its proxy; WriteDynamicColumns fills every
        /// such column per row, and SetDefaultContextFunktion looks up the current column here.
        /// </summary>
        private readonly Dictionary<Column, ReportColumnProxy> _dynamicColumns = new Dictionary<Column, ReportColumnProxy>();
        /// <summary>
        /// Starts empty, so a Rebuild triggered by the cancellation setters before Show has a
        /// collection to enumerate.
        /// </summary>
        private Details _details = new Details();
        private bool _showCancelation = true;
        private bool _strikeoutCancelation;
        private System.ComponentModel.IContainer components;
        private C1FlexGrid _grid;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private ComponentSearch _componentSearch;

        public ControlDetails()
        {
            InitializeComponent();
            _grid.DoubleClick += _grid_DoubleClick;
            _grid.Rows[0].AllowMerging = true;
            // Links the search component back to this control, so its searches run through Search
            // on the grid.
            _componentSearch.SimpleSearch = this;
        }

        public event EventHandler ToggleableColumnsChanged;
        public event EventHandler VisibleColumnsChanged;

        public IAccountingUnit AccountingUnit { get; private set; }

        public bool ColumnProxiesCreated { get; set; }

        public Dictionary<string, int> ColumnsWidth
        {
            // Keyed by column name, so ToDictionary throws if two columns share a name.
            get { return _grid.Cols.OfType<Column>().ToDictionary(col => col.Name, col => col.WidthDisplay); }
            set
            {
                // Entries naming a column the grid lacks are skipped, so a stored width set can be
                // applied after columns change.
                foreach (var column in value.Where(kvp => _grid.Cols.Contains(kvp.Key)))
                    _grid.Cols[column.Key].WidthDisplay = column.Value;
            }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public Dictionary<Column, ReportColumnProxy> DynamicColumnsProxies
        {
            get { return _dynamicColumns; }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowCancelation
        {
            get { return _showCancelation; }
            set
            {
                // Rebuilds only on a real change, so setting the same value does not clear and
                // refill the grid.
                if (value != _showCancelation)
                {
                    _showCancelation = value;
                    OnPropertyChanged("ShowCancelation");
                    Rebuild();
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool StrikeoutCancelation
        {
            get { return _strikeoutCancelation; }
            set
            {
                if (value != _strikeoutCancelation)
                {
                    _strikeoutCancelation = value;
                    OnPropertyChanged("StrikeoutCancelation");
                    Rebuild();
                }
            }
        }

        public string[] ToggableColumns
        {
            get { return _grid.GetColumnNames().ToArray(); }
        }

        public string[] VisibleColumns
        {
            get { return _grid.GetVisibleColumnNames().ToArray(); }
            set
            {
                _grid.SetVisibleColumnsByName(value, ToggableColumns);
                // Raised after every set, even when the visible set is unchanged.
                OnVisibleColumnsChanged();
            }
        }

        /// <summary>
        /// Each proxy gets a new grid column and the event fires once after the whole batch;
        /// existing rows get no values for the new columns until the next Rebuild.
        /// </summary>
        public void AddRange(ReportColumnProxy[] proxies)
        {
            foreach (var proxy in proxies)
            {
                var column = _grid.AddColumn(proxy);
                _dynamicColumns.Add(column, proxy);
            }
            OnToggleableColumnsChanged();
        }

        public string GetCaption(string columnName)
        {
            return _grid.GetCaption(columnName);
        }

        public bool Search(string text)
        {
            return _grid.Search(text);
        }

        public void Show(Details details)
        {
            // Falls back to DefaultAccountingUnit when the details carry no unit; Format uses this
            // unit only for quantified details.
            AccountingUnit = details.AccountingUnit ?? DefaultAccountingUnit;
            _details = details;
            Rebuild();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void _grid_DoubleClick(object sender, EventArgs e)
        {
            // An dieser Stelle muss die aktuelle Zelle ermittelt werden, da der Klick auf den linken
            // oder rechten Rand den Default Context liefert.
            if (_grid.HitTest().Row >= _grid.Rows.Fixed)
                Context.ExecuteDefaultFunction();
        }

        private void _grid_RowColChange(object sender, EventArgs e)
        {
            // The default function is chosen first, so UpdateContext publishes a context that
            // already carries it.
            SetDefaultContextFunktion();
            UpdateContext();
        }

        private void AddRow(AccountingCircle accountingCircle, SimpleBalance balance)
        {
            var row = _grid.Rows.Add();
            // The annotation column is filled only when exactly one distinct annotation remains,
            // e.g. ["A","A"] gives "A" while ["A","B"] leaves the cell blank.
            var annotations = accountingCircle.GetAnnotations(balance).Distinct().ToArray();
            row["ColumnJournal"] = accountingCircle.Journal;
            row["ColumnSource"] = accountingCircle.Source.Caption;
            row["ColumnCreationUserLogin"] = accountingCircle.UserCreation.Login;
            row["ColumnCreationUserName"] = accountingCircle.UserCreation.Name;
            row["ColumnCreationTime"] = accountingCircle.TimeCreation;
            row["ColumnAccountingDate"] = accountingCircle.AccountingDate;
            row["ColumnDocumentDate"] = accountingCircle.DocumentDate;
            row["ColumnDocumentNumber"] = accountingCircle.DocumentNumber;
            row["ColumnText"] = accountingCircle.Text;
            if (balance.Account != null)
            {
                row["ColumnAccountNumber"] = balance.Account.Number;
                row["ColumnAccountName"] = balance.Account.Name;
            }
            else
            {
                row["ColumnAccountNumber"] = BellaZo.Base.Lib.Properties.Resources.NotNamedNumber;
                row["ColumnAccountName"] = BellaZo.Base.Lib.Properties.Resources.NotNamedNumber;
            }
            row["ColumnAmount"] = Format(balance.Amount);
            if (annotations.IsSingle())
                row["ColumnAnnotation"] = annotations.Single();
            row["ColumnMemo"] = accountingCircle.Memo;
            // Lets UpdateContext read the circle back from the current row; total rows have no
            // UserData, so selecting them clears the context.
            row.UserData = accountingCircle;
            WriteDynamicColumns(row, accountingCircle);
            // Circles with a non-positive Id get a shaded background and are never struck out;
            // strikeout applies only to other cancellations while StrikeoutCancelation is on.
            if (accountingCircle.Id <= 0)
            {
                row.StyleNew.BackColor = row.StyleNew.BackColor.ToDynamic();
            }
            else if (StrikeoutCancelation && accountingCircle.IsCancelation)
            {
                row.StyleNew.Font = new System.Drawing.Font(row.StyleNew.Font, System.Drawing.FontStyle.Strikeout);
            }
        }

        /// <summary>
        /// Non-quantified details always use DefaultAccountingUnit, whatever unit Show stored.
        /// </summary>
        private string Format(decimal amount)
        {
            if (!_details.Quantified)
                return DefaultAccountingUnit.ToString(amount);
            else
                return AccountingUnit.ToString(amount);
        }

        private IEnumerable<Detail> GetDetails()
        {
            // A detail is dropped only if it is a cancellation, ShowCancelation is off and some
            // detail's IdCancelation equals its Id; e.g. a cancellation with Id 7 is hidden when
            // another detail has IdCancelation 7, but stays if none refers to it. The remaining
            // details are sorted by accounting date, then persisted before unpersisted, then by
            // JournalMin.
            return _details.Where(d => !d.AccountingCircle.IsCancelation || _showCancelation || _details.All(a => a.AccountingCircle.IdCancelation.GetValueOrDefault() != d.AccountingCircle.Id))
                           .OrderBy(d => d.AccountingCircle.AccountingDate)
                           .ThenByDescending(d => d.AccountingCircle.IsPersisted)
                           .ThenBy(d => d.AccountingCircle.JournalMin);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlDetails));
            _grid = new C1FlexGrid();
            _contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _componentSearch = new ComponentSearch(components);
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();
            // 
            // _grid
            // 
            _grid.AllowMerging = AllowMergingEnum.Spill;
            _grid.AllowSorting = AllowSortingEnum.None;
            _grid.AutoClipboard = true;
            _grid.AutoGenerateColumns = false;
            _grid.AutoSearch = AutoSearchEnum.FromTop;
            _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            _grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            _grid.Dock = System.Windows.Forms.DockStyle.Fill;
            _grid.ExtendLastCol = true;
            _grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            _grid.Location = new System.Drawing.Point(0, 0);
            _grid.Name = "_grid";
            _grid.Rows.Count = 1;
            _grid.Rows.DefaultSize = 17;
            _grid.Size = new System.Drawing.Size(1330, 395);
            _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            _grid.TabIndex = 4;
            _grid.Tree.Style = TreeStyleFlags.None;
            _grid.RowColChange += _grid_RowColChange;
            // 
            // _contextMenuStrip
            // 
            _contextMenuStrip.Name = "_contextMenuStrip";
            _contextMenuStrip.Size = new System.Drawing.Size(156, 26);
            // 
            // _componentSearch
            // 
            _componentSearch.FormDetail = null;
            _componentSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.Manual;
            _componentSearch.NotifyFailedSearch = false;
            _componentSearch.ToolStrip = _contextMenuStrip;
            // 
            // ControlDetails
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ContextMenuStrip = _contextMenuStrip;
            Controls.Add(_grid);
            DefaultContextMenuStrip = _contextMenuStrip;
            Name = "ControlDetails";
            Size = new System.Drawing.Size(1330, 395);
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }

        private void OnToggleableColumnsChanged()
        {
            ToggleableColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnVisibleColumnsChanged()
        {
            VisibleColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Cutting Rows.Count back to Rows.Fixed removes all data and total rows but keeps the
        /// header. The running sum starts at Forward or 0 and adds only the filtered details, e.g.
        /// Forward 100 with amounts 20 and -5 gives an opening row of 100 and a closing row of 115.
        /// The opening row exists only when Forward has a value, and the closing row is added even
        /// when there are no details.
        /// </summary>
        private void Rebuild()
        {
            // BeginUpdate and EndUpdate bracket the refill, so the grid is not redrawn for each
            // added row.
            _grid.BeginUpdate();
            _grid.Rows.Count = _grid.Rows.Fixed;
            var sum = _details.Forward ?? 0;
            if (_details.Forward.HasValue)
            {
                var row = _grid.Rows.Add();
                row.Style = _grid.Styles[CellStyleEnum.GrandTotal];
                row["ColumnAmount"] = Format(sum);
            }
            foreach (var detail in GetDetails())
            {
                AddRow(detail.AccountingCircle, detail.Balance);
                sum += detail.Balance.Amount;
            }
            var closingRow = _grid.Rows.Add();
            closingRow.Style = _grid.Styles[CellStyleEnum.GrandTotal];
            closingRow["ColumnAmount"] = Format(sum);
            _grid.EndUpdate();
        }

        /// <summary>
        /// The five fixed columns select the edit function; a dynamic column whose proxy names a
        /// non-blank rank selects that rank; any other column selects the report function.
        /// </summary>
        private void SetDefaultContextFunktion()
        {
            string columnName = _grid.Cols[_grid.Col].Name;
            if (columnName == "ColumnDocumentDate" || columnName == "ColumnDocumentNumber" || columnName == "ColumnText" || columnName == "ColumnAccountingDate" || columnName == "ColumnMemo")
                Context.RankDefaultFunction = "base-20_edit_10_accounting_circle";
            else if (_dynamicColumns.ContainsKey(_grid.Cols[_grid.Col]) && !string.IsNullOrWhiteSpace(_dynamicColumns[_grid.Cols[_grid.Col]].DefaultContextFunctionRank))
                Context.RankDefaultFunction = _dynamicColumns[_grid.Cols[_grid.Col]].DefaultContextFunctionRank;
            else
                Context.RankDefaultFunction = "base-10_report_40_accounting_circle";
        }

        private void UpdateContext()
        {
            // The token returned here must be passed to EndUpdate, so the circle and text changes
            // below are applied as one update.
            var current = Context.BeginUpdate();
            var accountingCircle = _grid.GetCurrentUserData<AccountingCircle>();
            if (accountingCircle == null)
                ClearContext();
            else
                SetContext(accountingCircle);
            // The current cell's displayed text is added to the context as a string, or string
            // entries are cleared when it is blank.
            var dataDisplay = _grid.GetDataDisplay();
            if (string.IsNullOrWhiteSpace(dataDisplay))
                Context.Clear<string>();
            else
                Context.Add(dataDisplay);
            Context.EndUpdate(current);
        }

        private void WriteDynamicColumns(Row row, AccountingCircle accountingCircle)
        {
            // Each proxy's GetValue delegate is called late-bound with the circle, and its result
            // is stored under the column's name.
            foreach (var proxy in _dynamicColumns)
                row[proxy.Key.Name] = proxy.Value.GetValue.DynamicInvoke(accountingCircle);
        }
    }
}
