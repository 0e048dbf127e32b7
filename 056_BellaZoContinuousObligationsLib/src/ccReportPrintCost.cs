using ptLib;
using ptKernel;
using System.Data.SqlClient;
using Review;
using Review.Events;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Kernel;

namespace BellaZo.ContinuousObligations.Lib
{
    /// <summary> Druckkosten </summary>
    public class ccReportPrintCost : ReportTemplateClass
    {
        #region Variables

        #endregion
        #region Constructors






        #endregion
    }
}
