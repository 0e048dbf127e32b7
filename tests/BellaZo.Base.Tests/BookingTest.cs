using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class BookingTest
    {
        /// <summary>
        /// 380 with 434: two circles booked through the facade get the journal numbers 1 and 2 and
        /// read back, after a restart on the same database, as journal and as simple and full
        /// balances of the day.
        /// </summary>
        [TestMethod]
        public void Book_JournalAndBalancesReadBackAfterRestart()
        {
            using (var database = new TestDatabase())
            {
                var date = new DateTime(2024, 3, 15);
                var plugins = BaseData.Join(database, BaseData.Booking());
                var chart = new Chart(plugins.Get<IPluginModelFacade>());
                plugins.Get<IPluginTransactionDataFacade>().Book(chart.CreateCircle(date, 119m, "Rechnung 1"));
                plugins.Get<IPluginTransactionDataFacade>().Book(chart.CreateCircle(date, 50m, "Rechnung 2"));

                plugins = BaseData.Start(database, BaseData.Booking());
                var facade = plugins.Get<IPluginTransactionDataFacade>();
                var client = plugins.Get<IPluginModelFacade>().GetAvailable<IMandatoryClient>().Single();
                Assert.AreEqual(2, facade.GetLastJournal(client));
                var journal = facade.GetAccountingCircles(new QueryByJournalParameter(client)).SelectMany(c => c.GetAccountingRows())
                    .Cast<AccountingCircleRow>().OrderBy(r => r.Journal)
                    .Select(r => r.Journal + " " + r.AccountingCircle.Text + " " + r.Amount.ToString("0")).ToArray();
                CollectionAssert.AreEqual(new[] { "1 Rechnung 1 119", "2 Rechnung 2 50" }, journal);

                var query = new QueryByDateParameter(client, null, TransactionDataEnum.RealData, date, date);
                var simple = facade.GetSimpleBalances(query).GetBalances(query).ToList();
                Assert.AreEqual(169m, simple.Single(b => b.Account.Number == "1200").Amount);
                Assert.AreEqual(-169m, simple.Single(b => b.Account.Number == "8400").Amount);
                var full = facade.GetFullBalances(query).GetBalances(query).Single(b => b.Account.Number == "1200");
                Assert.AreEqual(169m, full.DebitProgression);
                Assert.AreEqual(0m, full.CreditProgression);
            }
        }
    }
}
