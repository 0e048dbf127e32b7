/*
 * Holds the accounts a user may pick for one assignment slot, either non-split accounts of a
 * single account type or only split accounts, together with free text and a set of disabled
 * options. The constructors check the options and fix the mode, shown by Split and AccountType.
 * SetEnabled rebuilds the disabled set that GetOptions(false) filters out, and ProcessBranchTo
 * narrows that set to accounts linked to a given account. The static predicates let callers filter
 * lists of choices by selection state or by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
	public class AccountingAssignmentChoice : SingleChoice<IAccount>
	{
		public event EventHandler TextChanged;

		/// <summary>
		/// Options hidden by GetOptions(false); each SetEnabled call clears and refills it from
		/// scratch.
		/// </summary>
		private readonly List<IAccount> _disabledOptions = new List<IAccount>();

		private string _text;

		/// <summary>
		/// Type mode: every option must be non-split and of accountType, and an empty list is
		/// accepted; Caption comes from the type.
		/// </summary>
		public AccountingAssignmentChoice(IAccountingUnit accountingUnit, IAccountType accountType, List<IAccount> options)
		{
			if (accountingUnit == null)
			{
				throw new ArgumentNullException("accountingUnit");
			}
			if (accountType == null)
			{
				throw new ArgumentNullException("accountType");
			}
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			if (options.Any(IsSplit))
			{
				throw new ArgumentException("Keine Prozentsatzkonten zulässig", "options");
			}
			if (options.Find((IAccount a) => a.Type != accountType) != null)
			{
				throw new ArgumentException("Konto mit falscher Kontenart unzulässig", "options");
			}
			AccountingUnit = accountingUnit;
			AccountType = accountType;
			Split = false;
			Caption = accountType.ToString();
			base.Options = options;
		}

		/// <summary>
		/// Split mode: every option must be a split account, and an empty list passes the All
		/// check; AccountType stays null, so type-based checks treat this choice as having no type.
		/// </summary>
		public AccountingAssignmentChoice(IAccountingUnit accountingUnit, List<IAccount> options)
		{
			if (accountingUnit == null)
			{
				throw new ArgumentNullException("accountingUnit");
			}
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			if (!options.All(IsSplit))
			{
				throw new ArgumentException("Nur Prozentsatzkonten zulässig", "options");
			}
			AccountingUnit = accountingUnit;
			Split = true;
			Caption = "Prozentsatzkonten";
			base.Options = options;
		}

		public IAccountingUnit AccountingUnit { get; private set; }

		public IAccountType AccountType { get; private set; }

		public string Caption { get; set; }

		public bool HasAccountAssignment => base.Selected != null;

		public bool Split { get; private set; }

		public string Text
		{
			get { return _text; }
			// TextChanged fires only on a real change, so assigning the same string twice raises
			// it once.
			set
			{
				if (value != _text)
				{
					_text = value;
					OnTextChanged();
				}
			}
		}

		public bool UseSplits => base.Selected != null && UseAnySplits(base.Selected);

		private void OnTextChanged()
		{
			if (TextChanged != null)
			{
				TextChanged(this, EventArgs.Empty);
			}
		}

		public static bool EmptySelection(AccountingAssignmentChoice choice)
		{
			return choice.Selected == null;
		}

		public IEnumerable<Rule> GetAvailableBranchRules()
		{
			return !HasAccountAssignment ? new List<Rule>() : base.Selected.GetAvailableBranchRules();
		}

		public List<IAccount> GetOptions(bool includeDisabled)
		{
			return includeDisabled ? base.Options : base.Options.FindAll((IAccount a) => !_disabledOptions.Contains(a));
		}

		public bool HasBranchTo(IAccount correspondingAccount)
		{
			if (correspondingAccount == null)
			{
				return false;
			}
			return HasAccountAssignment && base.Selected.GetSet().Contains(correspondingAccount);
		}

		public static bool IsMain(AccountingAssignmentChoice choice)
		{
			return choice.Split || (choice.AccountType != null && choice.AccountType is IMainAccountType);
		}

		/// <summary>
		/// True only when the selected account is the same instance as the assignment's account,
		/// the texts are equal with null counted as empty (null matches ""), and the mode agrees:
		/// split for split choices, otherwise an equal account type.
		/// </summary>
		public bool Match<T>(AccountingAssignment<T> assignment) where T : class
		{
			if (!ReferenceEquals(assignment.Account, base.Selected))
			{
				return false;
			}
			if ((Text ?? string.Empty) != (assignment.AccountingText ?? string.Empty))
			{
				return false;
			}
			return Split ? assignment.Split : (AccountType == assignment.AccountType);
		}

		public bool MatchesType<T>(AccountingAssignment<T> assignment) where T : class
		{
			return assignment.Split ? Split : (!Split && AccountType == assignment.AccountType);
		}

		public static bool MatchSplit(AccountingAssignmentChoice choice)
		{
			return choice.Split;
		}

		/// <summary>
		/// Returns a delegate for List.Find/FindAll that applies the same rule as MatchesType to
		/// each choice.
		/// </summary>
		public static Predicate<AccountingAssignmentChoice> MatchType<T>(AccountingAssignment<T> assignment) where T : class
		{
			if (assignment == null)
			{
				throw new ArgumentNullException("assignment");
			}
			return delegate(AccountingAssignmentChoice choice)
			{
				return assignment.Split ? choice.Split : ((!choice.Split) && (choice.AccountType == assignment.AccountType));
			};
		}

		public static bool MatchUsingSplit(AccountingAssignmentChoice choice)
		{
			return choice.Selected != null && UseAnySplits(choice.Selected);
		}

		/// <summary>
		/// Nothing is selected although at least one enabled option exists.
		/// </summary>
		public static bool OmittedSelection(AccountingAssignmentChoice choice)
		{
			return EmptySelection(choice) && choice.GetOptions(false).Any();
		}

		/// <summary>
		/// Acts only in type mode. The candidates are the accounts in account's set that have this
		/// type and pass IsAccountValidToChoice. A selection outside them is cleared, they become
		/// the only enabled options, and a single candidate is selected at once; with no
		/// candidates, every non-split available account of the type is enabled again.
		/// </summary>
		public void ProcessBranchTo(IAccount account)
		{
			if (account != null && AccountType != null)
			{
				List<IAccount> candidates = (from a in account.GetSet()
				where a.Type.Equals(AccountType) && IsAccountValidToChoice(a)
				select a).ToList();
				if (candidates.Any())
				{
					if (HasAccountAssignment && candidates.None((IAccount a) => a.Equals(base.Selected)))
					{
						base.Selected = null;
					}
					SetEnabled(candidates, true);
					if (candidates.Count() == 1)
					{
						base.Selected = candidates.ElementAt(0);
					}
				}
				else
				{
					SetEnabled(AccountType.GetAvailableAccounts().Where((IAccount a) => !IsSplit(a)).ToList(), true);
				}
			}
		}

		/// <summary>
		/// With enabled true the list becomes the whole enabled set and everything else is
		/// disabled; with false exactly the list is disabled and the rest re-enabled. Throws if any
		/// entry is not an option.
		/// </summary>
		public void SetEnabled(List<IAccount> options, bool enabled)
		{
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			if (options.Any((IAccount a) => !base.Contains(a)))
			{
				throw new ArgumentException("! Contains", "options");
			}
			_disabledOptions.Clear();
			if (enabled)
			{
				_disabledOptions.AddRange(_options.FindAll((IAccount a) => !options.Contains(a)));
			}
			else
			{
				_disabledOptions.AddRange(options);
			}
			OnOptionsChanged();
		}

		/// <summary>
		/// Internal accounts always pass; main accounts pass only when their Split flag equals this
		/// choice's mode; any other account is rejected.
		/// </summary>
		private bool IsAccountValidToChoice(IAccount account)
		{
			if (account is IInternalAccount)
			{
				return true;
			}
			if (!(account is IMainAccount))
			{
				return false;
			}
			return Split ? ((IMainAccount)account).Split : (!((IMainAccount)account).Split);
		}

		private static bool IsSplit(IAccount account)
		{
			return account is IMainAccount && ((IMainAccount)account).Split;
		}

		private static bool UseAnySplits(IAccount account)
		{
			return account is IMainAccount && ((IMainAccount)account).UseAnySplits;
		}
	}
}
