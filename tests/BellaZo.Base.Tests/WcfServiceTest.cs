using System;
using BellaZo.Base.ServiceWcfHosting;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The operations of the Excel add-in's service (419), called on the kernel's instance of the
    /// service as the WCF host hands them on: under Mono the named pipe accepts no clients (see
    /// README).
    /// </summary>
    [TestClass]
    public class WcfServiceTest
    {
        private static readonly DateTime _end = new DateTime(2024, 12, 31);

        /// <summary>
        /// 419: the operations answer from the master data (account names) and from the
        /// transaction data (the amount of an account, with the drafts or without them).
        /// </summary>
        [TestMethod]
        public void ServiceOperations_AnswerNamesAndAmounts()
        {
            var chart = ProgramSteps.CreateChart("160");
            ProgramSteps.TransactionData.Book(chart.CreateCircle(new DateTime(2024, 5, 2), 50m, "Zahlung"));
            ProgramSteps.TransactionData.Draft(chart.CreateCircle(new DateTime(2024, 5, 2), 80m, "Miete"));
            var service = ProgramSteps.Get<PluginServiceWcf>();

            Assert.AreEqual("Erlöse", service.GetAccountName("160", "1", "8400"));
            Assert.AreEqual(130m, service.GetAmount(null, "160", "1", new[] { "1200" }, null, false, _end, true));
            Assert.AreEqual(-50m, service.GetAmount(null, "160", "1", new[] { "8400" }, null, false, _end, false));
        }

        /// <summary>
        /// 419: an account type that the client lacks gives the error value of the amounts and no
        /// name.
        /// </summary>
        [TestMethod]
        public void ServiceOperations_OfAnUnknownAccountType_AnswerTheErrorValue()
        {
            ProgramSteps.CreateChart("161");
            var service = ProgramSteps.Get<PluginServiceWcf>();

            Assert.AreEqual(decimal.MinValue, service.GetAmount(null, "161", "9", new[] { "1200" }, null, false, _end, true));
            Assert.AreEqual(string.Empty, service.GetAccountName("161", "9", "1200"));
        }
    }
}
