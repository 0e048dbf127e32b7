using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Generator.Properties;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Mapping.Generator
{
    /// <summary>
    /// Runs a report (Berichte > Report ausführen, or on a report in the report management): the
    /// balances of every account linked in its row schema are read for each data column (period,
    /// assessment, transaction data and filter account of the column), the generator builds the
    /// rows from them, and the window shows them; the export writes them to Excel with outline
    /// levels and subtotals.
    /// </summary>
    [ContextFunction(typeof(IReport), Resources = typeof(Resources), Caption = "MenuCaption", Category = ContextFunctionCategory.Report, Rank = "MAPPING-1_GENERATE_REPORT")]
    public sealed class PluginGenerator : PluginFunctionForm<FormGenerator>
    {
        public PluginGenerator()
        {
            Caption = Resources.MenuCaption;
            AccessPath = "report/Mapping/Generator";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPathBase = "/c_reports";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/c_reports/mapping-2generator";
        }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public bool CanExecute(IReport report) => Enabled && !report.IsDeleted;

        /// <summary>
        /// Opens the window with the report selected and runs it.
        /// </summary>
        public void Execute(IReport report)
        {
            var form = Show();
            form.Report = report;
            Generate(form);
        }

        public override void Call(ArrayList context)
        {
            var form = Show();
            var report = context?.OfType<IReport>().FirstOrDefault();
            if (report != null)
            {
                form.Report = report;
            }
        }

        protected override void Prepare(FormGenerator form)
        {
            form.DemandGenerate += Form_DemandGenerate;
            form.DemandExport += Form_DemandExport;
        }

        protected override void UnPrepare(FormGenerator form)
        {
            form.DemandGenerate -= Form_DemandGenerate;
            form.DemandExport -= Form_DemandExport;
        }

        /// <summary>
        /// The exporter of the report shown in the window, null before a run.
        /// </summary>
        public ExcelExporterGenerator GetExcelExporter(FormGenerator form)
        {
            Condition.ArgumentIsNotNull(form, nameof(form));

            if (form.Generator == null)
            {
                return null;
            }
            // The window hides no column and collapses no row.
            var exporter = new ExcelExporterGenerator(PluginModelFacade.Default<IAccountingUnit>(), form.ShownReport, form.Generator, null);
            exporter.SetHiddenColumns(Enumerable.Empty<IColumn>());
            exporter.SetCollapsed(new List<INumberNameDescriptionObject>());
            // The values are coloured by sign as the grids of the reports show them.
            exporter.TextColorPositive = SystemColors.ControlText;
            exporter.TextColorNegative = Color.Red;
            exporter.TextColorZero = SystemColors.ControlText;
            return exporter;
        }

        private void Form_DemandExport(object sender, EventArgs e)
        {
            var form = (FormGenerator)sender;
            GetExcelExporter(form)?.StartExport(Caption, form.ShownReport.ToString(), false);
        }

        private void Form_DemandGenerate(object sender, EventArgs e)
        {
            Generate((FormGenerator)sender);
        }

        private void Generate(FormGenerator form)
        {
            var report = form.Report;
            if (report == null || report.RowSchema == null || report.ColumnSchema == null)
            {
                return;
            }

            var generator = new Lib.Generator(report);
            var accounts = report.RowSchema.GetCurrentlyUsedAccounts().Distinct().ToList();
            foreach (var column in report.ColumnSchema.GetAvailableDataColumns())
            {
                // One query per account, so that every balance stands for one account.
                var queries = accounts.Select(account =>
                {
                    var query = new QueryByDateParameter(account.MandatoryClient, column.Assessment, column.TransactionData,
                        column.Begin ?? DateTime.MinValue, column.End ?? DateTime.MaxValue.Date);
                    query.Add(new AccountFilter(account));
                    if (column.Account != null)
                    {
                        query.Add(new AccountFilter(column.Account));
                    }
                    return query;
                }).ToArray();

                if (queries.Length > 0)
                {
                    var result = PluginTransactionDataFacade.GetFullBalances(queries);
                    generator.AddBalances(column, queries.SelectMany(q => result.GetBalances(q)));
                }
            }
            form.Set(report, generator);
        }
    }
}
