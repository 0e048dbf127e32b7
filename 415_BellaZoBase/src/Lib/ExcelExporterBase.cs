/*
 * Builds Excel reports through EPPlus on top of ExcelExporterRoot: helpers write values, formulas,
 * styles and print settings into Worksheet, most of them at the shared row cursor CurrentRowIndex.
 * WriteDetailRow and WriteHeaderRowColumns fill the current row and then advance the cursor, while
 * WriteCurrencies, WriteFormulas and similar writers leave it in place, so a caller writes a row's
 * cells first and then moves on. Currency formats come from one template whose placeholder is
 * swapped for an accounting unit's abbreviation; overloads without a unit use
 * DefaultAccountingUnit. Sum and SUMIF writers compute their ranges relative to the current row or
 * a given row. Column headings split on " - " are written over several rows and merged where parts
 * repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using OfficeOpenXml;
using OfficeOpenXml.ConditionalFormatting;
using OfficeOpenXml.ConditionalFormatting.Contracts;
using OfficeOpenXml.Style;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public partial class ExcelExporterBase : ExcelExporterRoot
	{
		#region const Fields

		public const Int32 COLUMN_DEBIT_CREDIT_SHORT = 5;
		public const Int32 COLUMN_WIDTH_ACCOUNTING_TEXT = 15;
		public const Int32 COLUMN_WIDTH_CURRENCY = 15;
		public const Int32 COLUMN_WIDTH_DATE = 12;
		public const Int32 COLUMN_WIDTH_DOCUMENT_NUMBER = 26;
		public const Int32 COLUMN_WIDTH_FIRST_DETAIL_COLUMN = 20;
		public const Int32 COLUMN_WIDTH_JOURNAL = 8;
		public const Int32 COLUMN_WIDTH_MEMO = 30;
		public const Int32 COLUMN_WIDTH_NAME = 30;
		public const Int32 COLUMN_WIDTH_NUMBER = 10;
		public const Int32 COLUMN_WIDTH_OPEN_ITEM_NUMBER = 26;
		public const Int32 COLUMN_WIDTH_SECOND_DETAIL_COLUMN = 15;
		public const Int32 COLUMN_WIDTH_SOURCE = 12;
		public const Int32 COLUMN_WIDTH_TEXT = 30;
		public const Int32 COLUMN_WIDTH_TIMESTAMP = 18;
		public const Int32 COLUMN_WIDTH_TOTAL = 15;
		public const Int32 COLUMN_WIDTH_USER_LOGIN = 12;
		public const Int32 COLUMN_WIDTH_USER_NAME = 15;

		#endregion const Fields

		#region static Fields

		/// <summary>
		/// Excel number format with four sections (positive; negative; zero, shown as a dash;
		/// text). The placeholder occurs three times, once in each numeric section.
		/// </summary>
		private const String _CURRENCY_FORMAT = "_-* #,##0.00\\ \"WZ\"_-;\\-* #,##0.00\\ \"WZ\"_-;_-* \"-\"??\\ \"WZ\"_-;_-@_-";
		// arbitrary character: waehrungszeichen
		private const String _TAG_CURRENCY = "WZ";

		#endregion static Fields

		#region Fields

		/// <summary>
		/// Parallel to Columns: entry i is the display heading of column i, and parts separated by
		/// " - " become stacked heading rows.
		/// </summary>
		public String[] ColumnHeadings = new String[0];
		/// <summary>
		/// Column keys in worksheet order; SetVisibleColumns and GetColumnIndex map positions in
		/// this array to worksheet columns.
		/// </summary>
		public String[] Columns = new String[0];
		/// <summary>
		/// Keys from Columns that stay visible; any key missing here is hidden by
		/// SetVisibleColumns.
		/// </summary>
		public String[] VisibleColumns = new String[0];
		public List<IAccount> VisibleAccountsIgnoreStateCollapsed;
		protected Boolean IsReportForAuditing;

		#endregion Fields

		[Obsolete]
		public ExcelExporterBase()
		{
		}

		/// <summary>
		/// Only a unit for which IsDefault holds is accepted, because it becomes the fallback
		/// currency for every overload that takes no accounting unit. The export defaults are set
		/// here: Excel output, a timestamp subdirectory and an empty export directory.
		/// </summary>
		public ExcelExporterBase(IAccountingUnit defaultAccountingUnit)
		{
			Condition.ArgumentIsNotNull(defaultAccountingUnit, "defaultAccountingUnit");
			Condition.ArgumentIs(defaultAccountingUnit, au => au.IsDefault, "defaultccountingUnit", "not Default!");
			DefaultAccountingUnit = defaultAccountingUnit;
			SelectedExport = ExportType.Excel;
			CreateTimestampSubDirectory = true;
			ExportDirectory = String.Empty;
		}

		#region Properties

		public IAccountingUnit DefaultAccountingUnit { get; }

		public NullValueVisibility NullValueVisibility { get; set; }

		public Color TextColorNegative { get; set; }

		public Color TextColorPositive { get; set; }

		public Color TextColorZero { get; set; }

		public Boolean WithDetailOption { get; set; }

		#endregion Properties

		#region Methods

		public void AskForEqualization(ExcelExporterBase exporter)
		{
		}

		/// <summary>
		/// The BellaZo* builders paste the given cell addresses into the call text verbatim and in
		/// parameter order, with no leading "=" and no quoting. Callers must pass valid references.
		/// </summary>
		public static String CreateFormulaAbsolut(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress, String accountTypeAddress,
			String accountAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoAbsolut({0},{1},{2},{3},{4},{5},{6})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaAccountName(String mandatoryClientAddress, String accountTypeAddress, String accountAddress)
		{
			return String.Format("BellaZoKontoName({0},{1},{2})", mandatoryClientAddress, accountTypeAddress, accountAddress);
		}

		public static String CreateFormulaCreditPostBalance(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoNachBilanzHaben({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaCreditProgression(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoEntwicklungHaben({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaDebitPostBalance(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoNachBilanzSoll({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaDebitProgression(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoEntwicklungSoll({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		/// <summary>
		/// Both operands are taken from CurrentRowIndex; with columns 3 and 5 on row 10 the result
		/// is "C10-E10".
		/// </summary>
		public String CreateFormulaDifference(Int32 columnMinuend, Int32 columnSubtrahend)
		{
			return String.Format("{0}{1}-{2}{3}", GetExcelColumnName(columnMinuend), CurrentRowIndex, GetExcelColumnName(columnSubtrahend), CurrentRowIndex);
		}

		public String CreateFormulaDifference(Int32 rowMinuend, Int32 columnMinuend, Int32 rowSubtrahend, Int32 columnSubtrahend)
		{
			return String.Format("{0}{1}-{2}{3}", GetExcelColumnName(columnMinuend), rowMinuend, GetExcelColumnName(columnSubtrahend), rowSubtrahend);
		}

		public static String CreateFormulaIsAsset(String mandatoryClientAddress, String accountTypeAddress, String accountAddress)
		{
			return String.Format("BellaZoIstBestandskonto({0},{1},{2})", mandatoryClientAddress, accountTypeAddress, accountAddress);
		}

		public static String CreateFormulaPostBalance(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoNachBilanz({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaPreBalance(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoVorBilanz({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaProgression(String accountingUnitAddress, String assessmentAddress, String mandatoryClientAddress,
			String accountTypeAddress, String accountAddress, String beginAddress, String endAddress, String transactionDataAddress)
		{
			return String.Format("BellaZoEntwicklung({0},{1},{2},{3},{4},{5},{6},{7})", accountingUnitAddress, assessmentAddress, mandatoryClientAddress,
				accountTypeAddress, accountAddress, beginAddress, endAddress, transactionDataAddress);
		}

		public static String CreateFormulaSum(String sumRange)
		{
			return String.Format("SUM({0})", sumRange);
		}

		/// <summary>
		/// The integer overload leaves the criterion unquoted, giving SUMIF(A4:A20,2,E4:E20). The
		/// string overload below wraps it in quotes, as Excel expects for text criteria.
		/// </summary>
		public static String CreateFormulaSumIf(String searchRange, Int32 searchValue, String sumRange)
		{
			return String.Format("SUMIF({0},{1},{2})", searchRange, searchValue, sumRange);
		}

		public static String CreateFormulaSumIf(String searchRange, String searchValue, String sumRange)
		{
			return String.Format("SUMIF({0},\"{1}\",{2})", searchRange, searchValue, sumRange);
		}

		/// <summary>
		/// Strikes through the whole current row, not only its filled cells.
		/// </summary>
		public void FormatAsCancelation()
		{
			Worksheet.Row(CurrentRowIndex).Style.Font.Strike = true;
		}

		public void FormatAsDynamic()
		{
			Worksheet.Row(CurrentRowIndex).Style.Fill.PatternType = ExcelFillStyle.Solid;
			// Gives the current row a solid fill whose colour is white with
			// Constants.ColorDynamicDiff subtracted.
			Worksheet.Row(CurrentRowIndex).Style.Fill.BackgroundColor.SetColor(Color.White.Substract(Constants.ColorDynamicDiff));
		}

		public void FormatItalic(Int32 fromRow, Int32 fromColumn, Int32 toRow, Int32 toColumn)
		{
			Worksheet.Cells[fromRow, fromColumn, toRow, toColumn].Style.Font.Italic = true;
		}

		public void FormatWithBorder(Int32 fromRow, Int32 fromCol, Int32 toRow, Int32 toCol)
		{
			// Draws a thin black border around the outside of the block only; inner cell borders
			// are left unchanged.
			Worksheet.Cells[fromRow, fromCol, toRow, toCol].Style.Border.BorderAround(ExcelBorderStyle.Thin, Color.Black);
		}

		/// <summary>
		/// Replace swaps every placeholder for the default unit's abbreviation. With "EUR",
		/// positive amounts render as 1,234.50 "EUR" and zero renders as a dash.
		/// </summary>
		private String GetCurrencyFormat()
		{
			return _CURRENCY_FORMAT.Replace(_TAG_CURRENCY, DefaultAccountingUnit.Abbreviation);
		}

		private String GetCurrencyFormat(IAccountingUnit accountingUnit)
		{
			return _CURRENCY_FORMAT.Replace(_TAG_CURRENCY, accountingUnit.Abbreviation);
		}

		/// <summary>
		/// Covers the whole column; column 3 gives the address "C:C".
		/// </summary>
		public ExcelAddress GetExcelColumnAddress(Int32 column)
		{
			String columnName = GetExcelColumnName(column);
			return new ExcelAddress(String.Format("{0}:{0}", columnName));
		}

		/// <summary>
		/// Converts a 1-based column number into bijective base-26 letters. Subtracting 1 before
		/// the modulo makes 26 map to Z instead of rolling over. For 28: modulo 1 gives B and
		/// dividend becomes 1; then modulo 0 gives A, giving "AB". A column of 0 or less yields an
		/// empty string.
		/// </summary>
		public String GetExcelColumnName(Int32 column)
		{
			Int32 dividend = column;
			String columnName = String.Empty;

			while (dividend > 0)
			{
				Int32 modulo = (dividend - 1) % 26;
				columnName = Convert.ToChar(65 + modulo) + columnName;
				dividend = (dividend - modulo) / 26;
			}
			return columnName;
		}

		public static Boolean IsDirectPrintPreviewSupported()
		{
			try
			{
				// GetTypeFromProgID returns null when no Excel automation class is registered,
				// which makes the result false.
				return Type.GetTypeFromProgID("Excel.Application") != null;
			}
			catch (NotImplementedException)
			{
				// Mono has no activation of COM classes by their ProgID: no Excel to print from.
				return false;
			}
		}

		public void Merge(Int32 fromRow, Int32 fromCol, Int32 toRow, Int32 toCol)
		{
			Worksheet.Cells[fromRow, fromCol, toRow, toCol].Merge = true;
		}

		public void MergeH(Int32 row, Int32 fromColumn, Int32 toColumn)
		{
			Merge(row, fromColumn, row, toColumn);
		}

		public void MergeV(Int32 fromRow, Int32 toRow, Int32 column)
		{
			Merge(fromRow, column, toRow, column);
		}

		public void RepeatColumnsUntil(Int32 lastColumnToRepeat)
		{
			// Sets print titles so that columns 1 through lastColumnToRepeat repeat on every
			// printed page, spanning all rows of the sheet.
			Worksheet.PrinterSettings.RepeatColumns = new ExcelAddress(1, 1, ExcelPackage.MaxRows, lastColumnToRepeat);
		}

		public void RepeatRowsUntil(Int32 lastRowToRepeat)
		{
			// Sets print titles so that rows 1 through lastRowToRepeat repeat at the top of every
			// printed page, spanning all columns.
			Worksheet.PrinterSettings.RepeatRows = new ExcelAddress(1, 1, lastRowToRepeat, ExcelPackage.MaxColumns);
		}

		public void SetColor(Int32 row, Color color)
		{
			Worksheet.Row(row).Style.Font.Color.SetColor(color);
		}

		/// <summary>
		/// Applies the format to entire worksheet columns, so cells written later in those columns
		/// inherit it.
		/// </summary>
		public void SetColumnFormat(String format, params Int32[] columns)
		{
			foreach (Int32 column in columns)
			{
				Worksheet.Column(column).Style.Numberformat.Format = format;
			}
		}

		public void SetColumnFormatCurrency(params Int32[] columns)
		{
			SetColumnFormatCurrency(DefaultAccountingUnit, columns);
		}

		/// <summary>
		/// Whole-column counterpart of SetCurrencyFormat: the unit is checked by Condition before
		/// its abbreviation is read.
		/// </summary>
		public void SetColumnFormatCurrency(IAccountingUnit accountingUnit, params Int32[] columns)
		{
			Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");
			SetColumnFormat(GetCurrencyFormat(accountingUnit), columns);
		}

		/// <summary>
		/// visible[i] controls column column + i, so SetColumnVisibility(3, true, false) leaves C
		/// shown and hides D.
		/// </summary>
		public void SetColumnVisibility(Int32 column, params Boolean[] visible)
		{
			for (Int32 index = 0; index < visible.Length; index++)
			{
				Worksheet.Column(index + column).Hidden = !visible[index];
			}
		}

		/// <summary>
		/// Applies the currency format only to the given cell block, unlike
		/// SetColumnFormatCurrency, which formats whole columns.
		/// </summary>
		public void SetCurrencyFormat(Int32 fromRow, Int32 fromColumn, Int32 toRow, Int32 toColumn, IAccountingUnit accountingUnit)
		{
			Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");
			SetFormat(fromRow, fromColumn, toRow, toColumn, GetCurrencyFormat(accountingUnit));
		}

		public void SetCurrencyFormat(Int32 fromRow, Int32 fromColumn, Int32 toRow, Int32 toColumn)
		{
			SetFormat(fromRow, fromColumn, toRow, toColumn, GetCurrencyFormat());
		}

		[Obsolete]
		public void SetFormulas(Int32 row, Int32 column, params String[] formulas)
		{
			// Writes one formula per cell, left to right from column on the given row; unlike
			// WriteFormulas, it does not use CurrentRowIndex.
			for (Int32 index = 0; index < formulas.Length; index++)
			{
				Worksheet.Cells[row, column + index].Formula = formulas[index];
			}
		}

		/// <summary>
		/// Parameter order differs from the protected overload: both row bounds come first here and
		/// are reordered for a single-column range.
		/// </summary>
		public void SetTextColors(Int32 fromRow, Int32 toRow, Int32 column)
		{
			SetTextColors(fromRow, column, toRow, column);
		}

		public void WriteBooleansAsString(Int32 column, params Boolean[] values)
		{
			// true becomes the localized TextYes resource and false a dash. The written cells,
			// column through column + values.Length - 1 of the current row, are then centered.
			WriteStrings(column, values.Select(b => b ? BellaZo.Base.ReportsLib.Properties.Resources.TextYes : "-").ToArray());
			Worksheet.Cells[CurrentRowIndex, column, CurrentRowIndex, column + values.Length - 1].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
		}

		public void WriteCurrencies(Int32 column, params Decimal[] amounts)
		{
			// The format is set on this row's cells before the values go in, so the amounts
			// display with the default unit's abbreviation. The row cursor is not advanced.
			SetFormat(CurrentRowIndex, column, CurrentRowIndex, column + amounts.Length - 1, GetCurrencyFormat());
			for (Int32 index = 0; index < amounts.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Value = amounts[index];
			}
		}

		// Problem: Format fuer gesamte Spalte wird ueberschrieben, wenn nur im Totalsummen-Report (mit AccountingUnit=null) aufgerufen, aber beim Export mit Einheit!
		public void WriteCurrencies(Int32 column, IAccountingUnit accountingUnit, params Decimal[] amounts)
		{
			// Same as the overload above, but the abbreviation comes from the given unit instead
			// of DefaultAccountingUnit.
			SetFormat(CurrentRowIndex, column, CurrentRowIndex, column + amounts.Length - 1, GetCurrencyFormat(accountingUnit));
			for (Int32 index = 0; index < amounts.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Value = amounts[index];
			}
		}

		public void WriteDecimals(Int32 column, params Decimal[] amount)
		{
			// Stores plain numbers with no number format, unlike WriteCurrencies.
			for (Int32 index = 0; index < amount.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Value = amount[index];
			}
		}

		/// <summary>
		/// Writes "detail:" in column and the value in column + 1. Add-in parameters follow from
		/// column + 2 only when ExportOptionExcelAddIn is set. Returns the row just written, then
		/// advances the cursor.
		/// </summary>
		public Int32 WriteDetailRow(Int32 column, String detail, String value, params String[] addInParameter)
		{
			Worksheet.Cells[CurrentRowIndex, column].Value = $"{detail}:";
			Worksheet.Cells[CurrentRowIndex, column + 1].Value = value;
			if (ExportOptionExcelAddIn && (addInParameter != null))
			{
				for (Int32 i = 0; i < addInParameter.Length; i++)
				{
					Worksheet.Cells[CurrentRowIndex, i + column + 2].Value = addInParameter[i];
				}
			}

			SetStyleDetailRow();
			return CurrentRowIndex++;
		}

		/// <summary>
		/// Places label and value in independent columns and writes no add-in parameters. It still
		/// advances the cursor but returns nothing.
		/// </summary>
		public void WriteDetailRow(Int32 columnDetail, String detail, Int32 columnValue, String value)
		{
			Worksheet.Cells[CurrentRowIndex, columnDetail].Value = $"{detail}:";
			Worksheet.Cells[CurrentRowIndex, columnValue].Value = value;
			SetStyleDetailRow();
			CurrentRowIndex++;
		}

		public Int32 WriteDetailRowAccountDegree(Int32 column, AccountDegree degree)
		{
			return WriteDetailRow(column, Resources.DisplayNameAccountDegree, degree.ToDisplayName());
		}

		public Int32 WriteDetailRowAccountingUnit(Int32 column, IAccountingUnit accountingUnit)
		{
			return WriteDetailRow(column, Resources.DisplayNameAccountingUnit, accountingUnit.ToString(), accountingUnit.Number);
		}

		/// <summary>
		/// The add-in parameter is the default unit's number, not the passed unit's. The displayed
		/// value appends the quantified caption, e.g. "CHF - Quantified".
		/// </summary>
		public Int32 WriteDetailRowAccountingUnitQuantified(Int32 column, IAccountingUnit accountingUnit)
		{
			return WriteDetailRow(column, Resources.DisplayNameAccountingUnit, $"{accountingUnit} - {Resources.DisplayNameQuantified}", DefaultAccountingUnit.Number);
		}

		public Int32 WriteDetailRowAssessment(Int32 column, Assessment assessment)
		{
			// A null assessment yields an empty displayed value, whereas GetHeaderDetailAssessment
			// falls back to a default caption.
			return WriteDetailRow(column, Resources.DisplayNameAssessment, assessment?.ToString() ?? String.Empty, assessment?.Number);
		}

		public void WriteDetailRowMainAccount(Int32 column, IMainAccount mainAccount)
		{
			WriteDetailRow(column, Resources.DisplayNameAccount, mainAccount.ToStringRpicLong(), mainAccount.Number);
		}

		public void WriteDetailRowMainAccountType(Int32 column, IMainAccountType mainAccountType)
		{
			WriteDetailRow(column, Resources.DisplayNameAccountType, mainAccountType.ToString(), mainAccountType.Number);
		}

		public Int32 WriteDetailRowMandatoryClient(Int32 column, IMandatoryClient mandatoryClient)
		{
			return WriteDetailRow(column, Resources.DisplayNameMandatoryClient, mandatoryClient.ToString(), mandatoryClient.Number);
		}

		public Int32 WriteDetailRowPeriod(Int32 column, DateTime begin, DateTime end)
		{
			// The displayed value uses ToMelnoFenDateString, while the two add-in parameters use
			// culture-dependent short date strings in columns column + 2 and column + 3.
			return WriteDetailRow(column, Resources.DisplayNamePeriod, $"{begin.ToMelnoFenDateString()} - {end.ToMelnoFenDateString()}", begin.ToShortDateString(), end.ToShortDateString());
		}

		public Int32 WriteDetailRowTransactionData(Int32 column, TransactionDataEnum transactionData)
		{
			return WriteDetailRow(column, Resources.DisplayNameTransactionData, transactionData.ToDisplayName());
		}

		public void WriteFileHyperLink(Int32 column, String hyperLink, String text)
		{
			// The link target and the text are concatenated into the formula's string literals as
			// given. Underlining is the only styling applied.
			Worksheet.Cells[CurrentRowIndex, column].Formula = "HYPERLINK(\"" + hyperLink + "\",\"" + text + "\")";
			Worksheet.Cells[CurrentRowIndex, column].Style.Font.UnderLine = true;
		}

		public void WriteFormulas(Int32 column, params String[] formulas)
		{
			for (Int32 index = 0; index < formulas.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Formula = formulas[index];
			}
		}

		/// <summary>
		/// Writes the headings left to right and styles the row as a column header. Returns the row
		/// just written and moves the cursor to the next row; WriteAndMergeColumnHeadings relies on
		/// this advance to stack heading rows.
		/// </summary>
		public Int32 WriteHeaderRowColumns(Int32 column, params String[] header)
		{
			for (Int32 index = 0; index < header.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Value = header[index];
			}

			SetStyleColumnHeader();
			return CurrentRowIndex++;
		}

		public void WriteIntegers(Int32 column, params Int32[] ints)
		{
			for (Int32 index = 0; index < ints.Length; index++)
			{
				Worksheet.Cells[CurrentRowIndex, column + index].Value = ints[index];
			}
		}

		public void WriteSumColumnFormula(Int32 column, Int32 fromColumn, Int32 toColumn)
		{
			WriteSumColumnFormula(column, fromColumn, toColumn, DefaultAccountingUnit);
		}

		/// <summary>
		/// Erstellt Formel ausgehend vom aktuellen Bereich, der mit der Summenfirmel ausgefuellt werden soll.
		/// </summary>
		/// <param name="column">Spalte, wo die Summe gewuenscht wird.</param>
		/// <param name="fromColumn">erste zu summierende Spalte</param>
		/// <param name="toColumn">letzte zu summierende Spalte</param>
		public void WriteSumColumnFormula(Int32 column, Int32 fromColumn, Int32 toColumn, IAccountingUnit accountingUnit)
		{
			if (fromColumn > toColumn)
			{
				return;
			}

			ExcelAddress addressRange = new ExcelAddress(CurrentRowIndex, fromColumn, CurrentRowIndex, toColumn);
			Worksheet.Cells[CurrentRowIndex, column].Formula = CreateFormulaSum(addressRange.Address);
			SetCurrencyFormat(CurrentRowIndex, column, CurrentRowIndex, column, accountingUnit);
		}

		/// <summary>
		/// Schreibt fuer den unten angegebenen Bereich jeweils eine Summenformel in die darunter befindliche Zeile.
		/// </summary>
		public void WriteSumFormulasBottom(Int32 column, Int32 rowCount, Int32 columnCount, IAccountingUnit accountingUnit)
		{
			if (rowCount == 0)
			{
				return;
			}

			for (Int32 i = 0; i < columnCount; i++)
			{
				this.WriteSumRowFormula(column + i, CurrentRowIndex - rowCount, CurrentRowIndex - 1, accountingUnit);
			}
		}

		public void WriteSumFormulasBottom(Int32 column, Int32 rowCount, Int32 columnCount)
		{
			WriteSumFormulasBottom(column, rowCount, columnCount, DefaultAccountingUnit);
		}

		public void WriteSumIfFormula(Int32 row, Int32 column, Int32 fromRow, Int32 toRow, Int32 outlineLevel, IAccountingUnit accountingUnit)
		{
			// Sums the same column the formula is written into; columnToSum is set to column.
			WriteSumIfFormula(row, column, fromRow, toRow, outlineLevel, column, accountingUnit);
		}

		public void WriteSumIfFormula(Int32 row, Int32 column, Int32 fromRow, Int32 toRow, Int32 outlineLevel)
		{
			WriteSumIfFormula(row, column, fromRow, toRow, outlineLevel, DefaultAccountingUnit);
		}

		/// <summary>
		/// Column A is the search range: only rows whose column A equals outlineLevel are summed.
		/// For row 3, column 5, rows 4 to 20 and level 2 the cell gets SUMIF(A4:A20,2,E4:E20) with
		/// a currency format. Reversed bounds write nothing.
		/// </summary>
		public void WriteSumIfFormula(Int32 row, Int32 column, Int32 fromRow, Int32 toRow, Int32 outlineLevel, Int32 columnToSum, IAccountingUnit accountingUnit)
		{
			if (fromRow > toRow)
			{
				return;
			}

			ExcelAddress searchRange = new ExcelAddress(fromRow, 1, toRow, 1);
			ExcelAddress sumRange = new ExcelAddress(fromRow, columnToSum, toRow, columnToSum);
			Worksheet.Cells[row, column].Formula = CreateFormulaSumIf(searchRange.Address, outlineLevel, sumRange.Address);
			SetCurrencyFormat(row, column, row, column, accountingUnit);
		}

		public void WriteSumIfFormula(Int32 row, Int32 column, Int32 fromRow, Int32 toRow, Int32 outlineLevel, Int32 columnToSum)
		{
			WriteSumIfFormula(row, column, fromRow, toRow, outlineLevel, columnToSum, DefaultAccountingUnit);
		}

		/// <summary>
		/// Schreibt eine Zeile mit Summenformeln fuer eine bestimmte Anzahl von Spalten.
		/// Die ersten beiden Parameter geben die Zielkoordinaten an. Als vierter Parameter wird die Anzahl der Werte pro Spalte angegeben, die als Summe aufsummiert werden sollen.
		/// Als letzter Parameter wird die Anzahl der zu summierenden Spalten angegeben, wobei die Spaltennummer des Wertes, ausgehend von der Ausgabespalte, um +1 inkrementiert wird.
		/// </summary>
		public void WriteSumIfFormulas(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount, Int32 columnCount, IAccountingUnit accountingUnit)
		{
			if (rowCount == 0)
			{
				return;
			}

			for (Int32 i = 0; i < columnCount; i++)
			{
				this.WriteSumIfFormula(row, column + i, row + 1, row + rowCount, outlineLevel, accountingUnit);
			}
		}

		public void WriteSumIfFormulas(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount, Int32 columnCount)
		{
			WriteSumIfFormulas(row, column, outlineLevel, rowCount, columnCount, DefaultAccountingUnit);
		}

		/// <summary>
		/// Schreibt fuer den unten angegebenen Bereich jeweils eine Summenformel in die darunter befindliche Zeile.
		/// </summary>
		public void WriteSumIfFormulasBottom(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount, Int32 columnCount, IAccountingUnit accountingUnit)
		{
			if (rowCount == 0)
			{
				return;
			}

			for (Int32 i = 0; i < columnCount; i++)
			{
				this.WriteSumIfFormula(row, column + i, row - rowCount, row - 1, outlineLevel, accountingUnit);
			}
		}

		public void WriteSumIfFormulasBottom(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount, Int32 columnCount)
		{
			WriteSumIfFormulasBottom(row, column, outlineLevel, rowCount, columnCount, DefaultAccountingUnit);
		}

		public void WriteSumRowFormula(Int32 outputRow, Int32 outputColumn, Int32 columnToSum, Int32 fromRow, Int32 toRow)
		{
			WriteSumRowFormula(outputRow, outputColumn, columnToSum, fromRow, toRow, DefaultAccountingUnit);
		}

		/// <summary>
		/// Writes SUM over a vertical block of columnToSum into an explicit cell that can lie in
		/// any column or row. The cell gets the unit's currency format. A reversed range writes
		/// nothing.
		/// </summary>
		public void WriteSumRowFormula(Int32 outputRow, Int32 outputColumn, Int32 columnToSum, Int32 fromRow, Int32 toRow, IAccountingUnit accountingUnit)
		{
			if (fromRow > toRow)
			{
				return;
			}

			ExcelAddress addressSumRange = new ExcelAddress(fromRow, columnToSum, toRow, columnToSum);
			Worksheet.Cells[outputRow, outputColumn].Formula = CreateFormulaSum(addressSumRange.Address);
			SetCurrencyFormat(outputRow, outputColumn, outputRow, outputColumn, accountingUnit);
		}

		/// <summary>
		/// Erstellt Formel fuer eine Spalte ausgehend vom aktuellen Bereich.
		/// </summary>
		/// <param name="column">Spalte, wo die Summe gewuenscht wird.</param>
		/// <param name="fromRow">erste Zeile, ab wo die zu summierende Spalte beginnt</param>
		/// <param name="toRow">letzte Zeile, wo die zu summierende Spalte aufhoert</param>
		/// <param name="accountingUnit">BuchungsrechnerBasis gemaess Zielwaehrung</param>
		public void WriteSumRowFormula(Int32 column, Int32 fromRow, Int32 toRow, IAccountingUnit accountingUnit)
		{
			// This is the only sum writer that replaces a null accountingUnit with
			// DefaultAccountingUnit before formatting.
			WriteSumRowFormula(CurrentRowIndex, column, column, fromRow, toRow, accountingUnit ?? DefaultAccountingUnit);
		}

		/// <summary>
		/// Erstellt Formel fuer eine Spalte ausgehend vom aktuellen Bereich.
		/// </summary>
		/// <param name="column">Spalte, wo die Summe gewuenscht wird.</param>
		/// <param name="fromRow">erste Zeile, ab wo die zu summierende Spalte beginnt</param>
		/// <param name="toRow">letzte Zeile, wo die zu summierende Spalte aufhoert</param>
		public void WriteSumRowFormula(Int32 column, Int32 fromRow, Int32 toRow)
		{
			WriteSumRowFormula(column, fromRow, toRow, DefaultAccountingUnit);
		}

		/// <summary>
		/// Schreibt Value von Objekttyp string, int, decimal oder DateTime in Spalte column in Excel.
		/// </summary>
		/// <param name="column">Spalte, wo value reingeschrieben wird.</param>
		/// <param name="value">zu schreibender Wert</param>
		public void WriteValue(Int32 column, Object value)
		{
			// Dispatches on the runtime type. Int32 values are written as text through
			// WriteStrings, not as numbers. Decimal values use the default currency format. Any
			// other type, including other numeric types, falls back to ToString.
			Condition.ArgumentIsNotNull(value, "value");

			if (value is String)
			{
				WriteStrings(column, (String)value);
			}
			else if (value is Int32)
			{
				WriteStrings(column, ((Int32)value).ToString());
			}
			else if (value is Decimal)
			{
				WriteCurrencies(column, (Decimal)value);
			}
			else if (value is DateTime)
			{
				DateTime dateTime = (DateTime)value;
				// Values for which IsCleanDate holds are written with WriteDates; all others with
				// WriteTimeStamps.
				if (dateTime.IsCleanDate())
				{
					WriteDates(column, dateTime);
				}
				else
				{
					WriteTimeStamps(column, dateTime);
				}
			}
			else
			{
				WriteStrings(column, value.ToString());
			}
		}

		#endregion Methods

		#region protected Methods

		protected static Int32 Pixel2ToExcelMU(Int32 pixels)
		{
			// Converts pixels to English Metric Units: 914400 per inch divided by 96 pixels per
			// inch gives 9525 per pixel.
			return pixels * 9525;
		}

		protected void FreezePanes(Int32 row, Int32 column)
		{
			Worksheet.View.FreezePanes(row, column);
		}

		protected Int32 GetColumnIndex(String column)
		{
			// Zero-based position in Columns, or -1 when the key is absent. Add the first data
			// column's number to get a worksheet column.
			return Columns.ToList().IndexOf(column);
		}

		protected Tuple<String, String> GetHeaderDetailAccountingUnit(IAccountingUnit accountingUnit, Boolean quantified)
		{
			// The unit's ToString is followed by " - " and the quantified caption only when
			// quantified is true.
			return new Tuple<String, String>(Resources.DisplayNameAccountingUnit, accountingUnit + (quantified ? " - " + Resources.DisplayNameQuantified : String.Empty));
		}

		protected Tuple<String, String> GetHeaderDetailAssessment(Assessment assessment)
		{
			String headerValue = assessment?.ToString() ?? BellaZo.Base.ReportsLib.Properties.Resources.CaptionAssessmentDefault;
			return new Tuple<String, String>(Resources.DisplayNameAssessment, headerValue);
		}

		protected Tuple<String, String> GetHeaderDetailMandatoryClient(IMandatoryClient mandatoryClient)
		{
			return new Tuple<String, String>(Resources.DisplayNameMandatoryClient, mandatoryClient.ToString());
		}

		protected Tuple<String, String> GetHeaderDetailReportPeriod(DateTime begin, DateTime end)
		{
			return new Tuple<String, String>(Resources.DisplayNamePeriod, $"{begin.ToMelnoFenDateString()} - {end.ToMelnoFenDateString()}");
		}

		protected Tuple<String, String> GetHeaderDetailTransactionData(TransactionDataEnum transactionData)
		{
			return new Tuple<String, String>(Resources.DisplayNameTransactionData, transactionData.ToDisplayName());
		}

		protected void HideRows(params Int32[] rows)
		{
			foreach (Int32 row in rows)
			{
				Worksheet.Row(row).Hidden = true;
			}
		}

		protected Boolean IsVisibleColumn(String columnName)
		{
			return VisibleColumns.Contains(columnName);
		}

		protected void SetColumnsWidthDynamicColumns(Int32 indexFirstDynamicColumn, Dictionary<String, ReportColumnProxy> dynamicColumns)
		{
			Int32 colIndex = indexFirstDynamicColumn;
			// Widths are assigned in the dictionary's enumeration order, starting at
			// indexFirstDynamicColumn; the captured colIndex advances once per column. A
			// WidthExcelExport of 0 means caption length plus one, so "Amount" gets width 7.
			Array.ForEach(dynamicColumns.Select(p => p.Value).ToArray(), proxy => SetColumnWidth(colIndex++, proxy.WidthExcelExport == 0 ? (proxy.Caption.Length + 1) : proxy.WidthExcelExport));
		}

		protected void SetTextColors(Int32 fromRow, Int32 fromColumn, Int32 toRow, Int32 toColumn)
		{
			ExcelAddress address = new ExcelAddress(fromRow, fromColumn, toRow, toColumn);
			// Adds three conditional rules that compare each cell with 0 and colour its font
			// positive, negative or zero. Each call adds new rules to the sheet and does not
			// replace earlier ones.
			IExcelConditionalFormattingGreaterThan greaterThanFormatting = Worksheet.ConditionalFormatting.AddGreaterThan(address);
			IExcelConditionalFormattingLessThan lessThanFormatting = Worksheet.ConditionalFormatting.AddLessThan(address);
			IExcelConditionalFormattingEqual equalFormatting = Worksheet.ConditionalFormatting.AddEqual(address);
			greaterThanFormatting.Formula = "0";
			lessThanFormatting.Formula = "0";
			equalFormatting.Formula = "0";
			greaterThanFormatting.Style.Font.Color.Color = TextColorPositive;
			lessThanFormatting.Style.Font.Color.Color = TextColorNegative;
			equalFormatting.Style.Font.Color.Color = TextColorZero;
		}

		/// <summary>
		/// Sorgt fuer entsprechende Sichtbarkeit der Spalten.
		/// </summary>
		protected void SetVisibleColumns(Int32 start)
		{
			// Columns[index] maps to worksheet column start + index. With start 2, the key at
			// index 0 is column B and is hidden unless listed in VisibleColumns.
			for (int index = 0; index < Columns.Length; index++)
			{
				Worksheet.Column(index + start).Hidden = !VisibleColumns.Contains(Columns[index]);
			}
		}

		protected void ShowGridLines(Boolean visible)
		{
			// Affects printed gridlines through the printer settings, not the on-screen view.
			Worksheet.PrinterSettings.ShowGridLines = visible;
		}

		protected Int32 WriteAndMergeColumnHeadings(Int32 column)
		{
			// Needs at least one heading: First throws on an empty sequence. Every array is padded
			// to the same length, so rowsHeading is the largest part count.
			String[][] mergingHeadingsRows = this.GetColumnsHeadingsToMerge().ToArray();
			Int32 rowsHeading = mergingHeadingsRows.First().Length;
			Int32 currentColumn = column;
			Int32 headerRow = CurrentRowIndex;
			// GroupBy gathers every heading sharing a first part, adjacent or not, and writes the
			// group's columns side by side in order of first appearance. Example: "Debit - Begin",
			// "Debit - End" and "Name" give a Debit group with rows Debit|Debit and Begin|End, and
			// a Name group with rows Name and Name.
			foreach (IGrouping<String, String[]> columnHeadings in mergingHeadingsRows.GroupBy(h => h.First()))
			{
				// Each group restarts at the same top row because WriteHeaderRowColumns advanced
				// the cursor for the previous group. After the last group the cursor sits below
				// all heading rows.
				CurrentRowIndex = headerRow;
				for (Int32 i = 0; i < rowsHeading; i++)
				{
					this.WriteHeaderRowColumns(currentColumn, columnHeadings.Select(items => items.ElementAt(i)).ToArray());
				}

				if (CanMerge(columnHeadings))
				{
					// A group of several columns has only its top row merged across its width. A
					// single column whose first two parts match is merged vertically over all
					// heading rows, as the padded Name column is in the example.
					this.Merge(headerRow, currentColumn, headerRow + (columnHeadings.IsSingle() ? rowsHeading - 1 : 0), currentColumn + columnHeadings.Count() - 1);
				}

				currentColumn += columnHeadings.Count();
			}

			return rowsHeading;
		}

		protected Int32 WriteDetailRowAccountingUnit(Int32 column, IAccountingUnit accountingUnit, Boolean isExplicitAccountingUnit, Boolean quantified)
		{
			// Precedence is quantified first, then an explicit unit, then the add-in placeholder
			// row. When none applies, no row is written and the unchanged cursor is returned.
			if (quantified)
			{
				return WriteDetailRowAccountingUnitQuantified(column, accountingUnit);
			}
			if (isExplicitAccountingUnit)
			{
				return WriteDetailRowAccountingUnit(column, accountingUnit);
			}
			if (ExportOptionExcelAddIn)
			{
				return WriteDetailRow(column, Resources.DisplayNameAccountingUnit, String.Empty, "-1");
			}
			return CurrentRowIndex;
		}

		protected void WriteDiffFormulaPositiveOnly(Int32 rowIndex, Int32 column, Int32 row1, Int32 column1, Int32 row2, Int32 column2)
		{
			// Produces, for example, =IF(C5-D7>=0,C5-D7,""), so negative differences show as an
			// empty string.
			String formula = $"{GetExcelColumnName(column1)}{row1}-{GetExcelColumnName(column2)}{row2}";
			String ifClause = $"{formula}>=0";
			String formulaAll = $"=IF({ifClause},{formula},{"\"\""})";
			Worksheet.Cells[rowIndex, column].Formula = formulaAll;
		}

		protected void WriteStringWrapIfVisible(Int32 columnIndex, String column, String text)
		{
			// The text is always written; wrapping is enabled only when the column key is in
			// VisibleColumns. The cursor is not advanced.
			WriteStrings(columnIndex, text);
			if (IsVisibleColumn(column))
			{
				Worksheet.Cells[CurrentRowIndex, columnIndex].Style.WrapText = true;
			}
		}

		#endregion protected Methods

		#region Processes

		private static Boolean CanMerge(IGrouping<String, String[]> columnsHeadings)
		{
			// Groups with more than one column can always merge. A lone column merges only if its
			// first two parts are equal, which is what padding produces from a heading without " -
			// ".
			if (columnsHeadings.AreMultiple())
			{
				return true;
			}

			String[] array = columnsHeadings.Single();
			return array.AreMultiple() && array.ElementAt(0) == array.ElementAt(1);
		}

		private String[] GetColumnHeadingsToMerge(IEnumerable<String> items, Int32 maxItems)
		{
			List<String> itemsReturn = items.ToList();
			// Pads by repeating the last part: ["Name"] with maxItems 2 becomes ["Name","Name"].
			// GetColumnsHeadingsToMerge has already ruled out empty part lists before Last is
			// called.
			String lastItem = itemsReturn.Last();
			while (itemsReturn.Count < maxItems)
			{
				itemsReturn.Add(lastItem);
			}

			return itemsReturn.ToArray();
		}

		private IEnumerable<String[]> GetColumnsHeadingsToMerge()
		{
			// Splits on the exact separator " - "; a hyphen without surrounding spaces does not
			// split.
			String[][] headingsSplit = ColumnHeadings.Select(h => h.Split(new String[] { " - " }, StringSplitOptions.None)).ToArray();
			List<String[]> headingsToMerge = new List<String[]>();
			if (headingsSplit.None() || headingsSplit.Any(parts => parts.None()))
			{
				return headingsToMerge;
			}

			Int32 maxItems = headingsSplit.Max(parts => parts.Length);
			// Indexes headingsSplit by position in Columns, so ColumnHeadings must hold at least
			// as many entries as Columns. Any extra headings are ignored.
			for (Int32 i = 0; i < Columns.Length; i++)
			{
				headingsToMerge.Add(GetColumnHeadingsToMerge(headingsSplit[i], maxItems));
			}

			return headingsToMerge;
		}

		#endregion
	}
}
