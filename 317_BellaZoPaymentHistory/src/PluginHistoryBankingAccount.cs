/*
 * Builds the history of banking accounts. It adds the banking type to the creation record and
 * narrows accounts to one main account for related lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.Payment.History;
using BellaZo.Payment.History.Properties;
using MelnoFen.History.Classes;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.History
{
	public sealed class PluginHistoryBankingAccount : PluginHistoryDeletable<BankingAccount>
	{
		public PluginHistoryBankingAccount()
		{
			Caption = Resources.CaptionBankingAccount;
			Description = Resources.DescriptionBankingAccount;
			AccessPath = "history/banking_account";
			AccessName = Resources.AccessCaptionBankingAccount;
		}



		/// <summary>
		/// The type comes from the runtime class: a BankingAccountDta gives Dta and any other
		/// account gives FinTs. It is appended after the base differences with a null old value.
		/// </summary>
		protected override IEnumerable<Difference> GetCreationDifferences(BankingAccount created)
		{
			var type = (created is BankingAccountDta ? BankingType.Dta : BankingType.FinTs);

			return base.GetCreationDifferences(created).Concat(new []
			{
				new Difference(Resources.DisplayNameBankingType, null, type),
			});
		}
		/// <summary>
		/// An IMainAccount keeps the accounts whose Account equals it. Anything else defers to the
		/// base.
		/// </summary>
		protected override List<BankingAccount> GetHandles(Object related)
		{
			if (related is IMainAccount)
			{
				var mainAccount = (IMainAccount)related;

				return GetHandles().Where(ba => ba.Account == mainAccount).ToList();
			}
			else
			{
				return base.GetHandles(related);
			}
		}
	}
}
