/*
 * Creates a budget position from the budget window's menu. Its account is chosen in the
 * navigator's two combo boxes and added with the add button. Inside the dialog the test records
 * whether both boxes are visible and fit within the navigator's height, and whether OK is enabled.
 * After the dialog, position M of the plan must link exactly the chosen account.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Budget.CreatePosition;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    [TestClass]
    public class CreatePositionTest
    {
        /// <summary>
        /// 003 from the budget window's menu: the account is chosen in the dialog's selector (386
        /// ControlSelectAccounts and its navigator, whose rows show whole; the plan's client is fixed) and added with "+";
        /// OK creates the position linked to it.
        /// </summary>
        [TestMethod]
        public void Position_CreatedWithTheAccountChosenInItsSelector()
        {
            var chart = ProgramSteps.CreateChart("7110");
            var account = BudgetSteps.CreateAccount(chart, "4000", "Material");
            var plan = BudgetSteps.CreatePlan(chart, "P7110");
            var form = BudgetSteps.OpenWindow();
            // Both flags are set inside the dialog callback and asserted only after it returns, so
            // a failure does not leave the dialog open.
            var shown = false;
            var accepted = false;

            BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCreatePosition>().Caption, DialogAnswerer.Dialog<FormCreatePosition>(f =>
            {
                f.PositionPlan = plan;
                f.PositionNumber = "M";
                f.PositionName = "Material";
                var navigator = Ui.Find<ControlNavigator>(f, "_controlNavigator");
                var boxes = new[] { "_comboBoxAccountType", "_comboBoxAccount" }
                    .Select(n => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(navigator, n)).ToArray();
                // Each box's client rectangle is mapped to screen coordinates and back into the
                // navigator's coordinates. Its bottom can then be compared with the navigator's
                // client height, and a box cut off below fails.
                shown = boxes.All(b => b.Visible && navigator.RectangleToClient(b.RectangleToScreen(b.ClientRectangle)).Bottom <= navigator.ClientSize.Height);
                boxes[0].Selected = chart.Type;
                boxes[1].Selected = account;
                // The account is added before OK is read, so accepted reflects the dialog with the
                // account already in its list.
                Ui.Find<Button>(f, "_buttonAdd").PerformClick();
                accepted = Ui.Find<Button>(f, "_buttonOK").Enabled;
            }));

            Assert.IsTrue(shown, "Die Zeilen des Navigators sind nicht ganz zu sehen.");
            Assert.IsTrue(accepted, "OK bleibt gesperrt.");
            // The position is found by its number M; Single fails if the plan does not have
            // exactly one.
            var linked = Ui.Run(() => plan.GetAvailablePositions().Single(p => p.Number == "M").GetCurrentlyUsedAccounts().ToArray());
            CollectionAssert.AreEqual(new IAccount[] { account }, linked);
        }
    }
}
