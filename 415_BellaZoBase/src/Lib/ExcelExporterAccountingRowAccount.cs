/*
 * Writes accounting rows into a worksheet, one cell per configured column, using the inherited
 * writing and styling helpers. The constructor checks that hidden and dynamic column keys all
 * appear in the column list, then derives the visible columns. WriteRow colours the row by account
 * degree, writes a 1/0 sum indicator, sends every column through WriteColumn, can strike out a row
 * made only of cancellations, and then moves CurrentRowIndex down. RunningBalance carries over
 * between WriteRow calls, so balance cells depend on the order in which rows are written. Column
 * widths and SUMIF totals are set by separate protected methods.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BellaZo.Base.Lib {

	public class ExcelExporterAccountingRowAccount : ExcelExporterBase {

		/// <summary>
		/// Row text colours chosen by SetDefaultStyleByAccountDegree; other degrees keep the
		/// current colour.
		/// </summary>
		readonly Color _textColorInternalAccount = Color.DarkBlue;
		readonly Color _textColorMainAccount = Color.Black;
		readonly Color _textColorOpenItemAccount = Color.Green;

		/// <summary>
		/// Grows with every written balance cell and is never reset here, so each value is the
		/// total of all rows written before it plus this one.
		/// </summary>
		protected decimal RunningBalance;

		/// <summary>
		/// Any hidden column or dynamic key that is missing from columns fails validation. The
		/// hidden check reports the name "columns". Except also removes duplicates, so
		/// VisibleColumns holds each name only once. AssignIndexFirstAndSecondVisibleColumns must
		/// run after Columns and VisibleColumns are set, because HiddenColumns is derived from
		/// them.
		/// </summary>
		public ExcelExporterAccountingRowAccount(IAccountingUnit accountingUnit, string[] columns, string[] hiddenColumns, Dictionary<string, ReportColumnProxy> dynamicColumns) : base(accountingUnit) {
			Condition.ArgumentIsNotNull(columns, nameof(columns));
			Condition.ArgumentIsNotNull(hiddenColumns, nameof(hiddenColumns));
			Condition.ArgumentIsNotNull(dynamicColumns, nameof(dynamicColumns));
			Condition.ArgumentIs(hiddenColumns, o => o.All(h => columns.Any(c => c == h)), nameof(columns));
			Condition.ArgumentIs(dynamicColumns, dc => dc.All(d => columns.Any(c => c == d.Key)), nameof(dynamicColumns));
			Columns = columns;
			VisibleColumns = Columns.Except(hiddenColumns).ToArray();
			DynamicColumns = dynamicColumns;
			UseDefaultRowStyle = true;
			ColumnSumIndicator = 1;
			AssignIndexFirstAndSecondVisibleColumns();
			DocumentExportResult = null;
		}

		protected int ColumnSumIndicator { get; set; }
		protected DocumentExportResult DocumentExportResult { get; set; }
		protected Dictionary<string, ReportColumnProxy> DynamicColumns { get; private set; }
		/// <summary>
		/// Recomputed on every access from Columns and VisibleColumns, not stored.
		/// </summary>
		protected string[] HiddenColumns => Columns.Except(VisibleColumns).ToArray();
		protected int IndexFirstVisibleColumn { get; private set; }
		protected int IndexSecondVisibleColumn { get; private set; }
		public bool ShowColumnBalance { get; set; }
		public bool ShowCompressed { get; set; }
		public bool StrikeoutCancelation { get; set; }
		public bool UseDefaultRowStyle { get; set; }

		/// <summary>
		/// The row index is captured before any cell is written, so styling, the indicator and
		/// strikeout all hit the same row. Only the final increment moves later calls to the next
		/// row.
		/// </summary>
		public void WriteRow(RowOutputAccountingRowAccount output, int firstColumn) {
			Condition.ArgumentIsNotNull(output, nameof(output));
			Condition.ArgumentIs(output, o => o.AccountingCircle.IsNotNull(), "output.AccountingCircle");
			Condition.ArgumentIs(output, o => o.RowAccounts.IsNotNull(), "output.RowAccounts");
			var row = CurrentRowIndex;
			if (UseDefaultRowStyle) {
				FormatAsDetailData();
				SetDefaultStyleByAccountDegree(row, output.Account.Degree);
			}
			WriteAccountSumIndicator(output.Account, row, firstColumn);
			var colIndex = firstColumn;
			// colIndex advances for every column, hidden ones included, so cell positions always
			// match positions in Columns.
			Array.ForEach(Columns, c => WriteColumn(c, output, colIndex++));
			if (StrikeoutCancelation) {
				// Every AccountingRow must be an AccountingCircleRow or the cast throws. All
				// returns true for an empty RowAccounts, so such a row would also be struck out.
				if (output.RowAccounts.All(ra => ((AccountingCircleRow)ra.AccountingRow).IsCancelation)) {
					SetStyleStrikeOut(new[] { row });
				}
			}
			CurrentRowIndex++;
		}

		/// <summary>
		/// The second index is searched starting from the first, so the first must be assigned
		/// before it.
		/// </summary>
		protected void AssignIndexFirstAndSecondVisibleColumns() {
			IndexFirstVisibleColumn = this.GetIndexFirstVisibleColumn(Columns, HiddenColumns);
			IndexSecondVisibleColumn = this.GetIndexNextVisibleColumn(Columns, HiddenColumns, IndexFirstVisibleColumn);
		}

		/// <summary>
		/// Hook for subclasses: the base version returns the default length it is given unchanged.
		/// </summary>
		protected virtual int GetLengthColumnHeading(string column, int defaultLengthMergedHeading) => defaultLengthMergedHeading;

		protected bool IsHidden(int column) => !IsVisibleColumn(Columns[column]);

		/// <summary>
		/// Hides the base method. Each fixed column gets a width by name, and then the dynamic
		/// columns are sized starting at the worksheet position of the first dynamic key. For
		/// example, with firstDataColumn 2 and that key at index 5 in Columns, they start at column
		/// 7.
		/// </summary>
		protected new void SetDefaultColumnWidth(int firstDataColumn, bool mergedColumnHeadings = true) {
			var colIndex = firstDataColumn;
			Array.ForEach(Columns, c => SetColumnWidthFixedColumns(c, colIndex++, mergedColumnHeadings));
			if (DynamicColumns.Any()) {
				var dynamicColStart = firstDataColumn + GetColumnIndex(DynamicColumns.First().Key);
				SetColumnsWidthDynamicColumns(dynamicColStart, DynamicColumns);
			}
		}

		/// <summary>
		/// Writes the formula into the current row, passing the row above as the last row. For
		/// example, columnIndex 3 with firstDataColumn 2 targets column 5. CurrentRowIndex is not
		/// advanced.
		/// </summary>
		protected void SetSumIfFormula(int columnIndex, int firstDataColumn, int sumIndicator) {
			var col = firstDataColumn + columnIndex;
			WriteSumIfFormula(CurrentRowIndex, col, firstDataColumn, CurrentRowIndex - 1, sumIndicator);
			SetCurrencyFormat(CurrentRowIndex, col, CurrentRowIndex, col);
		}

		/// <summary>
		/// Same as the overload above, but formats the total in the given accounting unit.
		/// </summary>
		protected void SetSumIfFormula(int columnIndex, int firstDataColumn, int sumIndicator, IAccountingUnit accountingUnit) {
			var col = firstDataColumn + columnIndex;
			WriteSumIfFormula(CurrentRowIndex, col, firstDataColumn, CurrentRowIndex - 1, sumIndicator);
			SetCurrencyFormat(CurrentRowIndex, col, CurrentRowIndex, col, accountingUnit);
		}

		/// <summary>
		/// Only Environment.NewLine sequences are replaced; other line-break characters are kept.
		/// </summary>
		string AdjustText(string memo) => memo.Replace(Environment.NewLine, " ");

		/// <summary>
		/// Keeps distinct non-empty texts. Texts "A", "A", "B" give two entries, so the count-based
		/// text with 2 is returned. A single text is returned as is, and no text gives an empty
		/// string.
		/// </summary>
		string GetAccountingRowText(IEnumerable<AccountingRowAccount> rowAccounts) {
			var texts = rowAccounts.Select(r => r.Text).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
			return texts.AreMultiple() ? string.Format(ReportsLib.Properties.Resources.MiscQuantified, texts.Count) : texts.SingleOrDefault() ?? string.Empty;
		}

		/// <summary>
		/// Column names not listed here get no width from this method, for example ColumnSource,
		/// ColumnAccountDegree, the creation-user columns and dynamic columns.
		/// </summary>
		void SetColumnWidthFixedColumns(string column, int colIndex, bool mergedColumnHeadings = true) {
			switch (column) {
				case "ColumnJournal":
					SetColumnWidth(colIndex, 8);
					break;
				case "ColumnCreationTime":
					SetColumnWidth(colIndex, 18);
					break;
				case "ColumnAssessmentNumber":
				case "ColumnDocumentTypeNumber":
				case "ColumnMandatoryClientNumber":
				case "ColumnMainAccountTypeNumber":
				case "ColumnAccountTypeNumber":
				case "ColumnMainAccountNumber":
				case "ColumnAccountNumber":
				case "ColumnContraAccountNumber":
				case "ColumnAccountingUnitNumber":
					// Without merged headings, the width comes from GetLengthColumnHeading, which
					// defaults to 10.
					SetColumnWidth(colIndex, mergedColumnHeadings ? 10 : GetLengthColumnHeading(column, 10));
					break;
				case "ColumnContraAccountTypeNumber":
					if (mergedColumnHeadings) {
						// With merged headings, the width is 10 when the name column is visible
						// and 15 otherwise, so the number column has room when it stands alone.
						SetDefaultColumnWidthNumber(colIndex, "ColumnContraAccountTypeName", 15);
					} else {
						SetColumnWidth(colIndex, GetLengthColumnHeading(column, 10));
					}
					break;
				case "ColumnDocumentNumber":
					SetColumnWidth(colIndex, 26);
					break;
				case "ColumnDocumentTypeName":
				case "ColumnAccountingUnitName":
				case "ColumnContraAccountTypeName":
				case "ColumnContraAccountName":
				case "ColumnMandatoryClientName":
				case "ColumnMainAccountTypeName":
				case "ColumnAssessmentName":
				case "ColumnAccountTypeName":
				case "ColumnMainAccountName":
				case "ColumnAccountName":
					SetColumnWidth(colIndex, 30);
					break;
				case "ColumnAccountingDate":
					SetColumnWidth(colIndex, 15);
					break;
				case "ColumnDocumentDate":
					SetColumnWidth(colIndex, 12);
					break;
				case "ColumnAccountingUnitFactor":
				case "ColumnDebit":
				case "ColumnCredit":
				case "ColumnAccountingUnitQuantity":
					SetColumnWidth(colIndex, 15);
					break;
				case "ColumnAccountingCircleText":
				case "ColumnAccountingText":
				case "ColumnMemo":
					SetColumnWidth(colIndex, 30);
					break;
				case "ColumnBalance":
					SetColumnWidth(colIndex, 15);
					break;
			}
		}

		void SetDefaultColumnWidthNumber(int colIndexNumber, string columnName, int lengthIfNameNotVisible) =>
			SetColumnWidth(colIndexNumber, IsVisibleColumn(columnName) ? 10 : lengthIfNameNotVisible);

		void SetDefaultStyleByAccountDegree(int row, AccountDegree accountDegree) {
			switch (accountDegree) {
				case AccountDegree.Double:
					SetColor(row, _textColorMainAccount);
					break;
				case AccountDegree.Internal:
					SetColor(row, _textColorInternalAccount);
					break;
				case AccountDegree.OpenItem:
					SetColor(row, _textColorOpenItemAccount);
					break;
			}
		}

		/// <summary>
		/// Written to column ColumnSumIndicator only when data starts after column 1, so the
		/// indicator never lands inside a data cell. Main account types get 1 and all others get 0.
		/// </summary>
		void WriteAccountSumIndicator(IAccount account, int row, int firstDataColumn) {
			if (firstDataColumn > 1) {
				Worksheet.Cells[row, ColumnSumIndicator].Value = account.Type.IsMainType() ? 1 : 0;
			}
		}

		/// <summary>
		/// A quantified row always shows the default unit. Otherwise the row shows its single
		/// distinct unit, or the count-based text when there are several.
		/// </summary>
		void WriteAccountingUnit(int column, Func<IAccountingUnit, string> func, RowOutputAccountingRowAccount output) {
			if (output.Quantified) {
				WriteStrings(column, func(DefaultAccountingUnit));
			} else {
				var accountingUnits = output.RowAccounts.Select(ra => ra.AccountingRow.AccountingUnit).Distinct().ToList();
				WriteStringAsSingleOrMiscQuantified(column, accountingUnits, func);
			}
		}

		/// <summary>
		/// A quantified row writes Quantity in its unit only when exactly one distinct unit exists;
		/// otherwise the cell stays empty. A non-quantified row writes Amount.
		/// </summary>
		void WriteAmount(int column, RowOutputAccountingRowAccount output) {
			if (output.Quantified) {
				var accountingUnits = output.RowAccounts.Select(ra => ra.AccountingRow.AccountingUnit).Distinct().ToList();
				if (accountingUnits.IsSingle()) {
					WriteCurrencies(column, accountingUnits.Single(), output.Quantity);
				}
			} else {
				WriteCurrencies(column, output.Amount);
			}
		}

		/// <summary>
		/// The four distinct lists are built on every call, whatever the column. A name that is not
		/// a fixed column reaches the default branch, and if it is also not a DynamicColumns key
		/// the dictionary lookup throws KeyNotFoundException.
		/// </summary>
		void WriteColumn(string column, RowOutputAccountingRowAccount output, int colIndex) {
			var mainAccounts = output.RowAccounts.Select(ra => ra.MainAccount).Distinct().ToList();
			var accountTypeMainAccounts = mainAccounts.Select(a => a.Type).Distinct().ToList();
			var contraAccounts = output.RowAccounts.Select(ra => ra.ContraAccount).Distinct().ToList();
			var accountTypeContraAccounts = contraAccounts.Select(a => a.Type).Distinct().ToList();
			switch (column) {
				case "ColumnJournal":
					WriteStrings(colIndex, output.RowAccounts.Journal());
					break;
				case "ColumnCreationUserLogin":
					WriteStrings(colIndex, output.AccountingCircle.UserCreation.Login);
					break;
				case "ColumnCreationUserName":
					WriteStrings(colIndex, output.AccountingCircle.UserCreation.Name);
					break;
				case "ColumnSource":
					WriteStrings(colIndex, output.AccountingCircle.Source.Caption);
					break;
				case "ColumnCreationTime":
					WriteTimeStamps(colIndex, output.AccountingCircle.TimeCreation);
					break;
				case "ColumnAssessmentNumber":
					// Assessment is optional; when it is null, null is written.
					WriteStrings(colIndex, output.AccountingCircle.Assessment.IsNotNull() ? output.AccountingCircle.Assessment.Number : null);
					break;
				case "ColumnAssessmentName":
					WriteStrings(colIndex, output.AccountingCircle.Assessment.IsNotNull() ? output.AccountingCircle.Assessment.Name : null);
					break;
				case "ColumnAccountingDate":
					WriteDates(colIndex, output.AccountingCircle.AccountingDate);
					break;
				case "ColumnDocumentDate":
					WriteDates(colIndex, output.AccountingCircle.DocumentDate);
					break;
				case "ColumnDocumentTypeNumber":
					WriteStrings(colIndex, output.AccountingCircle.DocumentType.Number);
					break;
				case "ColumnDocumentTypeName":
					WriteStrings(colIndex, output.AccountingCircle.DocumentType.Name);
					break;
				case "ColumnDocumentNumber":
					WriteStrings(colIndex, output.AccountingCircle.DocumentNumber);
					break;
				case "ColumnAccountingCircleText":
					// Only visible text columns get wrapping; hidden ones still receive the text.
					WriteTextWrapIfVisible(colIndex, output.AccountingCircle.Text, IsVisibleColumn("ColumnAccountingCircleText"));
					break;
				case "ColumnMandatoryClientNumber":
					WriteStrings(colIndex, output.Account.MandatoryClient.Number);
					break;
				case "ColumnMandatoryClientName":
					WriteStrings(colIndex, output.Account.MandatoryClient.Name);
					break;
				case "ColumnAccountDegree":
					WriteStrings(colIndex, output.Account.Degree.ToDisplayName());
					break;
				case "ColumnAccountTypeNumber":
					WriteStrings(colIndex, output.Account.Type.Number);
					break;
				case "ColumnAccountTypeName":
					WriteStrings(colIndex, output.Account.Type.Name);
					break;
				case "ColumnAccountNumber":
					WriteStrings(colIndex, output.Account.Number);
					break;
				case "ColumnAccountName":
					WriteStrings(colIndex, output.Account.Name);
					break;
				case "ColumnContraAccountTypeNumber":
					WriteStringAsSingleOrMiscQuantified(colIndex, accountTypeContraAccounts, t => t.Number);
					break;
				case "ColumnContraAccountTypeName":
					WriteStringAsSingleOrMiscQuantified(colIndex, accountTypeContraAccounts, t => t.Name);
					break;
				case "ColumnContraAccountNumber":
					WriteStringAsSingleOrMiscQuantified(colIndex, contraAccounts, t => t.Number);
					break;
				case "ColumnContraAccountName":
					WriteStringAsSingleOrMiscQuantified(colIndex, contraAccounts, t => t.Name);
					break;
				case "ColumnMainAccountTypeNumber":
					WriteStringAsSingleOrMiscQuantified(colIndex, accountTypeMainAccounts, t => t.Number);
					break;
				case "ColumnMainAccountTypeName":
					WriteStringAsSingleOrMiscQuantified(colIndex, accountTypeMainAccounts, t => t.Name);
					break;
				case "ColumnMainAccountNumber":
					WriteStringAsSingleOrMiscQuantified(colIndex, mainAccounts, t => t.Number);
					break;
				case "ColumnMainAccountName":
					WriteStringAsSingleOrMiscQuantified(colIndex, mainAccounts, t => t.Name);
					break;
				case "ColumnDebit":
					// Debit and Credit are mutually exclusive per row: only the column matching
					// AccountingSide gets a value.
					if (output.AccountingSide == AccountingSide.Debit) WriteAmount(colIndex, output);
					break;
				case "ColumnCredit":
					if (output.AccountingSide == AccountingSide.Credit) WriteAmount(colIndex, output);
					break;
				case "ColumnBalance":
					// The balance advances only when this column exists and ShowColumnBalance is
					// set. For example, a balance of 100 followed by a StepDown result of -30
					// writes 70.
					if (ShowColumnBalance) WriteCurrencies(colIndex, RunningBalance += output.AccountingSide.StepDown(output.Quantified ? output.Quantity : output.Amount));
					break;
				case "ColumnAccountingUnitNumber":
					WriteAccountingUnit(colIndex, au => au.Number, output);
					break;
				case "ColumnAccountingUnitName":
					WriteAccountingUnit(colIndex, au => au.Name, output);
					break;
				case "ColumnAccountingUnitFactor":
					WriteFactor(colIndex, output);
					break;
				case "ColumnAccountingUnitQuantity":
					WriteQuantity(colIndex, output);
					break;
				case "ColumnAccountingText":
					WriteTextWrapIfVisible(colIndex, GetAccountingRowText(output.RowAccounts), IsVisibleColumn("ColumnAccountingText"));
					break;
				case "ColumnMemo":
					WriteTextWrapIfVisible(colIndex, AdjustText(output.AccountingCircle.Memo), IsVisibleColumn("ColumnMemo"));
					break;
				default:
					this.WriteDynamicColumn(column, colIndex, DynamicColumns[column], output.AccountingCircle, DocumentExportResult);
					break;
			}
		}

		/// <summary>
		/// Quantified rows compute Quantity / StepDown(Amount), and non-quantified rows compute
		/// Amount / Quantity. Both round to 4 places away from zero, so 150 / 100 gives 1.5 and 1 /
		/// 3 gives 0.3333. A zero divisor leaves the cell empty.
		/// </summary>
		void WriteFactor(int column, RowOutputAccountingRowAccount output) {
			if (output.Quantified) {
				if (output.Amount != decimal.Zero) {
					WriteDecimals(column, Math.Round(output.Quantity / output.AccountingSide.StepDown(output.Amount), 4, MidpointRounding.AwayFromZero));
				}
			} else {
				// Holds distinct accounting units despite its name. A factor is written only when
				// exactly one unit is involved.
				var accountingRows = output.RowAccounts.Select(ra => ra.AccountingRow.AccountingUnit).Distinct();
				if (accountingRows.IsSingle() && output.Quantity != decimal.Zero) {
					WriteDecimals(column, Math.Round(output.Amount / output.Quantity, 4, MidpointRounding.AwayFromZero));
				}
			}
		}

		/// <summary>
		/// Quantified rows write the side-adjusted Amount. Otherwise the side-adjusted Quantity is
		/// written in the single unit, or nothing when several units are involved.
		/// </summary>
		void WriteQuantity(int column, RowOutputAccountingRowAccount output) {
			if (output.Quantified) {
				WriteCurrencies(column, output.AccountingSide.StepDown(output.Amount));
			} else {
				var accountingUnits = output.RowAccounts.Select(ra => ra.AccountingRow.AccountingUnit).Distinct().ToList();
				if (accountingUnits.IsSingle()) {
					WriteCurrencies(column, accountingUnits.Single(), output.AccountingSide.StepDown(output.Quantity));
				}
			}
		}

		/// <summary>
		/// One distinct item writes its projected string. Otherwise the count-based text is
		/// written; for example, three distinct contra accounts give MiscQuantified formatted with
		/// 3.
		/// </summary>
		void WriteStringAsSingleOrMiscQuantified<T>(int column, List<T> ts, Func<T, string> func) {
			var value = ts.IsSingle() ? func(ts.Single()) : string.Format(ReportsLib.Properties.Resources.MiscQuantified, ts.Count);
			WriteStrings(column, value);
		}

		void WriteTextWrapIfVisible(int column, string text, bool visible) {
			if (visible) {
				WriteStringsWrapText(column, text);
			} else {
				WriteStrings(column, text);
			}
		}

	}

}
