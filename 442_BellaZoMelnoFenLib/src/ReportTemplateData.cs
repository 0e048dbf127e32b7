/*
 * Immutable record of one version of a report template, tied to its parent template, which must
 * not be null. Number, name, description and template text may be null.
 */
namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// One version of a report template: number, name, description and the template text.
    /// </summary>
    public class ReportTemplateData : UserCreatedObject, IReportTemplateData
    {
        public ReportTemplateData(IReportTemplate reportTemplate, string number, string name, string description, string template)
        {
            Condition.ArgumentIsNotNull(reportTemplate, nameof(reportTemplate));
            ReportTemplate = reportTemplate;
            Number = number;
            Name = name;
            Description = description;
            Template = template;
        }

        public string Description { get; }

        public string Name { get; }

        public string Number { get; }

        public IReportTemplate ReportTemplate { get; }

        public string Template { get; }

        /// <summary>
        /// Returning Name lets lists and combo boxes show the template version by its name
        /// directly.
        /// </summary>
        public override string ToString() => Name;
    }
}
