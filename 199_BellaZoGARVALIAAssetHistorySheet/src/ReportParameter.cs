/*
 * Carries the inputs of a report run. The proceeding and the assessment schema are required, while
 * the row schema may be null, which makes ReportGenerator treat the report as flat. The accounts
 * and the begin and end dates are set after construction. ReportGenerator calls Count on both
 * account lists, which throws when either list is null, so they have to be set before it is built.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class ReportParameter
    {
        public ReportParameter(IProceeding proceeding, BellaZo.Base.Lib.Assessment assessmentSchema, IRowSchema rowSchema)
        {
            Condition.ArgumentIsNotNull(proceeding, "proceeding");
            Condition.ArgumentIsNotNull(assessmentSchema, "assessmentSchema");

            Proceeding = proceeding;
            AssessmentSchema = assessmentSchema;
            RowSchema = rowSchema;
            // Real data is the default basis until a caller sets another one.
            TransactionDataBasis = TransactionDataEnum.RealData;
        }


        public IEnumerable<IAccount> AccountsAssigned { get; set; }
        public IEnumerable<IAccount> AccountsMissing { get; set; }
        /// <summary>
        /// Read through the proceeding on each access, not copied.
        /// </summary>
        public IAccountingUnit AccountingUnit { get { return Proceeding.AccountingUnit; } }
        public Base.Lib.Assessment AssessmentSchema { get; private set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public IMandatoryClient MandatoryClient { get { return Proceeding.MandatoryClient; } }
        public IProceeding Proceeding { get; private set; }
        public IRowSchema RowSchema { get; private set; }
        public TransactionDataEnum TransactionDataBasis { get; set; }
    }
}
