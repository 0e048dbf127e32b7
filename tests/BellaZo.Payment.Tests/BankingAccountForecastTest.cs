using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The forecast of the banking accounts (304): instructions transmitted to the bank and not yet
    /// answered by a movement show as circles of their own source, on which an instruction can be
    /// deleted (148).
    /// </summary>
    [TestClass]
    public class BankingAccountForecastTest
    {
        private const string SourceInstruction = "78BB0F46-13EE-4A15-A598-6C14585EC7C7";

        /// <summary>
        /// A transmitted instruction not yet booked shows as its payment on its day; deleted through
        /// the circle's context menu, the instruction is gone and so is its circle.
        /// </summary>
        [TestMethod]
        public void TransmittedInstruction_ShowsAsForecastAndIsDeletedFromItsCircle()
        {
            var chain = new OpenItemChain("2207", DateTime.Today);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            var item = chain.CreateOpenItem(chain.Debtor, "U-7");
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, DateTime.Today.AddDays(2), -45m, "Lieferant U", "DE02120300000000202051");
            ProgramSteps.Save(() => Ui.Facade.Save(new InstructionOrder(instruction, DateTime.Today, DateTime.Today.AddDays(2), "Test")));

            var circles = PaymentSteps.ReadForecast(chain.Chart, SourceInstruction);
            Assert.AreEqual(DateTime.Today.AddDays(2).ToString("yyyy-MM-dd") + " U-7 45.00", string.Join("|", circles.Select(c => c.AccountingDate.ToString("yyyy-MM-dd") + " " + c.DocumentNumber + " " + c.Amount.ToString("0.00", CultureInfo.InvariantCulture))));

            Ui.ClickMenu(Ui.MenuOf("Einzelkontenblatt..."), "Einzelkontenblatt...");
            var sheet = Ui.WaitForForm<Base.ReportAccount.FormAccount>();
            Ui.Run(() =>
            {
                sheet.TransactionData = Base.Lib.TransactionDataEnum.Both;
                sheet.Begin = DateTime.Today;
                sheet.End = DateTime.Today.AddDays(60);
                sheet.Select(chain.Chart.Bank);
            }, sheet);
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Zahlungsanweisung löschen", DialogResult.Yes)))
            {
                ContextMenu.Click(ContextMenu.Select(Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(sheet, "_grid"), "U-7"), "Zahlungsanweisung löschen");
                Ui.WaitUntil(() => answerer.Done, "die Frage zum Löschen der Zahlungsanweisung");
            }
            Ui.WaitUntil(() => Ui.Run(() => instruction.IsDeleted), "das Löschen der Zahlungsanweisung");

            Assert.AreEqual(0, PaymentSteps.ReadForecast(chain.Chart, SourceInstruction).Length);
            Ui.Run(sheet.Close, sheet);
        }
    }
}
