using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// The actions of the periods panel (010) of the budget window on a plan of two half years
    /// with a limit in each: remove a period, adjust the first closed period, compress periods
    /// and expand a period, the last three with the limits re-created.
    /// </summary>
    [TestClass]
    public class PeriodsTest
    {
        private const string _CAPTION = "Definição de períodos";

        /// <summary>
        /// The last period, selected and removed, is gone after "Übernehmen".
        /// </summary>
        [TestMethod]
        public void Remove_DeletesTheSelectedLastPeriod()
        {
            var (form, plan, panel) = BudgetSteps.OpenPeriods("7301");

            BudgetSteps.SelectPeriods(panel, 1);
            BudgetSteps.ClickPeriods(panel, "_buttonRemove", DialogAnswerer.MessageBox("Perioden entfernen", DialogResult.Yes));
            BudgetSteps.Apply(form);

            Assert.AreEqual("01.01.2024-30.06.2024", BudgetSteps.Periods(plan));
        }

        /// <summary>
        /// An end date typed after a period was selected leaves none selected: Remove does nothing.
        /// </summary>
        [TestMethod]
        public void Remove_AfterADateIsTyped_RemovesNothing()
        {
            var (_, plan, panel) = BudgetSteps.OpenPeriods("7309");

            BudgetSteps.SelectPeriods(panel, 1);
            Ui.Run(() => Ui.Find<DateTimePicker>(panel, "_dateTimePickerEnd").Value = new System.DateTime(2025, 3, 31));
            BudgetSteps.ClickPeriods(panel, "_buttonRemove");

            Assert.AreEqual("01.01.2024-30.06.2024, 01.07.2024-31.12.2024", BudgetSteps.Periods(plan));
        }

        /// <summary>
        /// The first closed period moved to the next year moves all periods and their limits.
        /// </summary>
        [TestMethod]
        public void Adjust_MovesThePeriodsAndTheirLimitsByAYear()
        {
            var (_, plan, panel) = BudgetSteps.OpenPeriods("7302");

            BudgetSteps.ClickPeriods(panel, "_buttonAdjust", DialogAnswerer.Dialog<FromDialogAdjustPeriods>(f => { }), DialogAnswerer.MessageBox(_CAPTION, DialogResult.OK));

            Assert.AreEqual("01.01.2025-30.06.2025, 01.07.2025-31.12.2025", BudgetSteps.Periods(plan));
            Assert.AreEqual("01.01.2025: 100, 01.07.2025: 50", BudgetSteps.Limits(plan));
        }

        /// <summary>
        /// Both periods compressed give one period with the sum of their limits.
        /// </summary>
        [TestMethod]
        public void Compress_MergesThePeriodsAndSumsTheirLimits()
        {
            var (_, plan, panel) = BudgetSteps.OpenPeriods("7303");

            BudgetSteps.SelectPeriods(panel, 0, 1);
            BudgetSteps.ClickPeriods(panel, "_buttonCompress", DialogAnswerer.MessageBox(_CAPTION, DialogResult.Yes), DialogAnswerer.MessageBox(_CAPTION, DialogResult.OK));

            Assert.AreEqual("01.01.2024-31.12.2024", BudgetSteps.Periods(plan));
            Assert.AreEqual("01.01.2024: 150", BudgetSteps.Limits(plan));
        }

        /// <summary>
        /// The first half year expanded gives six months; its limit goes to the first one.
        /// </summary>
        [TestMethod]
        public void Expand_SplitsThePeriodIntoMonthsAndMovesItsLimit()
        {
            var (_, plan, panel) = BudgetSteps.OpenPeriods("7304");

            BudgetSteps.SelectPeriods(panel, 0);
            BudgetSteps.ClickPeriods(panel, "_buttonExpand", DialogAnswerer.MessageBox(_CAPTION, DialogResult.Yes), DialogAnswerer.MessageBox(_CAPTION, DialogResult.OK));

            Assert.AreEqual("01.01.2024-31.01.2024, 01.02.2024-29.02.2024, 01.03.2024-31.03.2024, 01.04.2024-30.04.2024, 01.05.2024-31.05.2024, 01.06.2024-30.06.2024, 01.07.2024-31.12.2024",
                BudgetSteps.Periods(plan));
            Assert.AreEqual("01.01.2024: 100, 01.07.2024: 50", BudgetSteps.Limits(plan));
        }
    }
}
