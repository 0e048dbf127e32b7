using System;
using BellaZo.Base.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class SimpleBalanceTest
    {
        /// <summary>
        /// 386: two balances of one unit, each debited once on its own day (January, then
        /// February), added give a balance debited on several dates.
        /// </summary>
        [TestMethod]
        public void Add_DebitsOnTwoDays_AreMultipleDebits()
        {
            var chart = ProgramSteps.CreateChart("1957");

            var sum = Balance(chart, 100m, new DateTime(2024, 1, 15)) + Balance(chart, 50m, new DateTime(2024, 2, 15));

            Assert.IsTrue(sum.MultipleDebits);
        }

        /// <summary>
        /// 386: adding two balances of one unit leaves the first summand as it was.
        /// </summary>
        [TestMethod]
        public void Add_LeavesTheFirstSummandUnchanged()
        {
            var chart = ProgramSteps.CreateChart("1958");
            var first = Balance(chart, 100m, new DateTime(2024, 1, 15));

            var sum = first + Balance(chart, 50m, new DateTime(2024, 2, 15));

            Assert.AreEqual(150m, sum.Amount);
            Assert.AreEqual(100m, first.Amount);
            Assert.AreEqual(new DateTime(2024, 1, 15), first.LastChangeDebit);
        }

        private static SimpleBalance Balance(Chart chart, decimal amount, DateTime date)
        {
            var balance = new SimpleBalance(chart.Unit, null, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), chart.Bank, TransactionDataEnum.RealData);
            balance.Add(new SimpleBalance.Part(amount, chart.Unit, amount, date, null, false, false));
            return balance;
        }
    }
}
