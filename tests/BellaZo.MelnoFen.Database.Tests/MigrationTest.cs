/*
 * Creates a full database, then removes one migration's record and undoes its change so the
 * database looks older. It checks that the creation plugin's connection test asks to update, takes
 * the administrator's login from its dialog and runs the missing migration again.
 */
using System.Windows.Forms;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class MigrationTest
    {
        /// <summary>
        /// A database without the last migration: the connection test asks, takes the
        /// administrator's login and runs what is missing.
        /// </summary>
        [TestMethod]
        public void TestDatabaseConnection_MigratesAnOlderDatabaseWithTheAdministratorsLogin()
        {
            using (var database = new TestDatabase())
            {
                var plugins = DatabaseCreationTest.JoinCreation();
                Assert.IsTrue(plugins.Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
                // The record of that one migration is deleted and the template column set back to
                // TEXT NULL, so exactly that migration is missing.
                database.Execute("DELETE FROM `migration` WHERE `date` = '2020-09-07'; ALTER TABLE `report_template_data` MODIFY `template` TEXT NULL;");

                TestDatabaseConnectionResult result;
                // The answerer replies Yes to the update question and fills the administrator
                // dialog with the test administrator's name and password.
                using (var answerer = new DialogAnswerer(
                    DialogAnswerer.MessageBox("Aktualisierung benötigt", DialogResult.Yes),
                    DialogAnswerer.Dialog<DialogDatabaseAdministrator>(d =>
                    {
                        d.Administrator = TestDatabase.ADMINISTRATOR;
                        d.Password = TestDatabase.ADMINISTRATOR;
                    })))
                {
                    result = plugins.Get<PluginDatabaseCreationAndMigration>().TestDatabaseConnection(database.Backend);
                    // Checked inside the using; if not every answer was used, the message lists
                    // what was seen.
                    Assert.IsTrue(answerer.Done, string.Join(", ", answerer.Seen));
                }

                Assert.IsTrue(result.Result, string.Join(" ", result.Messages));
                Assert.AreEqual(1, database.Query("SELECT 1 FROM `migration` WHERE `date` = '2020-09-07'").Count);
                // The column must be mediumtext again, which shows the migration's change ran, not
                // only its record.
                Assert.AreEqual("mediumtext", database.Query("SELECT DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '"
                    + database.Name + "' AND TABLE_NAME = 'report_template_data' AND COLUMN_NAME = 'template'")[0][0]);
            }
        }
    }
}
