/*
 * Accumulates, for one source account inside a SplitValidation, the demand and clean totals and
 * the row accounts that produced them. Period, accounting unit and calculated amounts come from
 * the parent SplitValidation, so those members fail until it is set.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ValidateSplits
{
	public class SourceValidation : INumberNameDescriptionObject
	{
		public decimal CleanAmount;

		public readonly List<AccountingRowAccount> CleanRowAccounts = new List<AccountingRowAccount>();

		public decimal CleanSourceAmount;
		public IMainAccount Account;

		public readonly List<AccountingRowAccount> DemandRowAccounts = new List<AccountingRowAccount>();

		public decimal DemandAmount;
		public decimal DemandSourceAmount;
		public SplitValidation SplitValidation;

		public IAccountingUnit DefaultAccountingUnit => SplitValidation.DefaultAccountingUnit;

		public DateTime Begin
			=> SplitValidation.Begin;

		/// <summary>
		/// Applies the split account's percentage to the source total and rounds it with the
		/// parent's unit; for example, 200 at 19 gives 38 before rounding.
		/// </summary>
		public decimal DemandCalculatedAmount
			=>
			SplitValidation.DefaultAccountingUnit.Round(
				DemandSourceAmount*SplitValidation.Account.PercentBook/100);

		public decimal CleanCalculatedAmount
			=>
			SplitValidation.DefaultAccountingUnit.Round(
				CleanSourceAmount*SplitValidation.Account.PercentBook/100);

		public DateTime End
			=> SplitValidation.End;

		public IMandatoryClient MandatoryClient
			=> Account.MandatoryClient;

		#region Implementation of INumberNameDescriptionObject

		public string Description
			=> Account.Description;

		public string Name
			=> Account.Name;

		public string Number
			=> Account.Number;

		#endregion
	}
}
