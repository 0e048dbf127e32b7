using System.Linq;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class MigrationScriptsTest
    {
        /// <summary>
        /// 357: a new database runs the 14 scripts of the solution "BellaZo" and holds the booking
        /// tables with the default accounting unit and document type (id 1 each).
        /// </summary>
        [TestMethod]
        public void CreateDatabase_RunsTheBaseScripts()
        {
            using (var database = new TestDatabase())
            {
                BaseData.Join(database);

                Assert.AreEqual(14, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'BellaZo'").Count);
                Assert.AreEqual(8, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                    + "' AND TABLE_NAME IN ('accounting_circle', 'accounting_circle_data', 'accounting_row', 'accounting_row_account', "
                    + "'draft_accounting_circle', 'account', 'account_data', 'accounting_circle_tag')").Count);
                Assert.AreEqual("EUR", database.Query("SELECT `number` FROM `accounting_unit_data` WHERE `accounting_unit` = 1").Single()[0]);
                Assert.AreEqual("Standard", database.Query("SELECT `name` FROM `document_type_data` WHERE `document_type` = 1").Single()[0]);
            }
        }
    }
}
