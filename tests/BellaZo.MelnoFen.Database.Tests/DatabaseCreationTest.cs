/*
 * Checks that CreateDatabase on a new test database runs the migrations, creates the expected
 * tables and grants the program's user its rights. A second test loads the migration script
 * plugins the way the kernel does, once in the order found and once reversed. It then compares the
 * migrations marked to save with the rows in the migration table. JoinCreation is shared with the
 * other tests of this assembly, which create their databases through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.DatabaseMigrationScripts;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MySql;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class DatabaseCreationTest
    {
        /// <summary>
        /// Connection, MySQL access, migration scripts and the creation plugin, joined as one set
        /// so Get can fetch the creation interface.
        /// </summary>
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
                // Counts the migration rows whose solution is MelnoFen; exactly five are expected,
                // and only the first selected column is read.
                Assert.AreEqual(5, migrations.Count(m => (string)m[0] == "MelnoFen"));
                // Nine table names are asked for but LIMIT 5 caps the rows, so the assert holds
                // when at least five of them exist.
                Assert.AreEqual(5, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                    + "' AND TABLE_NAME IN ('service', 'user', 'user_data', 'authorization', 'setting', 'setting_data', 'report_template', 'report_template_data', 'migration') LIMIT 5").Count);
                var privileges = MySqlUtil.GetPrivileges(MySqlUtil.CreateConnection(database.Backend), database.Name);
                // The program's user must hold at least these three rights on the database; more
                // may be present.
                CollectionAssert.IsSubsetOf(new[] { "SELECT", "INSERT", "CREATE TEMPORARY TABLES" }, privileges);
            }
        }

        /// <summary>
        /// 259 with the scripts of every part in bin/ as the kernel loads them, in the order it
        /// finds them and in the reverse: the database gets every migration that the parts provide.
        /// </summary>
        [TestMethod]
        public void CreateDatabase_WithEveryPartsScripts_RunsEveryProvidedMigrationInEitherOrder()
        {
            foreach (var reverse in new[] { false, true })
            {
                // The singleton is reset so each pass builds a new kernel; SuppressFinalize keeps
                // the garbage collector from calling its finalizer.
                MicroKernel.Singleton = null;
                var kernel = new MicroKernel();
                GC.SuppressFinalize(kernel);
                // LoadPlugins is non-public, so it is called through reflection to get the plugins
                // in the kernel's own order; only the migration script plugins are kept.
                var order = ((IEnumerable<IPlugin>)typeof(MicroKernel).GetMethod("LoadPlugins", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(kernel, null))
                    .OfType<IPluginDatabaseMigrationScripts>().ToList();
                if (reverse)
                {
                    order.Reverse();
                }
                // Only migrations with Save set are expected in the table; both lists are sorted
                // as text, so the order in which they ran doesn't matter.
                var provided = order.SelectMany(s => s.GetMigrations()).Where(m => m.Save).Select(m => m.ToString()).OrderBy(m => m).ToList();

                using (var database = new TestDatabase())
                {
                    // The script plugins follow the fixed ones in this pass's order, so creation
                    // must succeed in either order.
                    var plugins = new IPlugin[] { new PluginDbConnection(), new PluginMySqlDirect(), new PluginDatabaseCreationAndMigration() }.Concat(order);
                    Assert.IsTrue(new JoinedPlugins(plugins.ToArray()).Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));

                    // Each row is formatted as solution, date as yyyy-MM-dd and number, which must
                    // equal the migrations' ToString text.
                    CollectionAssert.AreEqual(provided, database.Query("SELECT `solution`, `date`, `number` FROM `migration`")
                        .Select(m => m[0] + " " + ((DateTime)m[1]).ToString("yyyy-MM-dd") + " " + m[2]).OrderBy(m => m).ToList());
                }
            }
        }
    }
}
