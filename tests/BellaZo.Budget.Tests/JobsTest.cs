using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Budget.CreatePlan;
using BellaZo.Budget.DeletionConfirmerAccountingUnit;
using BellaZo.Budget.History;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Report;
using BellaZo.Budget.ServiceWcf;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// The other jobs of the budget on a plan saved as its forms save: the periods panel of the budget
    /// window (010), accounts dropped on a position of its tree (016), a plan from a template (002), the report's Excel export (022), the history
    /// (014), the WCF service of the Excel add-in (023) and the veto on deleting a unit that a
    /// plan uses (006).
    /// </summary>
    [TestClass]
    public class JobsTest
    {
        /// <summary>
        /// 010: a period added in the plan's periods panel is saved with "Übernehmen".
        /// </summary>
        [TestMethod]
        public void PeriodsPanel_AddsAPeriod()
        {
            var chart = ProgramSteps.CreateChart("7201");
            var plan = BudgetSteps.CreatePlan(chart, "P7201", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var form = BudgetSteps.OpenWindow();
            var panel = BudgetSteps.Panel<ControlPeriods>(form, plan, "Períodos");

            Ui.Run(() =>
            {
                Ui.Find<DateTimePicker>(panel, "_dateTimePickerBegin").Value = new DateTime(2025, 1, 1);
                Ui.Find<DateTimePicker>(panel, "_dateTimePickerEnd").Value = new DateTime(2025, 6, 30);
                Ui.Find<ToolStrip>(panel, "_toolStripActions").Items["_buttonAdd"].PerformClick();
            });
            BudgetSteps.Apply(form);

            Assert.AreEqual("01.01.2024-30.06.2024, 01.07.2024-31.12.2024, 01.01.2025-30.06.2025",
                Ui.Run(() => string.Join(", ", plan.GetAvailablePeriodsAscending().Select(p => p.Begin.ToString("dd.MM.yyyy") + "-" + p.End.ToString("dd.MM.yyyy")))));
        }

        /// <summary>
        /// 016: accounts dropped on a position of the window's tree are linked to it.
        /// </summary>
        [TestMethod]
        public void AccountsDroppedOnAPosition_AreLinkedToIt()
        {
            var chart = ProgramSteps.CreateChart("7207");
            var accounts = new[] { BudgetSteps.CreateAccount(chart, "4100", "Personal"), BudgetSteps.CreateAccount(chart, "4200", "Miete") };
            var plan = BudgetSteps.CreatePlan(chart, "P7207", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var position = Ui.Run(() => plan.GetAvailablePositions().Single());
            var form = BudgetSteps.OpenWindow();

            BudgetSteps.Drop(form, position, accounts, DialogAnswerer.MessageBox("Связать", DialogResult.Yes));

            Assert.AreEqual("4000 4100 4200", Ui.Run(() => string.Join(" ", position.GetCurrentlyUsedAccounts().Select(a => a.Number).OrderBy(n => n))));
        }

        /// <summary>
        /// 002 with a plan template: its rows and positions are created with the plan, the
        /// positions under the row whose number begins theirs.
        /// </summary>
        [TestMethod]
        public void CreatePlan_FromATemplate_CreatesItsRowsAndPositions()
        {
            var chart = ProgramSteps.CreateChart("7202");
            var form = BudgetSteps.OpenWindow();

            BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCreatePlan>().Caption, DialogAnswerer.Dialog<FormCreatePlan>(f =>
            {
                f.PlanNumber = "P7202";
                f.PlanName = "Vorlage";
                f.PlanAccountingUnit = chart.Unit;
                Ui.Find<Button>(f, "_buttonExpand").PerformClick();
                Ui.Find<TextBox>(f, "_textBoxTemplate").Text = "Z\t1\tKosten\nP\t1.1\tMaterial\nP\t2\tMiete";
            }));

            Assert.AreEqual("1 Kosten: 1.1 Material; 2 Miete", Ui.Run(() =>
            {
                var plan = Ui.Facade.GetAvailable<IPlan>().Single(p => p.Number == "P7202");
                return string.Join("; ", plan.GetAvailableRows().Select(r => r.Number + " " + r.Name + ": " + string.Join(" ", r.GetAvailablePositions().Select(p => p.Number + " " + p.Name)))
                    .Concat(plan.GetAvailablePositions().Where(p => p.Row == null).Select(p => p.Number + " " + p.Name)));
            }));
        }

        /// <summary>
        /// 022: the report's Excel export writes the plan's position with its limit and balance.
        /// </summary>
        [TestMethod]
        public void ReportExport_WritesLimitAndBalanceOfThePosition()
        {
            var chart = ProgramSteps.CreateChart("7206");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            BudgetSteps.SaveLimits(BudgetSteps.CreatePlan(chart, "P7206", material), 100m);
            var form = BudgetSteps.OpenReport("P7206");
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

            BudgetSteps.Click(() => Ui.Find<Button>(form, "_buttonExport").PerformClick(), DialogAnswerer.FileDialog(file));
            Ui.Run(form.Close);

            var sheet = BudgetSteps.ReadSheet(file);
            // Level, number, name, limit and balance of each period (the differences are formulas).
            CollectionAssert.Contains(sheet, "0|4000|Material|100|70|0|0", string.Join("\n", sheet));
        }

        /// <summary>
        /// 022: the report window offers no export before its report is made; the report's
        /// differences of the periods (limit less balance) add up to their sum.
        /// </summary>
        [TestMethod]
        public void Report_OffersExportOnlyWithAReport_AndItsDifferencesAddUpToTheirSum()
        {
            var chart = ProgramSteps.CreateChart("7208");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            BudgetSteps.Book(chart, material, new DateTime(2024, 8, 1), 90m);
            BudgetSteps.SaveLimits(BudgetSteps.CreatePlan(chart, "P7208", material), 100m, 50m);
            Ui.Run(() => ((IPluginFunction)ProgramSteps.Get<PluginReport>()).Call(new ArrayList()));
            var form = Ui.WaitForForm<BellaZo.Budget.Report.FormReport>();

            Assert.IsFalse(Ui.Run(() => Ui.Find<Button>(form, "_buttonExport").Enabled), "Exportieren ohne Bericht");
            Ui.Run(form.Close);
            var report = BudgetSteps.ReportOf("P7208");
            Assert.AreEqual("30 -40 = -10", Ui.Run(() =>
            {
                var position = report.GetPositions().Single();
                return string.Join(" ", report.GetPeriods().Select(p => report.GetDifference(position, p, null).ToString("0"))) + " = " + report.GetDifferenceSum(position, null).ToString("0");
            }));
        }

        /// <summary>
        /// 404 through the context menu of a position's booked value in the report (022): the
        /// position's two accounts give two balances of the booked data; their details, printed,
        /// name the booked data.
        /// </summary>
        [TestMethod]
        public void ReportDetails_OfTwoBookedBalances_PrintTheBookedData()
        {
            var chart = ProgramSteps.CreateChart("7210");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var goods = BudgetSteps.CreateAccount(chart, "4001", "Waren");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            BudgetSteps.Book(chart, goods, new DateTime(2024, 3, 1), 30m);
            var plan = BudgetSteps.CreatePlan(chart, "P7210", material);
            ProgramSteps.Save(() => Ui.Facade.Save<ILink>(new Link(plan.GetAvailablePositions().Single(), goods)));
            var report = BudgetSteps.OpenReport("P7210");
            var grid = Ui.Run(() =>
            {
                var cells = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Find<ControlSubtotalGrid>(report, "_grid"), "_grid");
                var cell = Enumerable.Range(cells.Rows.Fixed, cells.Rows.Count - cells.Rows.Fixed)
                    .SelectMany(r => Enumerable.Range(cells.Cols.Fixed, cells.Cols.Count - cells.Cols.Fixed).Select(c => new { r, c }))
                    .First(p => cells[p.r, p.c] is decimal amount && amount == 100m);
                cells.Select(cell.r, cell.c);
                return cells;
            }, report);
            Base.Tests.ContextMenu.Click(grid, "Details anzeigen");
            var form = Ui.WaitForForm(f => f.GetType().Name == "FormDetails", () => ProgramWithDatabase.Failure);
            var prepared = FastReport.Report.Prepared.Count;
            Ui.Run(() => Ui.Find<Button>(form, "_buttonPrint").PerformClick(), form);
            Ui.Run(form.Close);
            Ui.Run(report.Close);

            Assert.AreEqual(prepared + 1, FastReport.Report.Prepared.Count);
            Assert.AreEqual("Gebucht", FastReport.Report.Prepared.Last().GetParameterValue("Report.TransactionData"));
        }

        /// <summary>
        /// 014: the plan's change log lists its creation by the logged-in user.
        /// </summary>
        [TestMethod]
        public void History_ListsThePlansCreation()
        {
            var chart = ProgramSteps.CreateChart("7203");
            var plan = BudgetSteps.CreatePlan(chart, "P7203");

            var modifications = Ui.Run(() => ProgramSteps.Get<PluginHistoryPlan>().Search(null, null, null, plan)
                .Select(m => m.Type + " " + m.User).ToArray());

            CollectionAssert.AreEqual(new[] { "Create " + Ui.Run(() => Ui.Auth.Current.ToString()) }, modifications);
        }

        /// <summary>
        /// 023: the operations of the Excel add-in's service answer the plan's name and periods,
        /// a position's limit and its booked amount.
        /// </summary>
        [TestMethod]
        public void ServiceOperations_AnswerPlanLimitsAndAmounts()
        {
            var chart = ProgramSteps.CreateChart("7204");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            BudgetSteps.Book(chart, material, new DateTime(2024, 3, 1), 70m);
            var plan = BudgetSteps.CreatePlan(chart, "P7204", material);
            BudgetSteps.SaveLimits(plan, 100m);
            var service = ProgramSteps.Get<PluginServiceWcf>();

            Assert.AreEqual("Plan P7204", service.GetPlanName("P7204"));
            Assert.AreEqual(2, service.GetNumberOfPeriods("P7204"));
            Assert.AreEqual(100m, service.GetLimitPeriod("P7204", null, "4000", null, 1));
            Assert.AreEqual(70m, service.GetAmount("P7204", null, "4000", null, BudgetSteps.Begin, BudgetSteps.End, false));
        }

        /// <summary>
        /// 006: a unit that a plan uses may not be deleted; the message names the plan.
        /// </summary>
        [TestMethod]
        public void DeletionConfirmer_RefusesAUnitThatAPlanUses()
        {
            var chart = ProgramSteps.CreateChart("7205");
            BudgetSteps.CreatePlan(chart, "P7205");

            var result = Ui.Run(() => ProgramSteps.Get<PluginDeletionConfirmerAccountingUnit>().CanDelete(chart.Unit));

            Assert.IsFalse(result.CanDelete);
            StringAssert.Contains(result.Message, chart.Unit.ToString());
        }
    }
}
