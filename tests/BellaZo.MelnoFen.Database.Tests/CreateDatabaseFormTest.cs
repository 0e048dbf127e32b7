/*
 * Drives the database-selection dialog through DialogAnswerer to create a new database and make
 * its connection the default. The answers pick the menu item, fill the creation form and then read
 * the selection from the selection dialog. The test then checks the active connection, the
 * migration rows and the default that a freshly initialised PluginDbConnection reports, and the
 * test database is disposed at the end.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.CreateDatabase;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SelectDatabaseConnection;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class CreateDatabaseFormTest
    {
        /// <summary>
        /// 257 from 283's dialog, as the user does it: the values typed into FormCreateDatabase
        /// let it be accepted; the database is created with every migration, and its connection
        /// with the program's user is chosen, tested and made the default.
        /// </summary>
        [TestMethod]
        public void Start_NewDatabaseIsCreatedFromTheFormAndChosen()
        {
            using (var database = new TestDatabase())
            {
                var plugins = SelectDatabaseConnectionTest.JoinSelection();
                var connections = plugins.Get<IPluginDbConnection>();
                // An administrator connection is already listed before the dialog opens, so the
                // new connection is chosen beside an existing entry.
                connections.Add(new DatabaseConnectionInfo("Vorhanden", "mysql", TestDatabase.HOST, 3306, TestDatabase.ADMINISTRATOR, TestDatabase.ADMINISTRATOR), true);
                var name = "Neu " + database.Name;
                var password = "geheim-" + database.Name.Substring(8);
                var couldAccept = false;
                // Set only by the last answer; it stays null if that dialog never shows or nothing
                // is selected, and the assertion on chosen then fails.
                string chosen = null;

                // Answers are taken strictly in queue order, each by the first open modal dialog
                // it fits, so they must follow the order in which the dialogs appear.
                SelectDatabaseConnectionTest.Start(plugins,
                    DialogAnswerer.MenuItem<FormSelectDatabaseConnection>("Neue Datenbank anlegen..."),
                    DialogAnswerer.Dialog<FormCreateDatabase>(f =>
                    {
                        Type(f, "_textBoxDbHost", TestDatabase.HOST);
                        Type(f, "_maskedTextBoxPort", "3306");
                        Type(f, "_textBoxCreationUser", TestDatabase.ADMINISTRATOR);
                        Type(f, "_textBoxCreationPassword", TestDatabase.ADMINISTRATOR);
                        Type(f, "_textBoxUser", database.BackendUser);
                        Type(f, "_textBoxPassword", password);
                        Type(f, "_textBoxDatabase", database.Name);
                        Type(f, "_textBoxName", name);
                        // Read while the form is still open, before the answerer sets its
                        // DialogResult to OK.
                        couldAccept = f.CanAcceptDialog;
                    }),
                    DialogAnswerer.Dialog<FormSelectDatabaseConnection>(f => chosen = f.Selected?.Name));

                Assert.IsTrue(couldAccept);
                Assert.AreEqual(name, chosen);
                Assert.AreEqual(database.BackendUser, connections.Active?.UserName);
                Assert.AreEqual(password, connections.Active.Password);
                Assert.AreEqual(database.Name, connections.Active.DataBase);
                Assert.AreEqual(5, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'MelnoFen'").Count);
                // A separate instance, initialised on its own, must report the new connection as
                // default, so the check does not depend on the connections object used by the
                // dialog.
                var next = new PluginDbConnection();
                next.Init();
                Assert.AreEqual(name, next.Default?.Name);
            }
        }

        /// <summary>
        /// Types the text into the box and leaves it, which hands it on to the view model.
        /// </summary>
        private static void Type(Form form, string control, string text)
        {
            // Single throws when the control name is missing or matches twice, so a renamed
            // control fails the test here.
            form.Controls.Find(control, true).Single().Text = text;
            form.ValidateChildren();
        }
    }
}
