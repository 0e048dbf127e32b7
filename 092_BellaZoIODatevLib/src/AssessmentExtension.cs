/*
 * Reads the accounting purpose from an assessment's tags, counting only a tag whose name equals
 * _TAG_NAME and whose value AccountingPurposeHelper accepts. TagAccountingPurpose checks through
 * HasSupportedTagAccountingPurpose that such a tag exists, then returns the first match's value.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public static class AssessmentExtension
    {
        private const string _TAG_NAME = "Datev-Rechnungslegungszweck";

        public static bool HasSupportedTagAccountingPurpose(this Assessment assessment)
            => assessment.Tags.Any((t) => { return t.Name == _TAG_NAME && AccountingPurposeHelper.IsSupportedAccountingPurposeDifferentAccountingPurposeIndependent(t.Value); });

        public static string TagAccountingPurpose(this Assessment assessment)
        {
            // Guards the First call below, which needs at least one matching tag.
            Condition.IsValidOperationIf(assessment.HasSupportedTagAccountingPurpose());
            return assessment.Tags.First((t) => { return t.Name == _TAG_NAME && AccountingPurposeHelper.IsSupportedAccountingPurposeDifferentAccountingPurposeIndependent(t.Value); }).Value;
        }
    }
}
