/*
 * Builds a client's chart with a banking account and a payment setting, books circles and saves a
 * bank movement. It then works the movement's row in the bank statement and a circle's row in the
 * journal through their context menus, and each message box or file dialog is answered by a
 * DialogAnswerer set up before the click that raises it. The first test walks a full round of
 * assigning, showing, opening the statement from the circle, exporting, checking continuity and
 * removing the assignment. The second saves a split booking directly and only checks continuity;
 * CheckBalanceContinuity serves both and returns the text of the message the check shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.ReportBankAccount;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// A bank movement and the circle booked for it, through the context menus of the movement's
    /// row in the bank statement and of the circle's row in the journal: the circle assigned to
    /// the movement and the assignment removed (319), the booked circle shown (335), the bank
    /// statement opened from the circle and from the bank account's node in Kontenverwaltung and
    /// exported to Excel (331), and the balances of the circles checked against the movements
    /// (331).
    /// </summary>
    [TestClass]
    public class BankMovementBookingTest
    {
        /// <summary>
        /// One fixed date feeds every booking, movement and statement, so they all fall into the
        /// same month.
        /// </summary>
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        [TestMethod]
        public void Movement_IsAssignedItsCircle_ShowsIt_AndTheCirclesBalancesContinue()
        {
            var chain = new OpenItemChain("2601", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            var item = chain.CreateOpenItem(chain.Debtor, "R-1");
            chain.Book("Rechnung 1", 119m, new IAccount[] { chain.Debtor, item }, new IAccount[] { chain.Chart.Revenue });
            var payment = chain.Book("Zahlung", 119m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Debtor, item });
            // The movement's amount of 119 equals the payment circle's, and its purpose text is
            // what locates its row in the statement below.
            var movement = PaymentJobSteps.SaveMovement(chain.Chart.Bank, _date, 119m, 1119m, "Kunde A", "R-1 Rechnung");

            var statement = PaymentJobSteps.Statement(chain.Chart.Bank, _date);
            // This is a function rather than a value, so each context menu click looks up the row
            // again in the statement's current state.
            Func<C1FlexGrid> row = () => PaymentJobSteps.MovementRow(statement, "R-1 Rechnung");

            // The forms open before the click are recorded so that WaitForList can return the list
            // opened by the click.
            var open = PaymentJobSteps.OpenForms();
            string question = null;
            // The answerer exists before the click, so the confirmation raised by the menu entry
            // is answered Yes and its text is captured into question.
            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("Buchung zuordnen", DialogResult.Yes, text => question = text)))
            {
                ContextMenu.Click(row(), "Vorhandenen Buchungskreis zuordnen...");
                Ui.WaitUntil(() => answerer.Done, "die Frage der Zuordnung");
            }
            // The circle and the movement stand indented by tabs below the question's lines.
            StringAssert.Contains(question, "Soll die Buchung\n\tJournal ");
            // Only the payment circle may be offered, and once the question is answered the
            // movement carries its id.
            CollectionAssert.AreEqual(new[] { payment.Id }, PaymentJobSteps.WaitForList(open).Select(c => c.Id).ToArray());
            Assert.AreEqual(payment.Id, Ui.Run(() => movement.CircleId));

            open = PaymentJobSteps.OpenForms();
            ContextMenu.Click(row(), "Buchung anzeigen");
            CollectionAssert.AreEqual(new[] { payment.Id }, PaymentJobSteps.WaitForList(open).Select(c => c.Id).ToArray());

            var journal = Journal.Row(payment);
            open = PaymentJobSteps.OpenForms();
            // The entry's label ends with the date in the current culture's "Y" (year and month)
            // pattern, so the label names the statement of the booking's month.
            ContextMenu.Click(journal, "Bankkontoauszug " + _date.ToString("Y"));
            var fromCircle = PaymentJobSteps.WaitForNew<FormReportBankingAccount>(open);
            Ui.WaitUntil(() => Ui.Run(() => fromCircle.GetMovements().Contains(movement), fromCircle), "die Kontobewegung im Bankkontoauszug");
            // The statement opened from the circle begins on the first day of the booking's month,
            // not on the booking date.
            Assert.AreEqual(new DateTime(2024, 3, 1), Ui.Run(() => fromCircle.Begin, fromCircle));
            // A GUID in the file name makes sure the wait below cannot be satisfied by a file left
            // over from an earlier run.
            var export = Path.Combine(Path.GetTempPath(), "Bankkontoauszug-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (new DialogAnswerer(DialogAnswerer.FileDialog(export)))
            {
                Ui.Post(() => Ui.Find<Button>(fromCircle, "_buttonExport").PerformClick());
                // The wait also requires a nonzero length, so it does not pass while the file
                // exists but is still empty.
                Ui.WaitUntil(() => File.Exists(export) && new FileInfo(export).Length > 0, "der Export des Bankkontoauszugs");
            }
            StringAssert.Contains(PaymentJobSteps.Sheet(export), "|15.03.2024 15.03.2024 R-1 Rechnung 119.00 € EUR 166 532013000 37040044 Kunde A ");
            Ui.Run(fromCircle.Close, fromCircle);

            // Continuity is checked while the payment circle is assigned to the movement.
            StringAssert.Contains(CheckBalanceContinuity(journal), "sind durchgängig.");
            Ui.Run(journal.FindForm().Close, journal);

            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("Zuordnung entfernen", DialogResult.Yes)))
            {
                ContextMenu.Click(row(), "Vorhandene Zuordnung entfernen...");
                Ui.WaitUntil(() => answerer.Done, "die Frage zum Entfernen");
            }
            // Booked turning false shows that the data lost the assignment; the menu check that
            // follows shows that the row's menu did too.
            Ui.WaitUntil(() => !Ui.Run(() => movement.Booked), "die entfernte Zuordnung");
            // After the removal, the assign entry is the only entry with that prefix, so the
            // remove entry must be gone.
            CollectionAssert.AreEqual(new[] { "Vorhandenen Buchungskreis zuordnen..." }, ContextMenu.Entries(row()).Where(e => e.StartsWith("Vorhandene")).ToArray());
            Ui.Run(statement.Close, statement);
        }

        /// <summary>
        /// Two circles booked for one movement (a split booking) are checked together: their sum
        /// continues the movement's balances.
        /// </summary>
        [TestMethod]
        public void SplitBookingOfOneMovement_BalancesContinue()
        {
            var chain = new OpenItemChain("2608", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            // The two circles of 60 and 59 add up to the movement's 119.
            var first = chain.Book("Teil 1", 60m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Chart.Revenue });
            var second = chain.Book("Teil 2", 59m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Chart.Revenue });
            var movement = PaymentJobSteps.SaveMovement(chain.Chart.Bank, _date, 119m, 1119m, "Kunde B", "Teilzahlungen");
            // Both bookings of the one movement are saved in a single call, which makes this a
            // split booking.
            ProgramSteps.Save(() => Ui.Facade.Save(new[] { new Lib.BankMovementBooking(movement, first.Id), new Lib.BankMovementBooking(movement, second.Id) }));

            // The journal is opened from the first circle's first journal number to the second
            // circle's, so it holds both circles.
            var journal = Journal.Open(chain.Chart.Client, Ui.Run(() => first.JournalMin.Value), Ui.Run(() => second.JournalMin.Value));
            // Two circles of two accounts each give four rows beyond the fixed ones, so at least
            // four data rows means both have loaded.
            Ui.WaitUntil(() => Ui.Run(() => journal.Rows.Count - journal.Rows.Fixed, journal) >= 4, "die Buchungen im Journal");
            // Every row is selected so the check covers both circles together.
            Ui.Run(journal.SelectAll, journal);
            StringAssert.Contains(CheckBalanceContinuity(journal), "sind durchgängig.");
            Ui.Run(journal.FindForm().Close, journal);
        }

        /// <summary>
        /// "Saldenkontinuität prüfen" from the journal's context menu: the message it answers with.
        /// </summary>
        private static string CheckBalanceContinuity(C1FlexGrid journal)
        {
            // This stays null if the message is never shown.
            string shown = null;
            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("", DialogResult.OK, text => shown = text)))
            {
                ContextMenu.Click(journal, "Saldenkontinuität prüfen");
                Ui.WaitUntil(() => answerer.Done, "die Prüfung der Saldenkontinuität");
            }
            return shown;
        }
    }
}
