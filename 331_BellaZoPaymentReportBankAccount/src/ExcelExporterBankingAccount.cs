/*
 * Writes one banking account's movements for a period to an Excel workbook through the row-cursor
 * helpers of ExcelExporterBase. WriteToExcel first writes a block of account details and the
 * period, then column headings, then one row per movement, and finally saves. SetBankMovements
 * must be called before WriteToExcel, because the column widths and the rows both read the stored
 * list.
 */
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.ReportBankAccount
{
	public sealed class ExcelExporterBankingAccount : ExcelExporterBase
	{
		#region Members
		/// <summary>
		/// Left null by the constructor and only set through SetBankMovements.
		/// </summary>
		private List<BankMovement> _bankMovements;
		private readonly BankingAccount _bankingAccount;
		private readonly DateTime _begin;
		private readonly DateTime _end;
		#endregion

		#region Ctor
		public ExcelExporterBankingAccount(IAccountingUnit defaultAccountingUnit, BankingAccount bankingAccount, DateTime begin, DateTime end) : base(defaultAccountingUnit)
		{
			Condition.ArgumentIsNotNull(bankingAccount, nameof(bankingAccount));
			_bankingAccount = bankingAccount;
			_begin = begin;
			_end = end;
		}
		#endregion

		#region Method
		/// <summary>
		/// Keeps the caller's list reference, so a later call replaces the movements used by the
		/// next export.
		/// </summary>
		public void SetBankMovements(List<BankMovement> bankMovements)
		{
			Condition.ArgumentIsNotNull(bankMovements, nameof(bankMovements));
			_bankMovements = bankMovements;
		}
		public override void WriteToExcel(string file)
		{
			CreateWorkBook(file);
			CreateWorksheet(BellaZo.Payment.ReportBankAccount.Properties.Resources.AccessCaption);

			// Leaves an empty row between the worksheet start and the detail block.
			CurrentRowIndex++;
			WriteDetailRow(1, BellaZo.Payment.Lib.Properties.Resources.DisplayNameBankingAccount, _bankingAccount.ToString());
			WriteDetailRow(1, BellaZo.Payment.Lib.Properties.Resources.DisplayNameIban, _bankingAccount.Iban);
			WriteDetailRow(1, BellaZo.Payment.Lib.Properties.Resources.DisplayNameBic, _bankingAccount.Bic);
			WriteDetailRow(1, BellaZo.Payment.Lib.Properties.Resources.DisplayNameBank, _bankingAccount.Bank);
			WriteDetailRowPeriod(1, _begin, _end);
			CurrentRowIndex++;
			WriteAndMergeColumnHeadings(1);
			// Passes the row just before the cursor, which has moved past the headings.
			RepeatRowsUntil(CurrentRowIndex - 1);
			// Columns L, M and N widen to their longest value; for example, a 40-character
			// correspondent name gives L a width of 40, while an empty list makes DefaultIfEmpty
			// yield 0, so the minimum of 25 applies.
			SetColumnWidths(new int[]
			{
				15, /* A */
				13, /* B */
				30, /* C */
				15, /* D */
				 9, /* E */
				10, /* F */
				25, /* G */
				12, /* H */
				14, /* I */
				20, /* J */
				20, /* K */
				 Math.Max(25, _bankMovements.Select(bm => bm.CorrespondentName.Length).DefaultIfEmpty().Max()),	/* L */
				 Math.Max(10, _bankMovements.Select(bm => bm.Mandate.Length).DefaultIfEmpty().Max()),	/* M */
				 Math.Max(16, _bankMovements.Select(bm => bm.EndToEndId.Length).DefaultIfEmpty().Max()),	/* N */
				15, /* O */
				15, /* P */
				18  /* Q */
			});
			// Columns 1 to 17 line up with widths A to Q, and the cursor moves down one row per
			// movement.
			foreach (BankMovement bm in _bankMovements)
			{
				FormatAsDetailData();
				WriteDates(1, bm.EntryDate);
				WriteDates(2, bm.ValueDate);
				WriteStringsWrapText(3, bm.Purpose);
				WriteCurrencies(4, bm.Amount);
				WriteStrings(5, bm.Currency);
				WriteStrings(6, bm.PrimaNotaNumber);
				WriteStrings(7, bm.TransactionType);
				WriteStrings(8, bm.BankAccountNumber);
				WriteStrings(9, bm.SortCode);
				WriteStrings(10, bm.CorrespondentSortCode);
				WriteStrings(11, bm.CorrespondentBankAccountNumber);
				WriteStrings(12, bm.CorrespondentName);
				WriteStrings(13, bm.Mandate);
				WriteStrings(14, bm.EndToEndId);
				WriteCurrencies(15, bm.Balance);
				WriteStrings(16, bm.UserCreation.ToString());
				WriteTimeStamps(17, bm.TimeCreation);
				CurrentRowIndex++;
			}

			SetVisibleColumns(1);
			Save();
		}
		#endregion
	}
}
