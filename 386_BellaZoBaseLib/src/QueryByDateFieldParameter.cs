/*
 * Narrows date queries to one chosen date field of an accounting circle, with the accounting date
 * as the default. Create builds one parameter per account type, and From derives one from a
 * balance. Match tests a circle against the client, the assessment, the chosen date and the
 * inherited account filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static BellaZo.Base.Lib.AccountingCircle;

namespace BellaZo.Base.Lib
{
    public class QueryByDateFieldParameter : QueryByDateParameter
    {
        public QueryByDateFieldParameter(IMandatoryClient mandatoryClient, Assessment assessment, TransactionDataEnum transactionData, DateTime begin, DateTime end)
            : base(mandatoryClient, assessment, transactionData, begin, end)
        {
            DateField = DateEnum.AccountingDate;
        }

        public QueryByDateFieldParameter(IMandatoryClient mandatoryClient)
            : base(mandatoryClient)
        {
            DateField = DateEnum.AccountingDate;
        }

        public DateEnum DateField { get; set; }

        public QueryByDateFieldParameter Clone()
        {
            var clon = new QueryByDateFieldParameter(MandatoryClient, Assessment, TransactionData, Begin, End);
            // DateField and AssessmentRange are not constructor arguments, so they are copied
            // after construction.
            clon.DateField = DateField;
            clon.AssessmentRange = AssessmentRange;
            clon.AddRange(GetAccountFilter());
            return clon;
        }

        public static IEnumerable<QueryByDateFieldParameter> Create(IMandatoryClient mandatoryClient, Assessment assessment, TransactionDataEnum transactionData, DateTime begin, DateTime end, IEnumerable<IAccount> accounts)
        {
            var result = new List<QueryByDateFieldParameter>();
            // Grouping by Type gives each parameter a single filter over the accounts of one type;
            // an empty account list yields no parameters.
            foreach (var grouping in accounts.GroupBy(a => a.Type))
            {
                var param = new QueryByDateFieldParameter(mandatoryClient, assessment, transactionData, begin, end);
                param.Add(new AccountFilter(grouping));
                result.Add(param);
            }

            return result;
        }

        public static IEnumerable<QueryByDateFieldParameter> Create(IMandatoryClient mandatoryClient, Assessment assessment, TransactionDataEnum transactionData, IEnumerable<IAccount> accounts)
        {
            // Uses the widest date range trimmed to midnight, so only the client, assessment, data
            // kind and accounts restrict the result.
            return Create(mandatoryClient, assessment, transactionData, DateTime.MinValue.Date, DateTime.MaxValue.Date, accounts);
        }

        public static QueryByDateFieldParameter From(Balance balance)
        {
            var result = new QueryByDateFieldParameter(balance.MandatoryClient, balance.Assessment, balance.TransactionData, balance.BeginProgression, balance.EndProgression);
            // Skipped dynamic sources are copied only when the balance reports skipping any; the
            // period comes from the balance's progression dates.
            if (balance.SkipAnyDynamicSource)
            {
                result.Skip(balance.DynamicSourcesSkiped.ToArray());
            }

            result.AddRange(balance.GetAccountFilter());

            return result;
        }

        public override bool Match(BellaZo.Base.Lib.AccountingCircle accountingCircle)
        {
            if (accountingCircle.MandatoryClient != MandatoryClient)
            {
                return false;
            }

            // A circle without an assessment passes whatever this parameter's assessment is; a
            // circle with one must equal it.
            if (accountingCircle.Assessment != null)
            {
                if (accountingCircle.Assessment != Assessment)
                {
                    return false;
                }
            }

            // Both bounds are inclusive, so a date equal to Begin or End still matches.
            if (accountingCircle.GetDate(DateField) < Begin)
            {
                return false;
            }

            if (accountingCircle.GetDate(DateField) > End)
            {
                return false;
            }

            return MatchCheckAccountFilters(accountingCircle);
        }
    }
}
