using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.DatabaseMigrationScripts;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp;
using BellaZo.MelnoFen.MySql;
using BellaZo.MelnoFen.SelectDatabaseConnection;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// One start of the program for all tests of a process (FormMain and the kernel are one per
    /// process), on a new database that the preparation makes through the program's creation (259)
    /// and fills: the connection is chosen in the start dialog of 283, the migrations of the other
    /// parts in bin/ run with the administrator's login (259), and the first user of the database,
    /// the administrator (260), logs in (274). The main window runs on its own STA thread; the tests
    /// act on it like a user (Ui).
    /// </summary>
    internal static class ProgramWithDatabase
    {
        /// <summary>
        /// The password of a new database's first user (260's initialization).
        /// </summary>
        public const string ADMINISTRATOR_PASSWORD = "";

        private static readonly StringBuilder _trace = new StringBuilder();
        private static TestDatabase _database;
        private static Exception _failure;
        private static Thread _ui;

        internal static TestDatabase Database => _database;

        public static Exception Failure => _failure;

        public static Form Main => GetMain();

        /// <summary>
        /// The type of the window that the administrator's first login opened, if any.
        /// </summary>
        public static string OpenedAfterLogin { get; internal set; }

        /// <summary>
        /// The name of the connection that the start dialog offered.
        /// </summary>
        public static string Offered { get; private set; }

        public static string Trace => _trace.ToString();

        /// <summary>
        /// Starts the program on a new database, made and filled by prepare (by default the
        /// program's creation with the scripts of 260 alone).
        /// </summary>
        public static void Start(Action<TestDatabase> prepare = null)
        {
            System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(new StringWriter(_trace)));
            _database = new TestDatabase();
            (prepare ?? Create)(_database);
            MicroKernel.Singleton = null;
            SaveDefaultConnection();
            RunProgram();
        }

        public static void Stop()
        {
            try
            {
                var pipes = NamedPipeListeners();
                Main?.BeginInvoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
                _ui?.Join(10000);
                pipes.ForEach(Release);
            }
            finally
            {
                _database?.Dispose();
            }
        }

        /// <summary>
        /// Runs action while the kernel holds the plugins beside those it loaded: plugins of parts
        /// that this build does not hold (book pipes, vetoes, settings pages, ...).
        /// </summary>
        public static void WithPlugins(Action action, params IPlugin[] plugins)
        {
            var loaded = (List<IPlugin>)typeof(MicroKernel).GetField("_plugins", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MicroKernel.Singleton);
            lock (loaded)
            {
                loaded.AddRange(plugins);
            }
            try
            {
                action();
            }
            finally
            {
                lock (loaded)
                {
                    loaded.RemoveAll(plugins.Contains);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Create(TestDatabase database)
        {
            var joined = new JoinedPlugins(new PluginDbConnection(), new PluginMySqlDirect(), new PluginDatabaseMigrationScripts(),
                new PluginDatabaseCreationAndMigration());
            Assert.IsTrue(joined.Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SaveDefaultConnection()
        {
            var connections = new PluginDbConnection();
            connections.Add(_database.Backend, true);
            connections.Default = connections.GetInfos().Single(i => i.Name == _database.Backend.Name);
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

            // The start asks for the connection; the offered one is chosen. The migrations of the
            // other parts in bin/ are then run with the administrator's login, until the login
            // dialog waits.
            var select = Ui.WaitForForm(f => f is FormSelectDatabaseConnection, () => _failure);
            select.Invoke(new MethodInvoker(() =>
            {
                Offered = ((FormSelectDatabaseConnection)select).Selected?.Name;
                ((Button)select.AcceptButton).PerformClick();
            }));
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
            if (!Ui.Login(User.ADMINISTRATOR_LOGIN, ADMINISTRATOR_PASSWORD))
            {
                throw new InvalidOperationException("Die Anmeldung des Administrators ist misslungen.\n" + Trace);
            }
            Ui.WaitUntil(() => Ui.Auth?.Current != null, "Anmeldung des Administrators");
        }

        /// <summary>
        /// The channel listeners of the WCF hosts that 301 opened at the start. Mono's named pipe
        /// listener keeps waiting for a client after its host closed, on two pool threads; Mono
        /// aborts them as the test host ends, and can crash there. The hosts forget their
        /// listeners as they close, so they are taken before.
        /// </summary>
        private static List<object> NamedPipeListeners()
        {
            var hosting = MicroKernel.Singleton?.GetPlugins<IPlugin>().SingleOrDefault(p => p.GetType().FullName == "BellaZo.MelnoFen.WcfHosting.PluginWcfHosting");
            // The hosts open on a pool thread after the start: the list is copied, not enumerated.
            var hosts = hosting?.GetType().GetField("_openHosts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hosting);
            return ((object[])hosts?.GetType().GetMethod("ToArray").Invoke(hosts, null) ?? new object[0])
                .SelectMany(h => ((System.Collections.IEnumerable)h.GetType().GetProperty("ChannelDispatchers").GetValue(h)).Cast<object>())
                .Select(d => d.GetType().GetProperty("Listener").GetValue(d)).ToList();
        }

        /// <summary>
        /// Closes the pipe that a closed listener waits on (Mono's own field), so that the wait
        /// ends with an error, and waits for its accepting to end.
        /// </summary>
        private static void Release(object listener)
        {
            var pending = (IAsyncResult)listener.GetType().GetProperty("CurrentAsyncResult", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(listener);
            (listener.GetType().GetField("active_server", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(listener) as IDisposable)?.Dispose();
            pending?.AsyncWaitHandle.WaitOne(10000);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Form GetMain() => FormMain.Singleton;
    }
}
