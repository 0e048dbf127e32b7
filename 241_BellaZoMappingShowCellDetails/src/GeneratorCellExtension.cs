/*
 * Turns a generator cell into a query over the cell's client, period and column settings, always
 * restricted to the cell's account.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.ShowCellDetails
{
  public static class GeneratorCellExtension
  {
    public static QueryByDateFieldParameter ToQueryParameter(this GeneratorCell cell)
    {
      var column = cell.Column;
      var query = new QueryByDateFieldParameter(cell.Account.MandatoryClient, column.Assessment, column.TransactionData, cell.Begin, cell.End);
      query.Add(new AccountFilter(cell.Account));

      // A column account adds a second filter.
      if (column.Account != null)
        query.Add(new AccountFilter(column.Account));

      return query;
    }
  }
}
