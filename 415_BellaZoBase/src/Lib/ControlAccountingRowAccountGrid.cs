/*
 * Shows accounting row accounts in a C1FlexGrid, with one group of rows per accounting circle,
 * optional compression, a quantified unit view and a running balance. The caller first calls Show,
 * which stores the row accounts and calls BuildView; BuildView groups them by circle and writes
 * each grid row through WriteRow and its Write helpers. Each data row keeps its List of row
 * accounts in UserData, and selection, context, search and UpdateDynamicColumns all read that list
 * back. Every selection change rebuilds the shared Context from the selected rows and cell, and
 * picks a default context function based on the current column.
 */
using C1.Win.C1FlexGrid;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlStandard = BellaZo.MelnoFen.Lib.ControlStandard;
using EnumExtension = BellaZo.MelnoFen.Lib.EnumExtension;
using INumberNameDescriptionObject = BellaZo.MelnoFen.Lib.INumberNameDescriptionObject;
using Util = BellaZo.MelnoFen.Lib.Util;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The grid has two fixed header rows, and data and summary rows follow them. Only rows written
    /// by WriteRow carry row accounts in UserData, so summary rows are skipped by the context and
    /// lookup code.
    /// </summary>
    public sealed class ControlAccountingRowAccountGrid
        : ControlStandard, ISettingColumns, ISettingColumnsBase, IControlReportAccountingCircle, ISimpleSearch, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Settings key under which the column widths are restored in the constructor and saved by
        /// SaveColumnWidth.
        /// </summary>
        private const string _SETTING_COLUMN_WIDTHS = "ControlAccountingRowAcccountGridColumnWidths";

        /// <summary>
        /// Raised by a single left click on a cell while the Context already holds accounting
        /// circles, so the host can start dragging those circles.
        /// </summary>
        public event EventHandler<TypedEventArgs<AccountingCircle[]>> DemandInitializeDragDrop;
        /// <summary>
        /// Raised by the Progress setter only when the value really changes.
        /// </summary>
        public event EventHandler ProgressChanged;
        /// <summary>
        /// Raised at the end of each UpdateContext, after the Context holds the new selection.
        /// </summary>
        public event EventHandler SelectedChanged;
        /// <summary>
        /// Raised after the set of toggleable column names is replaced or changed by AddRange or
        /// ShowColumnBalance.
        /// </summary>
        public event EventHandler ToggleableColumnsChanged;
        public event EventHandler VisibleColumnsChanged;

        /// <summary>
        /// Maps each column added by AddRange to the proxy that fills it. SetDefaultContextFunktion
        /// looks up columns here, and SetDataDynamicColumns writes them.
        /// </summary>
        private readonly Dictionary<Column, ReportColumnProxy> _dynamicColumns = new Dictionary<Column, ReportColumnProxy>();
        /// <summary>
        /// Every row account handed to Show. Show appends to this list, and only Clear empties it,
        /// so BuildView and RebuildView always render the whole collected set.
        /// </summary>
        private readonly List<AccountingRowAccount> _rowAccounts = new List<AccountingRowAccount>();
        /// <summary>
        /// Column indexes are resolved once by name in the constructor and then used for every read
        /// and write. _columnAccountingText points to "ColumnAccountingCircleText", while
        /// _columnAccountingRemark points to "ColumnAccountingText".
        /// </summary>
        private readonly int _columnAccountDegree;
        private readonly int _columnAccountName;
        private readonly int _columnAccountNumber;
        private readonly int _columnAccountTypeName;
        private readonly int _columnAccountTypeNumber;
        private readonly int _columnAccountingDate;
        private readonly int _columnAccountingRemark;
        private readonly int _columnAccountingText;
        private readonly int _columnAccountingUnitFactor;
        private readonly int _columnAccountingUnitName;
        private readonly int _columnAccountingUnitNumber;
        private readonly int _columnAccountingUnitQuantity;
        private readonly int _columnAssessmentName;
        private readonly int _columnAssessmentNumber;
        private readonly int _columnBalance;
        private readonly int _columnContraAccountName;
        private readonly int _columnContraAccountNumber;
        private readonly int _columnContraAccountTypeName;
        private readonly int _columnContraAccountTypeNumber;
        private readonly int _columnCreationUserName;
        private readonly int _columnCredit;
        private readonly int _columnDebit;
        private readonly int _columnDocumentDate;
        private readonly int _columnDocumentNumber;
        private readonly int _columnDocumentTypeName;
        private readonly int _columnDocumentTypeNumber;
        private readonly int _columnJournal;
        private readonly int _columnMainAccountName;
        private readonly int _columnMainAccountNumber;
        private readonly int _columnMainAccountTypeName;
        private readonly int _columnMainAccountTypeNumber;
        private readonly int _columnMandatoryClientName;
        private readonly int _columnMandatoryClientNumber;
        private readonly int _columnMemo;
        private readonly int _columnSource;
        private readonly int _columnTimeCreation;
        private readonly int _columnUserCreationLogin;
        /// <summary>
        /// Unit passed to Show. UpdateFormat uses it only in quantified mode, and
        /// DefaultAccountingUnit is used otherwise.
        /// </summary>
        private IAccountingUnit _accountingUnit;
        private IAccountingUnit _defaultAccountingUnit;
        /// <summary>
        /// When true, every memo is written without line feeds. When false, the first row of each
        /// circle gets the full multi-line memo. A double click on the memo header flips it.
        /// </summary>
        private bool _enforceSingleLineMemo;
        private int _progress;
        private bool _showColumnBalance;
        private bool _showCompressed;
        private bool _showQuantified;
        private bool _strikeoutCancelation;

        /// <summary>
        /// Names the user may show or hide. It starts as Columns, grows with AddRange and follows
        /// ShowColumnBalance.
        /// </summary>
        private List<string> _toggleableColumns = new List<string>();

        private IContainer components;
        private ContextMenuStrip _contextMenuStrip;
        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private ComponentSearch _componentSearch;

        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <remarks>
        /// <para><list type="number">
        /// <item>Um die Datenanzeige zu initialisieren, müssen im Anschluss an die Instanziierung mindestens
        /// <see cref="Show(IEnumerable{AccountingRowAccount}, IAccountingUnit, bool, bool, bool)"/>
        /// und optional
        /// <see cref="AddRange(ReportColumnProxy[])"/>
        /// aufgerufen werden. Des Weiteren müssen aufgerufen werden:
        /// <item><see cref="UpdateDynamicColumns(AccountingCircle)"/></item>
        /// <item><see cref="AddSummary1(string, decimal, decimal, string)"/>
        /// und <see cref="AddSummary2(decimal)"/>
        /// </item>
        /// Die Eigenschaften
        /// <see cref="VisibleColumns"/>,
        /// <see cref="ToggableColumns"/> und
        /// <see cref="ShowColumnBalance"/> sind alle automatisch korrekt initialisiert, lassen sich aber nach Belieben
        /// ändern.
        /// </item></list></para>
        /// </remarks>
        public ControlAccountingRowAccountGrid()
        {
            // The grid and its columns must exist before the index lookups below can run.
            InitializeComponent();

            // Lets the first header row merge neighbouring captions.
            _grid.Rows[0].AllowMerging = true;

            _grid.InitCaptions();
            // Restores saved widths before the indexes are read. Width changes do not affect the
            // indexes.
            _grid.SetColumnWidthsFromSettings(_SETTING_COLUMN_WIDTHS, global::BellaZo.Base.ReportsLib.Properties.Settings.Default);

            _columnJournal = _grid.Cols["ColumnJournal"].Index;
            _columnUserCreationLogin = _grid.Cols["ColumnCreationUserLogin"].Index;
            _columnCreationUserName = _grid.Cols["ColumnCreationUserName"].Index;
            _columnSource = _grid.Cols["ColumnSource"].Index;
            _columnTimeCreation = _grid.Cols["ColumnCreationTime"].Index;
            _columnAssessmentNumber = _grid.Cols["ColumnAssessmentNumber"].Index;
            _columnAssessmentName = _grid.Cols["ColumnAssessmentName"].Index;
            _columnAccountingDate = _grid.Cols["ColumnAccountingDate"].Index;
            _columnDocumentDate = _grid.Cols["ColumnDocumentDate"].Index;
            _columnDocumentTypeNumber = _grid.Cols["ColumnDocumentTypeNumber"].Index;
            _columnDocumentTypeName = _grid.Cols["ColumnDocumentTypeName"].Index;
            _columnDocumentNumber = _grid.Cols["ColumnDocumentNumber"].Index;
            _columnAccountingText = _grid.Cols["ColumnAccountingCircleText"].Index;
            _columnMandatoryClientNumber = _grid.Cols["ColumnMandatoryClientNumber"].Index;
            _columnMandatoryClientName = _grid.Cols["ColumnMandatoryClientName"].Index;
            _columnAccountDegree = _grid.Cols["ColumnAccountDegree"].Index;
            _columnAccountTypeNumber = _grid.Cols["ColumnAccountTypeNumber"].Index;
            _columnAccountTypeName = _grid.Cols["ColumnAccountTypeName"].Index;
            _columnAccountNumber = _grid.Cols["ColumnAccountNumber"].Index;
            _columnAccountName = _grid.Cols["ColumnAccountName"].Index;
            _columnContraAccountTypeNumber = _grid.Cols["ColumnContraAccountTypeNumber"].Index;
            _columnContraAccountTypeName = _grid.Cols["ColumnContraAccountTypeName"].Index;
            _columnContraAccountNumber = _grid.Cols["ColumnContraAccountNumber"].Index;
            _columnContraAccountName = _grid.Cols["ColumnContraAccountName"].Index;
            _columnMainAccountTypeNumber = _grid.Cols["ColumnMainAccountTypeNumber"].Index;
            _columnMainAccountTypeName = _grid.Cols["ColumnMainAccountTypeName"].Index;
            _columnMainAccountNumber = _grid.Cols["ColumnMainAccountNumber"].Index;
            _columnMainAccountName = _grid.Cols["ColumnMainAccountName"].Index;
            _columnDebit = _grid.Cols["ColumnDebit"].Index;
            _columnCredit = _grid.Cols["ColumnCredit"].Index;
            _columnBalance = _grid.Cols["ColumnBalance"].Index;
            _columnAccountingUnitNumber = _grid.Cols["ColumnAccountingUnitNumber"].Index;
            _columnAccountingUnitName = _grid.Cols["ColumnAccountingUnitName"].Index;
            _columnAccountingUnitFactor = _grid.Cols["ColumnAccountingUnitFactor"].Index;
            _columnAccountingUnitQuantity = _grid.Cols["ColumnAccountingUnitQuantity"].Index;
            _columnAccountingRemark = _grid.Cols["ColumnAccountingText"].Index;
            _columnMemo = _grid.Cols["ColumnMemo"].Index;

            // At this point _showColumnBalance is still false, so Columns leaves out the balance
            // column. Setting ShowColumnBalance later adds it.
            ToggableColumns = Columns;

            // Default context function used until SetDefaultContextFunktion picks one for the
            // selected column.
            Context.RankDefaultFunction = "base-10_report_40_accounting_circle";

            // The search component calls back into Search on this control, reports searches that
            // find nothing, and allows searching for amounts.
            _componentSearch.SimpleSearch = this;
            _componentSearch.NotifyFailedSearch = true;
            _componentSearch.SearchAmountSupported = true;

            // Keeps row heights matched to edited content, for example a multi-line memo.
            _grid.GridChanged += Grid_GridChanged;

            // Sizes both fixed header rows to their captions.
            for (int i = 0; i < _grid.Rows.Fixed; i++)
                _grid.AutoSizeRow(i);

            _enforceSingleLineMemo = false;
        }

        public bool ColumnProxiesCreated { get; set; }
        /// <summary>
        /// Names of all grid columns in grid order, including dynamic ones. The balance column is
        /// included only while ShowColumnBalance is true.
        /// </summary>
        public string[] Columns => [.. _grid.Cols.OfType<Column>().Where(column => ShowColumnBalance || column.Index != _columnBalance).Select(column => column.Name)];

        public Dictionary<string, int> ColumnsWidth
        {
            // ToDictionary throws ArgumentException if two columns share a name.
            get => _grid.Cols.OfType<Column>().ToDictionary(col => col.Name, col => col.WidthDisplay);
            set
            {
                // Each key is looked up by column name. Names that are not in the dictionary keep
                // their width.
                foreach (var pair in value)
                    _grid.Cols[pair.Key].WidthDisplay = pair.Value;
            }
        }

        /// <summary>
        /// Die Standardbuchungseinheit, die Anzeige erfolgt anstelle der ursprünglichen Buchungseinheit wenn
        /// &#8220;Quantifiziert&#8221; nicht angehakt wurde.
        /// </summary>
        /// <value>
        /// Die Standardbuchungseinheit, die Anzeige erfolgt anstelle der ursprünglichen Buchungseinheit wenn
        /// &#8220;Quantifiziert&#8221; nicht angehakt wurde.
        /// </value>
        /// <remarks>
        /// Wird den negativen Wert null übergeben, wird die Eigenschaftswertzuweisung ignoriert, der Wert bleibt
        /// unverändert. Lediglich ein gültiger Wert kann die Standardbuchungseinheit ersetzen.
        /// </remarks>
        public IAccountingUnit DefaultAccountingUnit
        {
            get => _defaultAccountingUnit;
            set
            {
                if (value is not null)
                    _defaultAccountingUnit = value;
            }
        }

        public Dictionary<string, ReportColumnProxy> DynamicColumns
        {
            // Builds a new dictionary keyed by column name on every call, so changing the result
            // does not change _dynamicColumns.
            get => _dynamicColumns.Select(pair => new Tuple<string, ReportColumnProxy>(pair.Key.Name, pair.Value)).ToDictionary(p => p.Item1, p => p.Item2);
        }

        /// <summary>
        /// Captions in the same order as Columns, so the balance caption appears only while
        /// ShowColumnBalance is true.
        /// </summary>
        public IEnumerable<string> Headers => Columns.Select(GetCaption);

        /// <summary>
        /// Example: Columns is {A, B, Balance}, ShowColumnBalance is false, and only A is visible.
        /// Columns is then {A, B}, so the result is {B}.
        /// </summary>
        public string[] HiddenColumns => [.. Columns.Except(VisibleColumns)];

        /// <summary>
        /// Erhält oder ändert den Fortschritt vom Datenaufbau in Prozent.
        /// </summary>
        /// <value>Der Fortschritt vom Datenaufbau in Prozent.</value>
        /// <remarks>Wenn der Wert verändert wird, wird das Ereignis <see cref="ProgressChanged"/> ausgelöst.</remarks>
        public int Progress
        {
            get => _progress;
            private set
            {
                // Only real changes are stored and reported, so repeated values from BuildView
                // raise no event.
                if (_progress != value)
                {
                    _progress = value;
                    OnProgressChanged();
                }
            }
        }

        /// <summary>
        /// Erhält oder legt den aktuellen Saldo fest.
        /// </summary>
        public decimal RunningBalance { get; set; }

        /// <summary>
        /// Controls whether the balance column counts as toggleable and whether WriteAmount fills
        /// in running balances.
        /// </summary>
        public bool ShowColumnBalance
        {
            get => _showColumnBalance;
            set
            {
                _showColumnBalance = value;
                // The &= can only hide the column. Setting true leaves its current visibility as
                // it is, and VisibleColumns must show it.
                _grid.Cols[_columnBalance].Visible &= value;

                string name = _grid.Cols[_columnBalance].Name;

                // The event fires only when the list really changes. Setting the same value twice
                // raises it once.
                if (_showColumnBalance && !_toggleableColumns.Contains(name))
                {
                    _toggleableColumns.Add(name);
                    OnToggleableColumnsChanged();
                }
                else if (!_showColumnBalance && _toggleableColumns.Contains(name))
                {
                    _toggleableColumns.Remove(name);
                    OnToggleableColumnsChanged();
                }
            }
        }

        /// <summary>
        /// Erhält oder ändert die Textfarbe für die Zeilen von Konten des Grads &#8220;Doppelt&#8221;.
        /// </summary>
        /// <value>Die Textfarbe für die Zeilen von Konten des Grads &#8220;Doppelt&#8221;.</value>
        /// <remarks>Die Textfarbe wird in alle Buchungskreiseinzelzeilenstile und in alle alternierenden
        /// Buchungskreiseinzelzeilenstile übernommen und ist daher synchron.</remarks>
        [Category("Appearance")]
        public Color TextColorDegreeDouble
        {
            // The degree styles are created from the StyleInfo resource in InitializeComponent.
            // UpdateStyle merges the plain or alternate variant into each row.
            get => _grid.Styles["degree3"].ForeColor;
            set
            {
                _grid.Styles["degree3"].ForeColor = value;
                _grid.Styles["alternateDegree3"].ForeColor = value;
            }
        }

        /// <summary>
        /// Erhält oder ändert die Textfarbe für die Zeilen von Konten des Grads &#8220;Intern&#8221;.
        /// </summary>
        /// <value>Die Textfarbe für die Zeilen von Konten des Grads &#8220;Intern&#8221;.</value>
        /// <remarks>Die Textfarbe wird in alle Buchungskreiseinzelzeilenstile und in alle alternierenden
        /// Buchungskreiseinzelzeilenstile übernommen und ist daher synchron.</remarks>
        [Category("Appearance")]
        public Color TextColorDegreeInternal
        {
            get => _grid.Styles["degree4"].ForeColor;
            set
            {
                _grid.Styles["degree4"].ForeColor = value;
                _grid.Styles["alternateDegree4"].ForeColor = value;
            }
        }

        /// <summary>
        /// Erhält oder ändert die Textfarbe für die Zeilen von Konten des Grads &#8220;Offener Posten&#8221;.
        /// </summary>
        /// <value>Die Textfarbe für die Zeilen von Konten des Grads &#8220;Offener Posten&#8221;.</value>
        /// <remarks>Die Textfarbe wird in alle Buchungskreiseinzelzeilenstile und in alle alternierenden
        /// Buchungskreiseinzelzeilenstile übernommen und ist daher synchron.</remarks>
        [Category("Appearance")]
        public Color TextColorDegreeOpenItem
        {
            get => _grid.Styles["degree5"].ForeColor;
            set
            {
                _grid.Styles["degree5"].ForeColor = value;
                _grid.Styles["alternateDegree5"].ForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] ToggableColumns
        {
            // Returns a copy, so callers cannot change the list through the array.
            get => _toggleableColumns.ToArray();
            set
            {
                Condition.ArgumentIsNotNull(value, nameof(value));

                // Stores a copy of the given array and raises ToggleableColumnsChanged even if the
                // content is the same.
                _toggleableColumns = [.. value];
                OnToggleableColumnsChanged();
            }
        }

        /// <summary>
        /// Reads the grid's visible columns but reports the balance column only while
        /// ShowColumnBalance is true.
        /// </summary>
        public string[] VisibleColumns
        {
            get
            {
                string columnNameBalance = _grid.Cols[_columnBalance].Name;
                return [.. _grid.GetVisibleColumnNames().Where(name => name != columnNameBalance || ShowColumnBalance)];
            }
            set
            {
                // Hands the toggleable names to the grid along with the wanted names.
                // VisibleColumnsChanged is raised after every assignment.
                _grid.SetVisibleColumnsByName(value, ToggableColumns);
                OnVisibleColumnsChanged();
            }
        }

        /// <summary>
        /// Adds one grid column per proxy. Call it before rows are built so that WriteRow and
        /// UpdateDynamicColumns can fill the new columns.
        /// </summary>
        public void AddRange(ReportColumnProxy[] proxies)
        {
            Condition.ArgumentIsNotNull(proxies, nameof(proxies));
            Condition.ArgumentsAreNotEmpty(proxies, nameof(proxies));

            foreach (ReportColumnProxy proxy in proxies)
            {
                Column column = _grid.AddColumn(proxy);
                // Dictionary.Add throws ArgumentException if the same Column is added twice.
                _dynamicColumns.Add(column, proxy);
                _toggleableColumns.Add(column.Name);
            }

            // Raised once after all proxies are added, not once per proxy.
            OnToggleableColumnsChanged();
        }

        /// <summary>
        /// Appends a summary row after the data rows. It has no UserData, so context gathering,
        /// GetRows and GetAccountingCircle skip it.
        /// </summary>
        public void AddSummary1(string text, decimal debit, decimal credit, string memo)
        {
            Row row = _grid.Rows.Add();
            row.Style = _grid.Styles[CellStyleEnum.Subtotal0];
            // Applies the current currency format to the debit, credit and balance columns before
            // the amounts are written.
            UpdateFormat();
            row[_columnAccountingText] = text;
            row[_columnDebit] = debit;
            row[_columnCredit] = credit;
            row[_columnMemo] = memo;
        }

        /// <summary>
        /// Appends the closing Σ row, with the same amount in both debit and credit.
        /// </summary>
        public void AddSummary2(decimal amount)
        {
            Row row = _grid.Rows.Add();
            row.Style = _grid.Styles[CellStyleEnum.Subtotal1];
            UpdateFormat();
            row[_columnAccountingText] = "Σ";
            row[_columnDebit] = amount;
            row[_columnCredit] = amount;
        }

        /// <summary>
        /// The base class enters update mode first and the grid second, and EndUpdate leaves them
        /// in reverse order.
        /// </summary>
        public override void BeginUpdate()
        {
            base.BeginUpdate();
            _grid.BeginUpdate();
        }

        /// <summary>
        /// Keeps the two header rows and forgets every stored row account. RunningBalance and the
        /// flags set by Show keep their values.
        /// </summary>
        public void Clear()
        {
            _grid.Rows.Count = _grid.Rows.Fixed;
            _rowAccounts.Clear();
        }

        public override void EndUpdate()
        {
            _grid.EndUpdate();
            base.EndUpdate();
        }

        /// <summary>
        /// Scrolls horizontally to the column and stays on the current top row.
        /// </summary>
        public void EnsureVisibility(int columnIndex) => _grid.ShowCell(_grid.TopRow, columnIndex);
        /// <summary>
        /// Scrolls to the row at index Rows.Fixed + 1 and keeps the current left column.
        /// </summary>
        public void EnsureVisibilityFirstRow() => _grid.ShowCell(_grid.Rows.Fixed + 1, _grid.LeftCol);
        public void EnsureVisibilityLastRow() => _grid.ShowCell(_grid.Rows.Count - 1, _grid.LeftCol);

        [Obsolete]
        public void Export(string title, string fileName, string tableName) => _grid.ExcelExport(title, fileName, tableName);

        /// <summary>
        /// x and y are screen coordinates and are converted to grid coordinates first. Header and
        /// summary rows give null, because GetAccountingCircle finds no row accounts on them.
        /// </summary>
        public AccountingCircle GetAccountingCircleUnderCursor(int x, int y)
        {
            Point point = _grid.PointToClient(new Point(x, y));
            HitTestInfo hit = _grid.HitTest(point);

            // HitTest reports row -1 when the point lies below the last row or outside the grid.
            return hit.Row == -1 ? null : GetAccountingCircle(_grid.Rows[hit.Row]);
        }

        public string GetCaption(string columnName) => _grid.GetCaption(columnName);

        public bool Search(string text) => _grid.Search(text);

        /// <summary>
        /// Compares circles by Id, so another instance with the same Id also matches. If no row
        /// matches, the selection stays as it is.
        /// </summary>
        public void Select(AccountingCircle accountingCircle)
        {
            foreach (Row row in _grid.Rows)
            {
                AccountingRowAccount[] rowAccounts = (row.UserData as IEnumerable<AccountingRowAccount>)?.ToArray();

                // Only the first row account of each row is checked. This is enough because every
                // data row belongs to a single circle.
                if (rowAccounts is not null && rowAccounts.Any() && ((AccountingCircleRow)rowAccounts.First().AccountingRow).AccountingCircle.Id == accountingCircle.Id)
                {
                    // Selects the row starting at the first visible column. First throws
                    // InvalidOperationException when no column is visible.
                    _grid.Select(row.Index, _grid.Cols[VisibleColumns.First()].Index, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Appends to the rows already stored and to the rows already in the grid. To replace the
        /// content, call Clear first, then set RunningBalance if a balance is wanted.
        /// </summary>
        public void Show(IEnumerable<AccountingRowAccount> rowAccounts, IAccountingUnit accountingUnit, bool strikeoutCancelation, bool showCompressed, bool showQuantified)
        {
            AccountingRowAccount[] rowAccount = rowAccounts?.ToArray();

            Condition.ArgumentIsNotNull(rowAccount, nameof(rowAccount));
            // Null entries are rejected here, because every later step reads members of each row
            // account.
            Condition.ArgumentIs(rowAccount, arg => arg.None(r => r is null), nameof(rowAccount));
            // The && binds first: either quantified display is off, or the unit is non-null and
            // not the default unit.
            Condition.ArgumentIs(accountingUnit, u => u is not null && !u.IsDefault || !showQuantified, nameof(accountingUnit), 
                "Die quantifizierte Darstellung steht nur zur Verfügung, wenn auf eine Buchungseinheit gefiltert wird, die zudem nicht die Standardbuchungseinheit ist.");
            _rowAccounts.AddRange(rowAccount);
            _accountingUnit = accountingUnit;
            _strikeoutCancelation = strikeoutCancelation;
            _showCompressed = showCompressed;
            _showQuantified = showQuantified;

            // Builds the grid rows and refreshes the Context at the end.
            BuildView();
        }

        /// <summary>
        /// Rewrites the dynamic columns on every row of the circle, for example after the circle's
        /// data has changed. Header and summary rows never match.
        /// </summary>
        public void UpdateDynamicColumns(AccountingCircle accountingCircle)
        {
            foreach (Row row in GetRows(accountingCircle))
            {
                _grid.SetDataDynamicColumns(_dynamicColumns, row.Index, accountingCircle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Collects the row accounts of every selected data row. Math.Max skips the two header rows
        /// when the selection starts in them. Distinct drops repeated instances.
        /// </summary>
        private void AddContextSelectedAccountingRowAccounts()
        {
            var rowAccounts = new List<AccountingRowAccount>();

            int start = Math.Max(_grid.Selection.TopRow, _grid.Rows.Fixed);
            int end = _grid.Selection.BottomRow;

            for (int i = start; i <= end; i++)
            {
                var accountRow = _grid.Rows[i].UserData as IEnumerable<AccountingRowAccount>;

                if (accountRow is not null)
                    rowAccounts.AddRange(accountRow);
            }

            if (rowAccounts.Any())
                Context.AddRange(rowAccounts.Distinct());
        }

        /// <summary>
        /// Like AddContextSelectedAccountingRowAccounts, but adds the accounting rows behind the
        /// row accounts. Rows shared by several grid rows are added once.
        /// </summary>
        private void AddContextSelectedAccountingRows()
        {
            var rows = new List<AccountingCircleRow>();

            int start = Math.Max(_grid.Selection.TopRow, _grid.Rows.Fixed);
            int end = _grid.Selection.BottomRow;

            for (int i = start; i <= end; i++)
            {
                var accountRow = _grid.Rows[i].UserData as IEnumerable<AccountingRowAccount>;

                if (accountRow is not null)
                    rows.AddRange(accountRow.Select(a => a.AccountingRow).Cast<AccountingCircleRow>());
            }

            if (rows.Any())
                Context.AddRange(rows.Distinct());
        }

        /// <summary>
        /// Adds the displayed text, the raw cell value and the domain object behind the current
        /// column. The object is added only when the current row is a data row.
        /// </summary>
        private void AddContextSelectedCell()
        {
            AddContextString();

            if (_grid.IsDataSelected() && _grid.Rows[_grid.Row].UserData is IEnumerable<AccountingRowAccount>)
            {
                object value = _grid.Rows[_grid.Row][_grid.Col];

                if (value is not null)
                    Context.Add(value);

                var rowAccounts = _grid.Rows[_grid.Row].UserData as IEnumerable<AccountingRowAccount>;
                AccountingRowAccount[] rowAccounts_ = [.. rowAccounts];

                string name = _grid.Cols[_grid.Col].Name;
                var circleRow = rowAccounts_.Select(a => a.AccountingRow).Distinct().Cast<AccountingCircleRow>().ToArray();
                // Single throws when a row's accounts span more than one circle. BuildView never
                // mixes circles within one row.
                AccountingCircle circle = circleRow.Select(a => a.AccountingCircle).Distinct().Single();


                switch (name)
                {
                    case "ColumnAccountingDate":
                        Context.Add(circle.AccountingDate);
                        break;

                    case "ColumnDocumentDate":
                        Context.Add(circle.DocumentDate);
                        break;

                    case "ColumnContraAccountNumber":
                    case "ColumnContraAccountName":
                        var contraAccounts = rowAccounts_.Select(r => r.ContraAccount).Distinct().ToList();
                        // Contra accounts, contra and main types, main accounts and units are
                        // added only when exactly one distinct value exists, just as
                        // WriteSingleOrMiscQuantified writes a name only in that case.
                        if (contraAccounts.IsSingle())
                            Context.Add(contraAccounts.Single());
                        break;

                    case "ColumnContraAccountTypeNumber":
                    case "ColumnContraAccountTypeName":
                        var contraTypes = rowAccounts_.Select(r => ((IAccount)r.ContraAccount).Type).Distinct().ToList();
                        if (contraTypes.IsSingle())
                            Context.Add(contraTypes.Single());
                        break;

                    case "ColumnMainAccountTypeName":
                    case "ColumnMainAccountTypeNumber":
                        var mainTypes = rowAccounts_.Select(a => ((IAccount)a.MainAccount).Type).Distinct().ToList();
                        if (mainTypes.IsSingle())
                            Context.Add(mainTypes.Single());
                        break;

                    case "ColumnMainAccountNumber":
                    case "ColumnMainAccountName":
                        var mainAccounts_ = rowAccounts_.Select(r => r.MainAccount).Distinct().ToList();
                        if (mainAccounts_.IsSingle())
                            Context.Add(mainAccounts_.Single());
                        break;

                    case "ColumnAccountingUnitNumber":
                    case "ColumnAccountingUnitName":
                        var accountingUnits = circleRow.Select(r => r.AccountingUnit).Distinct().ToList();
                        if (accountingUnits.IsSingle())
                            Context.Add(accountingUnits.Single());
                        break;

                    case "ColumnAssessmentName":
                    case "ColumnAssessmentNumber":
                        // Circles without an assessment add nothing here, while the cell value may
                        // still have been added above.
                        if (circle.Assessment is not null)
                            Context.Add(circle.Assessment);
                        break;

                    case "ColumnCreationUserLogin":
                    case "ColumnCreationUserName":
                        Context.Add(circle.UserCreation);
                        break;

                    case "ColumnCreationTime":
                        Context.Add(circle.TimeCreation);
                        break;

                    case "ColumnAccountDegree":
                        // Degree, type and account come from the first row account of the row.
                        Context.Add(rowAccounts_.First().AccountDegree);
                        break;

                    case "ColumnAccountTypeNumber":
                    case "ColumnAccountTypeName":
                        Context.Add(rowAccounts_.First().AccountType);
                        break;

                    case "ColumnAccountNumber":
                    case "ColumnAccountName":
                        Context.Add(rowAccounts_.First().Account);
                        break;

                    case "ColumnDocumentTypeNumber":
                    case "ColumnDocumentTypeName":
                        Context.Add(circle.DocumentType);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one circle per selected data row, and Distinct leaves each circle once. Single
        /// throws if a row holds accounts from several circles.
        /// </summary>
        private void AddContextSelectedCircles()
        {
            var circles = new List<AccountingCircle>();

            int start = Math.Max(_grid.Selection.TopRow, _grid.Rows.Fixed);
            int end = _grid.Selection.BottomRow;

            for (int i = start; i <= end; i++)
            {
                var rowAccount = _grid.Rows[i].UserData as IEnumerable<AccountingRowAccount>;

                if (rowAccount is not null)
                {
                    var circle = rowAccount.Select(a => a.AccountingRow).Cast<AccountingCircleRow>().Select(a => a.AccountingCircle).Distinct().Single();
                    circles.Add(circle);
                }
            }

            if (circles.Any())
                Context.AddRange(circles.Distinct());
        }

        private void AddContextString()
        {
            // Adds the selection's display text, but only when it is not empty or blank.
            string data = _grid.GetDataDisplay();

            if (!string.IsNullOrWhiteSpace(data))
                Context.Add(data);
        }

        /// <summary>
        /// Uncompressed mode writes one grid row per row account, with that account's own amount.
        /// Only the first row of the circle gets the full memo and the dynamic column data.
        /// </summary>
        private void BuildRows(bool alternate, IGrouping<AccountingCircle, AccountingRowAccount> circleGroup)
        {
            bool firstRowForAccountingCircle = true;

            foreach (var r in circleGroup)
            {
                var ra = new List<AccountingRowAccount>() { r };
                // Sums a list with one element, so amount equals r.Amount.
                decimal amount = ra.Sum(r => r.Amount);

                var circle = circleGroup.Key;
                WriteRow(circle, r.Account, r.Side, ra, alternate, _strikeoutCancelation, amount, firstRowForAccountingCircle);

                firstRowForAccountingCircle = false;
            }
        }

        private bool BuildRowsCompressed(bool alternate, IGrouping<AccountingCircle, AccountingRowAccount> circleGroup)
        {
            // Intersect yields distinct elements, so a row account that appears twice is
            // compressed only once.
            List<AccountingRowAccount> rowAccounts = circleGroup.ToList().Intersect(_rowAccounts).ToList();
            var circle = circleGroup.Key;

            // The compressor decides how row accounts are merged. Each result element is a set of
            // row accounts with one account, side and amount, and each becomes one grid row.
            var compressed = new AccountingCircleCompressor(rowAccounts).GetCompressed();
            bool firstRowForAccountingCircle = true;

            foreach (var ra in compressed)
            {
                WriteRow(circle, ra.Account, ra.AccountingSide, [.. ra], alternate, _strikeoutCancelation, ra.Amount, firstRowForAccountingCircle);
                firstRowForAccountingCircle = false;
            }

            // Tells BuildView whether any row was written, so that empty circles do not flip the
            // stripe colour.
            return compressed.Any();
        }

        /// <summary>
        /// Appends rows after the current rows without clearing them first. Callers clear the rows
        /// or call Clear before rebuilding.
        /// </summary>
        private void BuildView()
        {
            // Sets the amount formats before any value is written.
            UpdateFormat();

            // Flips once per circle, not per row, so all rows of one circle share a stripe colour.
            bool alternate = false;

            Progress = 0;

            // GroupBy keeps the order in which circles first appear, so the grid order and the
            // running balance follow the order of the input. The cast requires each AccountingRow
            // to be an AccountingCircleRow.
            var groups = _rowAccounts.GroupBy(r => ((AccountingCircleRow)r.AccountingRow).AccountingCircle).ToArray();
            int i = 0, count = groups.Length;

            foreach (var group in groups)
            {
                if (_showCompressed)
                {
                    bool written = BuildRowsCompressed(alternate, group);
                    if (written)
                        alternate = !alternate;
                }
                else
                {
                    BuildRows(alternate, group);
                    alternate = !alternate;
                }

                // Integer division with 3 groups gives 33, 66 and 100. With no groups the loop
                // does not run, and the line below still sets 100.
                Progress = (++i) * 100 / count; // Der Fortschritt wächst linear.
            }

            Progress = 100;
            // Refreshes the Context for the current selection now that the rows exist.
            UpdateContext();
        }

        /// <summary>
        /// Returns the single circle behind a data row, or null for header and summary rows and for
        /// rows with no circle rows.
        /// </summary>
        private AccountingCircle GetAccountingCircle(Row row)
        {
            if (row.UserData is not IEnumerable<AccountingRowAccount>)
                return null;

            // Casts to List because WriteRow always stores a List in UserData.
            var circles = (row.UserData as List<AccountingRowAccount>).ToArray().Select(ra => ra.AccountingRow).OfType<AccountingCircleRow>().ToArray();

            if (circles.None())
                return null;

            return circles.Select(r => r.AccountingCircle).Distinct().Single();
        }

        /// <summary>
        /// Evaluated lazily, so the grid rows are scanned while the caller iterates.
        /// </summary>
        private IEnumerable<Row> GetRows(AccountingCircle accountingCircle)
        {
            foreach (Row row in _grid.Rows)
            {
                if (HasLinkedData(row, accountingCircle))
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// A double click on a data row runs the default context function chosen for the selected
        /// column. On a header row it either switches the memo mode or fits the column width.
        /// </summary>
        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            int row = _grid.HitTest().Row;

            if (row >= _grid.Rows.Fixed)
            {
                Context.ExecuteDefaultFunction();
                return;
            }

            if (row < _grid.Rows.Fixed)
            {
                int column = _grid.HitTest().Column;

                // Switching the memo mode rebuilds the whole view so that every memo cell is
                // written again.
                if (column == _columnMemo)
                {
                    _enforceSingleLineMemo = !_enforceSingleLineMemo;
                    RebuildView();
                }
                else if (column > -1)
                    _grid.AutoSizeCol(column);
            }
        }

        private void Grid_DragDrop(object sender, DragEventArgs e) => OnDragDrop(e);
        private void Grid_DragEnter(object sender, DragEventArgs e) => OnDragEnter(e);
        private void Grid_DragLeave(object sender, EventArgs e) => OnDragLeave(e);
        private void Grid_DragOver(object sender, DragEventArgs e) => OnDragOver(e);
        private void Grid_GiveFeedback(object sender, GiveFeedbackEventArgs e) => OnGiveFeedback(e);

        /// <summary>
        /// Refits the first row of a changed range. This lets multi-line memos and edited cells
        /// grow or shrink.
        /// </summary>
        private void Grid_GridChanged(object sender, GridChangedEventArgs e)
        {
            if (e.GridChangedType == GridChangedTypeEnum.CellChanged)
                _grid.AutoSizeRow(e.r1);
        }

        /// <summary>
        /// Handles Ctrl+A in the grid.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e) => _grid.TryProcessControlA(e);

        /// <summary>
        /// A single left click on a cell uses the circles already in the Context, which is the
        /// selection handled by the last UpdateContext, to ask the host to start a drag.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            HitTestInfo hitTest = _grid.HitTest(e.X, e.Y);

            if (e.Button == MouseButtons.Left && e.Clicks == 1 && hitTest.Type == HitTestTypeEnum.Cell)
            {
                AccountingCircle[] circles = [.. Context.GetAll<AccountingCircle>()];

                if (circles.Any())
                {
                    OnDemandInitializeDragDrop(circles);
                }
            }
        }

        private void Grid_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) => OnQueryContinueDrag(e);
        /// <summary>
        /// Every selection change rebuilds the Context and raises SelectedChanged.
        /// </summary>
        private void Grid_SelChange(object sender, EventArgs e) => UpdateContext();

        private bool HasLinkedData(Row row, AccountingCircle accountingCircle)
        {
            // Compares the references returned by GetAccountingCircle, so only the same circle
            // instance counts as linked.
            return GetAccountingCircle(row) == accountingCircle;
        }

        /// <summary>
        /// Creates the context menu, the search component and the grid. The grid has two fixed
        /// header rows, row range selection, spill merging, no sorting, manual drop and styles
        /// loaded from resources, and all grid events are wired to the handlers in this class.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ControlAccountingRowAccountGrid));
            _contextMenuStrip = new ContextMenuStrip(components);
            _grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            _componentSearch = new ComponentSearch(components);
            ((ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            _contextMenuStrip.Name = "_contextMenuStrip";
            resources.ApplyResources(_contextMenuStrip, "_contextMenuStrip");

            _grid.AllowMerging = AllowMergingEnum.Spill;
            _grid.AllowSorting = AllowSortingEnum.None;
            _grid.AutoGenerateColumns = false;
            _grid.AutoSearch = AutoSearchEnum.FromTop;
            _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            resources.ApplyResources(_grid, "_grid");
            _grid.DropMode = DropModeEnum.Manual;
            _grid.ExtendLastCol = true;
            _grid.Name = "_grid";
            _grid.Rows.Count = 2;
            _grid.Rows.DefaultSize = 17;
            _grid.Rows.Fixed = 2;
            _grid.SelectionMode = SelectionModeEnum.RowRange;
            _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            _grid.Tree.Style = TreeStyleFlags.None;
            _grid.SelChange += Grid_SelChange;
            _grid.DragDrop += Grid_DragDrop;
            _grid.DragEnter += Grid_DragEnter;
            _grid.DragOver += Grid_DragOver;
            _grid.DragLeave += Grid_DragLeave;
            _grid.GiveFeedback += Grid_GiveFeedback;
            _grid.QueryContinueDrag += Grid_QueryContinueDrag;
            _grid.DoubleClick += Grid_DoubleClick;
            _grid.KeyDown += Grid_KeyDown;
            _grid.MouseDown += Grid_MouseDown;

            _componentSearch.FormDetail = null;
            _componentSearch.FormStartPosition = FormStartPosition.Manual;
            _componentSearch.NotifyFailedSearch = false;
            _componentSearch.ToolStrip = _contextMenuStrip;

            resources.ApplyResources(this, "$this");
            ContextCategory = ContextFunctionCategory.Report;
            ContextMenuStrip = _contextMenuStrip;
            Controls.Add(_grid);
            Name = "ControlAccountingRowAccountGrid";
            ((ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Each of these helpers raises its event only when it has subscribers.
        /// </summary>
        private void OnDemandInitializeDragDrop(AccountingCircle[] accountingCircles) => DemandInitializeDragDrop?.Invoke(this, new TypedEventArgs<AccountingCircle[]>(accountingCircles));
        private void OnProgressChanged() => ProgressChanged?.Invoke(this, EventArgs.Empty);
        private void OnSelectedChanged() => SelectedChanged?.Invoke(this, EventArgs.Empty);
        private void OnToggleableColumnsChanged() => ToggleableColumnsChanged?.Invoke(this, EventArgs.Empty);
        private void OnVisibleColumnsChanged() => VisibleColumnsChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Clears the data and summary rows but keeps _rowAccounts, so BuildView writes the same
        /// data again. Summary rows added before are not restored.
        /// </summary>
        private void RebuildView()
        {
            BeginUpdate();
            _grid.Rows.Count = _grid.Rows.Fixed;
            BuildView();
            EndUpdate();
        }

        private void SaveColumnWidth(Column column)
        {
            _grid.SaveColumnWidthSetting(column, _SETTING_COLUMN_WIDTHS, global::BellaZo.Base.ReportsLib.Properties.Settings.Default);
        }

        /// <summary>
        /// Picks which context function a double click or default action runs, based on the current
        /// column name. Account columns open an account report, circle data opens the circle
        /// editor, and the remark column opens the accounting text editor.
        /// </summary>
        private void SetDefaultContextFunktion()
        {
            switch (_grid.Cols[_grid.Col].Name)
            {
                case "ColumnMainAccountName":
                case "ColumnMainAccountNumber":
                case "ColumnContraAccountName":
                case "ColumnContraAccountNumber":
                case "ColumnAccountName":
                case "ColumnAccountNumber":
                    Context.RankDefaultFunction = "base-10_report_10_account";
                    break;

                case "ColumnDocumentDate":
                case "ColumnDocumentNumber":
                case "ColumnAccountingDate":
                case "ColumnAccountingCircleText":
                case "ColumnMemo":
                    Context.RankDefaultFunction = "base-20_edit_10_accounting_circle";
                    break;

                case "ColumnAccountingText":
                    Context.RankDefaultFunction = "base-20_edit_20_accounting_text";
                    break;

                default:
                    // A dynamic column with a non-blank rank uses that rank. Every other column
                    // falls back to the circle report.
                    if (_dynamicColumns.ContainsKey(_grid.Cols[_grid.Col]) && !string.IsNullOrWhiteSpace(_dynamicColumns[_grid.Cols[_grid.Col]].DefaultContextFunctionRank))
                        Context.RankDefaultFunction = _dynamicColumns[_grid.Cols[_grid.Col]].DefaultContextFunctionRank;
                    else
                        Context.RankDefaultFunction = "base-10_report_40_accounting_circle";
                    break;
            }
        }

        /// <summary>
        /// BeginUpdate returns a flag that EndUpdate takes back, so that nested updates end
        /// correctly. The default function is set before the Context is cleared and filled again.
        /// </summary>
        private void UpdateContext()
        {
            bool deferUpdate = Context.BeginUpdate();

            SetDefaultContextFunktion();
            Context.Clear();
            AddContextSelectedCell();
            AddContextSelectedAccountingRowAccounts();
            AddContextSelectedAccountingRows();
            AddContextSelectedCircles();
            OnSelectedChanged();

            Context.EndUpdate(deferUpdate);
        }

        private void UpdateFormat()
        {
            // In quantified mode amounts are quantities in the filtered unit. Otherwise they use
            // the default unit's currency format, and when that unit is null the formats stay
            // unchanged.
            IAccountingUnit unit = _showQuantified ? _accountingUnit : DefaultAccountingUnit;

            if (unit is not null)
            {
                string format = Util.GetCurrencyFormat(unit.NumberFormatInfo);

                _grid.Cols[_columnCredit].Format = format;
                _grid.Cols[_columnDebit].Format = format;
                _grid.Cols[_columnBalance].Format = format;
            }
        }

        /// <summary>
        /// Strikeout applies to canceled, canceling and cancelation circles when enabled. Degree
        /// colours are merged in, and rows of circles whose Id is zero or less get a changed
        /// background from ToDynamic.
        /// </summary>
        private void UpdateStyle(Row row, AccountingCircle accountingCircle, AccountDegree degree, bool alternate, bool strikeoutCancellation)
        {
            if (accountingCircle.IdCanceled is not null || accountingCircle.IdCanceling is not null)
            {
                if (strikeoutCancellation)
                    row.StyleNew.Font = new Font(row.StyleNew.Font, FontStyle.Strikeout);
            }

            switch (degree)
            {
                case AccountDegree.Double:
                    row.StyleNew.MergeWith(alternate ? _grid.Styles["alternateDegree3"] : _grid.Styles["degree3"]);
                    break;
                case AccountDegree.Internal:
                    row.StyleNew.MergeWith(alternate ? _grid.Styles["alternateDegree4"] : _grid.Styles["degree4"]);
                    break;
                case AccountDegree.OpenItem:
                    row.StyleNew.MergeWith(alternate ? _grid.Styles["alternateDegree5"] : _grid.Styles["degree5"]);
                    break;
            }

            // Reads the row's base style background and stores the converted colour only in the
            // row's own style.
            if (accountingCircle.Id <= 0)
                row.StyleNew.BackColor = row.Style.BackColor.ToDynamic();

            if (accountingCircle.IsCancelation & strikeoutCancellation)
                row.StyleNew.Font = new Font(row.StyleNew.Font, FontStyle.Strikeout);
        }

        /// <summary>
        /// Writes the client, type, number, name and degree display name of the row's account.
        /// </summary>
        private void WriteAccount(int rowIndex, IAccount account)
        {
            _grid.SetData(rowIndex, _columnMandatoryClientNumber, account.MandatoryClient.Number);
            _grid.SetData(rowIndex, _columnMandatoryClientName, account.MandatoryClient.Name);
            _grid.SetData(rowIndex, _columnAccountTypeNumber, account.Type.Number);
            _grid.SetData(rowIndex, _columnAccountTypeName, account.Type.Name);
            _grid.SetData(rowIndex, _columnAccountNumber, account.Number);
            _grid.SetData(rowIndex, _columnAccountName, account.Name);
            _grid.SetData(rowIndex, _columnAccountDegree, account.Degree.ToDisplayName());
        }

        /// <summary>
        /// Writes the circle's own data on every row of the circle. Only the memo differs between
        /// the first row and the rows after it.
        /// </summary>
        private void WriteAccountingCircleData(int rowIndex, AccountingCircle accountingCircle, bool isFirstRowForAccountingCircle)
        {
            _grid.SetData(rowIndex, _columnSource, accountingCircle.Source.Caption);
            _grid.SetData(rowIndex, _columnAccountingDate, accountingCircle.AccountingDate);
            _grid.SetData(rowIndex, _columnAccountingText, accountingCircle.Text);
            _grid.SetData(rowIndex, _columnAssessmentNumber, accountingCircle.Assessment?.Number);
            _grid.SetData(rowIndex, _columnAssessmentName, accountingCircle.Assessment?.Name);
            _grid.SetData(rowIndex, _columnTimeCreation, accountingCircle.TimeCreation);
            _grid.SetData(rowIndex, _columnUserCreationLogin, accountingCircle.UserCreation.Login);
            _grid.SetData(rowIndex, _columnCreationUserName, accountingCircle.UserCreation.Name);
            _grid.SetData(rowIndex, _columnDocumentDate, accountingCircle.DocumentDate);
            _grid.SetData(rowIndex, _columnDocumentNumber, accountingCircle.DocumentNumber.RemoveLineFeeds());
            _grid.SetData(rowIndex, _columnDocumentTypeNumber, accountingCircle.DocumentType.Number);
            _grid.SetData(rowIndex, _columnDocumentTypeName, accountingCircle.DocumentType.Name);

            // The first row keeps line feeds, gets the multi-line style and is sized to fit the
            // text. All other rows, and every row in single-line mode, show the memo flattened to
            // one line.
            if (isFirstRowForAccountingCircle && !_enforceSingleLineMemo)
            {
                _grid.SetData(rowIndex, _columnMemo, accountingCircle.Memo);

                var range = _grid.GetCellRange(rowIndex, _columnMemo, rowIndex, _columnMemo);
                range.StyleNew.MergeWith(_grid.Styles["multiLineCell"]);

                _grid.AutoSizeRow(rowIndex);
            }
            else
                _grid.SetData(rowIndex, _columnMemo, accountingCircle.Memo.RemoveLineFeeds());
        }

        /// <summary>
        /// Writes into the column named "ColumnAccountingText". Example: the texts {"A", "", "A",
        /// "B"} become {"A", "B"}, so MiscQuantified is formatted with 2. A single text is shown as
        /// it is, and no text gives an empty string.
        /// </summary>
        private void WriteAccountingText(int rowIndex, IEnumerable<AccountingRowAccount> rowAccounts)
        {
            var text = rowAccounts.Select(r => r.Text).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
            string value = text.AreMultiple() ? string.Format(Resources.MiscQuantified, text.Count) : text.SingleOrDefault() ?? string.Empty;
            _grid.SetData(rowIndex, _columnAccountingRemark, value);
        }

        /// <summary>
        /// Fills the unit number, name, factor and quantity columns. Quantified mode uses the
        /// circle's default unit, and normal mode uses the distinct units of the rows.
        /// </summary>
        private void WriteAccountingUnit(int rowIndex, List<AccountingRowAccount> rowAccounts, AccountingCircle accountingCircle, AccountingSide side, decimal amount)
        {
            if (_showQuantified)
            {
                // Sums the quantities, each passed through the StepDown of its own row account's
                // side.
                decimal unitAmount = rowAccounts.Sum(a => a.Side.StepDown(a.AccountingRow.Quantity));

                _grid.SetData(rowIndex, _columnAccountingUnitNumber, accountingCircle.DefaultAccountingUnit.Number);
                _grid.SetData(rowIndex, _columnAccountingUnitName, accountingCircle.DefaultAccountingUnit.Name);

                // Skipped when the amount is zero, which avoids dividing by zero and leaves the
                // factor cell empty.
                if (amount != 0)
                    _grid.SetData(rowIndex, _columnAccountingUnitFactor, unitAmount / side.StepDown(amount));

                _grid.SetData(rowIndex, _columnAccountingUnitQuantity, accountingCircle.DefaultAccountingUnit.ToString(side.StepDown(amount)));
            }
            else
            {
                var units = rowAccounts.Select(r => r.AccountingRow.AccountingUnit).Distinct().ToList();

                // Three different units give the MiscQuantified text with 3 in both columns. The
                // factor and quantity columns stay empty in that case.
                WriteSingleOrMiscQuantified(rowIndex, _columnAccountingUnitNumber, units, u => u.Number);
                WriteSingleOrMiscQuantified(rowIndex, _columnAccountingUnitName, units, u => u.Name);

                if (units.IsSingle())
                {
                    decimal quantity = rowAccounts.Sum(r => r.AccountingRow.Quantity);
                    // Example: amount 150 and quantity 3 give factor 50. A quantity of zero gives
                    // factor 0, and the check below leaves the cell empty.
                    decimal factor = quantity != 0 ? amount / quantity : 0;

                    if (factor != 0)
                        _grid.SetData(rowIndex, _columnAccountingUnitFactor, factor);

                    _grid.SetData(rowIndex, _columnAccountingUnitQuantity, units.Single().ToString(side.StepDown(quantity)));
                }
            }
        }

        /// <summary>
        /// Writes the amount, or the summed quantity in quantified mode, into the credit column for
        /// the credit side and into the debit column otherwise. The running balance is updated only
        /// while ShowColumnBalance is true.
        /// </summary>
        private void WriteAmount(int rowIndex, IEnumerable<AccountingRowAccount> rowAccounts, AccountingSide side, decimal amount)
        {
            if (_showQuantified)
            {
                decimal unitAmount = rowAccounts.Sum(a => a.AccountingRow.Quantity);

                _grid.SetData(rowIndex, side == AccountingSide.Credit ? _columnCredit : _columnDebit, unitAmount);

                if (ShowColumnBalance)
                    _grid.SetData(rowIndex, _columnBalance, RunningBalance += side.StepDown(unitAmount));
            }
            else
            {
                _grid.SetData(rowIndex, side == AccountingSide.Credit ? _columnCredit : _columnDebit, amount);

                if (ShowColumnBalance)
                    _grid.SetData(rowIndex, _columnBalance, RunningBalance += side.StepDown(amount));
            }
        }

        /// <summary>
        /// The local mainAccounts_ holds the distinct contra accounts here. Each column shows a
        /// single value, or the MiscQuantified count when several distinct values exist.
        /// </summary>
        private void WriteContraAccounts(int rowIndex, IEnumerable<AccountingRowAccount> rowAccounts)
        {
            var mainAccounts_ = rowAccounts.Select(r => r.ContraAccount).Distinct().ToList();
            var mainTypes = mainAccounts_.Select(a => ((IAccount)a).Type).Distinct().ToList();

            WriteSingleOrMiscQuantified(rowIndex, _columnContraAccountTypeNumber, mainTypes, t => t.Number);
            WriteSingleOrMiscQuantified(rowIndex, _columnContraAccountTypeName, mainTypes, t => t.Name);
            WriteSingleOrMiscQuantified(rowIndex, _columnContraAccountNumber, mainAccounts_, t => t.Number);
            WriteSingleOrMiscQuantified(rowIndex, _columnContraAccountName, mainAccounts_, t => t.Name);
        }

        /// <summary>
        /// The journal value for the row is computed by Journal() over the row's row accounts.
        /// </summary>
        private void WriteJournal(int rowIndex, IEnumerable<AccountingRowAccount> group) => _grid.SetData(rowIndex, _columnJournal, group.Journal());

        /// <summary>
        /// Like WriteContraAccounts, but for the main accounts and their types.
        /// </summary>
        private void WriteMainAccounts(int rowIndex, IEnumerable<AccountingRowAccount> rowAccounts)
        {
            var mainAccounts_ = rowAccounts.Select(r => r.MainAccount).Distinct().ToList();
            var mainTypes = mainAccounts_.Select(a => ((IAccount)a).Type).Distinct().ToList();

            WriteSingleOrMiscQuantified(rowIndex, _columnMainAccountTypeNumber, mainTypes, t => t.Number);
            WriteSingleOrMiscQuantified(rowIndex, _columnMainAccountTypeName, mainTypes, t => t.Name);
            WriteSingleOrMiscQuantified(rowIndex, _columnMainAccountNumber, mainAccounts_, a => a.Number);
            WriteSingleOrMiscQuantified(rowIndex, _columnMainAccountName, mainAccounts_, a => a.Name);
        }

        /// <summary>
        /// Adds one data row. UserData gets the List that the context, lookup and search code later
        /// read back. The style is set before the values, and dynamic columns are filled only on
        /// the first row of a circle.
        /// </summary>
        private void WriteRow(AccountingCircle accountingCircle, IAccount account, AccountingSide side, List<AccountingRowAccount> rowAccounts, bool alternate, bool strikeoutCancelation, decimal amount, bool isFirstRowForAccountingCircle = false)
        {
            Row row = _grid.Rows.Add();
            row.UserData = rowAccounts;
            UpdateStyle(row, accountingCircle, account.Degree, alternate, strikeoutCancelation);

            int rowIndex = row.Index;
            WriteJournal(rowIndex, rowAccounts);
            WriteAccount(rowIndex, account);
            WriteAccountingCircleData(rowIndex, accountingCircle, isFirstRowForAccountingCircle);
            WriteMainAccounts(rowIndex, rowAccounts);
            WriteContraAccounts(rowIndex, rowAccounts);
            WriteAccountingText(rowIndex, rowAccounts);
            WriteAmount(rowIndex, rowAccounts, side, amount);
            WriteAccountingUnit(rowIndex, rowAccounts, accountingCircle, side, amount);

            if (isFirstRowForAccountingCircle)
                _grid.SetDataDynamicColumns(_dynamicColumns, rowIndex, accountingCircle);
        }

        /// <summary>
        /// A single distinct item writes f of that item. Any other count writes the MiscQuantified
        /// format with the count, so an empty list writes it with 0.
        /// </summary>
        private void WriteSingleOrMiscQuantified<T>(int rowIndex, int column, List<T> ts, Func<T, object> f)
        {
            object value = ts.IsSingle() ? f.Invoke(ts.Single()) : string.Format(Resources.MiscQuantified, ts.Count);

            _grid.SetData(rowIndex, column, value);
        }
    }
}
