using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class MigrationScriptsTest
    {
        /// <summary>
        /// 357: the program starts on a database with the scripts of 260 alone; at the start's
        /// migration question the 14 scripts of the solution "BellaZo" run, and the booking tables
        /// are there with the default accounting unit and document type (id 1 each), which the
        /// kernel's models read.
        /// </summary>
        [TestMethod]
        public void Start_RunsTheBaseScriptsAtTheMigrationQuestion()
        {
            var database = ProgramWithDatabase.Database;

            Assert.AreEqual(14, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'BellaZo'").Count);
            Assert.AreEqual(8, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME IN ('accounting_circle', 'accounting_circle_data', 'accounting_row', 'accounting_row_account', "
                + "'draft_accounting_circle', 'account', 'account_data', 'accounting_circle_tag')").Count);
            var read = Ui.Run(() => Ui.Facade.Default<IAccountingUnit>().Number + " " + Ui.Facade.Lookup<IDocumentType>(1).Name);
            Assert.AreEqual("EUR Standard", read);
        }
    }
}
