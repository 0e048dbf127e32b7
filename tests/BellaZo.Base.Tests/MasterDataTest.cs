using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class MasterDataTest
    {
        /// <summary>
        /// 121/149/395/396: a client with its account type, class, accounts and a document type,
        /// saved through the kernel's models inside its transaction repeater, is stored and read
        /// through the models as the program's forms read it.
        /// </summary>
        [TestMethod]
        public void Save_ChartOfAccounts_IsStoredAndReadThroughTheModels()
        {
            var chart = ProgramSteps.CreateChart("101");

            var read = Ui.Run(() =>
            {
                var type = Ui.Facade.GetAvailable<IMandatoryClient>().Single(c => c.Number == "101").GetAvailableMainTypes().Single();
                return type.Name + ": " + string.Join(", ", type.GetAvailableAccounts().OrderBy(a => a.Number).Select(a => a.Number + " " + a.Name + " " + a.Category))
                    + "; " + Ui.Facade.Lookup<IDocumentType>(chart.DocumentType.Id).Name;
            });
            Assert.AreEqual("Sachkonten: 1200 Bank Asset, 8400 Erlöse Nominal; Ausgangsrechnung", read);
            var stored = ProgramWithDatabase.Database.Query("SELECT `account`, `number` FROM `account_data`")
                .Where(r => Convert.ToInt32(r[0]) == chart.Bank.Id).Select(r => r[1]).ToArray();
            CollectionAssert.AreEqual(new object[] { "1200" }, stored);
        }

        /// <summary>
        /// 395: a class with accounts may not be deleted; once its accounts are deleted it may,
        /// and its deletion is stored.
        /// </summary>
        [TestMethod]
        public void Delete_AccountClass_OnlyWithoutAccounts()
        {
            var chart = ProgramSteps.CreateChart("102");
            var classes = ProgramSteps.Get<IPluginModel<AccountClass>>();

            Assert.IsFalse(ProgramSteps.Save(() => classes.Delete(chart.Class)));
            Assert.IsTrue(ProgramSteps.Save(() =>
            {
                Ui.Facade.Delete(chart.Bank, chart.Revenue);
                return classes.Delete(chart.Class);
            }));

            Assert.IsTrue(Ui.Run(() => chart.Class.IsDeleted && !chart.Type.GetAvailableAccounts().Any()));
            Assert.IsTrue(ProgramWithDatabase.Database.Query("SELECT `account_class` FROM `account_class_deletion`").Any(r => Convert.ToInt32(r[0]) == chart.Class.Id));
        }
    }
}
