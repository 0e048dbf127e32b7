/*
 * Creates a fresh database and runs four connection tests against it with the program's user,
 * expecting each to pass. It then puts a row in the service table and checks that the service test
 * fails with that row's message. Last, it checks that the privileges test fails when given a wrong
 * password.
 */
using System.Linq;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.TestDatabaseConnectionPrivileges;
using BellaZo.MelnoFen.TestDatabaseConnectionService;
using BellaZo.MelnoFen.TestDatabaseConnectionVersion;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class ConnectionTestsTest
    {
        /// <summary>
        /// 297, 298, 299 and 259 pass the program's user on a new database; a row in service
        /// stops the start with its message.
        /// </summary>
        [TestMethod]
        public void TestDatabaseConnection_PassesANewDatabaseAndStopsOnAServiceMessage()
        {
            using (var database = new TestDatabase())
            {
                var plugins = DatabaseCreationTest.JoinCreation();
                Assert.IsTrue(plugins.Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
                // The version, privileges and service tests plus the creation plugin, which tests
                // connections too; each runs on the backend login.
                var tests = new IPluginTestDatabaseConnection[]
                {
                    new PluginTestDatabaseConnectionVersion(), new PluginTestDatabaseConnectionPrivileges(),
                    new PluginTestDatabaseConnectionService(), plugins.Get<PluginDatabaseCreationAndMigration>()
                };

                foreach (var test in tests)
                {
                    var result = test.TestDatabaseConnection(database.Backend);
                    // On failure the message names the test's type and joins its messages.
                    Assert.IsTrue(result.Result, test.GetType().Name + ": " + string.Join(" ", result.Messages));
                }

                // With a row in service, the service test must fail and return that row's message
                // as its only message.
                database.Execute("INSERT INTO `service` (`message`) VALUES ('Die Datenbank wird gewartet.')");
                var blocked = new PluginTestDatabaseConnectionService().TestDatabaseConnection(database.Backend);
                Assert.IsFalse(blocked.Result);
                CollectionAssert.AreEqual(new[] { "Die Datenbank wird gewartet." }, blocked.Messages);
                // The program's user with a wrong password must not pass the privileges test.
                Assert.IsFalse(new PluginTestDatabaseConnectionPrivileges().TestDatabaseConnection(
                    new DatabaseConnectionInfo("x", database.Name, TestDatabase.HOST, 3306, database.BackendUser, "falsch")).Result);
            }
        }
    }
}
