using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TrackAccountingCircleTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 12);

        /// <summary>
        /// Executes the context function of the caption on the object, as a context menu does.
        /// </summary>
        private static void Execute(object o, string caption) => Ui.Run(() =>
        {
            var context = new Context { ToolStrip = new ContextMenuStrip() };
            context.Add(o);
            context.GetContextFunctions().Where(f => f.Enabled).Single(f => f.Caption == caption).Execute();
        });

        private static string[] ReadTrackedRows()
        {
            var form = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text.StartsWith("Verfolgte Buchungskreise"), () => ProgramWithDatabase.Failure);
            try
            {
                return ReportAccountingCirclesTest.ReadRows(form);
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 431 on an open item's balance (its context function, as the balance lists offer it):
        /// the circle list shows the circles behind the balance, followed over a transfer to
        /// another open item up to that item's payment, and not the circle of an unrelated item.
        /// </summary>
        [TestMethod]
        public void TrackOpenItemBalance_ListsTheCirclesBehindIt()
        {
            var chain = OpenItemChain.WithTransferAndPayment("431", _date);
            var query = new QueryByDateParameter(chain.Chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balance = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Single(b => b.Account == chain.Item1);

            Execute(balance, "Buchungskreise des Saldos verfolgen");

            CollectionAssert.AreEqual(new[]
            {
                "Rechnung 1 10000 119/", "Rechnung 1 R-1 119/", "Rechnung 1 8400 /119",
                "Umbuchung 10000 100/", "Umbuchung R-2 100/", "Umbuchung 10000 /100", "Umbuchung R-1 /100",
                "Zahlung 1200 100/", "Zahlung 10000 /100", "Zahlung R-2 /100",
            }, ReadTrackedRows());
        }

        /// <summary>
        /// 431 on a circle: from the payment of an open item back over the transfer (a second
        /// round of the tracking) to the invoice of the first item.
        /// </summary>
        [TestMethod]
        public void TrackCircle_FollowsItsOpenItemsBackToTheInvoice()
        {
            var chain = OpenItemChain.WithTransferAndPayment("432", _date);

            Execute(chain.Payment, "Buchungskreis verfolgen");

            // The texts of the rows, before their account and amount.
            var texts = ReadTrackedRows().Select(r => r.Remove(r.LastIndexOf(' ', r.LastIndexOf(' ') - 1))).Distinct().ToArray();
            CollectionAssert.AreEquivalent(new[] { "Zahlung", "Umbuchung", "Rechnung 1" }, texts);
        }

        /// <summary>
        /// 431 over open items of two account types: the circles that a round finds for the
        /// debtors' items lead on (R-2 to R-3 and its payment), though the round ends with the
        /// creditors' item that a netting brought in.
        /// </summary>
        [TestMethod]
        public void TrackOpenItemBalance_FollowsEveryTypeOfARound()
        {
            var chain = new OpenItemChain("433", _date);
            var item1 = chain.CreateOpenItem(chain.Debtor, "R-1");
            var item2 = chain.CreateOpenItem(chain.Debtor, "R-2");
            var item3 = chain.CreateOpenItem(chain.Debtor, "R-3");
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant B");
            var bill = chain.CreateOpenItem(creditor, "E-1");
            chain.Book("Rechnung 1", 119m, new IAccount[] { chain.Debtor, item1 }, new IAccount[] { chain.Chart.Revenue });
            chain.Book("Umbuchung 1", 100m, new IAccount[] { chain.Debtor, item2 }, new IAccount[] { chain.Debtor, item1 });
            chain.Book("Verrechnung", 10m, new IAccount[] { creditor, bill }, new IAccount[] { chain.Debtor, item1 });
            chain.Book("Umbuchung 2", 100m, new IAccount[] { chain.Debtor, item3 }, new IAccount[] { chain.Debtor, item2 });
            chain.Book("Zahlung", 100m, new IAccount[] { chain.Chart.Bank }, new IAccount[] { chain.Debtor, item3 });
            var query = new QueryByDateParameter(chain.Chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balance = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Single(b => b.Account == item1);

            Execute(balance, "Buchungskreise des Saldos verfolgen");

            Assert.IsTrue(ReadTrackedRows().Contains("Zahlung 1200 100/"));
        }
    }
}
