/*
 * Gathers the rows booked to one percentage account and files each under a SourceValidation for
 * the row's source account. AddDemand and AddClean route rows with a source into those entries,
 * while their decimal overloads only add to totals kept for amounts without a source. Amount and
 * Base total only the demand side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ValidateSplits
{
	public class SplitValidation
	{
		/// <summary>
		/// There is one entry per source main account, created by the first demand or clean row for
		/// that account and shared by both kinds.
		/// </summary>
		readonly Dictionary<IMainAccount, SourceValidation>
			_validations = new Dictionary<IMainAccount, SourceValidation>();

		public readonly IAccountingUnit DefaultAccountingUnit;

		public SplitValidation(IMainAccount account, IAccountingUnit defaultAccountingUnit)
		{
			Account = account;
			DefaultAccountingUnit = defaultAccountingUnit;
		}

		public IMainAccount Account { get; private set; }

		public decimal Amount => _validations.Values.Sum(v => v.DemandAmount);

		public decimal DemandAmountWithoutSource { get; private set; }

		public decimal CleanAmountWithoutSource { get; private set; }

		public decimal Base => _validations.Values.Sum(v => v.DemandSourceAmount);

		public DateTime Begin { get; set; }

		/// <summary>
		/// The whole base is rounded once, so this can differ from the sum of each source's rounded
		/// DemandCalculatedAmount.
		/// </summary>
		public decimal CalculatedAmount => DefaultAccountingUnit.Round(Base*Account.PercentBook/100);

		public DateTime End { get; set; }

		public IEnumerable<SourceValidation> SourceValidations => _validations.Values;

		public void AddDemand(AccountingRowAccount splitRowAccount)
		{
			AccountingRowAccount sourceRowAccount = splitRowAccount.Source;
			// The cast throws if the source row's account is not an IMainAccount.
			var account = (IMainAccount) sourceRowAccount.Account;

			if (!_validations.ContainsKey(account))
			{
				_validations.Add(
					account,
					new SourceValidation
						{
							Account = account,
							SplitValidation = this
						}
				);
			}

			// A split row of 19 whose source row is 100 adds 100 to DemandSourceAmount and 19 to
			// DemandAmount.
			_validations[account].DemandSourceAmount += sourceRowAccount.SideAmount;
			_validations[account].DemandAmount += splitRowAccount.SideAmount;
			_validations[account].DemandRowAccounts.Add(splitRowAccount);
		}

		/// <summary>
		/// Amounts added here stay out of Amount, Base and CalculatedAmount.
		/// </summary>
		public void AddDemand(decimal amount)
		{
			DemandAmountWithoutSource += amount;
		}

		/// <summary>
		/// This mirrors the row-based AddDemand but fills the clean fields, which Amount and Base
		/// do not read.
		/// </summary>
		public void AddClean(AccountingRowAccount splitRowAccount)
		{
			AccountingRowAccount sourceRowAccount = splitRowAccount.Source;
			var account = (IMainAccount) sourceRowAccount.Account;

			if (!_validations.ContainsKey(account))
			{
				_validations.Add(
					account,
					new SourceValidation
						{
							Account = account,
							SplitValidation = this
						}
				);
			}

			_validations[account].CleanSourceAmount += sourceRowAccount.SideAmount;
			_validations[account].CleanAmount += splitRowAccount.SideAmount;
			_validations[account].CleanRowAccounts.Add(splitRowAccount);
		}

		public void AddClean(decimal amount)
		{
			CleanAmountWithoutSource += amount;
		}
	}
}
