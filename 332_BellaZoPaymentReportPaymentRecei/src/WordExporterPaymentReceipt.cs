/*
 * Fills the tagged placeholders of a Word template with the data of a payment receipt, drawn from
 * an accounting circle, an open item, two contacts, a reporter and, optionally, a payment
 * instruction and a source bank account. A constructor with arguments or Set validates and stores
 * that state, and AssignReplacements reads it to write each tag. When an instruction is present,
 * amounts and dates come from it. Otherwise they come from the accounting row that books the open
 * item, or from a matching corresponding row. Account reference tags are resolved by
 * GetAccountReplacement, which groups the relevant rows by account.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using PT = BellaZo.MelnoFen.Lib;
using Base = BellaZo.Base.Lib;
using Payment = BellaZo.Payment.Lib;
using ReportPaymentReceipt = BellaZo.Payment.ReportPaymentReceipt;

using BellaZo.Base.ReportsLib;

namespace BellaZo.Payment.ReportPaymentReceipt
{
	public class WordExporterPaymentReceipt : global::BellaZo.Base.ReportsLib.WordExporterBase
	{
		private Base::AccountingCircle _accountingCircle;
		/// <summary>
		/// Side on which internal accounts are booked; the open item is searched on the opposite
		/// side through Switch().
		/// </summary>
		private Base::AccountingSide _accountingSideInternalAccounts;
		/// <summary>
		/// Set only by the instruction constructor; when null, the bank tags for the client are
		/// left untouched.
		/// </summary>
		private Payment::BankingAccount _bankingAccountSource;
		private Base::IOpenItemAccount _openItem;
		private Connectors.Lib.Contact _contactSource;
		private Connectors.Lib.Contact _contactTarget;
		/// <summary>
		/// Null unless the instruction constructor was used; AssignReplacements chooses its amount
		/// branch on this field.
		/// </summary>
		private Payment::Instruction _instruction;
		private PT::User _reporter;

		/// <summary>
		/// The chained constructor runs first and validates and stores the shared state, so the
		/// instruction and bank account checks here happen only after those fields are set.
		/// </summary>
		public WordExporterPaymentReceipt(MemoryStream template,
            Base::AccountingCircle accountingCircle,
            Payment::Instruction instruction,
            Base::AccountingSide accountingSideInternalAccounts,
            Connectors.Lib.Contact contactSource,
            Connectors.Lib.Contact contactTarget,
            Payment::BankingAccount bankingAccountSource,
            PT::User reporter)
			: this(template, accountingCircle, instruction.GetIfNotNull(i => i.OpenItem), accountingSideInternalAccounts, contactSource, contactTarget, reporter)
		{
			PT::Condition.ArgumentIsNotNull(instruction, "instruction");
            PT::Condition.ArgumentIsNotNull(bankingAccountSource, "bankingAccountSource");

            _instruction = instruction;
            _bankingAccountSource = bankingAccountSource;
        }

		/// <summary>
		/// Leaves all state null, so Set must be called before AssignReplacements runs, because
		/// that method dereferences the circle, open item, reporter and target contact without
		/// checks.
		/// </summary>
		public WordExporterPaymentReceipt(MemoryStream template)
			: base(template)
		{
		}

		public WordExporterPaymentReceipt(MemoryStream template,
            Base::AccountingCircle accountingCircle,
            Base::IOpenItemAccount openItem,
            Base::AccountingSide accountingSideInternalAccounts,
            Connectors.Lib.Contact contactSource,
            Connectors.Lib.Contact contactTarget,
            PT::User reporter)
			: base(template)
		{
			Validate(accountingCircle, openItem, accountingSideInternalAccounts, contactTarget, reporter);
			_Set(accountingCircle, openItem, accountingSideInternalAccounts, contactSource, contactTarget, reporter);
		}

		/// <summary>
		/// Replaces the shared state but leaves _instruction and _bankingAccountSource as they
		/// were.
		/// </summary>
		public void Set(Base::AccountingCircle accountingCircle,
			Base::IOpenItemAccount openItem,
            Base::AccountingSide accountingSideInternalAccounts,
            Connectors.Lib.Contact contactSource,
            Connectors.Lib.Contact contactTarget,
            PT::User reporter)
		{
			Validate(accountingCircle, openItem, accountingSideInternalAccounts, contactTarget, reporter);
			_Set(accountingCircle, openItem, accountingSideInternalAccounts, contactSource, contactTarget, reporter);
		}

		/// <summary>
		/// contactSource is not checked and may be null; AssignReplacements tests it before use.
		/// </summary>
		private void Validate(Base::AccountingCircle accountingCircle,
			Base::IOpenItemAccount openItem,
            Base::AccountingSide accountingSideInternalAccounts,
            Connectors.Lib.Contact contactTarget,
            PT::User reporter)
		{
			PT::Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
			PT::Condition.ArgumentIsNotNull(openItem, "openItem");
			PT::Condition.ArgumentIsNotNull(contactTarget, "contactTarget");
			PT::Condition.ArgumentIsNotNull(reporter, "reporter");
            // AccountingSide.Undefined is rejected. The side chooses which rows count as internal
            // accounts, and its switch gives the open item's side.
            PT::Condition.ArgumentIs(accountingSideInternalAccounts, side => side != Base::AccountingSide.Undefined, "accountingSideInternalAccounts", "");
		}

		private void _Set(Base::AccountingCircle accountingCircle,
			Base::IOpenItemAccount openItem,
            Base::AccountingSide accountingSideInternalAccounts,
            Connectors.Lib.Contact contactSource,
            Connectors.Lib.Contact contactTarget,
            PT::User reporter)
		{
			// Repeats the checks so that _Set never stores invalid state, even though both callers
			// have already validated.
			Validate(accountingCircle, openItem, accountingSideInternalAccounts, contactTarget, reporter);

			_accountingCircle = accountingCircle;
			_openItem = openItem;
			_accountingSideInternalAccounts = accountingSideInternalAccounts;
			_contactSource = contactSource;
			_contactTarget = contactTarget;
			_reporter = reporter;
		}

		protected override void AssignReplacements()
		{
			// Reads the template's own tag texts, which hold account-type numbers, before the same
			// tags are overwritten further down.
			String nameReferenceAccountType1 = GetTagTextOriginalValue("Name_Referenz_Kontenart1");
			String nameReferenceAccountType2 = GetTagTextOriginalValue("Name_Referenz_Kontenart2");
			String nameReferenceAccountType3 = GetTagTextOriginalValue("Name_Referenz_Kontenart3");
			// A reference tag whose number matches no available internal type yields null, and
			// that tag is then left unreplaced.
			Base::IInternalAccountType typeReference1 = _accountingCircle.MandatoryClient.GetAvailableInternalTypes().FirstOrDefault(t => t.Number == GetTagTextOriginalValue("Referenz_Konto1"));
			Base::IInternalAccountType typeReference2 = _accountingCircle.MandatoryClient.GetAvailableInternalTypes().FirstOrDefault(t => t.Number == GetTagTextOriginalValue("Referenz_Konto2"));
			Base::IInternalAccountType typeReference3 = _accountingCircle.MandatoryClient.GetAvailableInternalTypes().FirstOrDefault(t => t.Number == GetTagTextOriginalValue("Referenz_Konto3"));

			// The address lines are written only when a source contact exists, and lines two and
			// three also need its house address.
			if (null != _contactSource)
			{
				SetTagTextValue("Anschrift_Zeile1", _contactSource.NameTypeIndependent);
				if (null != _contactSource.HouseAddress)
				{
					SetTagTextValue("Anschrift_Zeile2", _contactSource.HouseAddress.Street);
					SetTagTextValue("Anschrift_Zeile3", _contactSource.HouseAddress.ZipCode + " " + _contactSource.HouseAddress.City);
				}
			}

			SetTagTextValue("Ersteller", _reporter.Name);
			SetTagTextValue("Ersteller_Buchungskreis", _accountingCircle.UserCreation.Name);
			// The creation date is the export day, while the booking date and fiscal year come
			// from the circle's accounting date.
			SetTagTextValue("Erstelldatum", DateTime.Today.ToShortDateString());
			SetTagTextValue("Buchungsdatum", _accountingCircle.AccountingDate.ToShortDateString());
			SetTagTextValue("Haushaltsjahr", _accountingCircle.AccountingDate.Year.ToString());
			SetTagTextValue("Belegnummer", _accountingCircle.DocumentNumber);
			SetTagTextValue("Journalnummer", GetJournalNumber());

			// Skipped when the tag text is empty; an unknown number replaces the tag with an empty
			// string, and a known one with its name plus a colon, so type "4" named Cash gives
			// "Cash:".
			if (!String.IsNullOrEmpty(nameReferenceAccountType1))
				SetTagTextValue("Name_Referenz_Kontenart1", _accountingCircle.MandatoryClient.GetAvailableAccountTypeByNumber(nameReferenceAccountType1).GetIfNotNull(at => at.Name + ":", String.Empty));
			if (!String.IsNullOrEmpty(nameReferenceAccountType2))
				SetTagTextValue("Name_Referenz_Kontenart2", _accountingCircle.MandatoryClient.GetAvailableAccountTypeByNumber(nameReferenceAccountType2).GetIfNotNull(at => at.Name + ":", String.Empty));
			if (!String.IsNullOrEmpty(nameReferenceAccountType3))
				SetTagTextValue("Name_Referenz_Kontenart3", _accountingCircle.MandatoryClient.GetAvailableAccountTypeByNumber(nameReferenceAccountType3).GetIfNotNull(at => at.Name + ":", String.Empty));

			if (null != typeReference1)
				SetTagTextValue("Referenz_Konto1", GetAccountReplacement(typeReference1));
			if (null != typeReference2)
				SetTagTextValue("Referenz_Konto2", GetAccountReplacement(typeReference2));
			if (null != typeReference3)
				SetTagTextValue("Referenz_Konto3", GetAccountReplacement(typeReference3));

			SetTagTextValue("Verwendungszweck", _openItem.ToString());
			if (null != _instruction)
			{
				SetTagTextValue("Ersteller_Zahlungsanweisung", _instruction.UserCreation.Name);
				SetTagTextValue("Erstelldatum_Zahlungsanweisung", _instruction.TimeCreation.ToShortDateString());

				// Amounts are negated for display, so a Clearing of -100.00 prints as 100.00 in
				// the current culture's currency format. Skonto shows "-" when Paying equals
				// Clearing, otherwise the difference percentage.
				SetTagTextValue("Ausgleichsbetrag", (-1 * _instruction.Clearing).ToString("C2"));
				SetTagTextValue("Skonto", _instruction.Paying == _instruction.Clearing ? "-" : _instruction.DifferencePercentage.ToString("G") + " %");
				SetTagTextValue("Zahlbetrag", (-1 * _instruction.Paying).ToString("C2"));

				SetTagTextValue("Zahlbetrag_Text", GetPayingAmountAsText());
				SetTagTextValue("IBAN_Korrespondenzkonto", Payment::Properties.Resources.DisplayNameIban + ": " + _instruction.TargetIban);
				SetTagTextValue("BIC_Korrespondenzkonto", Payment::Properties.Resources.DisplayNameBic + ": " + _instruction.TargetBic);
				SetTagTextValue("Zahltag", _instruction.Date.ToShortDateString());
			}
			else
			{
				// Without an instruction, the amount comes from the booking row, or is zero when
				// neither a direct nor a corresponding row exists. The text tag gets only the
				// whole part: 123.99 becomes 123.
				var amount = GetAccountingRow().GetIfNotNull(r => r.Amount, Decimal.Zero);
				SetTagTextValue("Zahlbetrag_Text", Base::Util.ToString((int)Math.Truncate(amount)));
				SetTagTextValue("Betrag", amount.ToString("C2"));
				SetTagTextValue("Ausgleichsbetrag", amount.ToString("C2"));
				SetTagTextValue("Skonto", "-");
				SetTagTextValue("Zahlbetrag", amount.ToString("C2"));
				// Both dates are computed the same way, as today plus the open item's term days.
				SetTagTextValue("Zahltag", GetPaymentDate().ToShortDateString());
				SetTagTextValue("Fälligkeitstag", GetPaymentDate().ToShortDateString());
			}

			if (null != _bankingAccountSource)
			{
				SetTagTextValue("IBAN_Mandant", Payment::Properties.Resources.DisplayNameIban + ": " + _bankingAccountSource.Iban);
				SetTagTextValue("BIC_Mandant", Payment::Properties.Resources.DisplayNameBic + ": " + _bankingAccountSource.Bic);
			}

			SetTagTextValue("Kundennummer", _contactTarget.OtherDirectedNumber);
			SetTagTextValue("Empfangsberechtigter", _contactTarget.NameTypeIndependent);
			// Joins the recipient's name with the open item's main account number, separated by "
			// / ".
			SetTagTextValue("Empfangsberechtigter_Kontonummer", _contactTarget.NameTypeIndependent + " / " + _openItem.MainAccount.Number);
			SetTagTextValue("Konto_Nummer_Name", _openItem.MainAccount.ToString());
			SetTagTextValue("Debitor_Kreditor_Konto_Nummer", _openItem.MainAccount.Number);
			SetTagTextValue("Zahlungspflichtiger", GetTargetReferenz());

			SetTagTextValue("Buchungstext", _accountingCircle.Text);
			SetTagTextValue("Buchungstext_Memo", GetBookingTextIncludeMemo(_accountingCircle));
		}

		/// <summary>
		/// Keeps the rows that book the open item on the opposite side and the account type on the
		/// internal side, falling back to the corresponding row. A single resulting account gives
		/// just its text. Several accounts give one line each with their summed amount, for example
		/// rows A 50, A 30 and B 20 give "A: 80.00" and "B: 20.00".
		/// </summary>
		private String GetAccountReplacement(Base::IAccountType accountType)
		{
			var result = String.Empty;

			var rows = _accountingCircle.GetAccountingRows().Where(r => r.Books(_openItem, _accountingSideInternalAccounts.Switch()) && r.Books(accountType, _accountingSideInternalAccounts)).ToArray();
			if (0 == rows.Length)
			{
				var correspondingRow = GetCorrespondingRow();
				if (null != correspondingRow)
					rows = new[] { correspondingRow };
			}

			if (0 < rows.Length)
			{
				// Each distinct account maps to the sum of the amounts of all selected rows that
				// book it on the internal side.
				var accountDictionary = rows.Select(r => r.GetAccount(accountType, _accountingSideInternalAccounts)).Distinct().ToDictionary(a => a, a => rows.Where(r => r.Books(a, _accountingSideInternalAccounts)).Sum(r => r.Amount));
				if (1 == accountDictionary.Count)
					result = accountDictionary.First().Key.ToString();
				else
				{
					var sb = new StringBuilder(accountDictionary.Count);
					var i = 0;
					foreach (var p in accountDictionary)
					{
						// The line break goes before every entry except the first, so there is no
						// trailing newline.
						if (i++ > 0)
							sb.AppendLine();
						sb.Append(p.Key.ToString() + ": " + p.Value.ToString("C2"));
					}

					result = sb.ToString();
				}
			}

            return result;
        }

		/// <summary>
		/// Prefers the first row booking the open item on the opposite side; otherwise it uses the
		/// corresponding row, which may be null, so callers guard with GetIfNotNull.
		/// </summary>
		private Base::AccountingCircleRow GetAccountingRow()
		{
            var row = _accountingCircle.GetAccountingRows().FirstOrDefault(r => r.Books(_openItem, _accountingSideInternalAccounts.Switch()));
            if (null != row)
                return row;

            return GetCorrespondingRow();
        }

		private String GetBookingTextIncludeMemo(Base::AccountingCircle accountingCircle)
		{
			StringBuilder sb = new StringBuilder(accountingCircle.Text);
			// The newline is added only after a non-empty text. Text "Rent" and memo "May" give
			// two lines, while an empty text gives the memo alone.
			if (!String.IsNullOrEmpty(accountingCircle.Text))
				sb.AppendLine();
			sb.Append(accountingCircle.Memo);

			return sb.ToString();
		}

		private Base::AccountingCircleRow GetCorrespondingRow()
		{
			// First throws InvalidOperationException when no row books the open item at all.
			var row1 = _accountingCircle.GetAccountingRows().First(r => r.Books(_openItem));
			// Looks for a row whose open-item accounts include a different account object carrying
			// the same number as the open item.
			var row2 = _accountingCircle.GetAccountingRows().FirstOrDefault(r => r.GetOpenItemAccountingRowAccounts().Any(ra => ra.Account != _openItem && ra.Account.Number == _openItem.Number));
			// The other row counts only if its amount equals the open item's row and it books a
			// main account (debtor) on the internal-accounts side.
			if (null != row2 && row2.Amount == row1.Amount && row2.GetAccountingRowAccountsBySide(_accountingSideInternalAccounts).Any(ra => ra.AccountDegree == Base::AccountDegree.Double))
				return row2;

            return null;
        }

		private String GetJournalNumber()
        {
            // Uses the journal of the booking row when one is found, otherwise the circle's own
            // journal.
            return GetAccountingRow().GetIfNotNull(r => r.Journal.ToString(), _accountingCircle.Journal);
        }

		private String GetPayingAmountAsText()
		{
			// With no instruction the tag becomes empty, because the else branch of
			// AssignReplacements writes its own amount text.
			if (null == _instruction)
				return String.Empty;

			// Converts the truncated absolute value of Paying. A Paying of -250.75 passes 250 with
			// no suffix, while a positive 40 passes 40 and appends " / " plus the credit-note
			// label.
			return Base::Util.ToString((int)Math.Truncate(Math.Abs(_instruction.Paying))) + (_instruction.Paying > Decimal.Zero ? " / " + ReportPaymentReceipt::Properties.Resources.DisplayNameCreditNote : String.Empty);
		}

		private DateTime GetPaymentDate()
		{
			// The term's days are added to today, not to the accounting date; without a term the
			// result is today.
			var term = _openItem.GetCurrentTerm();
			if (null == term)
				return DateTime.Today;

			return DateTime.Today.AddDays(term.Days);
		}

		private String GetTargetReferenz()
		{
			// Name first; the street line and the zip and city line follow only when a post
			// address exists, which differs from the source contact's use of the house address.
			var sb = new StringBuilder(_contactTarget.NameTypeIndependent);
			if (null != _contactTarget.PostAddress)
			{
				sb.AppendLine();
				sb.AppendLine(_contactTarget.PostAddress.Street);
				sb.Append(_contactTarget.PostAddress.ZipCode + " " + _contactTarget.PostAddress.City);
			}

			return sb.ToString();
		}
	}
}
