/*
 * Edits a list of AccountingAssignmentChoice objects in a C1FlexGrid, one row per choice, with the
 * choice stored in the row's UserData. The columns hold the choice caption, the selected account
 * and a free text. A shared combo box serves as the editor of the account column, and its Tag
 * records which choice its current options were filled for. Events raised by a choice write its
 * changes into the row. After a cell edit, the value is written back into the choice while the
 * control's handlers are detached from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using BellaZo.MelnoFen.Lib;
using System.Collections;
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;

namespace BellaZo.Commitments.Lib
{
    public class ControlAssignments : ControlStandard
    {
        /// <summary>
        /// Keys into _grid.Cols. The columns themselves come from the ColumnInfo resource string
        /// loaded in InitializeComponent, so these names must match it.
        /// </summary>
        private const string _COL_ACCOUNT = "ColumnAccount";

        private const string _COL_ACCOUNT_TYPE = "ColumnAccountType";

        private const string _COL_TEXT = "ColumnText";

        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject _comboBoxAccounts;

        //----------------------------------------------------------------------
        #region Konstruktoren
        //----------------------------------------------------------------------

        public ControlAssignments()
        {
            InitializeComponent();

            // Every edit of the account column goes through this one combo box. Grid_StartEdit and
            // UpdateComboBox refill it for the row being edited.
            _grid.Cols[_COL_ACCOUNT].Editor = _comboBoxAccounts;
        }

        #endregion Konstruktoren

        //----------------------------------------------------------------------
        #region Eigenschaften
        //----------------------------------------------------------------------

        public bool ReadOnly
        {
            get { return !_grid.AllowEditing; }
            set
            {
                // PropertyChanged is raised only when the value actually flips.
                if (value != ReadOnly)
                {
                    _grid.AllowEditing = !value;
                    this.OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }
        #endregion Eigenschaften

        #region Ereignisbehandlungen
        private void _grid_KeyUpEdit(object sender, KeyEditEventArgs e)
        {
            // Only the text column gets the 600-character limit while typing.
            if (e.Col == _grid.Cols[_COL_TEXT].Index)
            {
                _grid.LimitEditorTextTo(600);
            }
        }

        void Choice_OptionsChanged(object sender, EventArgs e)
        {
            AccountingAssignmentChoice choice = (AccountingAssignmentChoice)sender;
            Row row = GetRow(choice);
            row[_COL_ACCOUNT] = (choice.Selected?.ToString()) ?? "";
            
            // If the combo is open for this choice, its options are rebuilt at once. If it was
            // filled for this choice but is closed, clearing Tag forces Grid_StartEdit to refill
            // it on the next edit instead of showing stale options.
            if (_grid.Editor == _comboBoxAccounts && _comboBoxAccounts.Tag == choice)
            {
                UpdateComboBox(choice);
            }
            else if (_comboBoxAccounts.Tag == choice)
            {
                _comboBoxAccounts.Tag = null;
            }
        }

        void Choice_SelectedChanged(object sender, EventArgs e)
        {
            AccountingAssignmentChoice choice = (AccountingAssignmentChoice)sender;
            Row row = GetRow(choice);
            row[_COL_ACCOUNT] = (choice.Selected?.ToString()) ?? "";


            // Only the selection changed, so the open combo just gets a new selected item. No
            // refill is needed.
            if (_grid.Editor == _comboBoxAccounts && _comboBoxAccounts.Tag == choice)
            {
                _comboBoxAccounts.Selected = (INumberNameDescriptionObject)choice.Selected;
            }
            else if (_comboBoxAccounts.Tag == choice)
            {
                _comboBoxAccounts.Tag = null;
            }
        }

        void Choice_TextChanged(object sender, EventArgs e)
        {
            AccountingAssignmentChoice choice = (AccountingAssignmentChoice)sender;
            Row row = GetRow(choice);
            row[_COL_TEXT] = choice.Text;
        }

        private void Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            Row row = _grid.Rows[e.Row];
            AccountingAssignmentChoice choice = GetChoice(row);
            // Detaching first stops the Choice_* handlers from running again and rewriting this
            // row while ProcessCellAccount or ProcessCellText assigns to the choice. The handlers
            // are reattached afterwards, and OnChanged fires once per finished edit.
            SetEvents(choice, false);
            if (e.Col == _grid.Cols[_COL_ACCOUNT].Index)
            {
                ProcessCellAccount(row);
            }
            else if (e.Col == _grid.Cols[_COL_TEXT].Index)
            {
                ProcessCellText(row);
            }
            SetEvents(choice, true);
            OnChanged();
        }

        private void Grid_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int col = e.Col;

                if (col == _grid.Cols[_COL_ACCOUNT].Index)
                {

                }
            }
        }

        private void Grid_Leave(object sender, EventArgs e)
        {
            OnLeave(EventArgs.Empty);
        }

        /// <summary>
        /// The combo box is rebuilt when editing moves to a different choice or the choice changed
        /// since the last fill; otherwise the current options are kept while the same row is edited again.
        /// </summary>
        private void Grid_StartEdit(object sender, RowColEventArgs e)
        {
            if (e.Col == _grid.Cols[_COL_ACCOUNT].Index)
            {
                Row row = _grid.Rows[e.Row];
                AccountingAssignmentChoice choice = GetChoice(row);
                if (_comboBoxAccounts.Tag != choice)
                {
                    UpdateComboBox(choice);
                    
                }
            }
        }

        #endregion Ereignisbehandlungen

        //----------------------------------------------------------------------
        #region Methoden
        //----------------------------------------------------------------------
        public void Add(AccountingAssignmentChoice choice)
        {
            if (choice is null)
            {
                throw new ArgumentNullException(nameof(choice));
            }

            // A split choice conflicts with any existing split row. Any other choice conflicts
            // only with a non-split row of the same AccountType. Example: with a non-split row for
            // type A present, a second non-split A throws, while a split choice for A is accepted
            // if no split row exists yet.
            var rowExisting = choice.Split ? GetRowSplit() : GetRow(choice.AccountType);
            if (rowExisting != null)
            {
                throw new ArgumentException("Es existiert bereits eine Auswahl für diese Kontenart.", nameof(choice));
            }

            Row row = _grid.Rows.Add();
            SetChoice(row, choice);
            UpdateCellTexts(row);

            SetEvents(choice, true);

            // Runs only for the first data row. With one fixed row, the count is 2 after that Add,
            // so the cell at (1, Cols.Fixed) becomes selected.
            if (_grid.Rows.Count == (_grid.Rows.Fixed + 1))
            {
                _grid.Select(_grid.Rows.Fixed, _grid.Cols.Fixed);
            }
            OnChanged();
        }

        public void Clear()
        {
            if (!IsDisposed)
            {
                // Handlers are removed from every choice so that choices outliving the rows no
                // longer call into this control.
                foreach (Row row in _grid.Rows.Cast<Row>().WhereNot(IsFixedRow))
                {
                    AccountingAssignmentChoice choice = GetChoice(row);
                    SetEvents(choice, false);
                }

                // The current row is reset before the rows are cut back to the fixed ones, and
                // UpdateComboBox(null) empties the editor and clears its Tag.
                _grid.Row = -1;
                _grid.Rows.Count = _grid.Rows.Fixed;
                UpdateComboBox(null);
            }
        }

        public List<AccountingAssignmentChoice> GetChoices()
        {
            return _grid.Rows.Cast<Row>().WhereNot(IsFixedRow).Select(GetChoice).ToList();
        }

        public void TryInitializeColumnTextForMainAccounts(string text)
        {
            var choices = GetMainAccountChoicesExcludeSplitts();

            // Only non-split main-account choices with null or empty text are filled in, so text
            // already entered is kept. Each assignment raises TextChanged, and Choice_TextChanged
            // copies the text into the row.
            foreach (var choice in choices.Where(choice => string.IsNullOrEmpty(choice.Text)))
            {
                choice.Text = text;
            }
        }

        private static AccountingAssignmentChoice GetChoice(Row row)
        {
            return (AccountingAssignmentChoice)row.UserData;
        }

        private IEnumerable<AccountingAssignmentChoice> GetMainAccountChoicesExcludeSplitts()
        {
            return GetChoices().Where(ch => AccountingAssignmentChoice.IsMain(ch) && !ch.Split).ToList();
        }

        private Row GetRow(IAccountType type)
        {
            // Split choices are skipped, so this finds only the plain row for an account type. The
            // result is null when no such row exists.
            return _grid.Rows.Cast<Row>().Where(row => row.Index >= _grid.Rows.Fixed).Select(row => new { row, choice = GetChoice(row) }).Where(a => !a.choice.Split && a.choice.AccountType == type).Select(a => a.row).FirstOrDefault();
        }

        private Row GetRow(AccountingAssignmentChoice choice)
        {
            return _grid.Rows.Cast<Row>().WhereNot(IsFixedRow).FirstOrDefault(r => r.UserData.Equals(choice));
        }

        private Row GetRowSplit()
        {
            return _grid.Rows.Cast<Row>().WhereNot(IsFixedRow).FirstOrDefault(r => GetChoice(r).Split);
        }

        private bool IsFixedRow(Row row)
        {
            return row.Index < _grid.Rows.Fixed;
        }

        private void ProcessCellAccount(Row row)
        {
            AccountingAssignmentChoice choice = GetChoice(row);
            // The combo's selection is cast to IAccount and stored in the choice. The cell then
            // receives that object rather than whatever the editor left in it.
            choice.Selected = (IAccount)_comboBoxAccounts.Selected;
            row[_COL_ACCOUNT] = choice.Selected;
        }

        private static void ProcessCellText(Row row)
        {
            AccountingAssignmentChoice choice = GetChoice(row);
            // The cell value is cast to string and trimmed when it is not null, so the choice ends
            // up holding the trimmed text.
            choice.Text = (string)row[_COL_TEXT];
            if (choice.Text.IsNotNull())
            {
                choice.Text = choice.Text.Trim();
            }
        }

        private static void SetChoice(Row row, AccountingAssignmentChoice choice)
        {
            row.UserData = choice;
        }

        private void SetEvents(AccountingAssignmentChoice choice, bool enabled)
        {
            if (enabled)
            {
                // Removing with a freshly created delegate works because delegates compare equal
                // when their target and method match. Calling this twice with true would attach
                // each handler twice.
                choice.SelectedChanged += new EventHandler(Choice_SelectedChanged);
                choice.OptionsChanged += new EventHandler(Choice_OptionsChanged);
                choice.TextChanged += Choice_TextChanged;
            }
            else
            {
                choice.SelectedChanged -= new EventHandler(Choice_SelectedChanged);
                choice.OptionsChanged -= new EventHandler(Choice_OptionsChanged);
                choice.TextChanged -= Choice_TextChanged;
            }
        }

        private static void UpdateCellTexts(Row row)
        {
            AccountingAssignmentChoice choice = GetChoice(row);
            // Fills all three columns from the choice. Add uses it right after attaching the
            // choice to a new row.
            row[_COL_ACCOUNT_TYPE] = choice.Caption;
            row[_COL_ACCOUNT] = choice.Selected;
            row[_COL_TEXT] = choice.Text;
        }

        private void UpdateComboBox(AccountingAssignmentChoice choice)
        {
            _comboBoxAccounts.Clear();
            if (choice != null)
            {
                // Tag is set even for null, so it always names the choice whose options the combo
                // currently holds.
                _comboBoxAccounts.Add(choice.GetOptions(false));
                _comboBoxAccounts.Selected = (INumberNameDescriptionObject)choice.Selected;
            }
            _comboBoxAccounts.Tag = choice;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and the hidden combo editor, then wires the grid events that connect
        /// edits to the choices. The grid starts with its single fixed row.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAssignments));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._comboBoxAccounts = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this._grid.AutoClipboard = true;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 1;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Size = new System.Drawing.Size(550, 100);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_StartEdit);
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this._grid.KeyDownEdit += Grid_KeyDownEdit;
            this._grid.KeyUpEdit += _grid_KeyUpEdit;
            this._grid.Leave += new System.EventHandler(this.Grid_Leave);
            // 
            // _comboBoxAccounts
            // 
            this._comboBoxAccounts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._comboBoxAccounts.Captions = new string[] { "Nummer", "Name" };
            this._comboBoxAccounts.Location = new System.Drawing.Point(200, 24);
            this._comboBoxAccounts.Name = "_comboBoxAccounts";
            this._comboBoxAccounts.SelectedIndex = -1;
            this._comboBoxAccounts.Size = new System.Drawing.Size(200, 16);
            this._comboBoxAccounts.TabIndex = 1;
            this._comboBoxAccounts.Visible = false;
            // 
            // ControlAssignments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._comboBoxAccounts);
            this.Controls.Add(this._grid);
            this.MinimumSize = new System.Drawing.Size(450, 50);
            this.Name = "ControlAssignments";
            this.Size = new System.Drawing.Size(550, 100);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Methoden
    }
}
