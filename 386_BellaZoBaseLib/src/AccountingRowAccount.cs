using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Kontenzuordnung einer Buchungszeile: ein Konto auf der Soll- oder Habenseite. Eine Seite hat
	/// ein Hauptkonto und je Kontenart höchstens ein weiteres Konto (Offener Posten, interne Konten).
	/// Split und Source verbinden eine Zuordnung mit der Zuordnung ihrer Aufteilungszeile.
	/// </summary>
	[DebuggerDisplay("{Side} {Account}")]
	public class AccountingRowAccount : UserDeletableObject, IEquatable<AccountingRowAccount>
	{
		public AccountingRowAccount(AccountingRow accountingRow, IAccount account, AccountingSide side)
		{
			Condition.ArgumentIsNotNull(accountingRow, nameof(accountingRow));
			Condition.ArgumentIsNotNull(account, nameof(account));
			Condition.ArgumentIs(side, s => s.IsAssigned(), nameof(side), "Nur Soll oder Haben zulässig");

			AccountingRow = accountingRow;
			Account = account;
			Side = side;
		}

		public IAccount Account { get; }

		public AccountDegree AccountDegree => Account.Degree;

		public AccountingRow AccountingRow { get; }

		public IAccountType AccountType => Account.Type;

		/// <summary>
		/// Der Betrag der Buchungszeile.
		/// </summary>
		public decimal Amount => AccountingRow.Amount;

		/// <summary>
		/// Das Hauptkonto der Gegenseite.
		/// </summary>
		public IMainAccount ContraAccount => Side == AccountingSide.Debit ? AccountingRow.CreditAccount : AccountingRow.DebitAccount;

		/// <summary>
		/// Die Zuordnung des Hauptkontos derselben Seite.
		/// </summary>
		public AccountingRowAccount Main => AccountingRow.GetMainAccountingRowAccount(Side);

		/// <summary>
		/// Das Hauptkonto derselben Seite.
		/// </summary>
		public IMainAccount MainAccount => (IMainAccount)Main?.Account;

		public IMandatoryClient MandatoryClient => Account.MandatoryClient;

		public AccountingSide Side { get; }

		/// <summary>
		/// Der Betrag mit dem Vorzeichen der Seite: Soll positiv, Haben negativ.
		/// </summary>
		public decimal SideAmount => Side.StepDown(Amount);

		/// <summary>
		/// Die Zuordnung der Zeile, aus der diese Aufteilung berechnet ist.
		/// </summary>
		public AccountingRowAccount Source { get; set; }

		/// <summary>
		/// Die Zuordnung der Aufteilungszeile, die aus dieser berechnet ist.
		/// </summary>
		public AccountingRowAccount Split { get; set; }

		public string Text { get; set; }

		public bool Equals(AccountingRowAccount other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Persisted assignments are the same when their ids are; new ones when they book the
			// same account on the same side with the same text in the same row (the creator of a booked
			// circle keys its rows' assignments by them: a split's rows book the customer twice).
			if (IsPersisted && other.IsPersisted)
			{
				return Id == other.Id;
			}

			return ReferenceEquals(AccountingRow, other.AccountingRow) && Account == other.Account && Side == other.Side && Text == other.Text;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as AccountingRowAccount);
		}

		public override int GetHashCode()
		{
			return (Account.GetHashCode() * 397) ^ Side.GetHashCode();
		}

		/// <summary>
		/// Die Zuordnungen der Gegenseite.
		/// </summary>
		public IEnumerable<AccountingRowAccount> GetContras()
		{
			return AccountingRow.GetAccountingRowAccountsBySide(Side.Switch());
		}

		/// <summary>
		/// Die übrigen Zuordnungen derselben Seite.
		/// </summary>
		public IEnumerable<AccountingRowAccount> GetSiblings()
		{
			return AccountingRow.GetAccountingRowAccountsBySide(Side).Where(a => !ReferenceEquals(a, this));
		}

		/// <summary>
		/// Vollständig ist eine Zuordnung, deren Konto und Kontenart noch verfügbar sind.
		/// </summary>
		public bool IsComplete()
		{
			return !Account.IsDeleted && !AccountType.IsDeleted;
		}

		public bool IsValid(out string details)
		{
			if (!IsComplete())
			{
				details = "Das Konto " + Account + " ist gelöscht.";
				return false;
			}

			if (AccountType.MandatoryClient != AccountingRow.MandatoryClient)
			{
				details = "Das Konto " + Account + " gehört zu einem anderen Mandanten.";
				return false;
			}

			details = string.Empty;
			return true;
		}

		public override string ToString()
		{
			return Side.ToStringShort() + " " + Account;
		}
	}
}
