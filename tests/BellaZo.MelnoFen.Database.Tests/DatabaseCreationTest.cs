using System.Linq;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.DatabaseMigrationScripts;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MySql;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class DatabaseCreationTest
    {
        internal static JoinedPlugins JoinCreation() => new JoinedPlugins(
            new PluginDbConnection(), new PluginMySqlDirect(), new PluginDatabaseMigrationScripts(), new PluginDatabaseCreationAndMigration());

        /// <summary>
        /// 259 with 260's scripts: the database is created, every migration runs and is entered,
        /// and the program's user gets its rights on the database.
        /// </summary>
        [TestMethod]
        public void CreateDatabase_RunsEveryMigrationAndGrantsTheProgramsUser()
        {
            using (var database = new TestDatabase())
            {
                var creation = JoinCreation().Get<IPluginDatabaseCreation>();

                Assert.IsTrue(creation.CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));

                var migrations = database.Query("SELECT `solution`, `intermediate_can_accept` FROM `migration`");
                Assert.AreEqual(5, migrations.Count(m => (string)m[0] == "MelnoFen"));
                Assert.AreEqual(5, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                    + "' AND TABLE_NAME IN ('service', 'user', 'user_data', 'authorization', 'setting', 'setting_data', 'report_template', 'report_template_data', 'migration') LIMIT 5").Count);
                var privileges = MySqlUtil.GetPrivileges(MySqlUtil.CreateConnection(database.Backend), database.Name);
                CollectionAssert.IsSubsetOf(new[] { "SELECT", "INSERT", "CREATE TEMPORARY TABLES" }, privileges);
            }
        }
    }
}
