using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.DatabaseMigrationScripts;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp;
using BellaZo.MelnoFen.MySql;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MySql.Data.MySqlClient;

namespace BellaZo.MelnoFen.Users.Tests
{
    /// <summary>
    /// One start of the program for all tests (FormMain and the kernel are one per process), on a
    /// new database made by the program's creation (259, 260) with a first user, the
    /// administrator: the connection is chosen in the start dialog of 283 and the login dialog
    /// then waits. The main window runs on its own STA thread; the tests act on it like a user.
    /// </summary>
    internal static class ProgramWithDatabase
    {
        public const string ADMINISTRATOR_PASSWORD = "Start#2024";

        private static readonly StringBuilder _trace = new StringBuilder();
        private static TestDatabase _database;
        private static Exception _failure;
        private static Thread _ui;

        internal static TestDatabase Database => _database;

        public static Form Main => GetMain();

        public static string Trace => _trace.ToString();

        public static void Start()
        {
            var folder = Path.Combine(Path.GetTempPath(), "bellazo-users-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(new StringWriter(_trace)));
            PrepareDatabase();
            RunProgram();
        }

        public static void Stop()
        {
            try
            {
                Main?.BeginInvoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
                _ui?.Join(10000);
            }
            finally
            {
                _database?.Dispose();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void PrepareDatabase()
        {
            _database = new TestDatabase();
            var joined = new JoinedPlugins(new PluginDbConnection(), new PluginMySqlDirect(), new PluginDatabaseMigrationScripts(),
                new PluginDatabaseCreationAndMigration());
            Assert.IsTrue(joined.Get<IPluginDatabaseCreation>().CreateDatabase(_database.Administrator, _database.BackendUser, _database.BackendPassword));
            // The kernel of the creation makes way for the program's; its finalizer would clear the
            // program's kernel from MicroKernel.Singleton.
            GC.SuppressFinalize(joined.Kernel);
            MicroKernel.Singleton = null;

            using (var connection = MySqlUtil.CreateConnection(_database.Administrator))
            {
                connection.Open();
                var command = new MySqlCommand(
                    "INSERT INTO `user` (`login`, `time_creation`) VALUES (?login, NOW());" +
                    "INSERT INTO `user_data` (`user`, `passhash`, `surname`, `time_creation`) VALUES (LAST_INSERT_ID(), ?passhash, ?surname, NOW());",
                    connection);
                command.Parameters.AddWithValue("?login", User.ADMINISTRATOR_LOGIN);
                command.Parameters.AddWithValue("?passhash", User.CalculateHash(User.ADMINISTRATOR_LOGIN, ADMINISTRATOR_PASSWORD));
                command.Parameters.AddWithValue("?surname", "Administrator");
                command.ExecuteNonQuery();
            }

            var connections = new PluginDbConnection();
            connections.Add(_database.Backend, true);
            connections.Default = connections.GetInfos().Single();
            connections.Save();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RunProgram()
        {
            _ui = new Thread(() =>
            {
                try
                {
                    FormMain.RunApplication();
                }
                catch (Exception ex)
                {
                    _failure = ex;
                }
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();

            // The start asks for the connection; the default one is chosen. The migrations of the
            // other parts in bin/ are then run with the administrator's login, until the login
            // dialog waits.
            var select = Ui.WaitForForm(f => f.GetType().Name == "FormSelectDatabaseConnection", () => _failure);
            select.Invoke(new MethodInvoker(() => ((Button)select.AcceptButton).PerformClick()));
            while (true)
            {
                var form = Ui.WaitForForm(f => f.GetType().Name == "FormLogin" || f.Text == "Aktualisierung benötigt" || f is DialogDatabaseAdministrator, () => _failure);
                if (form is DialogDatabaseAdministrator administrator)
                {
                    form.Invoke(new MethodInvoker(() =>
                    {
                        administrator.Administrator = TestDatabase.ADMINISTRATOR;
                        administrator.Password = TestDatabase.ADMINISTRATOR;
                        administrator.DialogResult = DialogResult.OK;
                    }));
                }
                else if (form.Text == "Aktualisierung benötigt")
                {
                    form.Invoke(new MethodInvoker(() => form.DialogResult = DialogResult.Yes));
                }
                else
                {
                    break;
                }
                Thread.Sleep(300);
            }
        }

        public static Exception Failure => _failure;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Form GetMain() => FormMain.Singleton;
    }
}
