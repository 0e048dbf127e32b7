/*
 * Maps wage elements to expense accounts in a grid. Each row carries one WageElement in its
 * UserData and shows its name, and the account column is edited through a hidden combo box used as
 * that column's editor. The Accounts property fills that combo box, AddRange adds the rows, and
 * the indexer reads or sets the account for a given element. During an edit, StartEdit loads the
 * row's current account into the combo box, and AfterEdit writes the combo box's selection back
 * into the cell and then raises Changed. Rows are matched by reference to the WageElement object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using BellaZo.Base.Lib;

using BellaZo.Payroll.Lib;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
    /// <summary>
    /// Zuordnung der Lohnbestandteile zu Aufwandskonten
    /// </summary>
    public class ControlWageExpenseAccountRules : ControlStandard
    {
        #region --- constants ----------

        /// <summary>
        /// Column key from the grid's ColumnInfo resource; the account object itself is stored as
        /// the cell value under this key.
        /// </summary>
        private const string _COL_ACCOUNT = "ColumnExpenseAccount";

        #endregion

        #region --- private fields ----------

        private System.ComponentModel.IContainer components;
        private C1FlexGrid _grid;
        private ComboBoxVisibleUniqueObject _comboBox;

        #endregion

        #region --- constructors ----------

        public ControlWageExpenseAccountRules()
        {
            InitializeComponent();
            // This has to follow InitializeComponent, because the column only exists once
            // ColumnInfo has been loaded from the resources.
            _grid.Cols[_COL_ACCOUNT].Editor = _comboBox;
        }

        #endregion

        #region --- public properties ----------

        public IEnumerable<IMainAccount> Accounts
        {
            get
            {
                // Casts the combo box entries to IMainAccount lazily, so an entry of another type
                // throws only when the result is enumerated.
                return _comboBox.GetValues().Cast<IMainAccount>();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                // Replaces the whole list, which also drops any accounts that the indexer appended
                // earlier.
                _comboBox.Clear();
                _comboBox.Add(value);
            }
        }

        public IMainAccount this[WageElement element]
        {
            get
            {
                if (element == null)
                {
                    throw new ArgumentNullException(nameof(element));
                }
                Row row = FindRow(element);
                if (row != null)
                {
                    return GetAccount(row);
                }
                return null;
            }
            set
            {
                if (element == null)
                {
                    throw new ArgumentNullException(nameof(element));
                }
                Row row = FindRow(element);
                // Only elements added through AddRange can be set; an unknown element throws
                // instead of getting a new row.
                if (row == null)
                {
                    throw new ArgumentException("Unzulässiger Lohnbestandteil", nameof(element));
                }

                // An account that is not yet in the list is appended to the combo box so the
                // editor can show and reselect it; a null value simply clears the cell.
                if ((value != null) && (!Accounts.Contains(value)))
                {
                    _comboBox.Add((INumberNameDescriptionObject)value);
                }

                row[_COL_ACCOUNT] = value;
            }
        }

        #endregion

        #region --- overrides ----------

        public override void BeginUpdate()
        {
            _grid.BeginUpdate();
        }

        public override void EndUpdate()
        {
            // Sizes the columns to the content loaded during the update before painting resumes.
            _grid.AutoSizeCols();
            _grid.EndUpdate();
        }

        #endregion

        #region --- events ----------

        private void Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            _grid.AutoSizeCol(e.Col);
            // Overwrites the edited cell with the combo box's selection, so the cell holds the
            // selected account object.
            _grid.SetData(e.Row, e.Col, _comboBox.Selected);
            OnChanged();
        }

        private void Grid_StartEdit(object sender, RowColEventArgs e)
        {
            // Preselects the row's current account in the editor; a row without an account passes
            // null.
            _comboBox.Selected = (INumberNameDescriptionObject)GetAccount(_grid.Rows[e.Row]);
        }

        #endregion

        #region --- public methods ----------

        /// <summary>
        /// Hinzufügen mehrerer Lohnbestandteile
        /// </summary>
        public void AddRange(IEnumerable<WageElement> wageElements)
        {
            foreach (WageElement e in wageElements)
            {
                AddRow(e);
            }
        }

        /// <summary>
        /// Steuerungselement leeren
        /// </summary>
        public void Clear()
        {
            // Cutting Rows.Count back to the fixed row count removes every element row and keeps
            // the header rows.
            _grid.Rows.Count = _grid.Rows.Fixed;
        }

        /// <summary>
        /// Alle Lohnbestandteile mit ausgewähltem Aufwandskonto zurückgeben
        /// </summary>
        public IEnumerable<WageElement> SelectedElements()
        {
            // The query is lazy: rows are read when the result is enumerated, so it reflects edits
            // made after the call. Example: with three rows where the first and third have
            // accounts, it yields those two elements in grid order.
            return ContentRows()
                .Where(HasAccount)
                .Select(GetElement);
        }

        #endregion

        #region --- private methods ----------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void AddRow(WageElement element)
        {
            // A null element fails here on element.Name before any row is added.
            var row = (RowCol)_grid.AddItem(element.Name);
            row.UserData = element;
        }

        private IEnumerable<Row> ContentRows()
        {
            // Skips the fixed header rows so that only element rows are returned.
            return _grid.Rows.Cast<Row>().Skip(_grid.Rows.Fixed);
        }

        private Row FindRow(WageElement element)
        {
            // The object casts force a reference comparison, so a different WageElement instance
            // with equal content is not found and null is returned.
            return ContentRows().FirstOrDefault(r => (object)GetElement(r) == element);
        }

        private static IMainAccount GetAccount(Row row)
        {
            return (IMainAccount)row[_COL_ACCOUNT];
        }

        private static WageElement GetElement(Row row)
        {
            return (WageElement)((RowCol)row).UserData;
        }

        private static bool HasAccount(Row row)
        {
            return GetAccount(row) != null;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlWageExpenseAccountRules));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._comboBox = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 1;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Size = new System.Drawing.Size(953, 419);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_StartEdit);
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this._comboBox.Captions = new string[] { "Nummer", "Name" };
            this._comboBox.Location = new System.Drawing.Point(160, 126);
            this._comboBox.Name = "_comboBox";
            this._comboBox.SelectedIndex = -1;
            this._comboBox.Size = new System.Drawing.Size(100, 20);
            this._comboBox.TabIndex = 1;
            this._comboBox.Visible = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._comboBox);
            this.Controls.Add(this._grid);
            this.Name = "ControlWageExpenseAccountRules";
            this.Size = new System.Drawing.Size(953, 419);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
