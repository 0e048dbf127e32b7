/*
 * Maps report template data records between database rows and objects, and after each insert or
 * select adds the item to its parent template's collection.
 */
namespace BellaZo.MelnoFen.ModelReportTemplateData
{
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginModelPlanData : PluginModel<IReportTemplateData>
    {

        public PluginModelPlanData()
        {
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IReportTemplateData data)
        {
            // The check keeps an item that is already in the collection from being added a second
            // time.
            if (!data.ReportTemplate.Contains(data)) {
                data.ReportTemplate.Add(data);
            }
        }

        protected override void AfterSelect(IReportTemplateData data)
        {
            data.ReportTemplate.Add(data);
        }

        protected override object[] ObjectToInsertParams(IReportTemplateData data)
        {
            // The parameter order is parent template, Number, Name, Description, then Template.
            return new object[] {
                data.ReportTemplate,
                data.Number,
                  data.Name,
                  data.Description,
                  data.Template
            };
        }

        protected override IReportTemplateData RowToObject()
        {
            // Columns 1 to 5 are read in the same order as the insert parameters, and column 0 is
            // not read here.
            return new ReportTemplateData(
                Read<IReportTemplate>(1),
                 ReadString(2),
                ReadString(3),
                ReadString(4),
                ReadString(5));
        }
    }
}
