/*
 * Runs one budget plan through the budget window's forms: a plan with two periods, two rows and
 * three positions, each linked to one account. Limits are typed into two positions' panels, and
 * the plan is copied together with its limits. Beforehand, 70 is booked on Material in March and
 * 300 on Personal in August. The copy's report is then read period by period, giving each
 * position's limit beside its booked value, and the original plan's row tree is checked as well.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Budget.CopyPlan;
using BellaZo.Budget.CreatePlan;
using BellaZo.Budget.CreatePosition;
using BellaZo.Budget.EditLimits;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Report;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// A plan made through the budget window's forms (002, 004, 003), given limits in its panel
    /// (008), copied (001) and reported beside the balances booked on its accounts (022).
    /// </summary>
    [TestClass]
    public class PlanTest
    {
        [TestMethod]
        public void Plan_CreatedThroughItsForms_GetsLimits_IsCopied_AndReportsLimitsBesideBalances()
        {
            var chart = ProgramSteps.CreateChart("7100");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var staff = BudgetSteps.CreateAccount(chart, "4100", "Personal");
            var rent = BudgetSteps.CreateAccount(chart, "4200", "Miete");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            BudgetSteps.Book(chart, staff, new DateTime(2024, 8, 1), 300m);
            var form = BudgetSteps.OpenWindow();

            BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCreatePlan>().Caption, DialogAnswerer.Dialog<FormCreatePlan>(f =>
            {
                f.PlanNumber = "P7100";
                f.PlanName = "Kosten 2024";
                f.PlanAccountingUnit = chart.Unit;
                var periods = Ui.Find<ControlPeriods>(f, "_controlPeriods");
                // There are two adjoining periods: Begin to Middle, and the day after Middle to
                // End. Both are entered one after the other with the same date pickers and the add
                // button.
                foreach (var (begin, end) in new[] { (BudgetSteps.Begin, BudgetSteps.Middle), (BudgetSteps.Middle.AddDays(1), BudgetSteps.End) })
                {
                    Ui.Find<DateTimePicker>(periods, "_dateTimePickerBegin").Value = begin;
                    Ui.Find<DateTimePicker>(periods, "_dateTimePickerEnd").Value = end;
                    Ui.Find<ToolStrip>(periods, "_toolStripActions").Items["_buttonAdd"].PerformClick();
                }
            }));
            var plan = Ui.Run(() => Ui.Facade.GetAvailable<IPlan>().Single(p => p.Number == "P7100"));
            var rows = BudgetSteps.CreateRows(form, plan, "1", "2");
            // Row 1 gets the Material and Personal positions and row 2 gets Miete. Each position
            // takes its account's number and name, which the later ordering and report rely on.
            foreach (var (row, account) in new[] { (rows[0], (IAccount)material), (rows[0], staff), (rows[1], rent) })
            {
                BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCreatePosition>().Caption, DialogAnswerer.Dialog<FormCreatePosition>(f =>
                {
                    f.PositionPlan = plan;
                    f.PositionRow = row;
                    f.PositionNumber = account.Number;
                    f.PositionName = account.Name;
                    Ui.Find<ControlSelectAccounts>(f, "_controlSelectAccounts").AddRange(new[] { account });
                }));
            }
            // Ordered by number, so positions[0] is 4000 and positions[1] is 4100; 4200 gets no
            // limits and reports 0/0.
            var positions = Ui.Run(() => plan.GetAvailablePositions().OrderBy(p => p.Number).ToArray());
            // Material gets 100 in the first period and 0 in the second, and Personal gets 200 and
            // 250. Each position's panel is applied before the next one is opened.
            foreach (var (position, first, second) in new[] { (positions[0], 100m, 0m), (positions[1], 200m, 250m) })
            {
                var panel = BudgetSteps.Panel<ControlLimits>(form, position, "Limits");
                BudgetSteps.TypeLimit(panel, 0, 2, first);
                BudgetSteps.TypeLimit(panel, 1, 2, second);
                BudgetSteps.Apply(form);
            }
            BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCopyPlan>().Caption, DialogAnswerer.Dialog<FormCopyPlan>(f =>
            {
                f.Template = plan;
                var data = Ui.Find<ControlNumberNameDescription>(f, "_controlNumberNameDescription");
                data.DisplayNumber = "P7101";
                data.DisplayName = "Kopie";
                // Limits are copied along with the plan, so the copy's report shows the limits
                // typed for the original.
                Ui.Find<CheckBox>(f, "_checkBoxLimits").Checked = true;
            }));
            // The copy's report shows the original accounts' bookings, so the copy keeps the
            // positions' account links.
            var report = BudgetSteps.ReportOf("P7101");

            var tree = Ui.Run(() => string.Join("; ", plan.GetAvailableRows().Select(r => r.Number + ": "
                + string.Join(" ", r.GetAvailablePositions().SelectMany(p => p.GetCurrentlyUsedAccounts()).Select(a => a.Number)))));
            // Each position gives limit/value for every period. For example, 4100 shows 200/0
            // first and then 250/300, because its August booking of 300 falls in the second
            // period.
            var figures = Ui.Run(() => string.Join("; ", report.GetPositions().OrderBy(p => p.Number).Select(p => p.Number + " "
                + string.Join(" ", report.GetPeriods().Select(d => report.GetLimit(p, d, null).ToString("0") + "/" + report.GetValue(p, d, null).ToString("0"))))));

            Assert.AreEqual("1: 4000 4100; 2: 4200", tree);
            Assert.AreEqual("4000 100/70 0/0; 4100 200/0 250/300; 4200 0/0 0/0", figures);
        }
    }
}
