/*
 * Imports Garrivia XML invoices through their page of the import window and checks the booked
 * circles against the journal of the shared Garrivia client. Invoice and Position build the file's
 * lines, and ImportSteps.File writes them into the test folder. Each test opens the page, executes
 * the file, answers the job's boxes in the order they appear and closes the window before it
 * checks anything. GarriviaClient.Debtor saves its client only once and caches it, so circles
 * booked by one test stay visible to the others.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ImportGarriviaXml;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class GarriviaImportTest
    {
        /// <summary>
        /// Both the question and the closing message carry this caption, so the order of the Answer
        /// calls decides which box gets which result.
        /// </summary>
        private const string _CAPTION = "Garrivia-Rechnung importieren";

        /// <summary>
        /// 383: an invoice of two positions is imported through its page of the import window
        /// after the question: one circle per position, booked under the invoice's number and
        /// date; the trip of customer [10000] is booked on that debtor with a new open item
        /// (invoice number and trip), the other position on the account to be cleared up.
        /// </summary>
        [TestMethod]
        public void Invoice_IsBookedOneCirclePerPositionWithOpenItems()
        {
            var debtor = GarriviaClient.Debtor();
            // Position 55 (type 1, 100) names customer [10000] and goes to that debtor, while
            // position 56 (type 3, 50) goes to the account to be cleared up.
            var file = ImportSteps.File("invoice.xml", Invoice("R100", Position("55", "1", "100", "Fahrt [10000] Ort"), Position("56", "3", "50", "Sonstiges")));

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportGarriviaXml>());
            ImportSteps.Execute(page, file);
            // The question comes first and is answered Yes, which lets the job book; the message
            // that follows reports the outcome.
            var question = ImportSteps.Answer(_CAPTION, DialogResult.Yes);
            var message = ImportSteps.Answer(_CAPTION, DialogResult.OK);
            ImportSteps.CloseImportWindow();

            StringAssert.Contains(question, "enthält 2 Rechnungspositionen.");
            StringAssert.StartsWith(message, "Die Datei wurde vollständig importiert.");
            CollectionAssert.AreEqual(new[] { "1 R100 Fahrt [10000] Ort 100", "2 R100 Sonstiges 50" }, ProgramSteps.ReadJournal(debtor.MandatoryClient));
            // Journal order puts position 55 first; its open-item row carries the invoice number
            // and FahrtId joined as "R100-55".
            var circle = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(debtor.MandatoryClient)).First();
            // The circle's date comes from the Rechnungsdatum that Invoice always writes,
            // 2024-05-06.
            Assert.AreEqual(new DateTime(2024, 5, 6), circle.AccountingDate);
            Assert.AreEqual("R100-55", circle.GetAccountingRowAccounts(AccountDegree.OpenItem).Single().Account.Number);
            Assert.IsNotNull(Ui.Run(() => debtor.GetAvailableOpenItemByNumber("R100-55")));
        }

        /// <summary>
        /// 383: an invoice without its number is refused with the reason, and nothing is booked.
        /// </summary>
        [TestMethod]
        public void InvoiceWithoutNumber_IsRefusedWithTheReason()
        {
            var debtor = GarriviaClient.Debtor();
            // The journal may already hold circles booked by earlier tests on the shared client,
            // so the check compares counts instead of contents.
            var before = ProgramSteps.ReadJournal(debtor.MandatoryClient).Length;
            var file = ImportSteps.File("invoice-without-number.xml", Invoice("", Position("57", "1", "100", "Fahrt [10000] Ort")));

            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportGarriviaXml>());
            ImportSteps.Execute(page, file);
            // No question is shown for this file; the first box with the caption is the refusal.
            var message = ImportSteps.Answer(_CAPTION, DialogResult.OK);
            ImportSteps.CloseImportWindow();

            StringAssert.Contains(message, "Keine Information für die Rechnungsnummer vorhanden");
            Assert.AreEqual(before, ProgramSteps.ReadJournal(debtor.MandatoryClient).Length);
        }

        /// <summary>
        /// 383 under a culture with the point as decimal separator: a position of "12.50" is
        /// booked as 12.50, not a hundredfold.
        /// </summary>
        [TestMethod]
        public void PositionWithDecimalPoint_IsBookedWithItsAmount()
        {
            var debtor = GarriviaClient.Debtor();
            var file = ImportSteps.File("invoice-point.xml", Invoice("R102", Position("58", "3", "12.50", "Sonstiges")));
            // The caller's culture is saved here and set back in the finally block, so later tests
            // run under it again even if the import fails.
            var culture = Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture);
            Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"));
            try
            {
                var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportGarriviaXml>());
                ImportSteps.Execute(page, file);
                ImportSteps.Answer(_CAPTION, DialogResult.Yes);
                ImportSteps.Answer(_CAPTION, DialogResult.OK);
                ImportSteps.CloseImportWindow();
            }
            finally
            {
                Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture = culture);
            }

            // The circle is picked by its document number, because the shared client's journal can
            // hold circles from other tests.
            var circle = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(debtor.MandatoryClient)).Single(c => c.DocumentNumber == "R102");
            Assert.AreEqual(12.50m, circle.GetAccountingRows().Sum(r => r.Amount));
        }

        /// <summary>
        /// Every invoice gets the same RechId 4711, date, customer K1 and totals; only the number
        /// and positions vary, and an empty number writes an empty RechnungNr element.
        /// </summary>
        private static string[] Invoice(string number, params string[] positions) =>
            new[] { "<Rechnung><RechnungKopf><RechId>4711</RechId><RechnungNr>" + number + "</RechnungNr><Rechnungsdatum>2024-05-06</Rechnungsdatum>"
                + "<KundenNr>K1</KundenNr><SummeGesamt>150</SummeGesamt><SummeMWSt>0</SummeMWSt></RechnungKopf>" }
            .Concat(positions).Concat(new[] { "</Rechnung>" }).ToArray();

        /// <summary>
        /// RechId matches the header's, and the drive value becomes the FahrtId that the import
        /// appends to the invoice number for the open item.
        /// </summary>
        private static string Position(string drive, string type, string amount, string comment) =>
            "<RechnungsPosition><RechId>4711</RechId><FahrtId>" + drive + "</FahrtId><Positionstyp>" + type + "</Positionstyp><Betrag>" + amount
            + "</Betrag><MWSt>0</MWSt><KommentarKunde>" + comment + "</KommentarKunde><Text1>Text</Text1></RechnungsPosition>";
    }
}
