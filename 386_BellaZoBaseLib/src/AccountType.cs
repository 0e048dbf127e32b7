/*
 * Groups account classes under one account type and links the type to other types through rules.
 * Account queries flatten the classes into their accounts, and the filters for availability and
 * lock state come from extension helpers. Adding a class first checks that the class's Type is
 * this instance, then stores it and raises Added followed by AddedChild. AccountTypeRule joins two
 * different types that share the same Main and passes both to AddImplicitDeletionGuide. The data
 * classes carry number, name and description with a reference back to the type.
 * InternalAccountTypeData's Predecessor falls back to Main when no predecessor was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib.Properties;

namespace BellaZo.Base.Lib
{
	public abstract class AccountType : NumberNameDescriptionObject<AccountTypeData>, IAccountType
	{
		private readonly List<AccountTypeRule> _accountTypeRules = new List<AccountTypeRule>();
		private readonly List<AccountClass> _classes = new List<AccountClass>();

		protected AccountType(IMandatoryClient mandatoryClient, bool isManaged) : base(mandatoryClient)
		{
			IsManaged = isManaged;
		}

		public event EventHandler<TypedEventArgs<AccountClass>> Added;

		public void Add(AccountClass accountClass)
		{
			Condition.ArgumentIsNotNull(accountClass, nameof(accountClass));
			// A class whose Type is another account type is rejected, so each class is listed only
			// under its own type; duplicates are not checked, so adding one class twice lists it
			// twice.
			Condition.ArgumentIs(accountClass, c => c.Type == this, nameof(accountClass));
			_classes.Add(accountClass);

			OnAdded(accountClass);
		}

		public void Add(AccountTypeRule accountTypeRule)
		{
			Condition.ArgumentIsNotNull(accountTypeRule, nameof(accountTypeRule));
			_accountTypeRules.Add(accountTypeRule);
		}

		/// <summary>
		/// Types are ordered by Number; anything that is not an IAccountType, null included,
		/// returns 1, so this type sorts after it.
		/// </summary>
		public override int CompareTo(object obj)
		{
			var otherType = obj as IAccountType;
			if (otherType == null)
			{
				return 1;
			}

			return Number.CompareTo(otherType.Number);
		}

		public bool Contains(AccountClass accountClass)
		{
			return _classes.Contains(accountClass);
		}

		public IEnumerable<AccountClass> GetAccountClasses()
		{
			// This is the live list rather than a copy, so callers also see classes added later.
			return _classes;
		}

		public IEnumerable<IAccount> GetAccounts()
		{
			// ToList takes a snapshot here, while GetAvailableAccounts stays lazy and runs the
			// filters again on each enumeration.
			return GetAccountClasses()
				.SelectMany(c => c.GetAccounts())
				.ToList();
		}

		public IEnumerable<AccountTypeRule> GetAvailabeRules()
		{
			return GetRules().Available();
		}

		public IAccount GetAvailableAccountByNumber(string number)
		{
			Condition.ArgumentIsNotNull(number, nameof(number));
			return GetAvailableAccounts().ByNumber(number);
		}

		public IEnumerable<AccountClass> GetAvailableAccountClasses()
		{
			return _classes.Available();
		}

		public IEnumerable<IAccount> GetAvailableAccounts()
		{
			return GetAvailableAccountClasses()
				.SelectMany(c => c.GetAvailableAccounts());
		}

		public IEnumerable<IAccount> GetAvailableAccountsNotLocked()
		{
			return GetAvailableAccounts().WhereNot(a => a.IsLocked);
		}

		/// <summary>
		/// For each available rule, the type at the other end from this one is taken; Distinct
		/// removes types reached through several rules.
		/// </summary>
		public IEnumerable<IAccountType> GetRuleAccountTypes()
		{
			return GetAvailabeRules()
				.Select(r => r.AccountType1 == this ? r.AccountType2 : r.AccountType1)
				.Distinct()
				.ToList();
		}

		public IEnumerable<AccountTypeRule> GetRules()
		{
			return _accountTypeRules;
		}

		public IEnumerable<IAccountType> GetSet()
		{
			// Main is read once into a local so the lambda compares every candidate against the
			// same value. The result includes this type itself whenever it is available.
			var mainType = Main;
			return MandatoryClient.GetAvailableAccountTypes()
				.Where(t => t.Main == mainType)
				.ToList();
		}

		public bool HasAvailableAccountWithNumber(string number)
		{
			Condition.ArgumentIsNotNull(number, nameof(number));
			return GetAvailableAccounts().IsOccupied(number);
		}

		public override string ToString()
		{
			return Number + " - " + Name;
		}

		public string ToStringName()
		{
			return Name;
		}

		/// <summary>
		/// The typed event is raised first, then the same class is raised again as an IChild for
		/// generic child listeners.
		/// </summary>
		private void OnAdded(AccountClass @class)
		{
			Added?.Invoke(this, new TypedEventArgs<AccountClass>(@class));
			AddedChild?.Invoke(this, new TypedEventArgs<IChild>(@class));
		}

		public abstract AccountDegree Degree { get; }

		public bool AnyNotLockedAccountAvailable => GetAvailableAccounts().Any(a => !a.IsLocked);
		public bool IsManaged { get; }
		public abstract IMainAccountType Main { get; }
		public abstract IMandatoryClient MandatoryClient { get; }
		public event EventHandler<TypedEventArgs<IChild>> AddedChild;

		public bool OnlyLockedAccountsAvailable
		{
			get
			{
				// The array keeps the sequence from being enumerated twice; with no available
				// accounts the result is false, so an empty type does not count as having only
				// locked accounts.
				var accounts = GetAvailableAccounts().ToArray();
				return accounts.Any() && accounts.All(a => a.IsLocked);
			}
		}
	}

	public class AccountTypeData : NumberNameDescriptionData
	{
		public AccountTypeData(IAccountType accountType, string number, string name, string description, bool createTags = true)
			: base(number, name, description, true, createTags)
		{
			AccountType = accountType;
		}

		[DisplayName("Kontenart")]
		public IAccountType AccountType { get; }
	}

	public class InternalAccountTypeData : AccountTypeData
	{
		private readonly IAccountType _predecessor;

		public InternalAccountTypeData(IAccountType accountType, string number, string name, string description,
			IAccountType predecessor, bool createTags = true) :
			base(accountType, number, name, description, createTags)
		{
			_predecessor = predecessor;
		}

		/// <summary>
		/// A null predecessor falls back to the type's Main.
		/// </summary>
		public IAccountType Predecessor => _predecessor ?? AccountType.Main;
	}

	public sealed class AccountTypeRule : UserDeletableObject<IUserDeletableObject>
	{
		public AccountTypeRule(IAccountType accountType1, IAccountType accountType2)
		{
			// A rule needs two non-null, distinct types with the same Main, so rules never cross
			// main-type sets.
			Condition.ArgumentIsNotNull(accountType1, nameof(accountType1));
			Condition.ArgumentIsNotNull(accountType2, nameof(accountType2));
			Condition.ArgumentIs(accountType1, a1 => a1 != accountType2, nameof(accountType1));
			Condition.ArgumentIs(accountType1, a1 => a1.Main == accountType2.Main, nameof(accountType1));
			AccountType1 = accountType1;
			AccountType2 = accountType2;
			AddImplicitDeletionGuide(accountType1);
			AddImplicitDeletionGuide(accountType2);
		}

		[Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameAccountType1))]
		public IAccountType AccountType1 { get; private set; }

		[Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameAccountType2))]
		public IAccountType AccountType2 { get; private set; }
	}
}
