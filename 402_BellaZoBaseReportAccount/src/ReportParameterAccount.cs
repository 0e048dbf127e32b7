using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportAccount
{
    /// <summary>
    /// The parameters of an account sheet (and of the mass export): those of a circle report and
    /// the range of the assessments reported.
    /// </summary>
    public class ReportParameterAccount : ReportParameterAccountingCircle
    {
        public ReportParameterAccount(string[] columns, string[] hiddenColumns, Dictionary<string, ReportColumnProxy> dynamicColumns)
            : base(columns, hiddenColumns, dynamicColumns)
        {
        }

        public AssessmentRange AssessmentRange { get; set; }
    }
}
