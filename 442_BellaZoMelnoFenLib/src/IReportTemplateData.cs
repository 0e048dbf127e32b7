namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// One version of a report template.
    /// </summary>
    public interface IReportTemplateData : INumberNameDescriptionObject
    {
        IReportTemplate ReportTemplate { get; }

        string Template { get; }
    }
}
