using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.EditPayrolls;
using BellaZo.Payroll.EditRules;
using BellaZo.Payroll.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// The payroll pages of the management window (246 rules, 245 payroll list), applied as the
    /// user applies them.
    /// </summary>
    [TestClass]
    public class PayrollRulesTest
    {
        /// <summary>
        /// 246 employee rules: the personnel group chosen on an employee's page becomes his
        /// group; the employee's page of payrolls (245) is offered beside it.
        /// </summary>
        [TestMethod]
        public void EmployeeRules_ChosenPersonnelGroup_IsTheEmployeesGroup()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2802")));
            var sales = ProgramSteps.Save(() => PayrollSetup.Internal(setup.Groups, "PG2", "Vertrieb"));
            var form = ManagementSteps.Show(setup.Employee1);
            try
            {
                CollectionAssert.IsSubsetOf(new[] { "Lohn", "Lohnzettel" }, ManagementSteps.Pages(form));
                var page = ManagementSteps.Page<ControlEmployeeRules>(form, "Lohn");
                Ui.Run(() => page.SelectedPersonnelGroupAccount = sales);
                ManagementSteps.Apply(form);

                Assert.AreSame(sales, Ui.Run(() => PayrollSetup.AccountSystem.GetPersonnelGroup(setup.Employee1)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 246 wage-expense rules: the expense account set for a wage element on a personnel
        /// group's page is the element's expense account for the group.
        /// </summary>
        [TestMethod]
        public void WageExpenseRules_AccountSetForAnElement_IsItsExpenseAccountForTheGroup()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2803")));
            var bonuses = ProgramSteps.Save(() => setup.Main("6100", "Sonderzahlungen", AccountCategory.Nominal));
            var form = ManagementSteps.Show(setup.Group);
            try
            {
                var page = ManagementSteps.Page<ControlWageExpenseAccountRules>(form, "Lohn");
                Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(page, "_grid");
                    grid.StartEditing(grid.Rows.Cast<Row>().Single(r => r.UserData == setup.Bonus).Index, grid.Cols["ColumnExpenseAccount"].Index);
                    ((ComboBoxVisibleUniqueObject)grid.Editor).Selected = bonuses;
                    grid.FinishEditing();
                });
                ManagementSteps.Apply(form);

                Assert.AreSame(bonuses, Ui.Run(() => PayrollSetup.AccountSystem.GetExpenseAccount(setup.Bonus, setup.Group)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 246 wage-liability rule: the wage element chosen on a liability account's page is
        /// booked to that account.
        /// </summary>
        [TestMethod]
        public void WageLiabilityRule_ChosenElement_IsBookedToTheAccount()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2804")));
            var insurance = ProgramSteps.Save(() => setup.Main("1742", "Verbindlichkeiten Sozialversicherung", AccountCategory.Asset));
            var element = ProgramSteps.Save(() => PayrollSetup.Element("Sozialversicherung"));
            var form = ManagementSteps.Show(insurance);
            try
            {
                var page = ManagementSteps.Page<ControlWageLiabilityAccountRule>(form, "Lohn");
                Ui.Run(() => page.Selected = element);
                ManagementSteps.Apply(form);

                Assert.AreSame(insurance, Ui.Run(() => PayrollSetup.AccountSystem.GetLiabilityAccount(element)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 245 billings of a payroll: the weighting entered for a project on the payroll's page
        /// is its billing; the payroll's data page is offered beside it.
        /// </summary>
        [TestMethod]
        public void PayrollBillings_WeightingEntered_IsTheBillingOfTheProject()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2805")));
            var project = ProgramSteps.Save(() => PayrollSetup.Internal(setup.Billings, "P1", "Projekt 1"));
            var payroll = CreatePayroll(setup, 3);
            var form = ManagementSteps.Show(payroll);
            try
            {
                CollectionAssert.IsSubsetOf(new[] { "Abrechnungsempfänger", "Verursacher", "Lohnzettel" }, ManagementSteps.Pages(form));
                var page = ManagementSteps.Page<ControlProjectWeighting>(form, "Abrechnungsempfänger");
                EnterWeightings(page, project, "100");
                ManagementSteps.Apply(form);

                Assert.AreEqual(100m, Ui.Run(() => payroll.GetBillingWeighting(project)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 245 billings: a weighting of 0 typed over a project's 100 is refused; 100 stays its
        /// billing.
        /// </summary>
        [TestMethod]
        public void PayrollBillings_WeightingZeroEntered_KeepsTheWeightingBefore()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2811")));
            var project = ProgramSteps.Save(() => PayrollSetup.Internal(setup.Billings, "P1", "Projekt 1"));
            var payroll = CreatePayroll(setup, 5);
            var form = ManagementSteps.Show(payroll);
            try
            {
                var page = ManagementSteps.Page<ControlProjectWeighting>(form, "Abrechnungsempfänger");
                EnterWeightings(page, project, "100", "0");
                ManagementSteps.Apply(form);

                Assert.AreEqual(100m, Ui.Run(() => payroll.GetBillingWeighting(project)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 245 payroll data: the average causation rate entered on a payroll's data page is its
        /// rate, kept as a new data version.
        /// </summary>
        [TestMethod]
        public void PayrollData_RateEntered_IsThePayrollsRate()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2807")));
            var payroll = CreatePayroll(setup, 4, 3000m);
            var form = ManagementSteps.Show(payroll);
            try
            {
                var page = ManagementSteps.Page<ControlPayrollData>(form, "Lohnzettel");
                Ui.Run(() => page.AverageCausationRate = 45m);
                ManagementSteps.Apply(form);

                Assert.AreEqual(45m, Ui.Run(() => payroll.AverageCausationRate));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 245 payroll data: the account chosen in a wage entry's account cell on a payroll's data
        /// page is the payroll's account of the wage element.
        /// </summary>
        [TestMethod]
        public void PayrollData_AccountChosenInTheCell_IsTheElementsAccount()
        {
            var setup = ProgramSteps.Save(() => new PayrollSetup(ProgramSteps.CreateChart("2808")));
            var bonuses = ProgramSteps.Save(() => setup.Main("6100", "Sonderzahlungen", AccountCategory.Nominal));
            var payroll = CreatePayroll(setup, 5, 3000m);
            var form = ManagementSteps.Show(payroll);
            try
            {
                var page = ManagementSteps.Page<ControlPayrollData>(form, "Lohnzettel");
                Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(page, "_grid");
                    grid.StartEditing(grid.Rows.Fixed, grid.Cols["ColumnAccount"].Index);
                    ((ComboBoxVisibleUniqueObject)grid.Editor).Selected = bonuses;
                    grid.FinishEditing();
                });
                ManagementSteps.Apply(form);

                Assert.AreSame(bonuses, Ui.Run(() => payroll.GetAccount(setup.Gross)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// A payroll of the first employee for the month of 2026 with its data in the setup's
        /// group and, where given, its gross wage.
        /// </summary>
        private static Lib.Payroll CreatePayroll(PayrollSetup setup, int month, decimal? gross = null) => ProgramSteps.Save(() =>
        {
            var created = new Lib.Payroll(2026, month, setup.Employee1);
            Ui.Facade.Save(created);
            Ui.Facade.Save(new PayrollData(created, setup.Group, 0m));
            if (gross.HasValue)
            {
                Ui.Facade.Save(new WageEntry(created, setup.Gross, gross.Value));
            }
            return created;
        });

        /// <summary>
        /// The weightings typed one after the other into the project's cell of 245's page
        /// "Abrechnungsempfänger".
        /// </summary>
        private static void EnterWeightings(ControlProjectWeighting page, InternalAccount project, params string[] weightings) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(page, "_grid");
            var row = grid.Rows.Cast<Row>().Single(r => r.UserData == project);
            foreach (var weighting in weightings)
            {
                grid.StartEditing(row.Index, grid.Cols["ColumnWeighting"].Index);
                grid.Editor.Text = weighting;
                grid.FinishEditing();
            }
        });
    }
}
