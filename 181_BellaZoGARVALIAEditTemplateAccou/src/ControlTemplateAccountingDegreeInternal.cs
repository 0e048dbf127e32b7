/*
 * Edits the internal accounting-degree templates of one assessment item in a grid, where each
 * template row (account type) is followed by its item rows (account, percent, text). Set clones
 * the stored templates into a working list, so every edit changes only the clones until the caller
 * reads TemplateItemsToAdd, TemplateItemsDataToAdd and TemplateItemsToDelete, which compare the
 * clones with the stored data. Enter and Tab route through ProcessCell, which dispatches on the
 * current column and then moves the editor to the next cell. The grid selection events, StartEdit
 * and the two state flags together decide which cells may be edited and when a new row is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal {
	public partial class ControlTemplateAccountingDegreeInternal : ControlStandard {
		/// <summary>
		/// Column keys looked up by name in the grid's column layout; ProcessCell switches on these
		/// names, so they must match that layout.
		/// </summary>
		private const string _COLUMN_ACCOUNT_TYPE = "columnAccountType";
		private const string _COLUMN_ACCOUNT = "columnAccount";
		private const string _COLUMN_PERCENT_BOOK = "columnPercentBook";
		private const string _COLUMN_TEXT = "columnText";
		/// <summary>
		/// Formats and parses the percent cells; created in the constructor before any row is
		/// built.
		/// </summary>
		private IAccountingUnit _accountingUnit;
		private IAssessmentItemBase _assessmentItem;
		/// <summary>
		/// True while the grid holds a row that is waiting for an account. That row has no UserData
		/// yet, either because it was just appended for the next account or because it was preset
		/// with a percentage. While this is set, the last row's percent and text cells cannot be
		/// selected, and no new account type is offered.
		/// </summary>
		private bool _hasInCompleteAccountAssignment;
		/// <summary>
		/// Set when the account combo box holds a selection that is not an internal account;
		/// Savable stays false until a valid account is picked.
		/// </summary>
		private bool _isInvalidAccountAssignment;
		/// <summary>
		/// Working clones of the stored templates, in grid order; BuildGrid renders from this list.
		/// </summary>
		private readonly List<ITemplateAccountingDegreeInternal> _templates = new List<ITemplateAccountingDegreeInternal>();

		public ControlTemplateAccountingDegreeInternal() {
			this.InitializeComponent();
			this._grid.KeyDown += new KeyEventHandler(this.Grid_KeyDown);
			this._grid.KeyDownEdit += new KeyEditEventHandler(this.Grid_KeyDownEdit);
			this._grid.StartEdit += new RowColEventHandler(this.Grid_StartEdit);
			this._grid.BeforeSelChange += new RangeEventHandler(this.Grid_BeforeSelChange);
			this._grid.AfterRowColChange += new RangeEventHandler(this.Grid_AfterRowColChange);
			this._comboBoxAccountTypes.KeyDown += new KeyEventHandler(this.ComboBoxAccountTypes_KeyDown);
			this._comboBoxAccounts.KeyDown += new KeyEventHandler(this.ComboBoxAccounts_KeyDown);
			this._comboBoxAccounts.SelectedChanged += new EventHandler(this.ComboBoxAccounts_SelectedChanged);
			this._toolStripButtonAddTemplate.Click += new EventHandler(this.ToolStripButtonAddTemplate_Click);
			((RowCol)this._grid.Cols[_COLUMN_ACCOUNT_TYPE]).Editor = this._comboBoxAccountTypes;
			((RowCol)this._grid.Cols[_COLUMN_ACCOUNT]).Editor = this._comboBoxAccounts;
			// Must run before Set, because BuildGrid formats percentages with this unit.
			this.CreateAccountingUnitPercentage();
		}

		/// <summary>
		/// True when the list is empty, since None then finds no incomplete template.
		/// </summary>
		public bool AreTemplatesComplete { get { return this._templates.None(template => !template.IsComplete); } }

		public bool AreTemplatesValid { get { return Lib.Util.AreTemplatesAccountingDegreeInternalValid(this._templates); } }

		/// <summary>
		/// Null cell data reads as an empty string, so the parsing steps never receive null.
		/// </summary>
		private string CurrentCellInput { get { return this._grid.GetData(this._grid.Row, this._grid.Col) == null ? string.Empty : this._grid.GetData(this._grid.Row, this._grid.Col).ToString(); } }
		/// <summary>
		/// Null while the cursor is on a fixed header row; with one fixed row, Row 0 gives null and
		/// Row 1 gives the first data row.
		/// </summary>
		private Row CurrentRow { get { return this._grid.Row > this._grid.Rows.Fixed - 1 ? this._grid.Rows[this._grid.Row] : null; } }
		private ITemplateAccountingDegreeInternal CurrentTemplate { get { return this.IsCursorInTemplateRow ? ((RowCol)this.CurrentRow).UserData as ITemplateAccountingDegreeInternal : null; } }
		private ITemplateAccountingDegreeInternalItem CurrentTemplateItem { get { return this.IsCursorInTemplateItemRow ? ((RowCol)this.CurrentRow).UserData as ITemplateAccountingDegreeInternalItem : null; } }
		public bool HasAnyDividedTemplate { get { return Lib.Util.AsAnyDividedTemplateAccountingDegreeInternal(this._templates); } }
		/// <summary>
		/// Any new item, changed item data, or stored item missing from the clones counts as a
		/// change.
		/// </summary>
		private bool HasNewOrModifiedTemplate { get { return this.TemplateItemsToAdd.Any() || this.TemplateItemsDataToAdd.Any() || this.TemplateItemsToDelete.Any(); } }
		private bool HasNoneTemplates { get { return this._templates.None(); } }
		public int IndexColumnAccount { get { return ((RowCol)this._grid.Cols[_COLUMN_ACCOUNT]).Index; } }
		public int IndexColumnAccountType { get { return ((RowCol)this._grid.Cols[_COLUMN_ACCOUNT_TYPE]).Index; } }
		public int IndexColumnPercendBook { get { return ((RowCol)this._grid.Cols[_COLUMN_PERCENT_BOOK]).Index; } }
		public int IndexColumnText { get { return ((RowCol)this._grid.Cols[_COLUMN_TEXT]).Index; } }
		private bool IsCursorInTemplateItemRow { get { return this.CurrentRow != null && ((RowCol)this.CurrentRow).UserData is ITemplateAccountingDegreeInternalItem; } }
		private bool IsCursorInTemplateRow { get { return this.CurrentRow != null && ((RowCol)this.CurrentRow).UserData is ITemplateAccountingDegreeInternal; } }
		private bool IsLastRow { get { return this._grid.Rows.Count - 1 == this._grid.Row; } }

		public override bool Modified {
			get {
				// No templates in the control and none stored means there is nothing to save.
				if (this.HasNoneTemplates && this._assessmentItem.GetAllTemplatesAccountingDegreeInternal().None()) return false;
				// All stored templates were deleted in the control.
				if (this.HasNoneTemplates) return true;
				// The grid holds one row per template and one per item, so extra rows are pending
				// rows without UserData. For example, 1 template with 2 items accounts for 3 rows;
				// a 4th data row makes the control modified.
				return this.HasNewOrModifiedTemplate || this.TemplateItemsFromInternalList.Count() + this._templates.Count() < this._grid.Rows.Count - this._grid.Rows.Fixed;
			}
		}

		public override bool Savable {
			get {
				if (this.HasNoneTemplates && this._assessmentItem.GetAllTemplatesAccountingDegreeInternal().None()) return false;
				// An invalid account selection blocks saving even when every template would be
				// valid.
				if (this._isInvalidAccountAssignment) return false;
				if (this.HasNoneTemplates) return true;
				return this.AreTemplatesValid;
			}
		}

		/// <summary>
		/// Builds the data records to store: one record for each brand-new item, plus one for each
		/// existing item whose percent or text now differs from the last stored item for its
		/// account.
		/// </summary>
		public IEnumerable<TemplateAccountingDegreeInternalItemData> TemplateItemsDataToAdd {
			get {
				List<TemplateAccountingDegreeInternalItemData> result = new List<TemplateAccountingDegreeInternalItemData>();
				List<ITemplateAccountingDegreeInternalItem> newItems = this.TemplateItemsToAdd.ToList();
				// New items take their own current percent and text.
				result.AddRange(newItems.Select(ti => new TemplateAccountingDegreeInternalItemData(ti, ti.PercentBook, ti.Text)));
				// For items that already exist, the stored item for the account is the owner of
				// the new data record, and only changed ones are included, judged by
				// EqualsToEditableData.
				result.AddRange(
					from item in this.TemplateItemsFromInternalList.Where(item => !newItems.Contains(item))
					select new { item, currentItem = this._assessmentItem.GetTemplateAccountingDegreeInternalItems(item.Account).Last() }
						into e
						where !e.currentItem.EqualsToEditableData(e.item)
						select new TemplateAccountingDegreeInternalItemData(e.currentItem, e.item.PercentBook, e.item.Text));
				return result;
			}
		}

		/// <summary>
		/// Every item of every working clone, in template order.
		/// </summary>
		private IEnumerable<ITemplateAccountingDegreeInternalItem> TemplateItemsFromInternalList { get { return this._templates.SelectMany(t => t.GetTemplateItems()); } }
		/// <summary>
		/// Items whose account has no stored item on the assessment item.
		/// </summary>
		public IEnumerable<ITemplateAccountingDegreeInternalItem> TemplateItemsToAdd { get { return this._templates.SelectMany(t => t.GetTemplateItems()).WhereNot(item => this._assessmentItem.HasTemplateAccountingDegreeInternalItem(item.Account)); } }
		/// <summary>
		/// Stored items whose Id no longer occurs among the clones' items. This relies on reused
		/// items keeping their Id, which is why existing items are cloned rather than recreated.
		/// </summary>
		public IEnumerable<ITemplateAccountingDegreeInternalItem> TemplateItemsToDelete { get { return this._assessmentItem.GetAllTemplatesAccountingDegreeInternal().SelectMany(t => t.GetTemplateItems()).Where(item => !this.TemplateItemsFromInternalList.Any(internalItem => internalItem.Id == item.Id)); } }

		/// <summary>
		/// Reloads from the same assessment item, discarding all edits.
		/// </summary>
		public override void Clear() { this.Set(this._assessmentItem); }
		private void ComboBoxAccounts_KeyDown(object sender, KeyEventArgs e) { this.Grid_KeyDown(sender, e); }

		private void ComboBoxAccounts_SelectedChanged(object sender, EventArgs e) {
			IInternalAccount account = this._comboBoxAccounts.Selected as IInternalAccount;
			if (account != null) {
				this._isInvalidAccountAssignment = false;
				// A row without UserData is still pending; ProcessCellAccount handles that case
				// when the cell is committed.
				if (((RowCol)this.CurrentRow).UserData != null) {
					ITemplateAccountingDegreeInternal template = this.GetCurrentTemplate(account.Type);
					ITemplateAccountingDegreeInternalItem newItem = this.GetExistingOrCreateNewTemplateItem(account);
					template.Add(newItem);
					this.ProcessAccountChanged(newItem, template);
					this.OnChanged();
				}
			} else { this._isInvalidAccountAssignment = true; }
		}

		private void ComboBoxAccountTypes_KeyDown(object sender, KeyEventArgs e) { this.Grid_KeyDown(sender, e); }

		private void Grid_AfterRowColChange(object sender, RangeEventArgs e) {
			// The shared context follows the cursor and holds the account of the current item row,
			// or nothing.
			this.Context.Clear();
			if (this.IsCursorInTemplateItemRow) this.Context.Set(this.CurrentTemplateItem.Account);
			IInternalAccountType newType = (IInternalAccountType)this._comboBoxAccountTypes.Selected;
			// Opens the account-type editor automatically only when the user moves into the type
			// column of the last row while a new template is being added (button disabled), no
			// type is chosen yet and no row awaits an account.
			if (e.NewRange.ContainsCol(this.IndexColumnAccountType) && this.IsLastRow && newType == null && this._toolStripButtonAddTemplate.Enabled == false && this._hasInCompleteAccountAssignment == false) {
				this.ConfigureComBoxAccountTypes();
				this._grid.StartEditing(this.CurrentRow.Index, this.IndexColumnAccountType);
			}
		}

		private void Grid_BeforeSelChange(object sender, RangeEventArgs e) {
			// When leaving the type cell of a new last row that has no template yet, a chosen type
			// is committed at once. The selection change is cancelled because
			// ProcessCellAccountType has already moved editing to the new account row. Without a
			// valid choice, nothing else is done.
			if (e.OldRange.ContainsCol(this.IndexColumnAccountType) && this.IsLastRow && !this.IsTemplateItemRow(e.NewRange.TopRow) && this.CurrentTemplate == null) {
				if (this._comboBoxAccountTypes.Selected is IInternalAccountType && this._hasInCompleteAccountAssignment == false) {
					this.ProcessCellAccountType();
					e.Cancel = true;
				}
				return;
			}
			// Template rows show no account editor. Because && binds tighter than ||, the combo
			// box is set as editor for item rows in the account column and for any cell on the
			// last row.
			if (e.NewRange.ContainsCol(this.IndexColumnAccount) && this.IsTemplateRow(e.NewRange.TopRow)) ((RowCol)this._grid.Cols[_COLUMN_ACCOUNT]).Editor = null;
			else if (e.NewRange.ContainsCol(this.IndexColumnAccount) && this.IsTemplateItemRow(e.NewRange.TopRow) || this.IsLastRow) ((RowCol)this._grid.Cols[_COLUMN_ACCOUNT]).Editor = this._comboBoxAccounts;
			else if (e.NewRange.ContainsCol(this.IndexColumnPercendBook) || e.NewRange.ContainsCol(this.IndexColumnText)) { if (this.IsLastRow && this._hasInCompleteAccountAssignment) e.Cancel = true; }
		}

		private void Grid_KeyDown(object sender, KeyEventArgs e) {
			// Keys on header rows are ignored.
			if (this._grid.Row < this._grid.Rows.Fixed) return;
			switch (e.KeyCode) {
			case Keys.Escape:
				e.Handled = true;
				this.PerformKeyEscape();
				break;
			case Keys.Enter:
				e.Handled = true;
				e.SuppressKeyPress = true;
				this.PerformKeyEnter();
				break;
			case Keys.F4:
				// Shift+F4 deletes all templates, and plain F4 deletes only the current template;
				// other modifier combinations do nothing.
				if (e.Shift) {
					e.Handled = true;
					this.PerformShiftKeyF4();
				} else if (e.Modifiers == Keys.None) {
					e.Handled = true;
					this.PerformKeyF4();
				}
				break;
			case Keys.Tab:
				e.Handled = true;
				this.PerformKeyTab();
				break;
			case Keys.Add:
				// Ctrl+Plus behaves like the Add button, and only while that button is enabled.
				if ((e.Modifiers & Keys.Control) == Keys.Control && this._toolStripButtonAddTemplate.Enabled) {
					this.ToolStripButtonAddTemplate_Click(this, EventArgs.Empty);
					e.Handled = true;
				}
				break;
			case Keys.Subtract:
				// Ctrl+Minus is a shortcut for deleting the current template, the same as F4.
				if ((e.Modifiers & Keys.Control) == Keys.Control) {
					this.PerformKeyF4();
					e.Handled = true;
				}
				break;
			case Keys.Delete:
				this.PerformKeyDelete();
				e.Handled = true;
				break;
			default: break;
			}
			// Raised after every key, including unhandled ones, so the host can refresh its
			// Modified and Savable state.
			this.OnChanged();
		}

		/// <summary>
		/// Handles keys while an editor is open. Here F4 always means deleting a single template,
		/// whether or not Shift is held. ProcessCell raises OnChanged itself, so no separate call
		/// is needed.
		/// </summary>
		private void Grid_KeyDownEdit(object sender, KeyEditEventArgs e) {
			if (this._grid.Row < this._grid.Rows.Fixed) return;
			switch (e.KeyCode) {
			case Keys.Escape: e.Handled = true; this.PerformKeyEscape(); return;
			case Keys.Enter: e.Handled = true; this.PerformKeyEnter(); return;
			case Keys.F4: e.Handled = true; this.PerformKeyF4(); return;
			case Keys.Tab: this.PerformKeyTab(); e.Handled = true; return;
			case Keys.Delete: this.PerformKeyDelete(); e.Handled = true; return;
			default: return;
			}
		}

		private void Grid_StartEdit(object sender, RowColEventArgs e) {
			IInternalAccount account = this._comboBoxAccounts.Selected as IInternalAccount;
			ITemplateAccountingDegreeInternal template = null;
			if (account != null) template = this.GetCurrentTemplate(account.Type);
			// Template rows allow editing only the type column, and item rows never allow it.
			if (this.IsCursorInTemplateRow && e.Col != this.IndexColumnAccountType) { e.Cancel = true; return; }
			if (this.IsCursorInTemplateItemRow && e.Col == this.IndexColumnAccountType) { e.Cancel = true; return; }
			// Reloads the combo box with the accounts of the row's own type before the editor
			// opens.
			if (this.IsCursorInTemplateItemRow && e.Col == this.IndexColumnAccount) { this.ConfigureComboBoxAccounts(this.CurrentTemplateItem.Account.Type); return; }
			// Commits an account that is already selected but not yet in its template.
			if (account != null && template != null && template.HasTemplateItem(account) == false) this.ProcessCellAccount();
		}

		private void ToolStripButtonAddTemplate_Click(object sender, EventArgs e) {
			// A new template may be started only when every existing one is complete; the button
			// stays disabled until the new one is complete.
			if (this._templates.Any(t => t.IsComplete == false) == false) {
				this.ConfigureComBoxAccountTypes();
				this.AddTemplateRow();
				this._toolStripButtonAddTemplate.Enabled = false;
				this._comboBoxAccountTypes.DroppedDown = true;
				this._grid.StartEditing(this.CurrentRow.Index, this.IndexColumnAccountType);
			}
		}

		public ITemplateAccountingDegreeInternal GetFirstDividedTemplate() { return Lib.Util.GetFirstDividedTemplateAccountingDegreeInternal(this._templates); }

		public void Set(IAssessmentItemBase assessmentItem) {
			// A null argument is ignored and keeps the current state.
			if (assessmentItem != null) {
				this._assessmentItem = assessmentItem;
				this._templates.Clear();
				// Clones keep grid edits off the stored templates until the caller saves them.
				foreach (ITemplateAccountingDegreeInternal t in this._assessmentItem.GetAllTemplatesAccountingDegreeInternal()) { this._templates.Add((ITemplateAccountingDegreeInternal)t.Clone()); }
				this.BuildGrid();
				this._toolStripButtonAddTemplate.Enabled = true;
				this._hasInCompleteAccountAssignment = false;
			}
		}

		/// <summary>
		/// Adds rows preset with a percentage but no account, and marks an account assignment as
		/// pending if at least one row was added.
		/// </summary>
		private void AddPreConfiguredTemplateItemRows(IEnumerable<ITemplateAccountingDegreeInternalItem> templateItems) {
			foreach (ITemplateAccountingDegreeInternalItem templateItem in templateItems) { this.AddTemplateItemRow(templateItem); }
			if (templateItems.Any()) this._hasInCompleteAccountAssignment = true;
		}

		/// <summary>
		/// The row gets no UserData, so it stays pending until ProcessCellAccount assigns an item;
		/// IsNextRowPreConfiguredTemplateItemRow finds it by its percent cell.
		/// </summary>
		private void AddTemplateItemRow(ITemplateAccountingDegreeInternalItem templateItem) {
			Row newRow = this._grid.Rows.Add();
			int index = this.IndexColumnPercendBook;
			this._grid.SetData(newRow.Index, index, this._accountingUnit.ToString(templateItem.PercentBook));
		}

		private void AddTemplateRow() {
			Row newRow = this._grid.Rows.Add();
			this._grid.StartEditing(newRow.Index, this.IndexColumnAccountType);
		}

		/// <summary>
		/// Rebuilds every data row from _templates, so rows without UserData disappear.
		/// </summary>
		private void BuildGrid() {
			this.ClearControls();
			foreach (ITemplateAccountingDegreeInternal t in this._templates) { this.BuildTemplateRows(t); }
		}

		private void BuildRow(ITemplateAccountingDegreeInternal template) {
			Row newRow = this._grid.Rows.Add();
			((RowCol)newRow).UserData = template;
			newRow[_COLUMN_ACCOUNT_TYPE] = template.InternalAccountType.ToString();
		}

		private void BuildRow(ITemplateAccountingDegreeInternalItem templateItem) {
			Row newRow = this._grid.Rows.Add();
			((RowCol)newRow).UserData = templateItem;
			newRow[_COLUMN_ACCOUNT] = templateItem.Account.ToString();
			newRow[_COLUMN_PERCENT_BOOK] = this._accountingUnit.ToString(templateItem.PercentBook);
			newRow[_COLUMN_TEXT] = templateItem.Text;
		}

		private void BuildTemplateRows(ITemplateAccountingDegreeInternal template) {
			this.BuildRow(template);
			foreach (ITemplateAccountingDegreeInternalItem templateItem in template.GetTemplateItems()) { this.BuildRow(templateItem); }
		}

		private void ClearControls() {
			if (!this.IsDisposed) {
				// Clears the cursor before the rows are cut back to the header rows.
				this._grid.Row = -1;
				this._grid.Rows.Count = this._grid.Rows.Fixed;
				this._comboBoxAccountTypes.Clear();
				this._comboBoxAccounts.Clear();
			}
		}

		private void ConfigureComboBoxAccounts(IAccountType accountType) {
			this._comboBoxAccounts.Clear();
			// If no template of that type exists, the combo box stays empty and the column editor
			// is left unchanged.
			ITemplateAccountingDegreeInternal template = this.GetCurrentTemplate(accountType);
			if (template != null) {
				this._comboBoxAccounts.Add(template.InternalAccountType.GetAvailableAccounts());
				((RowCol)this._grid.Cols[_COLUMN_ACCOUNT]).Editor = this._comboBoxAccounts;
			}
		}

		private void ConfigureComBoxAccountTypes() {
			this._comboBoxAccountTypes.Clear();
			if (this._assessmentItem.Proceeding.GetAccountConfigurationsPeriodicalCommitment().Any()) {
				// Offers the internal account types found among the contra accounts of the
				// proceeding's periodical commitment configurations. Each distinct type is
				// expanded through GetSet. The proceeding's own degree-internal type is skipped,
				// as is any type that already has a template, so each type gets at most one
				// template.
				foreach (IAccountType account in this._assessmentItem.Proceeding.GetAccountConfigurationsPeriodicalCommitment().Select(ac => ac.AccountContra.Type).Distinct().SelectMany(at => at.GetSet().Where(item => item is IInternalAccountType))) {
					if (account != this._assessmentItem.Proceeding.AccountTypeDegreeInternal && this.HasTemplateInInternalList(account as IInternalAccountType) == false) this._comboBoxAccountTypes.Add(account);
				}
			}
		}

		private void CreateAccountingUnitPercentage() {
			this._accountingUnit = new AccountingUnit(2);
			// A single percentage entry that uses the current culture's percent symbol.
			this._accountingUnit.Add(new AccountingUnitData(this._accountingUnit, 100.ToString(), Properties.Resources.CaptionPercent, string.Empty, 1, System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol));
		}

		/// <summary>
		/// Returns null when no template has that type.
		/// </summary>
		private ITemplateAccountingDegreeInternal GetCurrentTemplate(IAccountType accountType) { return this._templates.FirstOrDefault(t => t.InternalAccountType == accountType); }

		/// <summary>
		/// A clone of the last stored item for the account is used so its Id survives. Otherwise
		/// TemplateItemsToDelete would list it and TemplateItemsToAdd would add a duplicate. The
		/// clone keeps edits off the stored item, so TemplateItemsDataToAdd sees them.
		/// </summary>
		private ITemplateAccountingDegreeInternalItem GetExistingOrCreateNewTemplateItem(IInternalAccount account) {
			// An account never stored gets a fresh item bound to the assessment item.
			if (this._assessmentItem.HasTemplateAccountingDegreeInternalItem(account) == false) {
				return new TemplateAccountingDegreeInternalItem(this._assessmentItem, account);
			} else {
				return (ITemplateAccountingDegreeInternalItem)this._assessmentItem.GetTemplateAccountingDegreeInternalItems(account).Last().Clone();
			}
		}

		private Row GetNextRow() {
			// Callers check IsLastRow first; reaching the end here throws.
			if (this.IsLastRow) throw new InvalidOperationException("IsLastRow");
			return this._grid.Rows[this._grid.Row + 1];
		}

		private bool HasTemplateInInternalList(IInternalAccountType accountType) { return this._templates.Exists(template => template.InternalAccountType == accountType); }

		private bool IsNextRowPreConfiguredTemplateItemRow() {
			if (this.IsLastRow) return false;
			Row nextRow = this.GetNextRow();
			// Any row whose percent cell holds data counts, which includes rows preset by
			// AddPreConfiguredTemplateItemRows.
			return this._grid.GetData(nextRow.Index, _COLUMN_PERCENT_BOOK) != null;
		}

		private bool IsTemplateItemRow(int index) {
			// Range rows can be -1 when nothing is selected, and indices past the end count as no
			// row.
			if (index == -1 || index > this._grid.Rows.Count - 1) return false;
			return ((RowCol)this._grid.Rows[index]).UserData is ITemplateAccountingDegreeInternalItem;
		}

		private bool IsTemplateRow(int index) {
			if (index == -1 || index > this._grid.Rows.Count - 1) return false;
			return ((RowCol)this._grid.Rows[index]).UserData is ITemplateAccountingDegreeInternal;
		}

		private void PerformKeyDelete() {
			// Removes the item from its template, then rebuilds. Template rows are left alone,
			// since deleting them uses F4.
			if (this.IsCursorInTemplateItemRow) {
				this.GetCurrentTemplate(this.CurrentTemplateItem.Account.Type).Remove(this.CurrentTemplateItem);
				this.BuildGrid();
			}
			// Rebuilding also drops any pending row that has no UserData.
			if (!this.IsCursorInTemplateRow) { this.BuildGrid(); }
		}

		private void PerformKeyEnter() { this.ProcessCell(); }

		/// <summary>
		/// Needs a Yes answer (No is the default button) before edits are discarded.
		/// </summary>
		private void PerformKeyEscape() { if (MessageBox.Show(Properties.Resources.QuestionTextCancel, Properties.Resources.QuestionCaptionCancel, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) this.Clear(); }

		private void PerformKeyF4() {
			if (this.IsCursorInTemplateRow && MessageBox.Show(Properties.Resources.QuestionTextDeleteAccountTypeInTemplate, Properties.Resources.QuestionCaptionDeleteAccountTypeInTemplate, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
				// Removes the template together with all its items; the rebuilt grid no longer
				// shows them.
				this._templates.Remove(this.CurrentTemplate);
				this.BuildGrid();
				this._toolStripButtonAddTemplate.Enabled = true;
				this.OnChanged();
			}
		}

		private void PerformKeyTab() { this.ProcessCell(); }

		private void PerformShiftKeyF4() {
			if (this.IsCursorInTemplateRow && MessageBox.Show(Properties.Resources.QuestionTextDeleteCompleteTemplate, Properties.Resources.QuestionCaptionDeleteCompleteTemplate, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
				// Removes every template; if any were stored, Modified then reports true.
				this._templates.Clear();
				this.BuildGrid();
				this._toolStripButtonAddTemplate.Enabled = true;
				this.OnChanged();
			}
		}

		private void ProcessAccountChanged(ITemplateAccountingDegreeInternalItem newTemplateItem, ITemplateAccountingDegreeInternal template) {
			// When an item row's account is replaced, the new item takes over the old row's
			// percent and text. The old item is removed from the template, and the row then points
			// at the new item.
			if (this.IsCursorInTemplateItemRow) {
				newTemplateItem.Add(new TemplateAccountingDegreeInternalItemData(newTemplateItem, this.CurrentTemplateItem.PercentBook, this.CurrentTemplateItem.Text));
				template.Remove(this.CurrentTemplateItem);
				((RowCol)this.CurrentRow).UserData = newTemplateItem;
			}
		}

		private void ProcessCell() {
			// Updates are batched to avoid repainting mid-step. FinishEditing commits the open
			// editor first, so the cell value and combo box selection reflect the entry.
			this._grid.BeginUpdate();
			this._grid.FinishEditing();
			switch (this._grid.Cols[this._grid.Col].Name) {
			case _COLUMN_ACCOUNT_TYPE:
				this.ProcessCellAccountType();
				break;
			case _COLUMN_ACCOUNT:
				this.ProcessCellAccount();
				break;
			case _COLUMN_PERCENT_BOOK:
				this.ProcessCellPercentBook();
				break;
			case _COLUMN_TEXT:
				this.ProcessCellText();
				break;
			}
			this._grid.EndUpdate();
			this.OnChanged();
		}

		private void ProcessCellAccount() {
			IInternalAccount account = this._comboBoxAccounts.Selected as IInternalAccount;
			if (account != null) {
				ITemplateAccountingDegreeInternal template = this.GetCurrentTemplate(account.Type);
				ITemplateAccountingDegreeInternalItem newTemplateItem = this.GetExistingOrCreateNewTemplateItem(account);
				template.Add(newTemplateItem);
				// A pending row becomes a real item row here; an existing item row is instead
				// re-pointed by ProcessAccountChanged.
				if (((RowCol)this.CurrentRow).UserData == null) {
					((RowCol)this.CurrentRow).UserData = newTemplateItem;
					this._hasInCompleteAccountAssignment = false;
					decimal percent = 0;
					// A parsed value of zero counts the same as an empty cell.
					if (this._grid[((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook] != null) percent = this._accountingUnit.Parse(this._grid[((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook].ToString(), true);
					bool isPercentFilled = percent != decimal.Zero;
					if (isPercentFilled == false) {
						// An empty percent is filled with the template's difference to 100
						// percent, and the editor stays on the percent cell so the user can adjust
						// it. A row preset with, say, 25 keeps 25, and the editor jumps to the
						// text cell.
						percent = template.CalculateDifferenceTo100Percent();
						this._grid.SetData(((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook, this._accountingUnit.ToString(percent));
					} else percent = this._accountingUnit.Parse(this._grid[((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook].ToString(), true);
					newTemplateItem.Add(new TemplateAccountingDegreeInternalItemData(newTemplateItem, percent, string.Empty));
					this._grid.StartEditing(((RowCol)this.CurrentRow).Index, isPercentFilled ? this.IndexColumnText : this.IndexColumnPercendBook);
				} else this.ProcessAccountChanged(newTemplateItem, template);
				// The Add button is enabled again only once this template is complete.
				this._toolStripButtonAddTemplate.Enabled = template.IsComplete;
			}
		}

		private void ProcessCellAccountType() {
			IInternalAccountType type = (IInternalAccountType)this._comboBoxAccountTypes.Selected;
			// Without a chosen type, the type editor is reopened.
			if (type == null) {
				this._grid.StartEditing(this.CurrentRow.Index, this.IndexColumnAccountType);
				return;
			}
			// Only a new last row without a template creates one; other type cells are not changed
			// here.
			if (this.CurrentTemplate == null && this.IsLastRow) {
				TemplateAccountingDegreeInternal newTemplate = new TemplateAccountingDegreeInternal(type);
				this._templates.Add(newTemplate);
				((RowCol)this.CurrentRow).UserData = newTemplate;
				// Clearing the selection lets Grid_AfterRowColChange offer the type list again
				// later.
				this._comboBoxAccountTypes.Selected = null;
				this.ConfigureComboBoxAccounts(type);
				Row newRow = this._grid.Rows.Add();
				// The row added below waits for its first account.
				this._hasInCompleteAccountAssignment = true;
				this._grid.StartEditing(newRow.Index, this.IndexColumnAccount);
			}
		}

		private void ProcessCellPercentBook() {
			// Acts only on rows bound to the concrete item class; other rows are ignored.
			TemplateAccountingDegreeInternalItem templateItem = ((RowCol)this.CurrentRow).UserData as TemplateAccountingDegreeInternalItem;
			if (templateItem != null) {
				string cellInput = this.RemovePercentSymbol(this.CurrentCellInput);
				// Input is parsed with the assessment item's unit once the percent symbol is
				// stripped, then redisplayed in this control's percent format.
				decimal percentBook = this._assessmentItem.AccountingUnit.Parse(cellInput, false);
				this._grid.SetData(((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook, this._accountingUnit.ToString(percentBook));
				templateItem.GetLast().PercentBook = percentBook;
				ITemplateAccountingDegreeInternal currentTemplate = this.GetCurrentTemplate(templateItem.Account.Type);
				this._toolStripButtonAddTemplate.Enabled = currentTemplate.IsComplete;
				// While the last row of an incomplete template is being filled and another type
				// already has a divided template with a different item count, the new template
				// copies that split. For example, with a 30/70 split, entering 30 matches the 30
				// item and adds one row preset to 70. Entering 50 matches nothing, so the value
				// becomes 30 (the first item), and a 70 row is still added.
				if (this.IsLastRow && currentTemplate.IsComplete == false && this.HasAnyDividedTemplate && this.GetFirstDividedTemplate().InternalAccountType != templateItem.Account.Type
					&& currentTemplate.GetTemplateItems().Count() != this.GetFirstDividedTemplate().GetTemplateItems().Count()) {
					ITemplateAccountingDegreeInternal firstDividedTemplate = this.GetFirstDividedTemplate();
					ITemplateAccountingDegreeInternalItem item = firstDividedTemplate.GetTemplateItems().FirstOrDefault(ti => decimal.Compare(ti.PercentBook, percentBook) == 0);
					if (item == null) {
						item = firstDividedTemplate.GetTemplateItems().First();
						templateItem.GetLast().PercentBook = item.PercentBook;
						this._grid.SetData(((RowCol)this.CurrentRow).Index, this.IndexColumnPercendBook, this._accountingUnit.ToString(item.PercentBook));
					}
					// Preset rows for every other percentage of the divided template wait for
					// their accounts.
					this.AddPreConfiguredTemplateItemRows(firstDividedTemplate.GetTemplateItems().Where(ti => !item.Equals(ti)));
				}
				this._grid.StartEditing(((RowCol)this.CurrentRow).Index, this.IndexColumnText);
			}
		}

		private void ProcessCellText() {
			TemplateAccountingDegreeInternalItem templateItem = ((RowCol)this.CurrentRow).UserData as TemplateAccountingDegreeInternalItem;
			if (templateItem != null) {
				templateItem.GetLast().Text = this.CurrentCellInput;
				ITemplateAccountingDegreeInternal currentTemplate = this.GetCurrentTemplate(templateItem.Account.Type);
				// A complete template ends the entry; otherwise the editor moves to an account
				// cell for the next item.
				if (currentTemplate != null && currentTemplate.IsComplete == false) {
					this.ConfigureComboBoxAccounts(currentTemplate.InternalAccountType);
					int index;
					// On the last row, a new row is appended.
					if (this.IsLastRow) {
						index = this._grid.Rows.Add().Index;
						this._hasInCompleteAccountAssignment = true;
					} else if (this.IsNextRowPreConfiguredTemplateItemRow() == false) {
						index = this.CurrentRow.Index + 1;
						this._grid.Rows.Insert(index);
						this._hasInCompleteAccountAssignment = true;
					} else index = this.GetNextRow().Index;
					this._grid.StartEditing(index, this.IndexColumnAccount);
				}
			}
		}

		/// <summary>
		/// Cuts the text from the first percent symbol to the end, so "25 %" becomes "25 "; text
		/// without the symbol is returned unchanged.
		/// </summary>
		private string RemovePercentSymbol(string percentBook) {
			int index = percentBook.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol);
			if (index > -1) return percentBook.Remove(index);
			return percentBook;
		}
	}
}
