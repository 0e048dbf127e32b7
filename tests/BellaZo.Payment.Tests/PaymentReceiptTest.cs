using System;
using System.IO;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Tests.Shared;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The Word receipts of a booking (332) from the context of its accounting circle: the
    /// acceptance receipt ("Annahmeanordnung") and the payout receipt ("Auszahlungsanordnung")
    /// are written from the client's template with the circle's data.
    /// </summary>
    [TestClass]
    public class PaymentReceiptTest
    {
        private static readonly DateTime _date = new DateTime(2024, 5, 6);

        /// <summary>
        /// An open item booked on the credit side, without a money account, gives an acceptance
        /// receipt naming the payer, the booking text and the amount in words.
        /// </summary>
        [TestMethod]
        public void AcceptanceReceipt_FromTheCircle_HoldsTheCirclesData()
        {
            var chain = new OpenItemChain("3321", _date);
            CreateContact(chain.Debtor, "Kunde A GmbH");
            var item = chain.CreateOpenItem(chain.Debtor, "G-1");
            var circle = chain.Book("Gutschrift G-1", 119m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { chain.Debtor, item });

            var text = Export("Annahmeanordnung erstellen", circle);

            StringAssert.Contains(text, "Annahmeanordnung");
            StringAssert.Contains(text, "Kunde A GmbH");
            StringAssert.Contains(text, "Gutschrift G-1");
            StringAssert.Contains(text, "einhundertneunzehn Euro");
            StringAssert.Contains(text, "Journalnummer: " + Ui.Run(() => circle.Journal));
        }

        /// <summary>
        /// An open item with a payment instruction from the client's banking account gives a payout
        /// receipt with the recipient, both bank accounts and the paid amount in words.
        /// </summary>
        [TestMethod]
        public void PayoutReceipt_FromTheCircleWithAnInstruction_HoldsTheInstructionsData()
        {
            var chain = new OpenItemChain("3322", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant B");
            CreateContact(creditor, "Lieferant B KG");
            var item = chain.CreateOpenItem(creditor, "E-1");
            var circle = chain.Book("Rechnung E-1", 250m, new IAccount[] { creditor, item }, new IAccount[] { chain.Chart.Revenue });
            PaymentSteps.CreateInstruction(item, chain.Chart.Bank, _date, -250m, "Lieferant B KG", "DE02120300000000202051");

            var text = Export("Auszahlungsanordnung erstellen", circle);

            StringAssert.Contains(text, "Auszahlungsanordnung");
            StringAssert.Contains(text, "Empfangsberechtigter: Lieferant B KG");
            StringAssert.Contains(text, "DE02120300000000202051");
            StringAssert.Contains(text, PaymentSteps.Iban);
            StringAssert.Contains(text, "zweihundertfünfzig Euro");
            StringAssert.Contains(text, "Rechnung E-1");
        }

        /// <summary>
        /// A main account tagged "Geldkonto" is a money account: money received on an open item
        /// offers the payout receipt and no acceptance receipt.
        /// </summary>
        [TestMethod]
        public void MoneyAccountTag_ChoosesTheReceiptOfAPayment()
        {
            var chain = new OpenItemChain("3323", _date);
            CreateContact(chain.Debtor, "Kunde A GmbH");
            var bank = chain.Chart.Bank;
            ProgramSteps.Save(() =>
            {
                bank.Add(new AccountData(bank, "1200", "Bank", "#Merkmale:Geldkonto", new DateTime(2024, 2, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                Ui.Facade.Save(bank.GetLast());
            });
            var item = chain.CreateOpenItem(chain.Debtor, "R-9");
            var circle = chain.Book("Zahlung R-9", 50m, new IAccount[] { bank }, new IAccount[] { chain.Debtor, item });

            var journal = Journal.Row(circle);
            var entries = ContextMenu.Entries(journal);
            Ui.Run(journal.FindForm().Close, journal);

            CollectionAssert.Contains(entries, "Auszahlungsanordnung erstellen");
            CollectionAssert.DoesNotContain(entries, "Annahmeanordnung erstellen");
        }

        private static void CreateContact(object account, string name) => Ui.Run(() =>
        {
            var facade = ProgramSteps.Get<IPluginContactFacade>();
            var contact = new Contact { Name = name };
            contact.Addresses.Add(new Address { Type = AddressType.House, Street = "Hauptstraße 1", ZipCode = "10115", City = "Berlin", Country = "Deutschland" });
            contact.Id = facade.Create(contact);
            facade.Connect(contact, (IAccount)account);
        });

        /// <summary>
        /// (The program's types stay out of the signatures: the test adapter reads them before the
        /// program's folder is known.)
        /// Clicks the context entry of the circle's row in the journal, saves the receipt where the save dialog is answered
        /// and returns the text of the written document.
        /// </summary>
        private static string Export(string caption, object circle)
        {
            var path = Path.Combine(Path.GetTempPath(), "Beleg-" + Guid.NewGuid().ToString("N") + ".docx");
            var journal = Journal.Row((AccountingCircle)circle);
            using (var answerer = new DialogAnswerer(DialogAnswerer.FileDialog(path)))
            {
                ContextMenu.Click(journal, caption);
                Ui.WaitUntil(() => answerer.Done, "den Speichern-Dialog");
            }
            Ui.Run(journal.FindForm().Close, journal);

            Ui.WaitUntil(() => File.Exists(path) && new FileInfo(path).Length > 0, "das Word-Dokument");
            Ui.WaitUntil(() => ReadText(path) != null, "das geschriebene Word-Dokument");
            return ReadText(path);
        }

        private static string ReadText(string path)
        {
            try
            {
                using (var document = WordprocessingDocument.Open(path, false))
                {
                    return string.Join("\n", System.Linq.Enumerable.Select(document.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>(), p => p.InnerText));
                }
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
