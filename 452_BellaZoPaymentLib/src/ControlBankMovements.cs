/*
 * Fills a C1FlexGrid with one row per bank movement, then one row per open payment instruction,
 * and keeps each movement or instruction object in its row's UserData. Every change of the current
 * row runs UpdateContext, which puts that row's object into the control's context as a
 * BankMovement or an Instruction, so the context menu and a double click act on it. Column order,
 * widths and visibility can be read and restored by column name. While check boxes are shown,
 * GetMovements narrows its result to the marked movement rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The bank movements of a banking account as a grid, one row each in the order given, with
    /// the booked circle of each movement; the open instructions still expected on the account
    /// follow as rows of their own (with the open item's remaining balance), which are no
    /// movements. The selected movement is the context's object; with ShowCheckboxes the first
    /// column marks movements.
    /// </summary>
    public class ControlBankMovements : ControlStandard, ISettingColumns
    {
        /// <summary>
        /// Name of grid column 1, the check box column. It is not in _columns, so it never appears
        /// among the toggleable columns.
        /// </summary>
        private const string _COLUMN_SELECT = "ColSelect";

        /// <summary>
        /// Each entry pairs a grid column name with its caption. Entry i becomes grid column i + 2,
        /// after the row header and the check box column; Add addresses the cells by these names.
        /// </summary>
        private static readonly string[][] _columns =
        {
            new[] { "ColEntryDate", "Buchungstag" },
            new[] { "ColValueDate", "Valuta" },
            new[] { "ColPurpose", "Verwendungszweck" },
            new[] { "ColAmount", "Betrag" },
            new[] { "ColCurrency", "Währung" },
            new[] { "ColPrimaNota", "Primanota" },
            new[] { "ColTransactionType", "Geschäftsvorfall" },
            new[] { "ColBankAccountNumber", "Kontonummer" },
            new[] { "ColSortCode", "Bankleitzahl" },
            new[] { "ColCorrespondentSortCode", "BLZ Gegenkonto" },
            new[] { "ColCorrespondentBankAccountNumber", "Gegenkonto" },
            new[] { "ColCorrespondentName", "Name Gegenkonto" },
            new[] { "ColMandate", "Mandat" },
            new[] { "ColEndToEndId", "Ende-zu-Ende-Referenz" },
            new[] { "ColBalance", "Saldo" },
            new[] { "ColUserCreation", "Erstellt von" },
            new[] { "ColTimeCreation", "Erstellt am" },
            new[] { "ColAccountingCircle", "Buchung" },
        };

        private readonly C1FlexGrid _grid;
        private bool _showCheckboxes;

        public ControlBankMovements()
        {
            _grid = new C1FlexGrid
            {
                Name = "_grid",
                Dock = DockStyle.Fill,
                AllowEditing = false,
                SelectionMode = SelectionModeEnum.Row,
            };
            _grid.Rows.Count = 1;
            _grid.Rows.Fixed = 1;
            // Column 0 is the fixed row header and column 1 the check box column; the data columns
            // follow.
            _grid.Cols.Count = _columns.Length + 2;
            _grid.Cols.Fixed = 1;
            _grid.Cols[0].Width = 16;
            var select = _grid.Cols[1];
            select.Name = _COLUMN_SELECT;
            select.Caption = string.Empty;
            select.DataType = typeof(bool);
            select.Width = 24;
            for (var i = 0; i < _columns.Length; i++)
            {
                var column = _grid.Cols[i + 2];
                column.Name = _columns[i][0];
                column.Caption = _columns[i][1];
                // Data columns never allow editing, so even when ShowCheckboxes switches on
                // editing for the grid, only the check box cells can change.
                column.AllowEditing = false;
            }
            _grid.Cols["ColEntryDate"].DataType = typeof(DateTime);
            _grid.Cols["ColValueDate"].DataType = typeof(DateTime);
            _grid.Cols["ColTimeCreation"].DataType = typeof(DateTime);
            _grid.Cols["ColAmount"].DataType = typeof(decimal);
            _grid.Cols["ColAmount"].Format = "N2";
            _grid.Cols["ColBalance"].DataType = typeof(decimal);
            _grid.Cols["ColBalance"].Format = "N2";
            _grid.Cols["ColPurpose"].Width = 300;
            _grid.Cols["ColCorrespondentName"].Width = 180;
            Controls.Add(_grid);

            _grid.RowColChange += (sender, e) => UpdateContext();
            _grid.DoubleClick += (sender, e) => Context.ExecuteDefaultFunction();
            AutoCreateMenuForContext = true;
            // Runs the setter, so the check box column starts hidden and the grid starts
            // read-only.
            ShowCheckboxes = false;
        }

        public event EventHandler ToggleableColumnsChanged;

        public event EventHandler VisibleColumnsChanged;

        /// <summary>
        /// The captions of the columns after the row header, the check box column first.
        /// </summary>
        public IEnumerable<string> ColumnCaptions => _grid.Cols.Cast<Column>().Skip(1).Select(c => c.Caption);

        public Dictionary<string, int> ColumnsOrder
        {
            // Skips column 0, the row header. Every other column, the check box column included,
            // is mapped by name to its current index.
            get { return _grid.Cols.Cast<Column>().Skip(1).ToDictionary(c => c.Name, c => c.Index); }
            set
            {
                // Entries with unknown names, or with indices outside 1 to Count - 1, are dropped,
                // so the row header never moves. The remaining entries are moved in ascending
                // order of target index, and a null dictionary changes nothing.
                foreach (var pair in (value ?? new Dictionary<string, int>()).Where(p => _grid.Cols.Contains(p.Key) && p.Value > 0 && p.Value < _grid.Cols.Count).OrderBy(p => p.Value))
                {
                    _grid.Cols[pair.Key].Move(pair.Value);
                }
            }
        }

        public Dictionary<string, int> ColumnsWidth
        {
            // Only columns that have a name are returned, each with its displayed width.
            get { return _grid.Cols.Cast<Column>().Where(c => !string.IsNullOrEmpty(c.Name)).ToDictionary(c => c.Name, c => c.WidthDisplay); }
            set
            {
                // Unknown names are skipped, and a null dictionary changes nothing.
                foreach (var pair in (value ?? new Dictionary<string, int>()).Where(p => _grid.Cols.Contains(p.Key)))
                {
                    _grid.Cols[pair.Key].WidthDisplay = pair.Value;
                }
            }
        }

        public bool ShowCheckboxes
        {
            get { return _showCheckboxes; }
            set
            {
                // Showing the check boxes makes the grid editable; because every data column is
                // locked, only the check box cells become editable. Instruction rows stay locked
                // through their own AllowEditing.
                _showCheckboxes = value;
                _grid.Cols[_COLUMN_SELECT].Visible = value;
                _grid.Cols[_COLUMN_SELECT].AllowEditing = value;
                _grid.AllowEditing = value;
            }
        }

        /// <summary>
        /// The data column names from _columns, without the check box column, sorted by their
        /// current position in the grid.
        /// </summary>
        public string[] ToggableColumns => _columns.Select(c => c[0]).OrderBy(c => _grid.Cols[c].Index).ToArray();

        public string[] VisibleColumns
        {
            get { return _grid.GetVisibleColumnNames().ToArray(); }
            set
            {
                _grid.SetVisibleColumnsByName(value, ToggableColumns);
                // Raised after every assignment, even when the set of visible columns did not
                // change.
                VisibleColumnsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds the movements (with their booked circles) and the open instructions after them.
        /// </summary>
        public void Add(BankMovement[] movements, AccountingCircle[] accountingCircles, Instruction[] openInstructions, SimpleBalance[] openItemBalances)
        {
            // Movements must not be null. The circles and balances may be null and then count as
            // empty.
            Condition.ArgumentIsNotNull(movements, nameof(movements));
            var circles = accountingCircles ?? new AccountingCircle[0];
            var balances = openItemBalances ?? new SimpleBalance[0];
            // Redraw is suspended for the whole batch. The finally block resumes it even if
            // reading a movement throws, and the rows added up to that point remain.
            _grid.BeginUpdate();
            try
            {
                foreach (var movement in movements)
                {
                    // Rows are appended, so calling Add twice without Clear shows both batches.
                    var row = _grid.Rows.Add();
                    row.UserData = movement;
                    // Only movement rows get a check box value, so instruction rows, whose cell
                    // stays null, can never count as marked.
                    row[_COLUMN_SELECT] = false;
                    row["ColEntryDate"] = movement.EntryDate;
                    row["ColValueDate"] = movement.ValueDate;
                    row["ColPurpose"] = movement.Purpose;
                    row["ColAmount"] = movement.Amount;
                    row["ColCurrency"] = movement.Currency;
                    row["ColPrimaNota"] = movement.PrimaNotaNumber;
                    row["ColTransactionType"] = movement.TransactionType;
                    row["ColBankAccountNumber"] = movement.BankAccountNumber;
                    row["ColSortCode"] = movement.SortCode;
                    row["ColCorrespondentSortCode"] = movement.CorrespondentSortCode;
                    row["ColCorrespondentBankAccountNumber"] = movement.CorrespondentBankAccountNumber;
                    row["ColCorrespondentName"] = movement.CorrespondentName;
                    row["ColMandate"] = movement.Mandate;
                    row["ColEndToEndId"] = movement.EndToEndId;
                    row["ColBalance"] = movement.Balance;
                    row["ColUserCreation"] = movement.UserCreation?.ToString();
                    row["ColTimeCreation"] = movement.TimeCreation;
                    // A movement without a CircleId, or whose circle is not among the given
                    // circles, gets an empty cell. Example: a circle with journal numbers 3 and 5
                    // and document number 12 gives "3, 5 12".
                    var circle = movement.CircleId.HasValue ? circles.FirstOrDefault(c => c.Id == movement.CircleId.Value) : null;
                    row["ColAccountingCircle"] = circle == null ? string.Empty : string.Join(", ", circle.GetJournalNumbers()) + " " + circle.DocumentNumber;
                }
                foreach (var instruction in openInstructions ?? new Instruction[0])
                {
                    var row = _grid.Rows.Add();
                    row.UserData = instruction;
                    row.AllowEditing = false;
                    // The first balance whose Account equals the instruction's open item is used;
                    // if none matches, the purpose stays unchanged. Example: purpose "Rent" with
                    // an open amount of 40 gives "Rent (offen: 40.00)", with N2 formatting in the
                    // current culture.
                    var balance = balances.FirstOrDefault(b => b.Account == instruction.OpenItem);
                    row["ColEntryDate"] = instruction.Date;
                    row["ColValueDate"] = instruction.Date;
                    row["ColPurpose"] = instruction.Purpose + (balance == null ? string.Empty : " (offen: " + balance.Amount.ToString("N2") + ")");
                    row["ColAmount"] = instruction.PayingAmount;
                    row["ColCorrespondentName"] = instruction.TargetName;
                    row["ColCorrespondentBankAccountNumber"] = instruction.TargetIban;
                    row["ColEndToEndId"] = instruction.Uid;
                    row["ColUserCreation"] = instruction.UserCreation?.ToString();
                    row["ColTimeCreation"] = instruction.TimeCreation;
                    row["ColAccountingCircle"] = "Zahlungsanweisung";
                }
            }
            finally
            {
                _grid.EndUpdate();
            }
            // Refreshes the context, because the current row may now hold an object it did not
            // hold before.
            UpdateContext();
        }

        public void Clear()
        {
            // Cuts the grid back to the caption row, which drops the row objects; the context is
            // emptied as well.
            _grid.Rows.Count = _grid.Rows.Fixed;
            Context.Clear();
        }

        public string GetCaption(string columnName) => _grid.GetCaption(columnName);

        /// <summary>
        /// The movements shown; with check boxes and any marked, the marked ones.
        /// </summary>
        public List<BankMovement> GetMovements()
        {
            // Only rows holding a BankMovement count, so the caption row and the instruction rows
            // are left out.
            var rows = _grid.Rows.Cast<Row>().Where(r => r.Index >= _grid.Rows.Fixed && r.UserData is BankMovement).ToList();
            // Marks count only while check boxes are shown, and only if at least one is set; with
            // none marked, every movement is returned. true.Equals also copes with cells that hold
            // null.
            if (ShowCheckboxes && rows.Any(r => true.Equals(r[_COLUMN_SELECT])))
            {
                rows = rows.Where(r => true.Equals(r[_COLUMN_SELECT])).ToList();
            }
            return rows.Select(r => (BankMovement)r.UserData).ToList();
        }

        public void Select(BankMovement bankMovement)
        {
            // Compares with object.Equals. An unknown or null movement leaves both the selection
            // and the context unchanged.
            var row = _grid.Rows.Cast<Row>().FirstOrDefault(r => r.Index >= _grid.Rows.Fixed && Equals(r.UserData, bankMovement));
            if (row != null)
            {
                _grid.Row = row.Index;
                UpdateContext();
            }
        }

        private void UpdateContext()
        {
            // The clearing and setting below sit between BeginUpdate and EndUpdate, and the
            // finally block ends the update even if one of them throws.
            var updating = Context.BeginUpdate();
            try
            {
                // Both kinds are cleared first, so moving from an instruction row to a movement
                // row leaves no old instruction in the context.
                Context.Clear<BankMovement>();
                Context.Clear<Instruction>();
                // When the caption row or no row is current, _grid.Row lies outside the data rows
                // and the context stays empty.
                var data = _grid.Row >= _grid.Rows.Fixed && _grid.Row < _grid.Rows.Count ? _grid.Rows[_grid.Row].UserData : null;
                if (data != null)
                {
                    // Only an object of exactly type Instruction is set as an Instruction; any
                    // other row object is set under BankMovement.
                    Context.Set(data.GetType() == typeof(Instruction) ? typeof(Instruction) : typeof(BankMovement), data);
                }
            }
            finally
            {
                Context.EndUpdate(updating);
            }
        }
    }
}
