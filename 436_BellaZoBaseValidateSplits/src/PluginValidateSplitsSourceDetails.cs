/*
 * Adds two context functions to SourceValidation items, one showing demand rows and one showing
 * clean rows. Both pass their list of split row accounts to ShowDetails. ShowDetails groups the
 * rows by accounting circle and sums the source rows' side amounts per circle. It wraps each sum
 * in a one-part SimpleBalance for the source account and shows every group together as a single
 * Details for the validation's period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.ValidateSplits
{
	[ContextFunction(
		typeof(SourceValidation),
		Resources = typeof(Properties.Resources),
		Caption = "CaptionDemand",
		Execute = "ExecuteDemand",
		Rank = "base-10_report_90_details_demand")]
	[ContextFunction(
		typeof(SourceValidation),
		Resources = typeof(Properties.Resources),
		Caption = "CaptionClean",
		Execute = "ExecuteClean",
		Rank = "base-10_report_100_details_clean")]

	public sealed class PluginValidateSplitsSourceDetails : Plugin
	{
		[Requirement]
		public IPluginDetails PluginDetails { get; set; }
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }
		[Requirement]
		public IPluginProgress PluginProgress { get; set; }
		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		/// <summary>
		/// The function is declined when several validations are selected and accepted for any
		/// single one.
		/// </summary>
		public bool CanExecute(IEnumerable<SourceValidation> validations)
		{
			return false;
		}

		public bool CanExecute(SourceValidation validation)
		{
			return true;
		}

		public void ExecuteClean(SourceValidation sourceValidation)
		{
			ShowDetails(sourceValidation, sourceValidation.CleanRowAccounts);
		}

		public void ExecuteDemand(SourceValidation sourceValidation)
		{
			ShowDetails(sourceValidation, sourceValidation.DemandRowAccounts);
		}

		/// <summary>
		/// This assumes each row account's row is an AccountingCircleRow; any other row type throws
		/// InvalidCastException.
		/// </summary>
		static AccountingCircle GetAccountingCircle(AccountingRowAccount rowAccount)
		{
			return ((AccountingCircleRow) rowAccount.AccountingRow).AccountingCircle;
		}

		void ShowDetails(SourceValidation sourceValidation, IEnumerable<AccountingRowAccount> accountingRowAccounts)
		{
			IAccountingUnit accountingUnit = sourceValidation.DefaultAccountingUnit;

			DateTime begin = sourceValidation.Begin;
			DateTime end = sourceValidation.End;

			string text = "Bemessungsgrundlage: " + sourceValidation.Account + ", Prozentsatzkonto: " + sourceValidation.SplitValidation.Account;

			Details details = new Details();

			// For an empty list, no group is produced and an empty Details is still shown.
			foreach(var group in accountingRowAccounts.GroupBy(GetAccountingCircle))
			{
				// The sum uses the source row's amount, not the split row's: two split rows in one
				// circle with sources of 100 and 50 give 150.
				decimal amount = group.Sum(r => r.Source.SideAmount);

				SimpleBalance balance =
					new SimpleBalance(PluginModelFacade.Default<IAccountingUnit>(), null, begin, end, new AccountOption[] { new AccountOption(sourceValidation.Account) }.ToList(), TransactionDataEnum.RealData);
				
				// The single part carries the summed amount in both amount arguments, with
				// DateTime.MinValue for both dates.
				balance.Add(new SimpleBalance.Part(amount, accountingUnit, amount, DateTime.MinValue, DateTime.MinValue, false, false));

				Detail detail = new Detail
					{
						AccountingCircle = group.Key,
						Balance = balance
					};

				details.Add(detail);
			}

			details.Text = text;
			details.Begin = begin;
			details.End = end;
			details.TransactionData = TransactionDataEnum.RealData;

			PluginDetails.Show(details);
		}
	}
}
