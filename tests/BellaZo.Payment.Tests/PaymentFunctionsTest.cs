using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Subsembly.Sepa;
using Subsembly.Sepa.VerificationOfPayee;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// Context functions of the payment parts: the reverse projection of the difference account
    /// (333), the bank's name of a payee taken over into the contact (339) and the documents of
    /// an instruction (336).
    /// </summary>
    [TestClass]
    public class PaymentFunctionsTest
    {
        /// <summary>
        /// An overpayment booked on an open item of the difference account is booked back onto the
        /// bank account it came from once the user agrees, which clears the open item.
        /// </summary>
        [TestMethod]
        public void ReverseProjection_BooksTheOverpaymentBackAndClearsItsOpenItem()
        {
            var chain = new OpenItemChain("2604", DateTime.Today);
            var difference = chain.CreateMainAccount("5", "Differenzen", "1590", "Differenzen");
            var item = chain.CreateOpenItem(difference, "D-1");
            ProgramSteps.Save(() => Ui.Facade.Save(new PaymentSetting(chain.Chart.Client, difference, null, null, string.Empty, null, false, false, false, string.Empty, false, string.Empty)));
            chain.Book("Überzahlung R-1", 10m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { difference, item });

            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("Rückprojektion", DialogResult.Yes)))
            {
                ContextMenu.Click(ManagementSteps.Tree(difference), "Rückprojektion Differenzkonto");
                Ui.WaitUntil(() => answerer.Done, "die Frage der Rückprojektion");
            }

            var query = new QueryByDateFieldParameter(chain.Chart.Client, null, TransactionDataEnum.RealData, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
            query.Add(new AccountFilter(item));
            Ui.WaitUntil(() => Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(query).Count()) == 2, "die Rückprojektion");
            Assert.AreEqual(0m, Ui.Run(() => ProgramSteps.TransactionData.GetSimpleBalances(query).Sum(b => b.Amount)));
            Assert.AreEqual("Rückprojektion", Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(query).Single(c => (c.Memo ?? "").StartsWith("Rück")).Memo));
        }

        /// <summary>
        /// The bank's name of the payee in a close match of the verification of payee becomes the
        /// owner of the contact's bank account with its IBAN once the user agrees.
        /// </summary>
        [TestMethod]
        public void UpdateBankAccountOwner_TakesTheBanksNameIntoTheContact()
        {
            var contact = new Contact { Name = "Lieferant V" };
            contact.BankContacts.Add(new BankContact { Iban = "DE12500105170648489890", Bic = "INGDDEFFXXX", Owner = "Lieferant V", Name = "ING", Bank = "ING" });
            Ui.Run(() => contact.Id = ProgramSteps.Get<IPluginContactFacade>().Create(contact));
            var result = new VopTransactionResult(VopStatusCode.CloseMatch, 75m, new SepaIBAN("DE12500105170648489890"), "Lieferant V", "Lieferant V GmbH", "");

            string shown = null;
            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("Kontoinhaber übernehmen", DialogResult.Yes, text => shown = text)))
            {
                ContextMenu.Click("Kontoinhaber übernehmen", result);
                Ui.WaitUntil(() => answerer.Done, "die Frage zum Kontoinhaber");
            }
            Assert.AreEqual("Soll der Kontoinhaber der IBAN DE12500105170648489890 von \"Lieferant V\" in \"Lieferant V GmbH\" geändert werden?", shown);

            Ui.WaitUntil(() => Ui.Run(() => ProgramSteps.Get<IPluginContactAdapter>().GetContact(contact.Id).BankContacts.Single().Owner) == "Lieferant V GmbH", "der neue Kontoinhaber");
        }

        /// <summary>
        /// The documents of an instruction are searched among the circles of its open item; where
        /// none has a document, the user is told so.
        /// </summary>
        [TestMethod]
        public void InstructionDocuments_WithoutDocument_TellTheUser()
        {
            var chain = new OpenItemChain("2605", DateTime.Today);
            var item = chain.CreateOpenItem(chain.Debtor, "R-5");
            chain.Book("Rechnung 5", 50m, new IAccount[] { chain.Debtor, item }, new IAccount[] { chain.Chart.Revenue });
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, DateTime.Today, 50m, "Kunde A", "DE02120300000000202051");

            string shown = null;
            using (var answerer = new DialogAnswerer(PaymentJobSteps.MessageBox("Beleg anzeigen", DialogResult.OK, text => shown = text)))
            {
                ContextMenu.Click("Belege der Zahlungsanweisung", instruction);
                Ui.WaitUntil(() => answerer.Done, "die Meldung zu den Belegen");
            }

            Assert.AreEqual("Zur Zahlungsanweisung gibt es keinen Beleg.", shown);
        }
    }
}
