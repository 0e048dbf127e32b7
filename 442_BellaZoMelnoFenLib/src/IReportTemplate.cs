namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A report template stored under a key, its text kept in versions.
    /// </summary>
    public interface IReportTemplate : IVersionedDataObject<IReportTemplateData>
    {
        bool HasTemplate { get; }

        string Key { get; }

        bool Contains(IReportTemplateData data);

        /// <summary>
        /// The text of the current version.
        /// </summary>
        string Template { get; }
    }
}
