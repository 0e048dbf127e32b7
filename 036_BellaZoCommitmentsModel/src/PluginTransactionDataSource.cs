/*
 * Exposes commitments as a transaction data source. It reports whether any commitment is available
 * and collects accounting circles for each date query, tagging every circle with this source's id
 * and caption.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Model
{
	public sealed partial class PluginTransactionDataSource : BellaZo.Base.Lib.PluginTransactionDataSource, IPluginTransactionDataSourceDynamicData, IPluginTransactionDataSource, global::MelnoFen.Kernel.Interfaces.IPlugin
	{
		/// <summary>
		/// True once the model facade offers at least one commitment; with none available the
		/// source reports no data.
		/// </summary>
		public bool HasData => base.PluginModelFacade.GetAvailable<ICommitment>().Any();

		protected override string SourceCaption => Resources.Caption;

		protected override string SourceId => "2459E0F1-51C6-488D-BF42-E1C057B49140";

		public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] parameters)
		{
			AccountingCircleResult result = new AccountingCircleResult(parameters);
			foreach (QueryByDateFieldParameter qp in parameters)
			{
				// Each parameter's circles come from the single-parameter overload, are stamped
				// with SourceId and SourceCaption, and are filed under that parameter. An empty
				// parameter array returns a result with nothing added.
				List<AccountingCircle> circles = GetAccountingCircles(qp).ToList();
				circles.SetSourceInformation(SourceId, SourceCaption);
				result.AddRange(qp, circles);
			}
			return result;
		}
	}
}
