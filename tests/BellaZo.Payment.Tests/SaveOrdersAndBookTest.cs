using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Payment.SaveOrdersAndBook;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The booking of instructions transmitted to the bank (334).
    /// </summary>
    [TestClass]
    public class SaveOrdersAndBookTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// A transmitted payment to a supplier is booked with the data of the dialog from the
        /// supplier's open item to a new open item of the client's transit account; the
        /// instruction is booked from then on.
        /// </summary>
        [TestMethod]
        public void TransmittedInstruction_IsBookedOntoTheTransitAccount()
        {
            var chain = new OpenItemChain("2206", _date);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant L");
            var item = chain.CreateOpenItem(creditor, "E-1");
            var transit = chain.CreateMainAccount("4", "Geldtransit", "1360", "Geldtransit");
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client, transit);
            chain.Book("Eingangsrechnung E-1", 50m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, item });
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, _date, -50m, "Lieferant L", "DE02120300000000202051");
            ProgramSteps.Save(() => Ui.Facade.Save(new InstructionOrder(instruction, _date, _date, string.Empty)));

            // The statement lists the open instructions beside the month's movements.
            PaymentJobSteps.SaveMovement(chain.Chart.Bank, _date, 5m, 5m, "Kunde B", "Gutschrift");
            var statement = PaymentJobSteps.Statement(chain.Chart.Bank, _date);
            var row = PaymentJobSteps.MovementRow(statement, "Zahlungsanweisung");
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormAccountingCircleData>(f => f.DocumentNumber = "Z-1")))
            {
                ContextMenu.Click(row, "Zahlungsanweisung buchen...");
                Ui.WaitUntil(() => answerer.Done, "den Dialog der Buchungsdaten");
            }

            Ui.WaitUntil(() => Ui.Run(() => instruction.Booked), "die gebuchte Zahlungsanweisung");
            Assert.AreEqual(transit, Ui.Run(() => instruction.Booking.Contra.MainAccount));
            var journal = Ui.Run(() => ProgramSteps.ReadJournal(chain.Chart.Client));
            Assert.IsTrue(journal.Any(r => r.EndsWith(" Z-1 E-1 Posten E-1 50")), string.Join(", ", journal));
            Assert.IsFalse(ContextMenu.Entries(row).Contains("Zahlungsanweisung buchen..."));
            Ui.Run(statement.Close, statement);
        }
    }
}
