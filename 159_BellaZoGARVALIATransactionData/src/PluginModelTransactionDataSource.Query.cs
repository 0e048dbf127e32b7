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
        /// value are computed per assessment and per proceeding (as the supplier computes them),
        /// of the proceedings whose accounts the query asks for, so a query without an assessment
        /// gets none.
        /// </summary>
        private IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDateFieldParameter parameter)
        {
            if (parameter.Assessment == null)
            {
                return Enumerable.Empty<AccountingCircle>();
            }

            var assessmentItems = GetAssessmentItems(parameter.Assessment, parameter.MandatoryClient)
                .Where(ai => parameter.GetAccountFilter().None() || AreAccountTypesDemandByAccountFilters(GetAccountTypes(ai.Proceeding), parameter.GetAccountFilter()));

            return assessmentItems.GroupBy(ai => ai.Proceeding)
                .SelectMany(items => CreateAccountingCircles(items, parameter.Assessment, parameter.End, null)).Where(parameter.Match).ToList();
        }

        /// <summary>
        /// The account types that the circles of the proceeding book on: its assets', its internal
        /// accounts' and its configurations' contra accounts'.
        /// </summary>
        private static IEnumerable<IAccountType> GetAccountTypes(IProceeding proceeding) => new IAccountType[] { proceeding.AccountTypeDegreeDouble, proceeding.AccountTypeDegreeInternal }
            .Concat(proceeding.GetAvailableAccountConfigurations().Where(ac => ac.AccountContra != null).Select(ac => ac.AccountContra.Type));
    }
}
