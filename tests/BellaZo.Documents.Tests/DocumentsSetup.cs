/*
 * Runs once before all document tests and prepares the shared program state. Initialize starts a
 * StandInServer on a free local port with the LOGIN/PASSWORD pair and teaches it the caption of
 * each index id in Captions. Only then does it start the program, whose database preparation
 * writes settings that point the adapter at Server.BaseUri with the same credentials and captions.
 * Cleanup stops the program before disposing the server. Both sides read Captions, so a caption
 * changed there stays in step on the server and in the settings.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MySql;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using StarkeDms.StandIn;

namespace BellaZo.Documents.Tests
{
    /// <summary>
    /// The program's start for the document tests: the stand-in DMS server runs on this machine,
    /// and the new database holds (beside 260's scripts) the settings that switch the external
    /// DMS on and point 106's adapter at the server (read once the settings load at the start).
    /// </summary>
    [TestClass]
    public static class DocumentsSetup
    {
        /// <summary>
        /// The server accepts this login, and Prepare stores it (encrypted) in the adapter's login
        /// setting, so both sides always agree.
        /// </summary>
        public const string LOGIN = "dms";
        public const string PASSWORD = "geheim";

        /// <summary>
        /// Set once in Initialize and read by Prepare for its base URI, so it must exist before the
        /// program starts.
        /// </summary>
        public static StandInServer Server { get; private set; }

        /// <summary>
        /// Runs once for the whole test assembly, before any test method.
        /// </summary>
        [AssemblyInitialize]
        public static void Initialize(TestContext context)
        {
            ProgramFolder.Register();
            // FreePort picks the port at run time, so runs on the same machine don't collide on a
            // fixed one.
            Server = new StandInServer(StandInServer.FreePort(), "/api", LOGIN, PASSWORD);
            foreach (var caption in Captions)
            {
                // The server is keyed the other way round, caption to index id, so it can resolve
                // the captions that the settings name.
                Server.Captions.Add(caption.Value, caption.Key);
            }
            // Comes last because Prepare reads Server.BaseUri; if the server were not yet built,
            // that call would fail on null.
            Start();
        }

        [AssemblyCleanup]
        public static void Cleanup()
        {
            // The program stops first, so it can no longer reach a server that is already
            // disposed.
            ProgramWithDatabase.Stop();
            // The null check covers an Initialize that failed before Server was assigned.
            Server?.Dispose();
        }

        /// <summary>
        /// The index ids of the stand-in's documents and their captions in search results.
        /// </summary>
        public static readonly Dictionary<int, string> Captions = new Dictionary<int, string>
        {
            { 4, "Dokumentname" }, { 10003, "Lieferantennummer" }, { 10004, "Lieferant" }, { 10005, "Belegnummer" },
            { 10006, "Belegdatum" }, { 10008, "Buchungstext" }, { 10010, "Bruttobetrag" }, { 10017, "Kostenstelle" },
            { 10019, "Status Finanzbuchhaltung" },
        };

        /// <summary>
        /// NoInlining keeps Start as its own method call, so the JIT does not fold it into
        /// Initialize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Start() => ProgramWithDatabase.Start(Prepare);

        /// <summary>
        /// ProgramWithDatabase.Start calls this with the fresh TestDatabase before the program
        /// runs: it creates the schema, then adds the settings rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Prepare(TestDatabase database)
        {
            // Joins the connection, MySQL, migration-script and creation plugins, so
            // IPluginDatabaseCreation can be resolved from them together.
            var joined = new JoinedPlugins(new PluginDbConnection(), new PluginMySqlDirect(), new MelnoFen.DatabaseMigrationScripts.PluginDatabaseMigrationScripts(),
                new PluginDatabaseCreationAndMigration());
            // A false result fails the assembly setup here, before any settings are inserted into
            // a database that does not exist.
            Assert.IsTrue(joined.Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
            // Shared start of every adapter setting name below, for example "…Starke.Login".
            const string prefix = "BellaZo.Documents.Dms.Adapter.Starke.";
            // Login and password are stored through Util.Encrypt, while the caption values come
            // from Captions, so they match what the server was given.
            var settings = new Dictionary<string, string>
            {
                { "BellaZo.Documents.ExternalDms", "1" },
                { "BellaZo.Documents.Dms.Adapter.BaseUri", Server.BaseUri },
                { prefix + "Login", Util.Encrypt(LOGIN) },
                { prefix + "Credentials.Hash", Util.Encrypt(PASSWORD) },
                { prefix + "ProductId", "0" },
                { prefix + "ClientName", "0001" },
                { prefix + "Index.ReadyToTransferToBellaZo", "10020" },
                { prefix + "Index.ReadyToTransferToBellaZo.Value.Ready", "1" },
                { prefix + "Index.ReadyToTransferToBellaZo.Value.TransferExecuted", "2" },
                { prefix + "Index.BellaZoJournalNumber", "10014" },
                { prefix + "Index.Status.FinancialAccounting", "10019" },
                { prefix + "Index.Status.FinancialAccounting.Value.Booked", "5" },
                { prefix + "Index.Status.FinancialAccounting.Value.Canceled", "6" },
                { prefix + "Caption.Index.DocumentName", Captions[4] },
                { prefix + "Caption.Index.CreditorNumber", Captions[10003] },
                { prefix + "Caption.Index.CreditorName", Captions[10004] },
                { prefix + "Caption.Index.DocumentNumber", Captions[10005] },
                { prefix + "Caption.Index.AccountingDate", Captions[10006] },
                { prefix + "Caption.Index.AccountingText", Captions[10008] },
                { prefix + "Caption.Index.AmountGross", Captions[10010] },
                { prefix + "Caption.Index.CostCenterNumber", Captions[10017] },
                { prefix + "Caption.Index.Status.FinancialAccounting", Captions[10019] },
            };
            // Each pair becomes two statements: a setting row with user NULL, then its
            // setting_data row at array_index 0. That row is tied to the setting through
            // LAST_INSERT_ID(), so each data insert must directly follow its own setting insert.
            // All statements go to the database in one Execute.
            database.Execute(string.Join("\n", settings.Select(s =>
                "INSERT INTO setting (name, user, user_creation, time_creation) VALUES ('" + s.Key + "', NULL, 1, NOW());\n" +
                "INSERT INTO setting_data (setting, array_index, value, user_creation, time_creation) VALUES (LAST_INSERT_ID(), 0, '" + s.Value + "', 1, NOW());")));
        }
    }
}
