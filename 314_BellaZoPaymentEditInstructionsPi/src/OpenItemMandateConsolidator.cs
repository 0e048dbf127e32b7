/*
 * Builds pairs of open item account and mandate from an accounting circle's rows. With no mandate
 * account type, each distinct open item account gets a pair without a mandate. Otherwise debit
 * links come first, then credit links, and each side is deduplicated on its own, so the same pair
 * can appear twice.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
	internal class OpenItemMandateConsolidator
	{
		private readonly IInternalAccountType _mandates;

		public OpenItemMandateConsolidator(IInternalAccountType mandates)
		{
			_mandates = mandates;
		}

		public IEnumerable<LinkOpenItemMandate> Consolidate(AccountingCircle accountingCircle)
		{
			if (_mandates.IsNull())
			{
				// Distinct compares the accounts by their default equality before they are
				// wrapped.
				return accountingCircle.GetAccountingRows().SelectMany(r => ((AccountingRow)r).GetOpenItemAccountingRowAccounts()).Select(ra => ra.Account).Distinct().Select(a => new LinkOpenItemMandate((IOpenItemAccount)a, null));
			}
			return GetLinks(accountingCircle, AccountingSide.Debit).Concat(GetLinks(accountingCircle, AccountingSide.Credit));
		}

		private IEnumerable<LinkOpenItemMandate> GetLinks(AccountingCircle accountingCircle, AccountingSide accountingSide)
		{
			Condition.IsValidOperationIf(_mandates.IsNotNull());
			// Only open item entries on the requested side with a nonzero amount take part.
			List<AccountingRowAccount> linkedAccounts = accountingCircle.GetAccountingRows().SelectMany(r => ((AccountingRow)r).GetOpenItemAccountingRowAccounts()).Where(ra => ra.Side == accountingSide && ra.Amount != decimal.Zero).ToList();
			// Entries whose row does not book the mandate type on this side become links without a
			// mandate.
			var linksWithoutMandate = linkedAccounts.Where(ra => !ra.AccountingRow.Books(_mandates, accountingSide)).Select(ra => ra.Account).Select(a => new LinkOpenItemMandate((IOpenItemAccount)a, null)).ToList();
			// For rows that do book it, sibling entries of the mandate type are grouped by mandate
			// account.
			List<IGrouping<IAccount, AccountingRowAccount>> groups = linkedAccounts.Where(ra => ra.AccountingRow.Books(_mandates, accountingSide)).SelectMany(ra => ra.GetSiblings()).Where(ra => ra.Account.Type == _mandates).GroupBy(ra => ra.Account).ToList();
			return linksWithoutMandate.Concat(GetLinksByGroup(groups)).Distinct(new LinkOpenItemMandateComparer());
		}

		private IEnumerable<LinkOpenItemMandate> GetLinksByGroup(IEnumerable<IGrouping<IAccount, AccountingRowAccount>> groups)
		{
			// Each row in a group takes its open item account from its own siblings; Single throws
			// unless exactly one sibling is an open item account.
			return groups.SelectMany(group => group.Select(row => new LinkOpenItemMandate((IOpenItemAccount)(row.GetSiblings().Single(ra => ra.Account is IOpenItemAccount).Account), (IInternalAccount)group.Key)));
		}
	}
}
