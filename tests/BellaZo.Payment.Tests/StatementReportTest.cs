using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The bank statement report (331): the movements of a banking account in a period, updated
    /// from the bank through the banking facade.
    /// </summary>
    [TestClass]
    public class StatementReportTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// Updating the report of the bank account reads the statement file the exchange asks for
        /// and shows its movements with their running balances.
        /// </summary>
        [TestMethod]
        public void Update_ReadsTheStatement_AndTheReportShowsItsMovements()
        {
            var chain = new OpenItemChain("2202", _date);
            var bankingAccount = PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            var path = PaymentSteps.WriteMt940(_date, 1000m, (119m, "Kunde A", "R-1 Rechnung", null), (-50m, "Stadtwerke", "Strom Maerz", null));

            Ui.Run(() => ProgramSteps.Get<IPluginReportBankingAccount>().Show(bankingAccount));
            var form = Ui.WaitForForm<FormReportBankingAccount>();
            Ui.Run(() =>
            {
                form.Begin = new DateTime(2024, 3, 1);
                form.End = new DateTime(2024, 3, 31);
            });
            using (new DialogAnswerer(DialogAnswerer.FileDialog(path), DialogAnswerer.MessageBox("Kontoauszug eingelesen", DialogResult.OK)))
            {
                Ui.Post(() => Ui.Find<Button>(form, "_buttonUpdate").PerformClick());
                Ui.WaitUntil(() => Ui.Run(() => form.GetMovements().Count == 2), "die Kontobewegungen im Bericht");
            }

            Assert.AreEqual("Kunde A 119.00 1119.00|Stadtwerke -50.00 1069.00", Ui.Run(() => string.Join("|", form.GetMovements()
                .Select(m => m.CorrespondentName + " " + m.Amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.Balance.ToString("0.00", CultureInfo.InvariantCulture)))));
            Ui.Run(() => form.Close());
        }
    }
}
