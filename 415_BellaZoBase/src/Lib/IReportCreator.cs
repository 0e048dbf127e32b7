namespace BellaZo.Base.Lib
{
    /// <summary>
    /// A printed report made from a report template (ReportCreator).
    /// </summary>
    public interface IReportCreator
    {
    }
}
