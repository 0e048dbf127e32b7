/*
 * A booking rule of type branch, contra or split that links two accounts in order; the constructor
 * rejects undefined types, null accounts and combinations that IsWellFormed refuses. A rule counts
 * as deleted either explicitly or implicitly, when either account is deleted, and the deletion
 * time and user are then derived from the accounts. Static helpers collect accounts from rule
 * sets, build predicates for filtering rule lists, and work out which contra accounts a percentage
 * (split) account needs, is missing, or does not need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class Rule : UserDeletableObject<IUserDeletableObject>, IPackageExecutionObject
	{
		public Rule(RuleType type, IAccount account1, IAccount account2)
		{
			// Checks run in this order: a defined type, non-null accounts, then well-formedness.
			// The ArgumentException carries the reason text.
			Condition.ArgumentIs(type, t => t != RuleType.Undefined, nameof(type), "Der Regeltyp muss definiert sein");
			Condition.ArgumentIsNotNull(account1, "account1");
			Condition.ArgumentIsNotNull(account2, "account2");

			string reason;
			if (!IsWellFormed(type, account1, account2, out reason))
			{
				throw new ArgumentException("Die Buchungsregel ist nicht wohlgeformt: " + reason);
			}

			Type = type;

			Account1 = account1;

			Account2 = account2;
		}

		public IAccount Account1 { get; }

		public IAccount Account2 { get; }

		/// <summary>
		/// Non-branch rules are always in force. A branch rule is in force when it leads to an
		/// open-item account, or when Account2's type is among the rule account types of Account1's
		/// type.
		/// </summary>
		public bool InForce
		{
			get
			{
				return Type != RuleType.Branch
					   || Account2.Degree == AccountDegree.OpenItem
					   || Account1.Type.GetRuleAccountTypes().Contains(Account2.Type);
			}
		}

		/// <summary>
		/// A rule is implicitly deleted as soon as either of its accounts is deleted.
		/// </summary>
		public override bool IsImplicitDeleted
		{
			get
			{
				return Account1.IsDeleted || Account2.IsDeleted;
			}
		}

		/// <summary>
		/// Throws unless the rule is deleted. An explicit deletion wins. Otherwise the time comes
		/// from the one deleted account, or the earlier time when both are deleted. Example:
		/// account 1 deleted at 10:00 and account 2 at 11:00 gives 10:00.
		/// </summary>
		public override DateTime TimeDeletion
		{
			get
			{
				if (!IsDeleted)
				{
					throw new InvalidOperationException("Die Regel ist nicht gelöscht.");
				}

				if (IsExplicitDeleted)
				{
					return base.TimeDeletion;
				}

				if (Account1.IsDeleted && !Account2.IsDeleted)
				{
					return Account1.TimeDeletion;
				}

				if (Account2.IsDeleted && !Account1.IsDeleted)
				{
					return Account2.TimeDeletion;
				}

				return Account1.TimeDeletion < Account2.TimeDeletion ? Account1.TimeDeletion : Account2.TimeDeletion;
			}
		}

		public RuleType Type { get; }

		/// <summary>
		/// Uses the same choice as TimeDeletion. When both times are equal, the strict comparison
		/// picks Account2's user.
		/// </summary>
		public override User UserDeletion
		{
			get
			{
				if (!IsDeleted)
				{
					throw new InvalidOperationException("Die Regel ist nicht gelöscht.");
				}

				if (IsExplicitDeleted)
				{
					return base.UserDeletion;
				}

				if (Account1.IsDeleted && !Account2.IsDeleted)
				{
					return Account1.UserDeletion;
				}

				if (Account2.IsDeleted && !Account1.IsDeleted)
				{
					return Account2.UserDeletion;
				}

				return Account1.TimeDeletion < Account2.TimeDeletion ? Account1.UserDeletion : Account2.UserDeletion;
			}
		}

		public override string ToString()
		{
			// Each known type fills its resource format with both accounts. Undefined falls
			// through to the base text, although the constructor never lets it through.
			switch (Type)
			{
				case RuleType.Branch:
					return string.Format(Resources.ToStringRuleBranch, Account1, Account2);

				case RuleType.Contra:
					return string.Format(Resources.ToStringRuleContra, Account1, Account2);

				case RuleType.Split:
					return string.Format(Resources.ToStringRuleSplit, Account1, Account2);

				default:
					return base.ToString();
			}
		}

		/// <summary>
		/// Keeps first-seen order and drops duplicates through List.Contains. FirstOnly takes only
		/// Account1 and SecondOnly only Account2; any other side takes both. Example: rules (A,B)
		/// and (B,C) with both sides give A, B, C.
		/// </summary>
		public static IEnumerable<IAccount> GetAccounts(IEnumerable<Rule> rules, RuleSide side)
		{
			var result = new List<IAccount>();

			foreach (var rule in rules)
			{
				if (side != RuleSide.SecondOnly && !result.Contains(rule.Account1))
				{
					result.Add(rule.Account1);
				}

				if (side != RuleSide.FirstOnly && !result.Contains(rule.Account2))
				{
					result.Add(rule.Account2);
				}
			}

			return result;
		}

		public static IEnumerable<IAccount> GetAccounts(IEnumerable<Rule> rules, IAccount corresponding)
		{
			// Every rule must contain corresponding, as GetComplementary requires. Distinct then
			// merges rules that lead to the same other account.
			return rules.Select(r => r.GetComplementary(corresponding)).Distinct();
		}

		/// <summary>
		///     Ermittelt für die anzugebende Menge an Prozentsatzkonten
		///     die Menge aller blinden Gegenbuchungskonten.
		/// </summary>
		public static List<Rule> GetBlindContras(params IMainAccount[] splits)
		{
			// Throws for a null array, a null entry, or any account that is not a percentage
			// account.
			if (splits == null)
			{
				throw new ArgumentNullException();
			}

			if (splits.Any(s => s == null))
			{
				throw new ArgumentException("Keines der übergebenen Konten darf null sein.");
			}

			if (splits.Any(s => !s.Split))
			{
				throw new ArgumentException("Alle übergebenen Konten müssen %-Konten sein");
			}

			var rules = new List<Rule>();

			foreach (var split in splits)
			{
				var necessaryContras = GetNecessaryContras(split);
				var direktRules = split.GetAvailableContraRules();

				rules.AddRange(
					direktRules
						.Where(r => !necessaryContras.Contains((IMainAccount)r.GetComplementary(split))));
			}

			return rules.Distinct().ToList();
		}

		public IAccount GetComplementary(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, "account");
			Condition.ArgumentIs(account, a => a == Account1 || a == Account2, "account",
					"Das Konto muss das erste oder zweite Konto der Regel sein.");

			// Returns the other account. If both accounts are the same object, that same account
			// comes back.
			return Account1 != account ? Account1 : Account2;
		}

		public IAccountType GetComplementary(IAccountType accountType)
		{
			Condition.ArgumentIsNotNull(accountType, "accountType");
			Condition.ArgumentIs(accountType, at => Account1.Type == at || Account2.Type == at, "accountType",
					"Die Kontenart muss die Regel betreffen.");

			// Works like the account overload, but compares account types. If both types match,
			// Account2's type is returned.
			return Account1.Type != accountType ? Account1.Type : Account2.Type;
		}

		public static List<IMainAccount> GetMissingContras(IMainAccount accountSplit)
		{
			ValidateSplitAccount(accountSplit);

			var exisitingContras = accountSplit.GetContras();

			// Necessary contras minus those the split account already has, in the order of the
			// necessary list.
			return GetNecessaryContras(accountSplit).Except(exisitingContras).ToList();
		}

		/// <summary>
		/// Ermittelt die Menge an Konten, für die die
		/// Angabe von Gegenbuchungläufen notwendig ist.
		/// </summary>
		public static List<IMainAccount> GetNecessaryContras(IMainAccount accountSplit)
		{
			ValidateSplitAccount(accountSplit);

			// The union of the contras of every source account of the split, with duplicates
			// removed.
			return accountSplit.GetSources()
				.SelectMany(s => s.GetContras())
				.Distinct()
				.ToList();
		}

		/// <summary>
		/// Überprüft ob das übergebene Konto ein Prozentsatzkonto ist.
		/// </summary>
		private static void ValidateSplitAccount(IMainAccount accountSplit)
		{
			Condition.ArgumentIsNotNull(accountSplit, "accountSplit");
			Condition.ArgumentIs(accountSplit, a => a.Split, "accountSplit",
					"Das Konto muss ein Prozentsatz-Konto sein.");
		}

		public static Predicate<Rule> HasAccount(IAccount account, RuleSide side)
		{
			// side is captured when the predicate is created, so each call of the predicate uses
			// the side given here.
			return delegate (Rule rule)
			{
				switch (side)
				{
					case RuleSide.FirstOnly:
						return rule.Account1 == account;

					case RuleSide.SecondOnly:
						return rule.Account2 == account;

					default:
						return rule.Account1 == account || rule.Account2 == account;
				}
			};
		}

		public static Predicate<Rule> HasAccounts(IAccount account1, IAccount account2, bool ignoreOrder)
		{
			return delegate (Rule rule)
			{
				// With ignoreOrder, (A,B) also matches a rule stored as (B,A).
				return ignoreOrder
						   ? (rule.Account1 == account1 && rule.Account2 == account2) || (rule.Account1 == account2 && rule.Account2 == account1)
						   : rule.Account1 == account1 && rule.Account2 == account2;
			};
		}

		public bool IsRuleTo(IAccount account)
		{
			return Account1 == account || Account2 == account;
		}

		public bool IsBranchRuleToOpenItem()
		{
			// Unlike IsBranchRuleNotToOpenItem, this method also requires the source account to be
			// of a main type.
			return Type == RuleType.Branch && Account1.Type.IsMainType() && Account2.Type.IsOpenItemType();
		}

		public bool IsBranchRuleNotToOpenItem()
		{
			return Type == RuleType.Branch && Account2.Type.IsNotOpenItemType();
		}

		public bool IsRuleToUndirected(IAccount account1, IAccount account2)
		{
			return (Account1 == account1 && Account2 == account2) || (Account1 == account2 && Account2 == account1);
		}

		public bool IsRuleTo(IAccountType accountType)
		{
			return Account1.Type == accountType || Account2.Type == accountType;
		}

		/// <summary>
		///     Prüft, ob die angegebenen Konten in einem
		///     Verhältnis stehen, das dem mitgegebenen Regeltypen
		///     entspricht.
		///     Im Fehlerfall steht in <paramref name="reason" />
		///     eine Erklärung der Regelwidrigkeit.
		/// </summary>
		public static bool IsWellFormed(RuleType type, IAccount account1, IAccount account2, out string reason)
		{
			// Only double-degree accounts are cast to IMainAccount, so other degrees never count
			// as percentage accounts.
			var split1 = account1.Degree == AccountDegree.Double && ((IMainAccount)account1).Split;
			var split2 = account2.Degree == AccountDegree.Double && ((IMainAccount)account2).Split;

			// The client ids are passed on, but none of the three type checks reads them.
			return IsWellFormed(type, account1.MandatoryClient.Id, account1.Degree, split1,
								account2.MandatoryClient.Id, account2.Degree, split2, out reason);
		}

		public static bool IsWellFormed(RuleType type, int client1, AccountDegree degree1, bool split1,
			int client2, AccountDegree degree2, bool split2)
		{
			string reason;
			return IsWellFormed(type, client1, degree1, split1, client2, degree2, split2, out reason);
		}

		/// <summary>
		/// Every case assigns reason. Success leaves it as an empty string.
		/// </summary>
		public static bool IsWellFormed(RuleType type, int client1, AccountDegree degree1, bool split1,
					int client2, AccountDegree degree2, bool split2, out string reason)
		{
			switch (type)
			{
				case RuleType.Branch:
					return IsWellFormedBranch(degree1, split1, degree2, out reason);
				case RuleType.Contra:
					return IsWellFormedContra(degree1, degree2, out reason);
				case RuleType.Split:
					return IsWellFormedSplit(degree1, degree2, split1, split2, out reason);
				default:
					reason = "Der Buchungsregeltyp wurde nicht definiert oder ist unbekannt.";
					return false;
			}
		}
		#region IsWellFormedXXX

		private static bool IsWellFormedBranch(AccountDegree degree1, bool split1, AccountDegree degree2, out string reason)
		{
			if (split1)
			{
				reason = "Buchungsregeln für nachfolgende Zweigbuchungen können nicht von Prozentsatzkonten ausgehen.";
				return false;
			}
			// Allowed branches: main to internal or open item, and internal to internal or main.
			// Nothing may branch from an open item.
			switch (degree1)
			{
				case AccountDegree.Double:
					if (degree2 != AccountDegree.Internal && degree2 != AccountDegree.OpenItem)
					{
						reason = "Kombinationsregel ist von Hauptkonten nur zu Nebenkonten und OPs zulässig.";
						return false;
					}
					break;
				case AccountDegree.Internal:
					if (degree2 != AccountDegree.Internal && degree2 != AccountDegree.Double)
					{
						reason = "Kombinationsregel ist von Nebenkonten nur zu Haupt- oder Nebenkonten zulässig.";
						return false;
					}
					break;
				case AccountDegree.OpenItem:
					reason = "Von Offenen Posten aus kann nicht weiter verzweigt werden.";
					return false;
			}
			reason = string.Empty;
			return true;
		}


		private static bool IsWellFormedContra(AccountDegree degree1, AccountDegree degree2, out string reason)
		{
			// Both accounts must be of double degree.
			if (degree1 != AccountDegree.Double || degree2 != AccountDegree.Double)
			{
				reason = "Gegenbuchungsregeln sind nur zwischen Konten der Hauptkontenstufe zulässig.";
				return false;
			}
			reason = string.Empty;
			return true;
		}

		private static bool IsWellFormedSplit(AccountDegree degree1, AccountDegree degree2, bool split1, bool split2, out string reason)
		{
			// Example: a non-percentage main account followed by a percentage main account is
			// valid. The reverse order fails the split1 check.
			if (degree1 != AccountDegree.Double || degree2 != AccountDegree.Double)
			{
				reason = "Splitbuchungsregeln sind nur zwischen Hauptkonten zulässig.";
				return false;
			}
			if (split1)
			{
				reason = "Bei Splitbuchungsregeln darf das 1. Konto kein Prozentsatzkonto sein.";
				return false;
			}
			if (!split2)
			{
				reason = "Bei Splitbuchungsregeln muss das 2. Konto ein Prozentsatzkonto sein.";
				return false;
			}
			reason = string.Empty;
			return true;
		}

		#endregion
	}
}
