/*
 * Adds extra columns to accounting-circle report controls, taken from plugins that carry a column
 * attribute. Once started, each newly created standard control that implements the report
 * interface gets a load handler. On its first load, the handler gathers the attribute-marked
 * plugins and turns each attribute into a column proxy bound by reflection to the plugin's
 * methods. It then drops the ones that failed and adds the rest sorted by rank, and a flag on the
 * control keeps the columns from being added twice.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.AccountingCircleColumnDistributor
{
    public class PluginAccountingCircleColumnDistributor : Plugin
    {
        public override void Init()
        {
            ControlStandard.ControlStandardCreated += ControlStandard_ControlStandardCreated;
        }

        public override void Stop()
        {
            ControlStandard.ControlStandardCreated -= ControlStandard_ControlStandardCreated;
        }

        private void ControlStandard_ControlStandardCreated(object sender, EventArgs e)
        {
            var control = (ControlStandard)sender;
            var controlReport = control as IControlReportAccountingCircle;
            // Controls that are not accounting-circle reports get no load handler and so no extra
            // columns.
            if (controlReport != null)
                control.Load += Control_Load;
        }

        private void Control_Load(object sender, EventArgs e)
        {
            var control = (IControlReportAccountingCircle)sender;
            // Without this flag, a second Load on the same control would add every column again.
            if (!control.ColumnProxiesCreated)
            {
                // Null proxies come from attributes that could not be bound; removing them first
                // keeps OrderBy from reading Rank on null.
                control.AddRange(CreateColumnProxies().Where(p => p.IsNotNull())
                    .OrderBy(p => p.Rank).ToArray());
                control.ColumnProxiesCreated = true;
            }
        }

        private IEnumerable<ReportColumnProxy> CreateColumnProxies()
        {
            return Kernel.GetPluginsByAttribute<ReportAccountingCircleColumnAttribute>()
                .SelectMany(CreateReportColumnProxies);
        }

        private static IEnumerable<ReportColumnProxy> CreateReportColumnProxies(IPlugin plugin)
        {
            return GetReportColumnAttributes(plugin)
                .Select(a => CreateReportColumnProxy(a, plugin)).ToList();
        }

        private static ReportColumnProxy CreateReportColumnProxy(ReportAccountingCircleColumnAttribute attribute, IPlugin plugin)
        {
            ReportColumnProxy result = null;
            try
            {
                // GetMethod returns null when no public method has that name; CreateDelegate then
                // throws, so the proxy stays null.
                var mi = plugin.GetType().GetMethod(attribute.GetValueMethod);
                result = new ReportColumnProxy(attribute.Caption,
                    Delegate.CreateDelegate(typeof(Func<AccountingCircle, object>),
                        plugin, mi), attribute.Type, attribute.Format, attribute.Width, attribute.Rank,
                        attribute.DefaultContextFunctionRank, attribute.WidthExcelExport);
                // An empty or missing export method name leaves the column without a document
                // exporter.
                if (!string.IsNullOrEmpty(attribute.DocumentExportMethod))
                {
                    var createDocumentMi = plugin.GetType().GetMethod(attribute.DocumentExportMethod);
                    result.DocumentExporter =
                        Delegate.CreateDelegate(typeof(Func<AccountingCircle[], string, Form, DocumentExportResult>),
                        plugin, createDocumentMi);
                }
            }
            catch (Exception ex)
            {
                // A failure while binding the exporter still returns the proxy built above, only
                // without an exporter.
                Trace.WriteLine(ex);
            }
            return result;
        }

        private static IEnumerable<ReportAccountingCircleColumnAttribute> GetReportColumnAttributes(IPlugin plugin)
        {
            // Passing false means attributes inherited from base classes are not collected.
            return plugin.GetType().GetCustomAttributes(typeof(ReportAccountingCircleColumnAttribute), false)
                .OfType<ReportAccountingCircleColumnAttribute>();
        }
    }
}
