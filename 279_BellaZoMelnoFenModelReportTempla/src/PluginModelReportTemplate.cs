namespace BellaZo.MelnoFen.ModelReportTemplateData
{
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// The model of the report templates (by key), whose versions the model of the template data
    /// reads after them.
    /// </summary>
    public sealed class PluginModelReportTemplate : PluginModel<IReportTemplate>
    {
        public PluginModelReportTemplate()
        {
            Config = Properties.Resources.ConfigReportTemplate;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(IReportTemplate template) => new object[] { template.Key };

        protected override IReportTemplate RowToObject() => new ReportTemplate(ReadString(1));

        protected override void UpdateDependedData() => Load<IReportTemplateData>();
    }
}
