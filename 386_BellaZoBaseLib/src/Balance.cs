/*
 * Abstract base for a balance over one or more account options between a begin and an end date,
 * with an assessment and transaction data flags. Accounts are derived from the options, and
 * Number, Name and Description come from the first account. An optional accounting unit filter
 * marks the balance as partial. Quantified may be true only when a unit is set. An optional query
 * decides which dynamic transaction sources are skipped. Subclasses supply the value state and
 * call the validation helpers before combining balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public abstract class Balance : INumberNameDescriptionObject
	{
		private QueryByDateParameter _query;
		private readonly List<AccountOption> _accounts = new List<AccountOption>();

		protected Balance(IAccountingUnit defAccountingUnit, Assessment assessment,
			List<AccountOption> accounts, DateTime begin, DateTime end, TransactionDataEnum transactionData)
		{
			Condition.ArgumentIsNotNull(defAccountingUnit, nameof(defAccountingUnit));
			// Only the default unit is accepted here; other units are set later through the filter
			// methods.
			Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, nameof(defAccountingUnit),
				"Die Standardbuchungseinheit muss übergeben werden.");
			Condition.ArgumentIsNotNull(accounts, nameof(accounts));
			Condition.ArgumentsAreNotNull(accounts, nameof(accounts));
			// Begin equal to end is allowed, which gives a single-day range.
			if (begin > end)
			{
				throw new ArgumentException("begin");
			}

			DefaultAccountingUnit = defAccountingUnit;
			Assessment = assessment;
			TransactionData = transactionData;
			_accounts.AddRange(accounts);
			BeginProgression = begin;
			EndProgression = end;
		}

		public IAccount Account => Accounts[0];
		public IAccountingUnit AccountingUnit { get; private set; }
		/// <summary>
		/// The list is rebuilt on each access, so changes to the returned list do not reach the
		/// options.
		/// </summary>
		public IList<IAccount> Accounts => _accounts.Select(o => o.Account).ToList();
		public Assessment Assessment { get; }
		public DateTime BeginProgression { get; private set; }

		public bool CanTransfer
		{
			get
			{
				// A transfer needs an unlocked main account whose type is the only member of its
				// set, exactly one account, and a nonzero value.
				var account = Account;
				return account != null && !account.IsLocked && account is IMainAccount && account.Type.GetSet().IsSingle()
				       && Accounts.IsSingle() && HasValueDifferent0;
			}
		}

		public IAccountingUnit DefaultAccountingUnit { get; }
		public DateTime EndProgression { get; }

		public bool IsPartial => AccountingUnit != null;

		public IMandatoryClient MandatoryClient => _accounts.First().MandatoryClient;

		public bool Quantified { get; private set; }
		public TransactionDataEnum TransactionData { get; }

		/// <summary>
		/// Without a query, every dynamic source is processed and none is skipped.
		/// </summary>
		public bool ProcessAllDynamicSources => _query?.ProcessAllDynamicSources ?? true;
		public bool SkipAnyDynamicSource => !ProcessAllDynamicSources;

		public IEnumerable<IPluginTransactionDataSource> DynamicSourcesSkiped =>
			_query?.DynamicSourcesToSkip ?? new IPluginTransactionDataSource[0];

		public IEnumerable<AccountFilter> GetAccountFilter()
		{
			return _accounts.Select(a => a.ToAccountFilter());
		}

		public List<AccountOption> GetAccountOptions()
		{
			return _accounts.ToList();
		}

		public void SetFilter(IAccountingUnit accountingUnit, bool quantified)
		{
			// Quantified requires a unit. A null unit with quantified false clears the filter just
			// as SetImpartial does.
			Condition.ArgumentIs(quantified, q => !q || accountingUnit != null, nameof(quantified));
			AccountingUnit = accountingUnit;
			Quantified = quantified;
		}

		public abstract bool HasPart(IAccountingUnit accountingUnit);

		public void SetImpartial()
		{
			AccountingUnit = null;
			Quantified = false;
		}

		public void SetPartial(IAccountingUnit accountingUnit, bool quantified)
		{
			Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));
			AccountingUnit = accountingUnit;
			Quantified = quantified;
		}

		public void Set(QueryByDateParameter query)
		{
			Condition.ArgumentIsNotNull(query, nameof(query));
			// The query's TransactionData must equal this balance's flags exactly.
			Condition.ArgumentIs(query, q => q.TransactionData == TransactionData, nameof(query));
			_query = query;
		}

		public override string ToString()
		{
			return _accounts.Select(a => a.ToString()).Concat(" × ");
		}

		/// <summary>
		/// Only the assessments are compared here; the transaction data check is left to
		/// ValidateStrongBeforeAdd.
		/// </summary>
		protected static void ValidateBeforeAddSkipDataSource(Balance summand1, Balance summand2)
		{
			Condition.ArgumentIsNotNull(summand1, nameof(summand1));
			Condition.ArgumentIsNotNull(summand2, nameof(summand2));
			Condition.ArgumentIs(summand2, s2 => s2.Assessment == summand1.Assessment, nameof(summand2),
				"Die berücksichtigten Bewertungsschemata der Summanden müssen übereinstimmen.");
		}

		protected void ValidateStrongBeforeAdd(Balance balanceToAdd)
		{
			ValidateBeforeAddSkipDataSource(this, balanceToAdd);
			// The flags must overlap in at least one bit: 0b01 with 0b11 passes, and 0b01 with
			// 0b10 throws.
			if ((TransactionData & balanceToAdd.TransactionData) == 0)
			{
				throw new ArgumentException("Die Grundlagen der Summanden müssen übereinstimmen.");
			}
		}

		public string Number => Account.Number;
		public string Name => Account.Name;
		public string Description => Account.Description;
		public abstract bool HasValueDifferent0 { get; }
		public abstract DateTime LastChange { get; }
	}
}
