/*
 * Opens the create-plan dialog from the budget window's menu, fills number, name and accounting
 * unit, expands the further fields, enters a one-line template and confirms with the dialog's own
 * OK. It then checks that the new plan has exactly the template's row. The answering code runs
 * while the dialog is shown, so a failure there is caught and rethrown once the menu call returns.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.Budget.CreatePlan;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    [TestClass]
    public class CreatePlanDialogTest
    {
        /// <summary>
        /// 002 from the budget window's menu: the dialog, shown with its further fields
        /// ("Erweitert >>"), stays within the screen, and its own OK creates the plan with the
        /// row of its template.
        /// </summary>
        [TestMethod]
        public void CreatePlan_ExpandedWithItsTemplate_IsConfirmedWithItsOk()
        {
            var chart = ProgramSteps.CreateChart("7300");
            var form = BudgetSteps.OpenWindow();

            // Holds an exception from the dialog callback. ExceptionDispatchInfo rethrows it later
            // with its original stack trace.
            Exception failure = null;
            BudgetSteps.ClickWindowMenu(form, ProgramSteps.Get<PluginCreatePlan>().Caption, DialogAnswerer.Dialog<FormCreatePlan>(f =>
            {
                try
                {
                    f.PlanNumber = "P7300";
                    f.PlanName = "Erweitert";
                    f.PlanAccountingUnit = chart.Unit;
                    Ui.ClickShown(Ui.Find<Button>(f, "_buttonExpand"));
                    // The template's fields are tab-separated; the last one, Zeile 1, is the name
                    // expected for the plan's only row.
                    Ui.Find<TextBox>(f, "_textBoxTemplate").Text = "Z\t1\tZeile 1";
                    Ui.ClickShown(Ui.Find<Button>(f, "_buttonOK"));
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            }));
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }

            Assert.AreEqual("Zeile 1", Ui.Run(() => Ui.Facade.GetAvailable<IPlan>().Single(p => p.Number == "P7300").GetAvailableRows().Single().Name));
        }
    }
}
