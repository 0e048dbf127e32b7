/*
 * Joins the data layer plugins on a newly created database and checks that models and settings
 * round-trip through it. JoinModels creates the database, joins the connection, MySQL, model
 * facade, transaction repeater, template and setting plugins with a mocked IPluginAuth, and sets
 * the active connection. Each test writes through the facade or the settings management, then sets
 * Active again to the same backend and reads back. Resetting Active is how these tests get the
 * database opened anew. One test makes an action throw inside the transaction repeater and answers
 * its dialogs, then checks that nothing the action saved is left.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelReportTemplateData;
using BellaZo.MelnoFen.ModelSettings;
using BellaZo.MelnoFen.MySql;
using BellaZo.MelnoFen.TransactionRepeater;
using BellaZo.Tests.Shared;
using Moq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class ModelTest
    {
        /// <summary>
        /// The data layer as the program joins it: connection, 281, the model facade, the
        /// transaction repeater (300) and the models of 279 and 280, opened on a new database.
        /// </summary>
        internal static JoinedPlugins JoinModels(TestDatabase database)
        {
            Assert.IsTrue(DatabaseCreationTest.JoinCreation().Get<IPluginDatabaseCreation>()
                .CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
            // A Moq mock with no setups, so its members return default values.
            var auth = new Mock<IPluginAuth>();
            var plugins = new JoinedPlugins(
                new PluginDbConnection(), new PluginMySqlDirect(), new PluginModelFacade(), new PluginReportException(),
                new PluginTransactionRepeater(), new PluginModelReportTemplate(), new PluginModelPlanData(),
                new PluginModelSetting(), new PluginModelSettingData(), auth.Object, new PluginSettingsManagement());
            // The tests set Active again to this same backend before each read-back.
            plugins.Get<IPluginDbConnection>().Active = database.Backend;
            return plugins;
        }

        /// <summary>
        /// A report template and its version saved through the facade in the transaction
        /// repeater are read back by 279's models once the database opens again.
        /// </summary>
        [TestMethod]
        public void Save_InTransactionRepeater_ReadsBackAfterTheDatabaseOpensAgain()
        {
            using (var database = new TestDatabase())
            {
                var plugins = JoinModels(database);
                var facade = plugins.Get<IPluginModelFacade>();

                // Start must report success for the action that saves both the template and its
                // version.
                Assert.IsTrue(plugins.Get<IPluginTransactionRepeater>().Start(() =>
                {
                    var template = new ReportTemplate("journal");
                    facade.Save(template);
                    // The version is built on the template, whose own Save runs first.
                    facade.Save(new ReportTemplateData(template, "1", "Journal", "Vorlage des Journals", "<report>Journal</report>"));
                }));
                plugins.Get<IPluginDbConnection>().Active = database.Backend;

                // Found by key; Template must give the text saved with the version, and GetLast
                // must be that version.
                var read = facade.Select<IReportTemplate>(t => t.Key == "journal").Single();
                Assert.AreEqual("<report>Journal</report>", read.Template);
                Assert.AreEqual("Journal", read.GetLast().Name);
                // IsPersisted is read through IIdObject, which the read template must implement.
                Assert.IsTrue(((IIdObject)read).IsPersisted);
            }
        }

        /// <summary>
        /// 300: a failed action is rolled back; the user declines the retry and the report.
        /// </summary>
        [TestMethod]
        public void Start_RollsBackAFailedActionWhenTheUserDeclinesTheRetry()
        {
            using (var database = new TestDatabase())
            {
                var plugins = JoinModels(database);
                var facade = plugins.Get<IPluginModelFacade>();

                bool success;
                // The first answer cancels the retry question and the second declines sending the
                // error report; Done checks that both were shown.
                using (var answerer = new DialogAnswerer(
                    DialogAnswerer.MessageBox("fehlgeschlagen", DialogResult.Cancel),
                    DialogAnswerer.MessageBox("Fehlerbericht senden", DialogResult.No)))
                {
                    // Clone gives a repeater captioned Speichern for this run; the action saves
                    // and then throws, so its save must be undone.
                    success = plugins.Get<IPluginTransactionRepeater>().Clone("Speichern").Start(() =>
                    {
                        facade.Save(new ReportTemplate("verworfen"));
                        throw new InvalidOperationException("Abbruch nach dem Speichern");
                    });
                    Assert.IsTrue(answerer.Done, string.Join(", ", answerer.Seen));
                }

                Assert.IsFalse(success);
                // No row may remain in report_template, so the save made before the throw was
                // rolled back.
                Assert.AreEqual(0, database.Query("SELECT 1 FROM `report_template`").Count);
            }
        }

        /// <summary>
        /// 280: settings saved for all users read back after the database opens again; a cleared
        /// setting reads as null.
        /// </summary>
        [TestMethod]
        public void SaveSetting_ReadsBackAfterTheDatabaseOpensAgain()
        {
            using (var database = new TestDatabase())
            {
                var plugins = JoinModels(database);
                var settings = plugins.Get<IPluginSettingsManagement>();

                // Spalten gets two values and Drucker one; the ordered compare later requires
                // GetValues to return them as saved.
                settings.SaveSetting("Spalten", "Nummer", "Name");
                settings.SaveSetting("Drucker", "PDF");
                plugins.Get<IPluginDbConnection>().Active = database.Backend;

                CollectionAssert.AreEqual(new[] { "Nummer", "Name" }, settings.GetValues("Spalten"));
                Assert.AreEqual("PDF", settings.GetValue("Drucker"));
                settings.ClearSetting("Drucker");
                // Active is set again after the clear, so the read goes back to the database;
                // Drucker must read null while Spalten keeps its two values.
                plugins.Get<IPluginDbConnection>().Active = database.Backend;
                Assert.IsNull(settings.GetValue("Drucker"));
                Assert.AreEqual(2, settings.GetValues("Spalten").Length);
            }
        }

        /// <summary>
        /// 280: a cleared setting of several values reads back none of them.
        /// </summary>
        [TestMethod]
        public void ClearSetting_OfSeveralValues_LeavesNoneOfThem()
        {
            using (var database = new TestDatabase())
            {
                var plugins = JoinModels(database);
                var settings = plugins.Get<IPluginSettingsManagement>();

                settings.SaveSetting("Vorlagen", "Miete", "Strom");
                settings.ClearSetting("Vorlagen");
                plugins.Get<IPluginDbConnection>().Active = database.Backend;

                // Only non-null values fail the check, so an empty array and an array of nulls
                // both pass.
                Assert.IsFalse(settings.GetValues("Vorlagen").Any(v => v != null));
            }
        }
    }
}
