using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.EditRules;
using BellaZo.Payroll.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// The payroll page of "System > Einstellungen" (246 PluginEditAccountSystem), filled as the
    /// user fills it. (The helpers name no program type in their signatures, lest Mono's discovery
    /// of the tests fail before the program folder resolves them.)
    /// </summary>
    [TestClass]
    public class AccountSystemPageTest
    {
        /// <summary>
        /// The account types and accounts of a client chosen on the page and two wage elements
        /// entered with their wage codes are, after OK, the account system in force (491) and the
        /// elements that the rules and the imports offer. A liability type that doesn't hold the
        /// wage clearing account is refused with the message of the definition's checks, and OK
        /// stays locked until the choice is mended.
        /// </summary>
        [TestMethod]
        public void AccountSystemAndWageElements_SetOnThePage_AreInForce()
        {
            var chart = ProgramSteps.CreateChart("2809");
            var types = ProgramSteps.Save(() => new[] { "Mitarbeiter", "Personalgruppen", "Abrechnungsempfänger", "Verursacher" }
                .Select((name, i) => PayrollSetup.Type(chart, "1" + i, name)).ToArray());
            var other = ProgramSteps.Save(() =>
            {
                var created = chart.Client.CreateMainAccountType(false);
                Ui.Facade.Save(created);
                Ui.Facade.Save(new AccountTypeData(created, "2", "Verbindlichkeiten", ""));
                return created;
            });

            var page = ProgramSteps.Get<PluginEditAccountSystem>();
            Ui.ClickMenu("System", "Einstellungen");
            var dialog = Ui.WaitForForm<FormEditProperties>();
            var accept = (Button)dialog.AcceptButton;
            try
            {
                var message = Ui.Run(() =>
                {
                    var control = page.BaseControl;
                    var tab = Ui.Find<TabControl>(dialog, "_tabControl");
                    tab.SelectedTab = tab.TabPages.Cast<TabPage>().Single(p => p.Contains(control));
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(control, "_comboBoxMandatoryClient").Selected = chart.Client;
                    Choose(control, "_comboBoxWageExpenses", chart.Type);
                    Choose(control, "_comboBoxWageLiabilities", other);
                    Choose(control, "_comboBoxEmployees", types[0]);
                    Choose(control, "_comboBoxPersonnelGroups", types[1]);
                    Choose(control, "_comboBoxBillings", types[2]);
                    Choose(control, "_comboBoxCausations", types[3]);
                    Choose(control, "_comboBoxWageClearing", chart.Bank);
                    Choose(control, "_comboBoxImputedResult", chart.Revenue);
                    Choose(control, "_comboBoxOvertimeClearing", chart.Bank);
                    var grid = Ui.Find<C1FlexGrid>(control, "_grid");
                    Enter(grid, "Grundlohn", "130");
                    Enter(grid, "Kirchensteuer", "230, 231");
                    return Ui.Find<Label>(control, "_labelMessage").Text + (accept.Enabled ? " OK frei" : "");
                }, dialog);
                Assert.AreEqual("Kontenrahmen falsch konfiguriert: 1200 - Bank gehört nicht zu 2 - Verbindlichkeiten", message);

                Ui.Run(() => Choose(page.BaseControl, "_comboBoxWageLiabilities", chart.Type), dialog);
                Assert.IsTrue(Ui.Run(() => accept.Enabled, dialog), "OK bleibt gesperrt: " + Ui.Run(() => Ui.Find<Label>(page.BaseControl, "_labelMessage").Text, dialog));
                Ui.Run(accept.PerformClick, dialog);
                Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");
            }
            finally
            {
                Ui.Run(() => { if (!dialog.IsDisposed) dialog.Close(); });
            }

            var system = PayrollSetup.AccountSystem;
            var inForce = Ui.Run(() => new object[]
            {
                system.AccountTypeWageExpenses, system.AccountTypeWageLiabilities, system.AccountTypeEmployees, system.AccountTypePersonnelGroups,
                system.AccountTypeBillings, system.AccountTypeCausations, system.AccountWageClearing, system.AccountImputedResult, system.AccountOvertimeClearing
            });
            CollectionAssert.AreEqual(new object[] { chart.Type, chart.Type, types[0], types[1], types[2], types[3], chart.Bank, chart.Revenue, chart.Bank }, inForce);
            var elements = Ui.Run(() => Ui.Facade.GetAvailable<WageElement>().Where(e => e.Name == "Grundlohn" || e.Name == "Kirchensteuer")
                .Select(e => e.Name + " " + string.Join(",", e.GetAvailableWageCodeLinks().Select(l => l.WageCode))).ToArray());
            CollectionAssert.AreEqual(new[] { "Grundlohn 130", "Kirchensteuer 230,231" }, elements);
        }

        private static void Choose(Control page, string comboBox, object choice) =>
            Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page, comboBox).Selected = (INumberNameDescriptionObject)choice;

        /// <summary>
        /// Types the name and the wage codes into the last (new) row of the wage elements.
        /// </summary>
        private static void Enter(Control control, string name, string codes)
        {
            var grid = (C1FlexGrid)control;
            var row = grid.Rows.Count - 1;
            foreach (var (column, text) in new[] { ("ColumnName", name), ("ColumnWageCodes", codes) })
            {
                grid.StartEditing(row, grid.Cols[column].Index);
                grid.Editor.Text = text;
                grid.FinishEditing();
            }
        }
    }
}
