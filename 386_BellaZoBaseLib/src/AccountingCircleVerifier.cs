/*
 * Checks whether a booking circle, or one of its rows, is well formed, and collects German error
 * messages explaining the first problem found. A circle is checked as a whole first: data present,
 * a document number unless the document type generates one, at least one row, and a single
 * mandatory client across all row accounts. Each row is then checked for its journal number, each
 * side (debit then credit), its accounts and its quantity. Each row account is checked last,
 * including its percentage booking. All steps record messages in one shared list that every public
 * call clears first, so GetErrors reports only the most recent check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.Lib
{
	public class AccountingCircleVerifier
	{
		#region Constants

		private const string _MSG_MALFORMED_ROW = "Der Buchungskreis enthält mindestens eine nicht wohlgeformten Buchungszeile.";
		private const string _MSG_MISSING_DATA = "Die veränderlichen Daten des Buchungskreises sind nicht vorhanden.";
		private const string _MSG_MISSING_DOCUMENT_NUMBER = "Der Buchungskreis hat keine Belegnummer";
		private const string _MSG_MISSING_MAIN = "Die Buchungszeile hat auf einer Seite keine Kontenzuordnung auf ein Hauptkonto.";
		private const string _MSG_MISSING_OP = "Die Buchungszeile hat auf einer Seite keine Kontenzuordnung auf einen Offenen Posten, obwohl einer verlangt wird.";
		private const string _MSG_MISSING_ROWS = "Der Buchungskreis enthält keine einzige Buchungszeile.";
		private const string _MSG_MULTIPLE_ACCOUNT_TYPE = "Die Buchungszeile im {0} hat mehrere Kontenzuordnungen für die Kontenart {1}.";
		private const string _MSG_MULTIPLE_SETS = "Die Buchungszeile im {0} hat Kontenzuordnungen unterschiedlicher Sets auf der gleichen Seite.";

		private const string _MSG_MALFORMED_ROW_ACCOUNT = "Die Buchungszeile enthält mindestens eine nicht wohlegeformte Kontenzuordnung.";

		#endregion


		#region Fields

		/// <summary>
		/// Filled by every check that fails, in the order the checks run, so nested failures appear
		/// before the summary message of the outer check.
		/// </summary>
		private readonly List<string> _errors = new List<string>();

		#endregion

		/// <summary>
		/// When true, an open item may be booked even if its main account does not list it as
		/// available; the ownership and class checks still apply.
		/// </summary>
		public bool AllowDynamicOpenItems { get; set; }


		/// <summary>
		/// Returns the messages joined by line breaks, or an empty string when the last check
		/// passed or nothing has been checked yet.
		/// </summary>
		public string GetErrors()
		{
			return !_errors.Any() ?
				string.Empty :
				_errors.Aggregate((a, e) => a + Environment.NewLine + e);
		}

		/// <summary>
		/// Stops at the first failing check and returns false, so later conditions are not
		/// evaluated and their messages never appear.
		/// </summary>
		public bool IsWellFormed(AccountingCircle accountingCircle)
		{
			accountingCircle.ArgumentIsNotNull(nameof(accountingCircle));

			_errors.Clear();

			if (!accountingCircle.HasData)
			{
				_errors.Add(_MSG_MISSING_DATA);
				return false;
			}


			// A missing number is only an error when the document type cannot generate one itself.
			if (string.IsNullOrEmpty(accountingCircle.DocumentNumber) && !accountingCircle.DocumentType.AutoGeneration)
			{
				_errors.Add(_MSG_MISSING_DOCUMENT_NUMBER);
				return false;
			}

			if (!accountingCircle.GetAccountingRows().Any())
			{
				_errors.Add(_MSG_MISSING_ROWS);
				return false;
			}

			// Collects the distinct mandatory clients of all row accounts and fails when more than
			// one remains, e.g. accounts from clients 1 and 2.
			if (accountingCircle.GetAccountingRowAccounts().Select(a => a.MandatoryClient).Distinct().AreMultiple())
			{
				_errors.Add("Es werden Konten aus verschiedenen Mandanten verwendet.");
				return false;
			}

			// Any stops at the first malformed row, so only that row's messages are followed by
			// the summary message.
			if (accountingCircle.GetAccountingRows().Any(r => !_IsWellFormed(r)))
			{
				_errors.Add(_MSG_MALFORMED_ROW);
				return false;
			}

			return true;
		}

		public bool IsWellFormed(AccountingCircleRow accountingCircleRow)
		{
			accountingCircleRow.ArgumentIsNotNull(nameof(accountingCircleRow));

			_errors.Clear();

			return _IsWellFormed(accountingCircleRow);
		}

		#region Private methods

		/// <summary>
		/// A preview (dynamic) circle must not yet have journal numbers, while a persisted circle
		/// needs a positive one on every row.
		/// </summary>
		private bool _IsWellFormed(AccountingCircleRow accountingRow)
		{
			// Circle-Relation
			if (accountingRow.AccountingCircle.IsDynamic && accountingRow.Journal > 0)
			{
				_errors.Add("Die Buchungszeile ist in einem Vorschaubuchungskreis, hat aber bereits eine Journalnummer.");
				return false;
			}
			if (accountingRow.AccountingCircle.IsPersisted && accountingRow.Journal <= 0)
			{
				_errors.Add("Die Buchungszeile ist in einem Ist-Buchungskreis, hat aber keine Journalnummer.");
				return false;
			}
			// Sides
			if (!IsWellFormed(accountingRow, AccountingSide.Debit))
			{
				_errors.Add("Die Buchungszeile ist auf der Soll-Seite nicht korrekt.");
				return false;
			}
			if (!IsWellFormed(accountingRow, AccountingSide.Credit))
			{
				_errors.Add("Die Buchungszeile ist auf der Haben-Seite nicht korrekt.");
				return false;
			}
			// Accounts
			if (accountingRow.GetAccountingRowAccounts().Any(a => !IsWellFormed(a)))
			{
				_errors.Add("Die Buchungszeile enthält fehlerhafte Kontozuordnungen.");
				return false;
			}
			// Quantity
			if (accountingRow.AccountingUnit.IsDefault && accountingRow.Amount != accountingRow.Quantity)
			{
				_errors.Add("Die Buchungszeile bucht eine vom Betrag abweichende Menge in der Standardbuchungseinheit.");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs the local checks as a short-circuit chain over the row's accounts on one side, so
		/// each check may rely on the ones before it.
		/// </summary>
		private bool IsWellFormed(AccountingRow accountingRow, AccountingSide accountingSide)
		{
			var sideAccounts = accountingRow.GetAccountingRowAccountsBySide(accountingSide).ToList();

			return
				VerifyMainAccount() &&
					VerifySets() &&
						VerifyAccountTypes() &&
							VerifyOpenItemAccount() &&
								VerifyOpenItemCorrespond() &&
									VerifyAccountRows();

			bool VerifyMainAccount()
			{
				if (!sideAccounts.Any(a => a.AccountDegree == AccountDegree.Double))
				{
					_errors.Add(_MSG_MISSING_MAIN);
					return false;
				}

				return true;
			}

			bool VerifySets()
			{
				// All accounts on one side must share the same Main value of their account type.
				if (sideAccounts.Select(a => a.AccountType.Main).Distinct().AreMultiple())
				{
					_errors.Add(string.Format(_MSG_MULTIPLE_SETS, accountingSide.ToDisplayName()));
					return false;
				}

				return true;
			}

			bool VerifyAccountTypes()
			{
				// Groups by account type and reports every type that occurs more than once,
				// listing each offending account, before returning false.
				var groups = sideAccounts.GroupBy(ra => ra.AccountType).ToArray();
				if (!groups.Any(gr => gr.AreMultiple()))
				{
					return true;
				}

				foreach (var group in groups.Where(gr => gr.AreMultiple()))
				{
					_errors.Add(string.Format(_MSG_MULTIPLE_ACCOUNT_TYPE, accountingSide.ToDisplayName(), group.Key));
					foreach (var rowAccount in group)
					{
						_errors.Add(Properties.Resources.DisplayNameAccount + ": " + rowAccount.Account.ToString());
					}
				}

				return false;
			}

			bool VerifyOpenItemAccount()
			{
				// VerifyMainAccount has already ensured at least one double-degree account exists;
				// Single still throws if there are several.
				if (((IMainAccount)sideAccounts.Single(a => a.AccountDegree == AccountDegree.Double).Account).UseOpenItems &&
					sideAccounts.None(a => a.AccountDegree == AccountDegree.OpenItem))
				{
					_errors.Add(_MSG_MISSING_OP);
					return false;
				}

				return true;
			}

			bool VerifyOpenItemCorrespond()
			{
				// ReSharper disable once PossibleInvalidCastException
				foreach (var openItemRow in sideAccounts.Where(r => r.AccountType is IOpenItemAccountType))
				{
					var openItemAccount = (IOpenItemAccount)openItemRow.Account;
					// SingleOrDefault finds the side's account whose type matches the open item's
					// main account type; it throws if more than one matches.
					var mainAccountSide = sideAccounts.SingleOrDefault(a => a.AccountType == openItemAccount.MainAccount.Type);
					if (mainAccountSide == null)
					{
						_errors.Add("Es fehlt eine Kontozuordnung zu einem Konto der Kontenart " + openItemAccount.MainAccount.Type);
						return false;
					}

					var mainAccount = (IMainAccount)mainAccountSide.Account;

					if (!mainAccount.GetAvailableOpenItems().Contains(openItemAccount) && !AllowDynamicOpenItems)
					{
						_errors.Add($"Der Offene Posten {openItemAccount} ist für das Konto {mainAccount} unzulässig.");
						return false;
					}

					if (openItemAccount.MainAccount != mainAccount)
					{
						_errors.Add($"Der Offene Posten {openItemAccount} gehört nicht zu {mainAccount}, sondern zu {openItemAccount.MainAccount}.");
						return false;
					}

					if (openItemAccount.MainAccount.OpenItemClass != null && openItemAccount.Class != openItemAccount.MainAccount.OpenItemClass)
					{
						_errors.Add("Der Offene Posten gehört nicht zur Kontenklasse der Offenen Posten des Hauptkontos.");
					}
				}
				return true;
			}

			bool VerifyAccountRows()
			{
				if (sideAccounts.Any(r => !IsWellFormed(r)))
				{
					_errors.Add(_MSG_MALFORMED_ROW_ACCOUNT);
					return false;
				}

				return true;
			}
		}


		/// <summary>
		/// Fails on a deleted account. For a derived account (Source set), the amount must lie
		/// within one minimum step of source times PercentBook / 100.
		/// </summary>
		private bool IsWellFormed(AccountingRowAccount rowAccount)
		{
			if (rowAccount.Account.IsDeleted)
			{
				_errors.Add("Die Kontenzuordnung verweist auf ein gelöschtes Konto");
				return false;
			}

			if (rowAccount.Source != null)
			{
				// The cast requires the row to be an AccountingCircleRow; any other row type
				// throws an InvalidCastException.
				var accUnit = ((AccountingCircleRow)rowAccount.AccountingRow).AccountingCircle.DefaultAccountingUnit;
				var value = rowAccount.Amount;
				var source = rowAccount.Source.Amount;
				var percent = rowAccount.MainAccount.PercentBook;

				// Example: with a source of 200, a rate of 19 and a MinStep of 0.01,
				// practicalValue is 38. The accepted range is Round(37.99) to Round(38.01), so an
				// amount of 38.02 is rejected.
				var practicalValue = source * percent / 100m;
				var goodCheckValue = accUnit.Round(practicalValue + accUnit.MinStep);
				var badCheckValue = accUnit.Round(practicalValue - accUnit.MinStep);

				if (value > goodCheckValue || value < badCheckValue)
				{
					_errors.Add("Die Prozentsatzberechnung ist nicht korrekt.");
					return false;
				}
			}

			return true;
		}

		#endregion

	}
}
