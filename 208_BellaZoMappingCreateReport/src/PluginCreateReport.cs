/*
 * Lets the user create a new report in a child form. The constructor registers the menu entry,
 * access entry, shortcut and help topic. Prepare fills the form's view model with the available
 * reports and row and column schemas. Process reads that same view model back, builds a report
 * with its data, and saves both through a transaction repeater.
 */
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Mapping.CreateReport.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.CreateReport
{
    public sealed class PluginCreateReport : PluginFunctionChildForm<IPluginMappingManagement, FormCreateReport>
    {
        public PluginCreateReport()
        {
            Caption = Resources.MenuCaption;

            AccessPath = "report/Mapping/CreateReport";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;

            MenuPathBase = "/create";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/create/1report";

            ShortcutKeys = Resources.ShortcutKeys.Parse<Keys>();
            HelpTopic = "305.html#c1065";
        }

        /// <summary>
        /// Process dereferences this property without a null check, so it must be set before
        /// Process runs.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Prepare(FormCreateReport form, System.Collections.ArrayList context)
        {
            var viewModel = new ViewModelCreateReport();
            // These lists are the ones the view model's schema setters check against. Filling
            // Reports also raises its change event, which suggests a number.
            viewModel.Reports.AddRange(PluginModelFacade.GetAvailable<IReport>());
            viewModel.RowSchemas.AddRange(PluginModelFacade.GetAvailable<IRowSchema>());
            viewModel.ColumnSchemas.AddRange(PluginModelFacade.GetAvailable<IColumnSchema>());
            form.ViewModel = viewModel;
        }

        protected override void Process(FormCreateReport form)
        {
            var viewModel = form.ViewModel;
            var report = new Report();
            var reportData = new ReportData(report, viewModel.Number, viewModel.Name, viewModel.Description, viewModel.RowSchema, viewModel.ColumnSchema);

            // Both saves run inside one repeated action named by ActionNameCreate. OnDemand
            // receives the new report only when Start returns true.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameCreate).Start(() => Save(report, reportData))) OnDemand(report);
        }

        void Save(IReport report, IReportData data) { PluginModelFacade.Save(report); PluginModelFacade.Save(data); }
    }
}
