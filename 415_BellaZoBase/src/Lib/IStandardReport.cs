namespace BellaZo.Base.Lib
{
    /// <summary>
    /// A report with the standard parameters of client, assessment, period, unit and transaction
    /// data (ReportCreatorStandardReport).
    /// </summary>
    public interface IStandardReport : IReportCreator
    {
    }
}
