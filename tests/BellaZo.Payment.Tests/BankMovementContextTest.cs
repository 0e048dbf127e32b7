using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.AllocateBankMovements;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// Context functions on bank movements: a new open item for a movement the suggestion (337)
    /// matches to a main account only (302).
    /// </summary>
    [TestClass]
    public class BankMovementContextTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// An unbooked movement from the debtor's name gets a new open item on the debtor's
        /// account, named from the dialog and starting on the movement's entry date.
        /// </summary>
        [TestMethod]
        public void NewOpenItem_IsCreatedOnTheMainAccountOfTheMovement()
        {
            var chain = new OpenItemChain("2501", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            var movement = ProgramSteps.Save(() =>
            {
                var saved = new BankMovement(chain.Chart.Bank, "37040044", "532013000", "", "", "Kunde A", "", "166", 50m, "EUR", _date, _date, "", "", "", new[] { "Abschlag Maerz" });
                Ui.Facade.Save(saved);
                return saved;
            });

            var statement = PaymentJobSteps.Statement(chain.Chart.Bank, _date);
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormNewOpenItemForBankMovement>(f =>
            {
                Assert.AreEqual("Abschlag Maerz", string.Join("|", f.Purpose));
                f.OpenItemNumber = "A-3";
                f.OpenItemName = "Abschlag";
            })))
            {
                ContextMenu.Click(PaymentJobSteps.MovementRow(statement, "Abschlag Maerz"), "Offenen Posten für Bankbewegung anlegen...");
                Ui.WaitUntil(() => answerer.Done, "den Dialog des neuen offenen Postens");
            }
            Ui.Run(statement.Close, statement);

            Ui.WaitUntil(() => Ui.Run(() => chain.Debtor.GetAvailableOpenItems().Any(i => i.Number == "A-3")), "den neuen offenen Posten");
            Assert.AreEqual("Abschlag", Ui.Run(() => chain.Debtor.GetAvailableOpenItems().Single(i => i.Number == "A-3").Name));
        }
    }
}
