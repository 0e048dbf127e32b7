/*
 * Supplies accounting circles built from continuous obligations, one batch per date query. Each
 * query narrows the available obligations to its date range and mandatory client, passes them with
 * the range and current authorization to a fresh builder, tags the circles with this source's id
 * and caption, and stores the ones the query matches under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;

using MelnoFen.Kernel.Attributes;

namespace BellaZo.ContinuousObligations.TransactionData
{  
  public sealed class PluginModelTransactionDataSource : PluginTransactionDataSource, IPluginTransactionDataSourceDynamicData
  {
    [Requirement]
    public IPluginAuth PluginAuth { get; set; }

    protected override string SourceCaption => Lib.Properties.Resources.CaptionContinuousObligation;

    protected override string SourceId => "2C049BA4-8911-4888-A749-378296FDE1C0";

    public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries)
    {
      AccountingCircleResult result = new AccountingCircleResult(queries);
      foreach(QueryByDateFieldParameter query in queries)
      {
        // The date filter runs first, then the client filter; ToList materializes the result for
        // the builder.
        AccountingCircleBuilder builder = new AccountingCircleBuilder(GetContinuousObligations(query.Begin, query.End, query.MandatoryClient).ToList());
        AccountingCirclesCreationOptions options = new AccountingCirclesCreationOptions(query.Begin, query.End, PluginAuth.Current);
        builder.Create(options);

        List<AccountingCircle> circles = builder.GetAccountingCircles().ToList();
        circles.SetSourceInformation(SourceId, SourceCaption);

        // Circles that query.Match rejects are dropped.
        result.AddRange(query, circles.Where(query.Match));
      }
      return result;
    }

    private static IEnumerable<ContinuousObligation> Filter(IEnumerable<ContinuousObligation> obligations, params IMandatoryClient[] mandatoryClients)
    {
      // The query's one mandatory client arrives here as a single-element array.
      return obligations.Where(o => mandatoryClients.Contains(o.MandatoryClient));
    }

    private static IEnumerable<ContinuousObligation> Filter(IEnumerable<ContinuousObligation> obligations, DateTime begin, DateTime end)
    {
      // An obligation is kept when GetDatesBetween yields at least one date in the range.
      return obligations.Where(o => o.Dates.GetDatesBetween(begin, end).Any());
    }

    private IEnumerable<ContinuousObligation> GetContinuousObligations(DateTime begin, DateTime end, params IMandatoryClient[] mandatoryClients)
    {
      return Filter(Filter(PluginModelFacade.GetAvailable<ContinuousObligation>(), begin, end), mandatoryClients);
    }
  }
}
