/*
 * Describes which accounts of one account type a caller selects: the whole type, or only a fixed
 * list of accounts of that type. Match and MatchAny read only the type and that list.
 * IncludeNullAccount and IsInclusiveFilter are carried for callers and take part in Equals, but
 * Match does not consult them. Constructors that take only accounts derive the type from those
 * accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public sealed class AccountFilter : IEquatable<AccountFilter>
	{
		/// <summary>
		/// Forces limiting even when the list is empty; then Match rejects every account of the
		/// type.
		/// </summary>
		private readonly bool _isLimitedToAccounts;
		private readonly List<IAccount> _accounts = new List<IAccount>();

		public AccountFilter(IAccountType accountType, bool limitedToAccounts, bool includeNullAccount, bool inclusiveFilter = true) :
			this(accountType, includeNullAccount)
		{
			this._isLimitedToAccounts = limitedToAccounts;
			this.IsInclusiveFilter = inclusiveFilter;
		}

		public AccountFilter(IAccountType accountType, IEnumerable<IAccount> accounts, bool includeNullAccount) :
			this(accountType, includeNullAccount)
		{
			// Materialized once so validation and AddRange enumerate the sequence a single time; a
			// null sequence gives a null array, which the next check rejects.
			var accountsArray = accounts?.ToArray();

			Condition.ArgumentIsNotNull(accountsArray, "accounts");
			// Every account must belong to accountType, otherwise an ArgumentException is thrown
			// and nothing is added.
			Condition.ArgumentsAre(accountsArray, a => a.Type == accountType, "accounts", "Mindestens ein Konto gehört nicht zur übergebenen Kontenart.");

			this._accounts.AddRange(accountsArray);
		}

		public AccountFilter(IAccountType accountType, bool includeNullAccount)
		{
			this.AccountType = accountType;
			this.IncludeNullAccount = includeNullAccount;
		}

		public AccountFilter(IAccountType accountType, IAccount account)
		{
			this.AccountType = accountType;

			// A null account means "only the null account": the list stays empty but limiting is
			// forced, so Match returns false for every real account.
			if (account != null)
			{
				this._accounts.Add(account);
			}
			else
			{
				this.IncludeNullAccount = true;
				this._isLimitedToAccounts = true;
			}
		}

		public AccountFilter(IAccount account) : this(
			account.Type, new[] { account }, false)
		{
		}

		/// <summary>
		/// Single throws when the accounts are empty or span several types, e.g. two accounts of
		/// types A and B give two distinct types.
		/// </summary>
		public AccountFilter(IEnumerable<IAccount> accounts) : this(accounts
			.Select(a => a.Type)
			.Distinct()
			.Single(), accounts, false)
		{
		}

		public AccountFilter(IEnumerable<IAccount> accounts, bool inclusiveFilter) : this(
			accounts.Select(a => a.Type)
				.Distinct()
				.Single(), accounts, false)
		{
			this.IsInclusiveFilter = inclusiveFilter;
		}

		public IAccountType AccountType { get; }

		public bool IncludeNullAccount { get; }

		/// <summary>
		/// Stays true unless the four-argument constructor or the last constructor sets it.
		/// </summary>
		public bool IsInclusiveFilter { get; } = true;

		public bool IsLimitedToAccounts => this._accounts.Count > 0 || this._isLimitedToAccounts;

		public bool IsExclusiveFilter => !this.IsInclusiveFilter;

		/// <summary>
		/// AccountType and accounts are compared with == on interface types, i.e. by reference.
		/// </summary>
		public bool Equals(AccountFilter other) =>
			other != null
			&& this.AccountType == other.AccountType
			&& this.IsLimitedToAccounts == other.IsLimitedToAccounts
			&& this.IncludeNullAccount == other.IncludeNullAccount
			&& this.IsInclusiveFilter == other.IsInclusiveFilter
			&& this._accounts.SetEquals(other._accounts);

		public IEnumerable<IAccount> GetAccounts() => this._accounts.AsEnumerable();

		/// <summary>
		/// Example: a filter for type A with list {x} matches x, rejects another A account y, and
		/// rejects any account of type B.
		/// </summary>
		public bool Match(IAccount account) =>
			this.AccountType == account.Type
			&& (!this.IsLimitedToAccounts || this._accounts.Contains(account));

		public bool Match(IAccountType accountType) => this.AccountType == accountType;

		public bool MatchAny(IEnumerable<IAccount> accounts) => accounts.Any(this.Match);

		/// <summary>
		/// Only checks whether this filter's type occurs in accountTypes; an empty sequence gives
		/// false.
		/// </summary>
		public bool MatchAny(IEnumerable<IAccountType> accountTypes) => accountTypes.Contains(this.AccountType);
	}
}
