using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed partial class PluginTransactionDataSource
	{
		/// <summary>
		/// The commitments of the query's client that are not yet resolved, as forecast circles of
		/// their open positions (built as previews, so no open item is stored), matched against the
		/// query.
		/// </summary>
		private IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDateFieldParameter qp)
		{
			var commitments = PluginModelFacade.GetAvailable<ICommitment>()
				.Where(c => c.MandatoryClient == qp.MandatoryClient && !c.IsResolved && c.AreAllAccountingTemplatesSufficient);
			var builder = new AccountingCircleBuilder(DefAccountingUnit.Value, true);
			return builder.CreateAccountingCircles(commitments).Where(qp.Match);
		}
	}
}
