using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Subsembly.FinTS;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The exchange by FinTS (306) through the banking facade with the stand-in bank of the
    /// FinTS stand-in (a bank kept in a file of this test): a FinTS banking account of a stored
    /// banking contact (454) fetches its statement, and an instruction is sent as a SEPA credit
    /// transfer after the verification of payee (no form for a payee whose name matches) and
    /// stored as transmitted.
    /// </summary>
    [TestClass]
    public class FinTsTest
    {
        [TestMethod]
        public void FinTsBankingAccount_FetchesItsMovementsAndSendsAnInstruction()
        {
            // A new file name for each run means LoadAll below reads back only the bank saved here
            // and the order the export adds to it.
            FinStandInBank.StoreFile = Path.Combine(Path.GetTempPath(), "StandInBanks-" + Guid.NewGuid().ToString("N") + ".xml");
            var bank = new FinStandInBank("12030000", "Stand-in Bank", "BYLADEM1001");
            // The opening balance of 1000 gives the balances asserted below: 1000 + 500 = 1500,
            // then 1500 - 40 = 1460.
            var held = new FinStandInAccount("muster", new FinAcct { BankCode = "12030000", AcctNo = "202051", IBAN = "DE02120300000000202051", BIC = "BYLADEM1001", HolderName = "Muster GmbH" }) { OpeningBalance = 1000m };
            held.Entries.Add(new FinStandInEntry(DateTime.Today.AddDays(-2), 500m, "Kunde X", "DE89370400440532013000", "R-500"));
            held.Entries.Add(new FinStandInEntry(DateTime.Today.AddDays(-1), -40m, "Stadtwerke", "DE89370400440532013000", "Strom"));
            bank.Accounts.Add(held);
            // This name equals the instruction's correspondent name for the same IBAN, so the
            // verification of payee finds a match and is expected to show no form.
            bank.Payees["DE89370400440532013000"] = "Lieferant F";
            FinStandInBank.SaveAll(new[] { bank });
            var chain = new OpenItemChain("2401", DateTime.Today);
            var item = chain.CreateOpenItem(chain.Debtor, "L-9");
            var bankingAccount = ProgramSteps.Save(() =>
            {
                var finContact = new FinContact { BankCode = "12030000", UserId = "muster" };
                using (var dialog = FinDialog.Open(finContact))
                {
                    dialog.Synchronise();
                }
                var contact = new BankingContactFinTs(chain.Chart.Client);
                contact.Add(new BankingContactFinTsData(contact, finContact));
                Ui.Facade.Save(contact);
                Ui.Facade.Save(contact.Current);
                var account = new BankingAccountFinTs(chain.Chart.Bank, true, true, contact, contact.GetSupportedAccounts().Single().ToData());
                Ui.Facade.Save(account);
                Ui.Facade.Save(new PaymentSetting(chain.Chart.Client, null, chain.Chart.Bank, null, string.Empty, null, false, false, false, string.Empty, false, string.Empty));
                return account;
            });
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, DateTime.Today, -75m, "Lieferant F", "DE89370400440532013000");

            var movements = Ui.Run(() => PaymentSteps.BankingFacade.UpdateMovements(bankingAccount).ToList());
            var result = Ui.Run(() => PaymentSteps.BankingFacade.Export(new[] { instruction }));

            Assert.AreEqual("500.00 1500.00 Kunde X|-40.00 1460.00 Stadtwerke", string.Join("|", movements.Select(m => m.Amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.Balance.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.CorrespondentName)));
            Assert.AreSame(instruction, result.GetSucceeded().Single().Instruction);
            Assert.IsTrue(Ui.Run(() => instruction.Transmitted));
            // Single() on both the banks and their orders asserts that the export sent exactly one
            // order.
            var order = FinStandInBank.LoadAll().Single().Orders.Single();
            StringAssert.Contains(order.Document, instruction.Uid);
            // The forms are closed before the count is asserted, so none stays open even when the
            // assertion fails.
            var verifications = Ui.Run(() => Application.OpenForms.OfType<BankingFinTs.FormVerificationOfPayeeÎnformation>().ToList());
            Ui.Run(() => verifications.ForEach(f => f.Close()));
            Assert.AreEqual(0, verifications.Count, "Die Überprüfung eines genau passenden Empfängers zeigt kein Formular.");
        }
    }
}
