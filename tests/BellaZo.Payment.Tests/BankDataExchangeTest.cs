using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The banking accounts (324) and their exchange with the bank through the banking facade
    /// (453): statement files read by the file exchange (305) into bank movements (325) with their
    /// transfer protocol (328), open instructions (137) executed by the movements the suggestion
    /// (337) matches to them, and a movement linked to the circle booked for it (330, 326).
    /// </summary>
    [TestClass]
    public class BankDataExchangeTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// The banking account with its IBAN is the bank account's: its model stores it in its
        /// table and reads it back.
        /// </summary>
        [TestMethod]
        public void BankingAccountWithIban_IsSetOnTheBankAccount()
        {
            var chart = ProgramSteps.CreateChart("2101");

            var bankingAccount = PaymentSteps.CreateBankingAccount(chart);

            var read = Ui.Run(() => Ui.Facade.GetAvailable<BankingAccount>().Single(a => a.Account == chart.Bank));
            Assert.AreSame(bankingAccount, read);
            Assert.AreEqual(PaymentSteps.Iban + " 37040044 532013000 COBADEFFXXX", read.Iban + " " + read.BankCodeNumber + " " + read.AccountNumber + " " + read.Bic);
            var row = ProgramWithDatabase.Database.Query("SELECT banking_type, booking, is_default, data FROM banking_account WHERE id = " + read.Id).Single();
            Assert.AreEqual("Dta persistent True", row[0] + " " + row[1] + " " + row[2]);
            StringAssert.Contains((string)row[3], PaymentSteps.Iban);
        }

        /// <summary>
        /// An MT940 file of three movements is read into three bank movements of the bank account
        /// with their balances and purposes, and its content is kept as the transfer protocol; the
        /// movement with the end-to-end reference of a transmitted instruction executes it.
        /// </summary>
        [TestMethod]
        public void Mt940File_IsReadIntoBankMovements_WhichExecuteTheInstructionTheyMatch()
        {
            var chain = new OpenItemChain("2102", _date);
            var bankingAccount = PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "R-7");
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, _date, -80m, "Lieferant C", "DE02120300000000202051");
            ProgramSteps.Save(() => Ui.Facade.Save(new InstructionOrder(instruction, _date, _date, "Test")));
            var path = PaymentSteps.WriteMt940(_date, 1000m,
                (119m, "Kunde A", "R-1 Rechnung", null), (-50m, "Stadtwerke", "Strom Maerz", null), (-80m, "Lieferant C", "R-7", instruction.Uid));

            var read = PaymentSteps.ReadStatementFile(bankingAccount, path);

            Assert.AreEqual("119.00 1119.00 Kunde A R-1 Rechnung|-50.00 1069.00 Stadtwerke Strom Maerz|-80.00 989.00 Lieferant C R-7",
                string.Join("|", read.Select(m => m.Amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.Balance.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.CorrespondentName + " " + m.Purpose.Replace("SVWZ+", "").Replace("EREF+" + instruction.Uid + " ", ""))));
            CollectionAssert.AreEquivalent(read, Ui.Run(() => Ui.Facade.Select<BankMovement>(m => m.Account == chain.Chart.Bank)));
            Assert.AreSame(read[2], Ui.Run(() => instruction.BankMovement));
            Ui.WaitUntil(() => ProgramWithDatabase.Database.Query("SELECT file_information FROM transfer_protocol WHERE banking_account = " + bankingAccount.Id).Any(), "das Übertragungsprotokoll");
        }

        /// <summary>
        /// A circle booked from the bank account against the open item on the day of an unbooked
        /// movement of its amount is linked to the movement once the user agrees (330).
        /// </summary>
        [TestMethod]
        public void BookedCircle_IsLinkedToTheBankMovementOfItsDayAndAmount()
        {
            var chain = new OpenItemChain("2103", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "R-1");
            chain.Book("Rechnung 1", 119m, new IAccount[] { chain.Debtor, item }, new IAccount[] { chain.Chart.Revenue });
            var movement = ProgramSteps.Save(() =>
            {
                var saved = new BankMovement(chain.Chart.Bank, "37040044", "532013000", "", "", "Kunde A", "", "166", 119m, "EUR", _date, _date, "", "", "", new[] { "R-1 Rechnung" });
                Ui.Facade.Save(saved);
                return saved;
            });

            AccountingCircle payment;
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Bankumsatz verknüpfen", System.Windows.Forms.DialogResult.Yes)))
            {
                payment = chain.Book("Zahlung", 119m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Debtor, item });
                Ui.Run(() => ProgramSteps.Get<IPluginBookPipeInvoker>().InvokePipes(payment));
                Assert.IsTrue(answerer.Done);
            }

            Assert.IsTrue(Ui.Run(() => movement.Booked));
            Assert.AreEqual(payment.Id, Ui.Run(() => movement.CircleId));
        }

        /// <summary>
        /// A domestic transfer exported by files goes into a DTA file and, with the right, into
        /// SEPA XML files (single and batch) in the folder chosen; the instruction is transmitted
        /// with the DTA file as its note.
        /// </summary>
        [TestMethod]
        public void ExportByFiles_WritesTheDtaAndSepaFilesAndTransmitsTheInstruction()
        {
            var chain = new OpenItemChain("2104", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "E-3");
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, DateTime.Today, -45m, "Lieferant G", "DE02120300000000202051");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Zahlungen-" + Guid.NewGuid().ToString("N"))).FullName;

            ExportResult result = null;
            using (new DialogAnswerer(PaymentSteps.FolderDialog(folder)))
            {
                Ui.Post(() => result = PaymentSteps.BankingFacade.Export(new[] { instruction }));
                Ui.WaitUntil(() => result != null, "der Export");
            }

            var file = result.GetSucceeded().Single().Group;
            Assert.AreEqual(folder, Path.GetDirectoryName(file));
            StringAssert.StartsWith(File.ReadAllText(file), "0128AGK37040044");
            Assert.AreEqual(file, Ui.Run(() => instruction.Order.Note));
            Assert.AreEqual(1, Directory.GetFiles(folder, "SCT-DE02120300000000202051 " + instruction.Uid + ".sepa.xml", SearchOption.AllDirectories).Length);
        }

        /// <summary>
        /// The cover slip dialog (305) emptied of the builders it showed keeps no row of them, so
        /// none of them can be selected for printing.
        /// </summary>
        [TestMethod]
        public void CoverSlipDialog_EmptiedOfItsBuilders_SelectsNone()
        {
            var builder = Moq.Mock.Of<IDtaBuilder>(b => b.Description == "Überweisungen" && b.FileName == "DTAUS0.TXT");

            var selected = Ui.Run(() =>
            {
                using (var form = new FormBegleitzettel { Builders = new[] { builder } })
                {
                    Ui.Find<System.Windows.Forms.ListView>(form, "_listView").Items[0].Checked = true;
                    form.Builders = null;
                    return form.Selected.Count();
                }
            });

            Assert.AreEqual(0, selected);
        }
    }
}
