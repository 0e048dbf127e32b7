/*
 * Supplies the budget report window with its data and its exports. On the window's demand it reads
 * balances from the transaction data for every available position of the chosen plan and every
 * report period. The balances are narrowed by the plan's group and filter accounts, and the
 * finished PlanReport goes back to the window. Excel export and print preview both build an
 * ExcelExporterReport from the report the window already holds and the display options set there.
 * Prepare fills the window and attaches the three demand handlers, and UnPrepare detaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Report.Properties;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Budget.Report
{
    /// <summary>
    /// The budget report: the window (FormReport) compares the limits of a plan's positions per
    /// period with the balances booked on the accounts linked to them. On its demand the plugin
    /// reads the balances of every position and period from the transaction data and hands the
    /// report to the window; it exports the report to Excel and writes its print preview.
    /// </summary>
    public sealed class PluginReport : PluginFunctionForm<FormReport>
    {
        public PluginReport()
        {
            Caption = Resources.MenuCaption;
            AccessPath = "accounting/budget-report";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPath = "/d_budget/report";
            HelpTopic = "331.html";
        }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override void Prepare(FormReport form)
        {
            form.Text = Resources.MenuCaption;
            form.SetCurrentUser(PluginAuth.Current);
            form.AddRange(PluginModelFacade.GetAvailable<Assessment>());
            // Only plans whose report access is granted to the current user are offered.
            form.AddRange(PluginModelFacade.GetAvailable<IPlan>().GetReportAccessIsGranted(PluginAuth.Current));
            form.DemandPlanReport += Form_DemandPlanReport;
            form.DemandExcelExport += Form_DemandExcelExport;
            form.DemandPrintPreview += Form_DemandPrintPreview;
        }

        /// <summary>
        /// Detaches exactly the handlers Prepare attached; a handler added there must be removed
        /// here as well.
        /// </summary>
        protected override void UnPrepare(FormReport form)
        {
            form.DemandPlanReport -= Form_DemandPlanReport;
            form.DemandExcelExport -= Form_DemandExcelExport;
            form.DemandPrintPreview -= Form_DemandPrintPreview;
        }

        /// <summary>
        /// The report of the plan chosen in the window: for each position and period the balances
        /// of the position's accounts in the period (per group account where the plan groups).
        /// </summary>
        internal PlanReport CreateReport(FormReport form)
        {
            var plan = form.SelectedPlan;
            // Today's date is handed to the report as it is built.
            var report = new PlanReport(plan, form.SelectedGroup, form.SelectedAdjustmentType, DateTime.Today);
            // Without an assigned period the report keeps the periods it takes from the plan;
            // GetPeriods below yields whichever applies.
            if (form.IsReportPeriodAssigned)
            {
                report.SetReportPeriod(form.Begin, form.End);
            }
            // The group and filter accounts are collected once and reused for every position and
            // period.
            var groups = plan.GetAvailableGroups().Select(g => g.Account).ToList();
            var filters = plan.GetAvailableFilters().Select(f => f.Account).ToList();
            foreach (var position in plan.GetAvailablePositions())
            {
                // Materialised once per position, because the list is grouped for each period and
                // is also used to discard balances of other accounts.
                var accounts = position.GetCurrentlyUsedAccounts().ToList();
                foreach (var period in report.GetPeriods())
                {
                    var balances = new List<SimpleBalance>();
                    // Accounts are grouped by type so each query uses the mandatory client of that
                    // type. A position with accounts of two types therefore runs two queries in
                    // each period, and their balances are merged into one list.
                    foreach (var type in accounts.GroupBy(a => a.Type))
                    {
                        var query = new QueryByDateParameter(type.Key.MandatoryClient, plan.Assessment, form.TransactionData, period.Begin, period.End);
                        query.Add(new AccountFilter(type));
                        // A selected group narrows the query to its single account; with none
                        // selected, all the plan's group accounts are added if it has any. Filter
                        // accounts are added in both cases.
                        if (form.SelectedGroup != null)
                        {
                            query.Add(new AccountFilter(form.SelectedGroup.Account));
                        }
                        else if (groups.Any())
                        {
                            query.Add(new AccountFilter(groups));
                        }
                        if (filters.Any())
                        {
                            query.Add(new AccountFilter(filters));
                        }
                        // The query result may hold balances of accounts outside the position, so
                        // only the position's own accounts are kept. Each kept balance is
                        // converted into the plan's accounting unit unless that unit is the
                        // default.
                        balances.AddRange(PluginTransactionDataFacade.GetSimpleBalances(query).GetBalances(query)
                            .Where(b => accounts.Contains(b.Account)).Select(b => plan.AccountingUnit.IsDefault ? b : b.Evaluated(plan.AccountingUnit, false)));
                    }
                    // Called for every position and period, even when the list is empty.
                    report.AddBalances(position, period, balances);
                }
            }
            return report;
        }

        /// <summary>
        /// Takes the report the window holds and its display options, collapsed rows and hidden
        /// periods; it does not rebuild the report.
        /// </summary>
        private ExcelExporterReport CreateExporter(FormReport form)
        {
            var report = form.Report;
            var exporter = new ExcelExporterReport(report.Plan.AccountingUnit, report)
            {
                GroupingType = form.SelectedGroupingType,
                SelectedGroup = form.SelectedGroup,
                ShowDifference = form.ShowDifference,
                ShowLimit = form.ShowLimit,
                ShowValue = form.ShowValue,
                TransactionData = form.TransactionData,
                NullValueVisibility = form.NullValueVisibility,
                TextColorNegative = form.TextColorNegative,
                TextColorPositive = form.TextColorPositive,
                TextColorZero = form.TextColorZero,
                ReceiveBalances = (accountingUnit, mandatoryClient, transactionData, accounts) =>
                {
                    // One query spans the plan from its first period's begin to its last period's
                    // end, for the accounts and client the exporter passes in.
                    var query = new QueryByDateParameter(mandatoryClient, report.Plan.Assessment, transactionData, report.Plan.FirstPeriodBegin, report.Plan.LastPeriodEnd);
                    query.Add(new AccountFilter(accounts));
                    return PluginTransactionDataFacade.GetSimpleBalances(query).GetBalances(query).ToList();
                },
                ReceiveDetails = balances => new BalanceDetailBuilder
                {
                    AccountingUnit = report.Plan.AccountingUnit,
                    ReceiveAccountingCircles = queries => PluginTransactionDataFacade.GetAccountingCircles(queries)
                }.GetDetails(balances)
            };
            exporter.SetCollapsed(form.GetCollapsed());
            exporter.SetHiddenPeriods(form.GetHiddenPeriods());
            return exporter;
        }

        private void Form_DemandExcelExport(object sender, EventArgs e)
        {
            // Both export and preview read form.Report, which Form_DemandPlanReport sets; a report
            // must have been built first.
            var form = (FormReport)sender;
            CreateExporter(form).StartExport(form.Text, form.Report.Plan.ToString(), true);
        }

        private void Form_DemandPlanReport(object sender, EventArgs e)
        {
            var form = (FormReport)sender;
            // Each demand rebuilds the report from the window's current choices and replaces the
            // previous one.
            form.Report = CreateReport(form);
        }

        private void Form_DemandPrintPreview(object sender, EventArgs e)
        {
            var form = (FormReport)sender;
            CreateExporter(form).PrintPreview(form.Report.Plan.ToString(), false);
        }
    }
}
