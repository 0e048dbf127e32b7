using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// The panels of the budget window beside its tree, edited and saved with "Übernehmen": the
    /// plan (011), the plan's limits (008), the accounts linked to a position (009) and the report
    /// users of the plan's groups (007).
    /// </summary>
    [TestClass]
    public class PanelsTest
    {
        /// <summary>
        /// 011: the plan renamed and grouped by the accounts of a type gets new data and groups.
        /// </summary>
        [TestMethod]
        public void PlanPanel_SavesNameAndGroups()
        {
            var chart = ProgramSteps.CreateChart("7305");
            var plan = BudgetSteps.CreatePlan(chart, "P7305", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var form = BudgetSteps.OpenWindow();
            var panel = BudgetSteps.Panel<ControlPlan>(form, plan, "Plan");

            Ui.Run(() =>
            {
                Ui.Find<TextBox>(panel, "_textBoxName").Text = "Neu";
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(panel, "_comboBoxMandatoryClient").Selected = chart.Client;
                Ui.Find<ControlComboBoxAccountTypeAccounts>(panel, "_controlComboBoxGroup").AccountType = chart.Type;
            });
            BudgetSteps.Apply(form);

            Assert.AreEqual("Neu: 1200 4000 8400", Ui.Run(() => plan.Name + ": " + string.Join(" ", plan.GetAvailableGroups().Select(g => g.Account.Number).OrderBy(n => n))));
        }

        /// <summary>
        /// 008 on a plan: a limit typed into the grid of positions by periods is saved.
        /// </summary>
        [TestMethod]
        public void PlanLimitsPanel_SavesATypedLimit()
        {
            var chart = ProgramSteps.CreateChart("7308");
            var plan = BudgetSteps.CreatePlan(chart, "P7308", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var form = BudgetSteps.OpenWindow();

            BudgetSteps.TypeLimit(BudgetSteps.Panel<EditLimits.ControlPlanLimits>(form, plan, "Limits"), 0, 3, 80m);
            BudgetSteps.Apply(form);

            Assert.AreEqual("01.07.2024: 80", BudgetSteps.Limits(plan));
        }

        /// <summary>
        /// 009: the position's account exchanged for another in the account dialog of its panel.
        /// </summary>
        [TestMethod]
        public void LinksPanel_ExchangesThePositionsAccount()
        {
            var chart = ProgramSteps.CreateChart("7306");
            var staff = BudgetSteps.CreateAccount(chart, "4100", "Personal");
            var plan = BudgetSteps.CreatePlan(chart, "P7306", BudgetSteps.CreateAccount(chart, "4000", "Material"));
            var position = Ui.Run(() => plan.GetAvailablePositions().Single());
            var form = BudgetSteps.OpenWindow();
            var panel = BudgetSteps.Panel<ControlSelectAccountsExtended>(form, position, "Konten");
            var accounts = Ui.Find<ControlComboBoxAccountTypeAccounts>(panel, "_controlComboBoxAccountTypeAccounts");

            Ui.Run(() =>
            {
                panel.MandatoryClient = chart.Client;
                accounts.AccountType = chart.Type;
            });
            BudgetSteps.Click(() => Ui.Find<Button>(accounts, "_button").PerformClick(), DialogAnswerer.Dialog<FormDialogSelectAccounts>(f =>
            {
                Ui.Find<RadioButton>(f, "_radioButtonAll").Checked = true;
                Ui.Find<ControlListNumberNameDescriptionObject>(f, "_controlList").SetChecked(new[] { staff });
            }));
            BudgetSteps.Apply(form);

            Assert.AreEqual("4100", Ui.Run(() => string.Join(" ", position.GetCurrentlyUsedAccounts().Select(a => a.Number))));
        }

        /// <summary>
        /// 007: a user with the right to the budget report, given the plan's group, may see it.
        /// </summary>
        [TestMethod]
        public void ReportUsersPanel_GivesTheGroupToAReportUser()
        {
            var chart = ProgramSteps.CreateChart("7307");
            var material = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var plan = BudgetSteps.CreatePlan(chart, "P7307", material);
            var group = ProgramSteps.Save(() =>
            {
                var user = new User("berta");
                Ui.Facade.Save(user);
                Ui.Facade.Save(new UserData(user, User.CalculateHash("berta", "Be-rta#12"), "Berta", "Budget"));
                Ui.Facade.Save(new Authorization(user, "accounting/budget-report", true));
                var result = new Group(plan, material);
                Ui.Facade.Save(result);
                return result;
            });
            var form = BudgetSteps.OpenWindow();
            var panel = BudgetSteps.Panel<ControlGroupReportUserRestrictions>(form, plan, "Berichtsbenutzer");

            Ui.Run(() =>
            {
                var users = Ui.Find<ControlList>(panel, "_controlListUsersLeft");
                users.Selected = users.GetValues<UserWrapper>().Single(u => u.Login == "berta");
                Ui.Find<ListView>(Ui.Find<ControlUserDeletableObjectList>(panel, "_controlListGroupsRight"), "_listView").Items[0].Checked = true;
            });
            BudgetSteps.Apply(form);

            Assert.AreEqual("berta", Ui.Run(() => string.Join(" ", group.GetUsersAccessGranted().Select(u => u.Login))));
        }
    }
}
