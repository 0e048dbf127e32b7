/*
 * Writes an open-items report to an Excel worksheet: a block of detail rows describing the
 * selection, optional posting-column headings, and then up to three sections for zero, debit and
 * credit balances. Each section nests main-account rows, optional grouping-account rows, item
 * balance rows and, when details are shown, posting rows. Every row gets its outline level from
 * SetOutlineLevel before it is written, so Excel can fold it. Parent rows get their formulas only
 * after their children are written, using a start row saved beforehand. CurrentRowIndex is the
 * shared cursor that all writers read and advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeOpenXml.Style;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportOpList.Properties;

namespace BellaZo.Base.ReportOpList
{
	public sealed class ExcelExporterOpList : ExcelExporterBase
	{
		#region Private Fields
		/// <summary>
		/// Posting detail columns start here: document number in 5, dates in 6 and 7, debit in 8,
		/// credit in 9 and text in 10. Columns 2 to 4 hold number, name and amount.
		/// </summary>
		private const Int32 _FIRST_DETAIL_COLUMN = 5;
		private readonly OpListData _data;
		/// <summary>
		/// Main accounts whose nested rows print collapsed. It is checked against each group's main
		/// account, not against grouping accounts. It starts empty, so no account collapses unless
		/// SetCollapsed is called.
		/// </summary>
		private List<IAccount> _collapsed = new List<IAccount>();
		#endregion
		#region Constructors
		/// <summary>Konstruktion.</summary>
		public ExcelExporterOpList(OpListData data, IAccountingUnit defaultAccountingUnit)
			: base(defaultAccountingUnit)
		{
			Condition.ArgumentIsNotNull(data, "data");

			_data = data;
		}
		#endregion
		#region Public Properties
		public Boolean CollapsedCredits
		{
			get;
			set;
		}

		public Boolean CollapsedDebits
		{
			get;
			set;
		}

		public Boolean CollapsedZeros
		{
			get;
			set;
		}
		#endregion
		#region Public Methods
		/// <summary>Angeben welche Konto beim Druck kollabiert sein müssen.</summary>
		public void SetCollapsed(List<IAccount> collapsed)
		{
			Condition.ArgumentIsNotNull(collapsed, "collapsed");

			// The caller's list is kept by reference, so changes the caller makes to it later
			// still affect the next export.
			_collapsed = collapsed;
		}

		/// <summary>Schreiben in die Excel Datei.</summary>
		public override void WriteToExcel(String file)
		{
			// The workbook and worksheet must exist before any writer touches Worksheet or
			// CurrentRowIndex.
			CreateWorkBook(file);

			CreateWorksheet(Resources.AccessCaption);
			FitToPages(1, 9999);
			WriteHeaderRow(2, Resources.AccessCaption, _data.MainAccountType.MandatoryClient.ToString());
			WriteDetailRowAssessment(2, _data.Assessment);
			WriteDetailRowMandatoryClient(2, _data.MainAccountType.MandatoryClient);

			// Describes the single main account if one is set, and otherwise the main account
			// type.
			if(_data.MainAccount.IsNull())
				WriteDetailRowMainAccountType(2, _data.MainAccountType);
			else
				WriteDetailRowMainAccount(2, _data.MainAccount);

			// A quantified report always writes the quantified unit row. Otherwise a unit row is
			// written only for an explicit unit, and in any other case there is none.
			if(_data.Quantified)
				WriteDetailRowAccountingUnitQuantified(2, _data.AccountingUnit);
			else if(_data.IsExplicitAccountingUnit)
				WriteDetailRowAccountingUnit(2, _data.AccountingUnit);

			WriteDetailRowTransactionData(2, _data.TransactionData);
			WriteDetailRowPeriod(2, _data.Begin, _data.End);

			// Formatierung
			SetColumnWidths(2, 25, 50, 15);

			// Spalte 1 ausblenden
			HideColumns(1);

			// Währungsformat für Wert (nach DetailRow)
			SetFormatCurrency(4);

			// nach DetailRow eine Zeile frei lassen
			CurrentRowIndex++;

			// Details anzeigen?
			if(_data.ViewDetails)
			{
				// Spaltenüberschriften
				WriteHeaderRowColumns(_FIRST_DETAIL_COLUMN,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameDocumentNumber,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameAccountingDate,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameDocumentDate,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameAccountingSideDebit,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameAccountingSideCredit,
					BellaZo.Base.Lib.Properties.Resources.DisplayNameAccountingText);

				// Spaltenbreite voreinstellen
				SetColumnWidth(5, 26);
				SetColumnWidth(6, 18);
				SetColumnWidth(7, 12);
				SetColumnWidth(8, 15);
				SetColumnWidth(9, 15);
				SetColumnWidth(10, 30);

				// Währungsformat für Haben/Soll
				SetFormatCurrency(8);
				SetFormatCurrency(9);

				// Spaltenüberschriften rechtsbündig
				SetHorizontalAlignement(CurrentRowIndex - 1, 6, CurrentRowIndex - 1, 9, ExcelHorizontalAlignment.Right);
			}

			// Kopfzeilen auf jeder Seite wiederholen
			RepeatRowsUntil(CurrentRowIndex - 1);

			// Konten ohne Aktivität
			if(_data.HasZeros)
				WriteAccountRows(Resources.NumberZero, Resources.NameZero, CollapsedZeros, _data.GetZeros().ToArray());

			// Konten als Soll-Saldo
			if(_data.HasDebits)
				WriteAccountRows(Resources.NumberDebit, Resources.NameDebit, CollapsedDebits, _data.GetDebits().ToArray());

			// Konten als Haben-Saldo
			if(_data.HasCredits)
				WriteAccountRows(Resources.NumberCredit, Resources.NameCredit, CollapsedCredits, _data.GetCredits().ToArray());

			// Summenzeile
			Worksheet.Cells[CurrentRowIndex, 2].Value = "Σ";
			// The grand total row is marked Σ in column 2, and its formula is built from the rows
			// above it.
			WriteSumIfFormula(CurrentRowIndex, 4, 10, CurrentRowIndex - 1, 0);

			// Schriftformatierung
			Worksheet.Row(CurrentRowIndex).Style.Font.Bold = true;
			SetTextColors(10, CurrentRowIndex, 4);

			// speichern
			Save();
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Quantified reports format the column with the accounting unit's format; otherwise the
		/// base default format is used.
		/// </summary>
		private void SetFormatCurrency(Int32 column)
		{
			// Daten anhand der verwendeten Denomination setzen
			if(_data.Quantified)
				SetColumnFormatCurrency(_data.AccountingUnit, column);
			else
				SetColumnFormatCurrency(column);
		}

		/// <summary>
		/// Schreibt den angegebenen Sammelkonto auswertungssatz.
		/// </summary>
		private void WriteAccountRows(String number, String name, Boolean collapsed, IEnumerable<OpListData.OpListGroup> opListGroups)
		{
			// The section title row sits at outline level 0, outside any group, and is never
			// folded.
			SetOutlineLevel(1, 0, false, false);

			// Überschrift und Summenzeile schreiben
			WriteStrings(2, number, name);
			// Saved before descending into the children so the child count can be derived
			// afterwards. For example, a title in row 12 with children in rows 13 to 20 leaves the
			// cursor at 21, giving 21 - 12 - 1 = 8 child rows.
			Int32 rowIndexStart = CurrentRowIndex;

			// Zeile vor den verschachtelten Blättern
			CurrentRowIndex++;

			// Blatt hauptsächlich für Gruppierung ausgeben
			WriteLevelMainAccount(opListGroups, collapsed);

			// Summenzeile einrichten
			WriteSumIfFormulas(rowIndexStart, 4, 1, CurrentRowIndex - rowIndexStart - 1, 1);
		}

		private void WriteLevelBalance(IEnumerable<OpListData.OpListItem> opListItems, IAccount groupAccount, Int32 outlineLevel)
		{
			// Sorting by open-item number, then by name, makes the row order independent of the
			// input order.
			foreach(OpListData.OpListItem opListItem in opListItems.OrderBy(i => i.OpenItem.Number).ThenBy(i => i.OpenItem.Name))
			{
				// Folding here follows the group's main account in _collapsed, not the section
				// flag.
				SetOutlineLevel(1, outlineLevel, _collapsed.Contains(groupAccount), !_data.ViewDetails);
				WriteStrings(2, opListItem.OpenItem.Number, opListItem.OpenItem.Name);
				WriteCurrencies(4, opListItem.Amount);
				CurrentRowIndex++;

				// Details aufgeführt?
				if(_data.ViewDetails)
					WriteLevelDetail(opListItem, groupAccount, outlineLevel + 1);
			}
		}

		private void WriteLevelDetail(OpListData.OpListItem opListItem, IAccount groupAccount, Int32 outlineLevel)
		{
			foreach(AccountingCircleRow circleRow in opListItem.AccountingCircleRows)
			{
				SetOutlineLevel(1, outlineLevel, _collapsed.Contains(groupAccount), true);
				WriteOpenItemDetailRow(opListItem.OpenItem, circleRow);
			}
		}

		private void WriteLevelGroupAccount(OpListData.OpListGroup opListGroup, Int32 outlineLevel)
		{
			// Each tuple pairs a grouping account with the items that fall under it for the
			// configured grouping type.
			foreach(Tuple<IInternalAccount, List<OpListData.OpListItem>> group in opListGroup.GetGroups(_data.AccountTypeToGrouping))
			{
				// Überschrift und Summenzeile schreiben
				SetOutlineLevel(1, outlineLevel, _collapsed.Contains(opListGroup.Account), false);
				WriteStrings(2, group.Item1.Number, group.Item1.Name);
				Int32 rowIndexStart = CurrentRowIndex;

				// Zeile vor den Daten
				CurrentRowIndex++;

				WriteLevelBalance(group.Item2, opListGroup.Account, outlineLevel + 1);

				// Summenzeile einrichten
				WriteSumIfFormulas(rowIndexStart, 4, outlineLevel + 1, CurrentRowIndex - rowIndexStart - 1, 1);
			}
		}

		private void WriteLevelMainAccount(IEnumerable<OpListData.OpListGroup> opListGroups, Boolean collapsed)
		{
			// Main accounts are ordered by number, then by name.
			foreach(OpListData.OpListGroup opListGroup in opListGroups.OrderBy(g => g.Account.Number).ThenBy(g => g.Account.Name))
			{
				// Überschrift und Summenzeile schreiben
				SetOutlineLevel(1, 1, collapsed, false);
				WriteStrings(2, opListGroup.Account.Number, opListGroup.Account.Name);
				Int32 rowIndexStart = CurrentRowIndex;

				// Zeile vor den Daten
				CurrentRowIndex++;

				// Without a grouping type, balances sit at level 2 directly under the main
				// account. With one, grouping rows take level 2, balances level 3 and postings
				// level 4.
				if(_data.AccountTypeToGrouping.IsNull())
					WriteLevelBalance(opListGroup.OpListItems, opListGroup.Account, 2);
				else
					WriteLevelGroupAccount(opListGroup, 2);

				// Summenzeile einrichten
				WriteSumIfFormulas(rowIndexStart, 4, 2, CurrentRowIndex - rowIndexStart - 1, 1);
			}
		}

		private void WriteOpenItemDetailRow(IOpenItemAccount openItem, AccountingCircleRow row)
		{
			// Werte je nach Bebuchungsart
			WriteStrings(_FIRST_DETAIL_COLUMN, row.AccountingCircle.DocumentNumber);
			WriteDates(6, row.AccountingDate, row.DocumentDate);

			// ungewöhnliche Bebuchungsart
			Boolean debitAndCredit = row.Books(openItem, AccountingSide.Debit) && row.Books(openItem, AccountingSide.Credit);
			AccountingSide side = row.Books(openItem, AccountingSide.Debit) ? AccountingSide.Debit : AccountingSide.Credit;
			if(side == AccountingSide.Debit | debitAndCredit)
				WriteCurrencies(8, _data.Quantified ? row.Quantity : row.Amount);
			if(side == AccountingSide.Credit | debitAndCredit)
				WriteCurrencies(9, _data.Quantified ? row.Quantity : row.Amount);

			WriteStringsWrapText(10, row.AccountingCircle.Text);

			// Each posting takes exactly one sheet row.
			CurrentRowIndex++;
		}
		#endregion
	}
}
