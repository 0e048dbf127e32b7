using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    [TestClass]
    public class MigrationScriptsTest
    {
        /// <summary>
        /// The start's migration runs the four scripts of 210: the tables of reports, schemas,
        /// rows, links and columns, with the columns the later scripts add.
        /// </summary>
        [TestMethod]
        public void Start_RunsTheMappingScripts()
        {
            var database = ProgramWithDatabase.Database;

            Assert.AreEqual(4, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'Mapping'").Count);
            Assert.AreEqual(18, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name + "' AND TABLE_NAME LIKE 'mapping\\_%'").Count);
            Assert.AreEqual(3, database.Query("SELECT 1 FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND COLUMN_NAME IN ('alternative_name', 'transaction_data', 'account') AND TABLE_NAME IN ('mapping_row_data', 'mapping_column_data')").Count);
        }
    }
}
