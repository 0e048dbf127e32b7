/*
 * Creates and migrates a MySQL database for the application and checks an existing one on
 * connection. Creation runs three phases in order on separate connections: a server-level CREATE
 * DATABASE, every provided migration, then grants for a backend user. Each completed script raises
 * CreationProgress, counted against the total set up beforehand. Testing a connection reads the
 * recorded migrations and can offer to run the missing ones with administrator credentials. It can
 * also report that the application is older than the database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.DatabaseCreationAndMigration.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.DatabaseCreationAndMigration
{
    public sealed class PluginDatabaseCreationAndMigration : Plugin, IPluginDatabaseCreation, IPluginTestDatabaseConnection, IPlugin
    {
        #region IPluginDatabaseCreation Members

        /// <summary>
        /// Raised once per completed script, with _progressMax as the total and _progress as the
        /// running count.
        /// </summary>
        public event EventHandler<ProgressEventArgs> CreationProgress;

        private int _progress;

        private int _progressMax;

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        /// <summary>
        /// The resolver is built without reading executed migrations because the database may not
        /// exist yet, so every provided migration counts as required. The total is the sum of the
        /// three phases. For example, 1 creation script, 5 migrations and 3 finalization scripts
        /// give 9. Any failure is traced and reported as false instead of thrown.
        /// </summary>
        public bool CreateDatabase(DatabaseConnectionInfo connectionInfo, string backendUserName, string backendPassword)
        {
            Condition.ArgumentIsNotNull(connectionInfo, "connectionInfo");

            try
            {
                var resolver = CreateMigrationResolver(connectionInfo, false, false);

                _progressMax = GetDatabaseCreationScripts(connectionInfo).Count() +
                               resolver.GetRequiredMigrations().Count() +
                               GetCreationFinalizationScripts(connectionInfo, backendUserName, backendPassword).Count();

                CreateDatabase(connectionInfo);
                MigrateDatabase(connectionInfo, resolver.GetRequiredMigrations());
                FinalizeDatabaseCreation(connectionInfo, backendUserName, backendPassword);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return false;
            }

            return true;
        }

        public TestDatabaseConnectionResult TestDatabaseConnection(DatabaseConnectionInfo connectionInfo)
        {
            var resolver = CreateMigrationResolver(connectionInfo);

            // The first resolver counts intermediate-flagged migrations normally, so missing
            // migrations are handled before the version check.
            if (resolver.IsMigrationRequired)
                return TryPerformMigration(resolver, connectionInfo);

            // The resolver is rebuilt, rereading the migration table, with intermediate-acceptable
            // executed migrations ignored. Only unknown migrations without that flag then mark the
            // application as too old.
            resolver = CreateMigrationResolver(connectionInfo, true, true);

            if (resolver.IsApplicationUpdateRequired)
                return new TestDatabaseConnectionResult
                {
                    Result = false,
                    Messages = new[] { Resources.MessageApplicationsToOld }
                };

            return new TestDatabaseConnectionResult
            {
                Result = true
            };
        }

        #endregion

        private void CreateDatabase(DatabaseConnectionInfo connectionInfo)
        {
            // The scripts are built before DataBase is cleared, because they embed the quoted
            // database name.
            var scripts = GetDatabaseCreationScripts(connectionInfo);
            var backupDatabase = connectionInfo.DataBase;

            // An empty database name makes the connection server-level, since the target database
            // may not exist yet.
            connectionInfo.DataBase = string.Empty;

            var connection = MySqlUtil.CreateConnection(connectionInfo);

            try
            {
                connection.Open();

                ExecuteScripts(scripts, connection);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw;
            }
            finally
            {
                connection.Close();

                // The name is restored in finally, so the caller's connection info is unchanged
                // even when a script fails.
                connectionInfo.DataBase = backupDatabase;
            }
        }

        /// <summary>
        /// The default arguments read executed migrations from the database and keep
        /// intermediate-flagged ones in the application-update check.
        /// </summary>
        private MigrationResolver CreateMigrationResolver(DatabaseConnectionInfo connectionInfo,
            bool initializeExecuted = true, bool intermediateCanAccept = false)
        {
            var resolver = new MigrationResolver
            {
                IntermediateCanAccept = intermediateCanAccept
            };

            resolver.AddProvided(GetProvidedMigrations());

            if (initializeExecuted)
                resolver.AddExecuted(GetExecutedMigrations(connectionInfo).ToList());

            return resolver;
        }

        private void ExecuteScripts(IEnumerable<string> scripts, MySqlConnection connection)
        {
            // Every script shares the caller's open connection and runs in sequence. Its
            // completion advances the progress count.
            foreach (var script in scripts.Select(script => new MySqlScript(connection, script)))
            {
                script.ScriptCompleted += Script_ScriptCompleted;
                script.Execute();
            }
        }

        private void FinalizeDatabaseCreation(DatabaseConnectionInfo connectionInfo, string backendUserName,
            string backendPassword)
        {
            var scripts = GetCreationFinalizationScripts(connectionInfo, backendUserName, backendPassword);
            var connection = MySqlUtil.CreateConnection(connectionInfo);

            try
            {
                connection.Open();

                ExecuteScripts(scripts, connection);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        private static string QuoteIdentifier(string identifier)
        {
            // Wraps the name in backticks and doubles any embedded backtick, e.g. my`db becomes
            // `my``db`. A null name becomes the empty identifier ``.
            return "`" + (identifier ?? string.Empty).Replace("`", "``") + "`";
        }

        private static IEnumerable<string> GetCreationFinalizationScripts(DatabaseConnectionInfo connectionInfo,
            string backendUserName, string backendPassword)
        {
            var dataBase = QuoteIdentifier(connectionInfo.DataBase);
            // EscapeString escapes characters that would end the quoted string literals below.
            var userName = MySqlHelper.EscapeString(backendUserName);
            var password = MySqlHelper.EscapeString(backendPassword);

            // The same privileges are granted for local connections and, requiring SSL, for any
            // host. FLUSH PRIVILEGES then reloads the grant tables.
            var result = new List<string>
            {
                $"GRANT SELECT, INSERT, CREATE TEMPORARY TABLES ON {dataBase}.* TO '{userName}'@'localhost' IDENTIFIED BY '{password}';",
                $"GRANT SELECT, INSERT, CREATE TEMPORARY TABLES ON {dataBase}.* TO '{userName}'@'%' IDENTIFIED BY '{password}' REQUIRE SSL;",
                "FLUSH PRIVILEGES;"
            };

            return result;
        }

        private static IEnumerable<string> GetDatabaseCreationScripts(DatabaseConnectionInfo connectionInfo)
        {
            var result = new List<string>
            {
                @"CREATE DATABASE IF NOT EXISTS " + QuoteIdentifier(connectionInfo.DataBase) +
                @"/*!40100 COLLATE 'utf8_general_ci' */;"
            };

            return result;
        }

        /// <summary>
        /// Reads every row of the migration table. The fourth column is read as text and passed to
        /// bool.Parse, so it must hold True or False in any letter case, or the call throws. Errors
        /// are traced and rethrown, and the connection is closed in finally.
        /// </summary>
        private static IEnumerable<Migration> GetExecutedMigrations(DatabaseConnectionInfo info)
        {
            var connection = MySqlUtil.CreateConnection(info);
            var cmd = new MySqlCommand(
                "SELECT `solution`, `date`, `number`, `intermediate_can_accept` FROM migration", connection);

            try
            {
                cmd.Connection.Open();

                var reader = cmd.ExecuteReader();
                var result = new List<Migration>();

                while (reader.Read())
                {
                    var migration = new Migration
                    {
                        Solution = reader.GetString(0),
                        Date = reader.GetDateTime(1),
                        Number = reader.GetInt32(2),
                        IntermediateCanAccept = bool.Parse(reader.GetString(3))
                    };

                    result.Add(migration);
                }

                reader.Close();

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        private IEnumerable<Migration> GetProvidedMigrations()
        {
            // Collects migrations from every loaded IPluginDatabaseMigrationScripts plugin. ToList
            // fixes the set so the plugins are queried once per resolver.
            return Kernel.GetPlugins<IPluginDatabaseMigrationScripts>()
                .SelectMany(p => p.GetMigrations())
                .ToList();
        }

        /// <summary>
        /// Migrations run in the order given, on one connection. A failure stops the loop and is
        /// rethrown. Migrations already run, and their recorded entries, stay in the database.
        /// </summary>
        private void MigrateDatabase(DatabaseConnectionInfo connectionInfo, IEnumerable<Migration> migrations)
        {
            var connection = MySqlUtil.CreateConnection(connectionInfo, 600);

            try
            {
                connection.Open();

                foreach (var migration in migrations)
                {
                    var script =
                        new MySqlScript(connection,
                            MySqlUtil.CustomizeScript(migration.Script, connectionInfo.DataBase));

                    script.ScriptCompleted += Script_ScriptCompleted;
                    script.Execute();

                    // An entry is written only when Save is set, after the script itself has
                    // completed. That entry is what later resolvers read as executed.
                    if (migration.Save)
                        MySqlUtil.CreateInsertMigrationEntryCommand(connection, migration).ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        private void OnCreationProgress()
        {
            // _progress is incremented before the event is raised, so the first completed script
            // reports 1 of the total.
            CreationProgress?.Invoke(this, new ProgressEventArgs(_progressMax, ++_progress, null));
        }

        private TestDatabaseConnectionResult TryPerformMigration(MigrationResolver resolver,
            DatabaseConnectionInfo connectionInfo)
        {
            // A Yes answer and then an OK in the administrator dialog both lead to migration.
            // Declining either ends in the missing-migrations result at the bottom.
            var result = MessageBox.Show(
                string.Format(Resources.QuestionMigrationText,
                    connectionInfo.DataBase), Resources.QuestionMigrationCaption, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (result == DialogResult.Yes)
            {
                var dlg = new DialogDatabaseAdministrator();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // A clone carries the administrator credentials, so the caller's
                        // connection info keeps its own user and password.
                        var info = connectionInfo.Clone();
                        info.UserName = dlg.Administrator;
                        info.Password = dlg.Password;

                        MigrateDatabase(info, resolver.GetRequiredMigrations());
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);

                        // The failure result carries both the generic migration error text and the
                        // exception message.
                        return new TestDatabaseConnectionResult
                        {
                            Result = false,
                            Messages = new[] { Resources.MessageMigrationError, ex.Message }
                        };
                    }

                    return new TestDatabaseConnectionResult
                    {
                        Result = true
                    };
                }
            }

            return new TestDatabaseConnectionResult
            {
                Result = false,
                Messages = new[] { Resources.MessageMissingMigrations }
            };
        }

        private void Script_ScriptCompleted(object sender, EventArgs e)
        {
            OnCreationProgress();
        }

        #region IPlugin Members

        public int Rank => 4;

        public string Caption => string.Empty;

        #endregion
    }
}
