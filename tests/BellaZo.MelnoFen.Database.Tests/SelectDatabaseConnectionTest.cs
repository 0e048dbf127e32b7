/*
 * Runs the start-up connection selection plugin against a test database, with scripted answers to
 * each menu entry, dialog and message box it brings up. JoinSelection joins every plugin the
 * selection needs, plus a Moq mock of the MDI plugin whose MdiParent is a new Form. Start runs the
 * selection inside a DialogAnswerer and asserts that every scripted answer was used. One test
 * walks the connection list through new, edit, save, delete and load, then checks the chosen
 * connection becomes active and default. The other backs up the database to a gzip file, changes
 * the database, restores it and checks the change is gone.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.CreateDatabase;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.DatabaseMigrationScripts;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MySql;
using BellaZo.MelnoFen.SelectDatabaseConnection;
using BellaZo.MelnoFen.TestDatabaseConnectionPrivileges;
using BellaZo.MelnoFen.TestDatabaseConnectionService;
using BellaZo.MelnoFen.TestDatabaseConnectionVersion;
using BellaZo.MelnoFen.TransactionRepeater;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class SelectDatabaseConnectionTest
    {
        /// <summary>
        /// 283 at the start with what it needs: the connections, creation and migration, the
        /// connection tests, the transaction repeater and 257; the main window of the MDI plugin
        /// is a plain form.
        /// </summary>
        internal static JoinedPlugins JoinSelection()
        {
            var mdi = new Mock<IPluginMdi>();
            mdi.Setup(m => m.MdiParent).Returns(new Form());
            return new JoinedPlugins(
                new PluginDbConnection(), new PluginMySqlDirect(), new PluginDatabaseMigrationScripts(), new PluginDatabaseCreationAndMigration(),
                new PluginTestDatabaseConnectionVersion(), new PluginTestDatabaseConnectionPrivileges(), new PluginTestDatabaseConnectionService(),
                new PluginReportException(), new PluginTransactionRepeater(), new PluginCreateDatabase(), mdi.Object, new PluginSelectDatabaseConnection());
        }

        /// <summary>
        /// Answers are given in the order the selection shows them; if any goes unused, the assert
        /// lists what was seen.
        /// </summary>
        internal static void Start(JoinedPlugins plugins, params Func<Form, bool>[] answers)
        {
            using (var answerer = new DialogAnswerer(answers))
            {
                plugins.Get<PluginSelectDatabaseConnection>().Start();
                Assert.IsTrue(answerer.Done, "Beantwortet: " + string.Join(", ", answerer.Seen));
            }
        }

        /// <summary>
        /// The connection list of 283's dialog: a new connection is edited, saved to a file,
        /// deleted and loaded again from the file; chosen, it passes the tests and becomes the
        /// default and the active connection.
        /// </summary>
        [TestMethod]
        public void Start_ChoosesAConnectionAfterNewEditSaveDeleteAndLoad()
        {
            // A unique file name in the temp folder keeps runs apart; the file is deleted at the
            // end.
            var file = Path.Combine(Path.GetTempPath(), "bz-connection-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var database = new TestDatabase())
            {
                Assert.IsTrue(DatabaseCreationTest.JoinCreation().Get<IPluginDatabaseCreation>()
                    .CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
                var plugins = JoinSelection();
                var connections = plugins.Get<IPluginDbConnection>();
                // The administrator login is put in the list before the selection starts.
                connections.Add(database.Administrator, true);
                var typed = database.Backend;
                // typed carries the wrong password falsch, which the first dialog enters.
                typed.Password = "falsch";
                string shown = null;
                var afterDelete = -1;

                // The new connection is entered with the wrong password, then edited, where the
                // shown password is recorded and the right values set. It is saved to the file,
                // deleted, counted in the load entry's callback, and loaded back from the file.
                // The last answer closes the selection dialog.
                Start(plugins,
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Neue Datenbankverbindung..."),
                    DialogAnswerer.Dialog<DialogDatabaseConnectionInfo>(d => d.SetValues(typed)),
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Verbindungsdaten bearbeiten..."),
                    DialogAnswerer.Dialog<DialogDatabaseConnectionInfo>(d =>
                    {
                        shown = d.GetValues().Password;
                        d.SetValues(database.Backend);
                    }),
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Verbindungsdaten speichern..."),
                    DialogAnswerer.FileDialog(file),
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Verbindung löschen..."),
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Verbindungsdaten laden...",
                        f => afterDelete = connections.GetInfos().Count(i => i.Name == typed.Name)),
                    DialogAnswerer.FileDialog(file),
                    DialogAnswerer.Dialog<FormSelectDatabaseConnection>(f => { }));

                // The edit dialog must have shown the password as typed, the count after deleting
                // must be zero, and the saved file must not hold the right password as plain text.
                Assert.AreEqual("falsch", shown);
                Assert.AreEqual(0, afterDelete);
                StringAssert.DoesNotMatch(File.ReadAllText(file), new System.Text.RegularExpressions.Regex(database.BackendPassword));
                // The loaded connection must be active with the right password, and a new
                // PluginDbConnection must read it as default, so the choice was stored.
                Assert.AreEqual(typed.Name, connections.Active?.Name);
                Assert.AreEqual(database.BackendPassword, connections.Active.Password);
                var next = new PluginDbConnection();
                next.Init();
                Assert.AreEqual(typed.Name, next.Default?.Name);
                File.Delete(file);
            }
        }

        /// <summary>
        /// 283's backup writes the database into a gzip .rpb file; its restore drops what changed
        /// since and brings the database back as it was saved.
        /// </summary>
        [TestMethod]
        public void Start_RestoreBringsBackTheDatabaseAsTheBackupSavedIt()
        {
            // A unique .rpb name in the temp folder for this run's backup.
            var file = Path.Combine(Path.GetTempPath(), "bz-backup-" + Guid.NewGuid().ToString("N") + ".rpb");
            using (var database = new TestDatabase())
            {
                Assert.IsTrue(DatabaseCreationTest.JoinCreation().Get<IPluginDatabaseCreation>()
                    .CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
                // The migration row count before the backup is what the restore must bring back.
                var migrations = database.Query("SELECT * FROM `migration`").Count;
                var plugins = JoinSelection();
                var connections = plugins.Get<IPluginDbConnection>();
                // The administrator login becomes the list's only connection and its default, the
                // one that backup and restore then act on.
                connections.Add(database.Administrator, true);
                connections.Default = connections.GetInfos().Single(i => i.Name == database.Administrator.Name);

                // The backup writes the file and reports success. In the restore entry's callback
                // the migration rows are deleted and a table danach is created, changes the
                // restore must undo. The last answer cancels the selection dialog.
                Start(plugins,
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Datenbank sichern..."),
                    DialogAnswerer.FileDialog(file),
                    DialogAnswerer.MessageBox("Sicherung erfolgreich", DialogResult.OK),
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Sicherung zurückspielen...",
                        f => database.Execute("DELETE FROM `migration`; CREATE TABLE `danach` (`id` INT);")),
                    DialogAnswerer.FileDialog(file),
                    DialogAnswerer.MessageBox("Laden erfolgreich", DialogResult.OK),
                    DialogAnswerer.Dialog<FormSelectDatabaseConnection>(f => { }, DialogResult.Cancel));

                // The file is read through GZipStream, so it must be gzip, and its text must
                // contain CREATE TABLE.
                using (var reader = new StreamReader(new GZipStream(File.OpenRead(file), CompressionMode.Decompress)))
                {
                    StringAssert.Contains(reader.ReadToEnd(), "CREATE TABLE");
                }
                Assert.IsTrue(migrations > 0);
                // After the restore the migration count equals the one before, and danach no
                // longer exists.
                Assert.AreEqual(migrations, database.Query("SELECT * FROM `migration`").Count);
                Assert.AreEqual(0, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name + "' AND TABLE_NAME = 'danach'").Count);
                File.Delete(file);
            }
        }
    }
}
