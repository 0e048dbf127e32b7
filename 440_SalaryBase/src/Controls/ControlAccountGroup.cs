/*
 * Shows an account group as an editable grid. Below the two fixed header rows, the first data row
 * holds the main account type and its account, and each further row holds one secondary type with
 * its account. Setting Value rebuilds all rows and moves the event subscriptions to the new group.
 * _rowMap links each type to its row, so that account changes reported by the group rewrite only
 * that row, while a main type change rebuilds the whole grid. One combo box edits both number
 * columns: UpdateEditor refills it on each cell entry, and AfterEdit writes the choice back into
 * the group.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Controls {
	public class ControlAccountGroup : ControlStandard {
        private C1.Win.C1FlexGrid.C1FlexGrid _grid;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject _comboBox;
        private System.ComponentModel.IContainer components;

		const string _ACCOUNTNAME = "AccountName";
		const string _ACCOUNTNUMBER = "AccountNumber";
		const string _TYPENAME = "AccountTypeName";
		const string _TYPENUMBER = "AccountTypeNumber";

		private Salary.Base.Classes.AccountGroup _value;

		/// <summary>
		/// Each account type maps to the grid row that shows it; Init fills the map and Clear
		/// empties it, and lookups run both by type and by row.
		/// </summary>
		private readonly Map<IAccountType, Row> _rowMap = new Map<IAccountType, Row>();

		#region Constructors (1)

		public ControlAccountGroup() {
            InitializeComponent();

			// Index 1 is the lower of the two fixed rows set up in InitializeComponent, so the
			// captions land directly above the data.
			_grid.Cols[_TYPENUMBER][1] = "Nummer";
			_grid.Cols[_TYPENAME][1] = "Name";
			_grid.Cols[_ACCOUNTNUMBER][1] = "Nummer";
			_grid.Cols[_ACCOUNTNAME][1] = "Name";

			// Both number columns share the one combo box, and UpdateEditor swaps its items to
			// suit the current cell.
			_grid.Cols[_TYPENUMBER].Editor = _comboBox;
			_grid.Cols[_ACCOUNTNUMBER].Editor = _comboBox;
		}

		#endregion Constructors

		#region Properties (3)

		private Row CurrentRow {
			get {
				// Returns null while the cursor is in a header row.
				if (_grid.Row < _grid.Rows.Fixed) return null;
				else return _grid.Rows[_grid.Row];
			}
		}

		private bool InMainRow {
			get {
				// The main row is the first non-fixed row, index 2 with the designer's Fixed = 2.
				return _grid.Row == _grid.Rows.Fixed;
			}
		}

        public Salary.Base.Classes.AccountGroup Value {
			get { return _value; }
			set {
				// Assigning the same instance again does nothing; otherwise the old group loses
				// this control's handlers before it is replaced.
				if (value != _value) {
					if (_value != null) SetEvents(false);
					_value = value;
					Rebuild();
					if (_value != null) SetEvents(true);
				}
			}
		}

		#endregion Properties

		#region Methods (15)

		// Private Methods (14) 

		private void _grid_AfterEdit(object sender, RowColEventArgs e) {
			// Account column: the row's type is found through _rowMap and the chosen account is
			// stored in the group. The grid cells are not written here but by
			// _value_ChangedAccount. Any other edited cell is the main row's type number, the only
			// other cell InEditableCell allows.
			if (InColumn(_ACCOUNTNUMBER)) {
				IAccountType accountType = _rowMap[CurrentRow];
				_value[accountType] = (IAccount) _comboBox.Selected;
			} else {
				IMainAccountType mainType = (IMainAccountType) _comboBox.Selected;
				_value.MainType = mainType;
			}

			SelectNextCell();
		}

        private void _grid_EnterCell(object sender, EventArgs e) {
            UpdateEditor();
        }

		private void _grid_KeyDown(object sender, KeyEventArgs e) {
            // Acts only when no editor is open, and because KeyActionEnter is None, this handler
            // alone decides what Enter does.
            if (e.KeyCode == Keys.Return && _grid.Editor == null) {
                if (InEditableCell()) _grid.StartEditing();
                else SelectNextCell();

				e.Handled = true;
            }
        }

        private void _value_ChangedAccount(object sender, TypedEventArgs<IAccountType> e) {
			IAccount account = _value[e.Argument];

			// Only the two account cells of an existing row change; the row set stays as it is.
			_rowMap[e.Argument][_ACCOUNTNUMBER] = account == null ? null : account.Number;
			_rowMap[e.Argument][_ACCOUNTNAME] = account == null ? null : account.Name;
		}

		private void _value_ChangedMainType(object sender, EventArgs e) {
			Rebuild();
		}

		private void Clear() {
			// Keeps the fixed rows plus one data row, which Rebuild reuses for the main type.
			_grid.Rows.Count = _grid.Rows.Fixed + 1;
			_rowMap.Clear();
		}

		private bool InAnySecondaryRow() {
			return _grid.Row > _grid.Rows.Fixed;
		}

		private bool InColumn(string name) {
			return _grid.Col == _grid.Cols[name].Index;
		}

		private bool InEditableCell() {
			if (_value == null) return false;
			// Example: in the main row with no main type chosen, the type number is editable but
			// the account number is not; in a secondary row only the account number is editable.
			if (InColumn(_TYPENUMBER)) return InMainRow;
			else if (InColumn(_ACCOUNTNUMBER)) return !InMainRow  || _value.MainType != null;
			return false;
		}

		private void Init(Row row, IAccountType accountType, IAccount account) {
			row[_TYPENUMBER] = accountType == null ? null : accountType.Number;
			row[_TYPENAME] = accountType == null ? null : accountType.Name;
			row[_ACCOUNTNUMBER] = account == null ? null : account.Number;
			row[_ACCOUNTNAME] = account == null ? null : account.Name;

			// A null type, such as a main row without a main type, gets no map entry, so
			// UpdateEditor finds no type for that row.
			if (accountType != null) _rowMap[accountType] = row;
		}

        private void Rebuild() {
			Clear();
            if (_value != null) {
				// The main row reuses the row kept by Clear, and secondary rows are appended in
				// the order GetSecondaryAccountTypes returns them.
				Init(_grid.Rows[_grid.Rows.Fixed], _value.MainType, _value.MainType == null ? null : Value[Value.MainType]);

				foreach (ISecondaryAccountType item in _value.GetSecondaryAccountTypes()) {
                    IAccount account = _value[item];
                    Init(_grid.Rows.Add(), item, account);
                }
			}

            UpdateEditor();
        }

        private void SelectNextCell() {
            int row = _grid.Row;
            int col = _grid.Col;

			// From the type column the cursor moves right to the account number; otherwise it
			// moves down one row and wraps. Example: with 5 rows (2 fixed, main, 2 secondary), row
			// 4 becomes 5, which is at least 5, so it goes back to row 2.
			if (InColumn(_TYPENUMBER)) {
				col = _grid.Cols[_ACCOUNTNUMBER].Index;
			} else {
				row++;

				if (row >= _grid.Rows.Count) row = _grid.Rows.Fixed;
			}

			_grid.Select(row, col);
        }

		private void SetEvents(bool listen) {
			if (listen) {
                _value.ChangedMainType += new EventHandler(_value_ChangedMainType);
                _value.ChangedAccount += new EventHandler<TypedEventArgs<IAccountType>>(_value_ChangedAccount);
			} else {
                _value.ChangedMainType -= new EventHandler(_value_ChangedMainType);
                _value.ChangedAccount -= new EventHandler<TypedEventArgs<IAccountType>>(_value_ChangedAccount);
			}
		}
        
        private void UpdateEditor() {
            _comboBox.Clear();

            // Header rows and a main row without a type have no entry, so accountType stays null
            // there.
            IAccountType accountType = _rowMap.ContainsValue(CurrentRow) ? _rowMap[CurrentRow] : null;

            if (InColumn(_TYPENUMBER) && InMainRow && _value != null) {
                if (_value.Client != null) {
                    // Main types are offered only when the group has a client; otherwise the list
                    // stays empty.
                    _comboBox.Add<IMainAccountType>(_value.Client.GetAvailableMainTypes());
                    _comboBox.Selected = accountType;
                }
            } else if (InColumn(_ACCOUNTNUMBER) && accountType != null) {
                _comboBox.Add<IAccount>(accountType.GetAvailableAccounts());
                _comboBox.Selected = _value[accountType];
            }

            // AllowEditing is a grid-wide flag, so it is recomputed on every cell entry.
            _grid.AllowEditing = InEditableCell();
        }

		#endregion Methods
		
		#region IDisposable Members

		protected override void Dispose(bool disposing) {
			// Detaches from the group so that it no longer calls back into a disposed control.
			if (_value != null) SetEvents(false);

			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccountGroup));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._comboBox = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObject();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowEditing = false;
            this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 3;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Rows.Fixed = 2;
            this._grid.Size = new System.Drawing.Size(480, 200);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.EnterCell += new System.EventHandler(this._grid_EnterCell);
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._grid_AfterEdit);
            this._grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this._grid_KeyDown);
            // 
            // _comboBox
            // 
            this._comboBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._comboBox.Captions = new string[] {
        "Nummer",
        "Name"};
            this._comboBox.DropDownWidth = 500;
            this._comboBox.Location = new System.Drawing.Point(3, 75);
            this._comboBox.Name = "_comboBox";
            this._comboBox.SelectedIndex = -1;
            this._comboBox.Size = new System.Drawing.Size(96, 15);
            this._comboBox.TabIndex = 4;
            this._comboBox.Visible = false;
            // 
            // ControlAccountGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._comboBox);
            this.Controls.Add(this._grid);
            this.Name = "ControlAccountGroup";
            this.Size = new System.Drawing.Size(480, 200);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
