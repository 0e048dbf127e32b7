using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.CancelAccountingCircles;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class CancelAccountingCirclesTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 16);

        /// <summary>
        /// 349 through the context menu of the circle's row in Berichte > Journal: the
        /// cancellation form, confirmed, books the reversal of the circle with the cancellation
        /// text, and the circle refers to it.
        /// </summary>
        [TestMethod]
        public void Cancel_BooksTheReversalOfTheCircle()
        {
            var chart = ProgramSteps.CreateChart("183");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);

            var journal = ReportSteps.Journal(chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Rechnung"), "Buchung stornieren...");
            var form = Ui.WaitForForm<FormCancelation>();
            Ui.Run(() => ((Button)form.AcceptButton).PerformClick(), form);
            if (ProgramSteps.Get<IPluginBook>() != null)
            {
                ContextMenu.Answer("Neu erfassen", DialogResult.No);
            }

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 2, "Storno gebucht");
            ReportSteps.Close(journal);
            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 100", "2 B1 Storno: Rechnung -100" }, ProgramSteps.ReadJournal(chart.Client));
            var cancelled = ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single();
            Assert.IsTrue(ProgramSteps.TransactionData.GetAccountingCircles(cancelled.IdCanceling.Value).Single().IsCancelation);
        }

        /// <summary>
        /// 349: the reversal of a circle in its client's finished period would injure the finish
        /// date: the cancellation is refused with the booking check's message and nothing is
        /// booked.
        /// </summary>
        [TestMethod]
        public void Cancel_InAFinishedPeriod_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("184");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            ProgramSteps.Save(() => Ui.Facade.Save(new MandatoryClientData(chart.Client, "184", "Muster GmbH", "", new DateTime(2024, 12, 31), new DateTime(2024, 12, 31))));

            var journal = ReportSteps.Journal(chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Rechnung"), "Buchung stornieren...");
            ContextMenu.Answer("Buchung stornieren Buchen", DialogResult.OK);
            ReportSteps.Close(journal);

            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 100" }, ProgramSteps.ReadJournal(chart.Client));
            Assert.IsNull(ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single().IdCanceling);
        }
    }
}
