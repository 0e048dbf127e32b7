using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.TransactionData
{
    public sealed partial class PluginModelTransactionDataSource
    {
        /// <summary>
        /// The projected change-in-value circles of the query's client in its assessment up to
        /// the query's end, as far as they match the query (dates and accounts). The changes in
        /// value are computed per assessment, so a query without one gets none.
        /// </summary>
        private IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDateFieldParameter parameter)
        {
            if (parameter.Assessment == null)
            {
                return Enumerable.Empty<AccountingCircle>();
            }

            var assessmentItems = GetAssessmentItems(parameter.Assessment, parameter.MandatoryClient);

            if (assessmentItems.None())
            {
                return Enumerable.Empty<AccountingCircle>();
            }

            return CreateAccountingCircles(assessmentItems, parameter.Assessment, parameter.End, null).Where(parameter.Match).ToList();
        }
    }
}
