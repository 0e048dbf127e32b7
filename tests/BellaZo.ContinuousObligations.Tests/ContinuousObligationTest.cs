using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportJournal;
using BellaZo.Base.Tests;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.PersistAccountingCircles;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.ContinuousObligations.Tests
{
    [TestClass]
    public class ContinuousObligationTest
    {
        /// <summary>
        /// A monthly obligation made from a booked circle (050) forecasts its circles through the
        /// facade's dynamic data (064); from its row in the obligations' window three of them are
        /// booked through FormPersist (061) into the journal with their links, which the forecast
        /// then leaves out; deleted (052), it forecasts nothing.
        /// </summary>
        [TestMethod]
        public void MonthlyObligationFromABookedCircle_IsForecastBookedThreeTimesAndDeleted()
        {
            var chart = ProgramSteps.CreateChart("200", "M{NNNN}");
            var circle = ObligationSteps.BookCircle(chart, new DateTime(2025, 12, 15), 80m, "Miete");
            var obligation = ObligationSteps.CreateFrom(circle, "D200");

            CollectionAssert.AreEqual(new[] { "15.01.2026 Miete 80", "15.02.2026 Miete 80", "15.03.2026 Miete 80", "15.04.2026 Miete 80" }, Forecast(chart));

            var row = ObligationSteps.Row(obligation);
            BookingSteps.ClickContextFunction(row, "Dauerschuldverhältnis &buchen ...",
                DialogAnswerer.Dialog<FormPersist>(f => Ui.Find<ControlDatePicker>(f, "_controlDatePickerEnd").Date = new DateTime(2026, 3, 31)));

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 4, "gebucht");
            CollectionAssert.AreEqual(new[] { "1 Miete 80", "2 Miete 80", "3 Miete 80", "4 Miete 80" },
                ProgramSteps.ReadJournal(chart.Client).Select(r => r.Split(' ')[0] + " " + r.Split(' ')[2] + " " + r.Split(' ')[3]).ToArray());
            Assert.AreEqual(3, Ui.Run(() => obligation.GetAvailableLinks().Count()));
            CollectionAssert.AreEqual(new[] { "15.04.2026 Miete 80" }, Forecast(chart));

            BookingSteps.ClickContextFunction(row, "Dauerschuldverhältnis &löschen",
                DialogAnswerer.MessageBox("Dauerschuldverhältnis löschen", DialogResult.Yes));

            Ui.WaitUntil(() => obligation.IsDeleted, "gelöscht");
            Ui.Run(() => row.FindForm().Close(), row);
            Assert.AreEqual(0, Forecast(chart).Length);
        }

        /// <summary>
        /// The journal's window from whose row the obligation was made stays open, its menu shown
        /// before. The obligation's circles booked from its row's menu as the user clicks it
        /// (FormPersist confirmed, its window closed) renew the journal's range, list and menu on
        /// the window's thread: the booking's notice comes on a worker thread, whose changes of the
        /// menu's items met Mono's layout of the drop-down ("Collection was modified", then
        /// "Anwendung beenden?"). The program's trace and output hold no exception.
        /// </summary>
        [TestMethod]
        public void ObligationBookedFromItsShownMenu_RenewsTheOpenJournalsMenuOnItsThread()
        {
            var chart = ProgramSteps.CreateChart("201", "N{NNNN}");
            var obligation = ObligationSteps.CreateFrom(ObligationSteps.BookCircle(chart, new DateTime(2025, 12, 15), 90m, "Pacht"), "D201", keepJournal: true);
            var journal = Ui.WaitForForm<FormJournal>();
            var grid = Ui.Find<C1FlexGrid>(journal, "_grid");
            var menu = Ui.Run(() =>
            {
                var shown = ContextMenu.Open(grid);
                shown.Close();
                return shown;
            }, journal);
            int renewed = 0, elsewhere = 0;
            ToolStripItemEventHandler count = (sender, e) =>
            {
                Interlocked.Increment(ref renewed);
                if (menu.InvokeRequired)
                {
                    Interlocked.Increment(ref elsewhere);
                }
            };
            Ui.Run(() => { menu.ItemAdded += count; menu.ItemRemoved += count; }, journal);

            var row = ObligationSteps.Row(obligation);
            var output = Console.Out;
            var console = new StringWriter();
            var trace = ProgramWithDatabase.Trace.Length;
            Console.SetOut(TextWriter.Synchronized(console));
            try
            {
                using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormPersist>(f => Ui.Find<ControlDatePicker>(f, "_controlDatePickerEnd").Date = new DateTime(2026, 3, 31))))
                {
                    Ui.Post(() => ContextMenu.Open(row).Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Dauerschuldverhältnis &buchen ...").PerformClick());
                    Ui.WaitUntil(() => answerer.Done, "gebucht");
                }
                Ui.WaitUntil(() => renewed > 0 && Ui.Run(() => journal.Max == 4 && !journal.Updating && grid.Rows.Count > grid.Rows.Fixed, journal), "das Journal erneuert");
            }
            finally
            {
                Console.SetOut(output);
                Ui.Run(() => { menu.ItemAdded -= count; menu.ItemRemoved -= count; }, journal);
            }
            Assert.AreEqual(0, elsewhere, "Einträge des Journalmenüs außerhalb seines Threads erneuert.");
            var log = console + ProgramWithDatabase.Trace.Substring(trace);
            Assert.IsFalse(log.Contains("Exception"), log);
            Ui.Run(journal.Close, journal);
            Ui.Run(() => row.FindForm().Close(), row);
        }

        /// <summary>
        /// The circles that the facade forecasts from the client's obligations up to April 2026.
        /// </summary>
        private static string[] Forecast(Chart chart)
        {
            var query = new QueryByDateFieldParameter(chart.Client, null, TransactionDataEnum.Dynamic, new DateTime(2026, 1, 1), new DateTime(2026, 4, 30));
            return ProgramSteps.TransactionData.GetAccountingCircles(query).GetResults(query)
                .Where(c => c.Source.Id == Lib.Constants.SOURCE_ID_COUNTINOUS_OBLIGATIONS)
                .OrderBy(c => c.AccountingDate)
                .Select(c => c.AccountingDate.ToString("dd.MM.yyyy") + " " + c.Text + " " + c.Amount.ToString("0")).ToArray();
        }
    }
}
