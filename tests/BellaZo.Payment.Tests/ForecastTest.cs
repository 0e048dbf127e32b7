using System;
using System.Globalization;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The forecast circles that the payment parts add to the transaction data the reports read:
    /// the expected payments of open items (cash-flow forecast, 308) and the payments of
    /// instructions not yet transmitted (allocation forecast, 303).
    /// </summary>
    [TestClass]
    public class ForecastTest
    {
        /// <summary>
        /// An invoice with 14 days' terms is expected to be paid into the bank account on its due
        /// day: the report's transaction data show the forecast circle from the debtor to the bank.
        /// </summary>
        [TestMethod]
        public void CashFlowForecast_ShowsTheExpectedPaymentOfAnOpenItem()
        {
            var chain = new OpenItemChain("2201", DateTime.Today);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "R-14");
            ProgramSteps.Save(() => Ui.Facade.Save(new TermOfPayment((ITermOfPaymentAccount)item, 14, 0m)));
            chain.Book("Rechnung 14", 238m, new IAccount[] { chain.Debtor, item }, new IAccount[] { chain.Chart.Revenue });

            var forecast = Read(chain.Chart, "Liquiditätsvorschau");

            Assert.AreEqual(DateTime.Today.AddDays(14).ToString("yyyy-MM-dd") + " R-14 238.00 Erwartete Zahlung", forecast);
        }

        /// <summary>
        /// An instruction not yet transmitted to pay an open item through the bank account shows as
        /// its payment on its day.
        /// </summary>
        [TestMethod]
        public void AllocationForecast_ShowsThePaymentOfAnInstructionNotYetTransmitted()
        {
            var chain = new OpenItemChain("2202", DateTime.Today);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "G-5");
            PaymentSteps.CreateInstruction(item, chain.Chart.Bank, DateTime.Today.AddDays(3), -60m, "Lieferant D", "DE02120300000000202051");

            var forecast = Read(chain.Chart, "Zahlungsanweisungen (Vorschau)");

            Assert.AreEqual(DateTime.Today.AddDays(3).ToString("yyyy-MM-dd") + " G-5 60.00 G-5 Posten G-5", forecast);
        }

        /// <summary>
        /// The circles of the source on the bank account in the next 60 days as the reports read
        /// them (booked and dynamic data): date, document number, amount and text.
        /// </summary>
        private static string Read(Chart chart, string source)
        {
            var query = new QueryByDateFieldParameter(chart.Client, null, TransactionDataEnum.Both, DateTime.Today, DateTime.Today.AddDays(60));
            query.Add(new AccountFilter(chart.Bank));
            var circles = Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(query).GetResults(query).Where(c => c.Source.Caption == source).ToList());
            return string.Join("|", circles.Select(c => c.AccountingDate.ToString("yyyy-MM-dd") + " " + c.DocumentNumber + " " + c.Amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + c.Text));
        }
    }
}
