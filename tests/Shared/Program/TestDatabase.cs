/*
 * Creates a throwaway MariaDB database and backend user per instance under a random name, runs
 * administrator SQL and queries against it, and drops both again on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using MySql.Data.MySqlClient;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// The local MariaDB: the administrator login that CI creates (bellazo_admin), new test
    /// databases with their backend users, and their removal.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        public const string ADMINISTRATOR = "bellazo_admin";
        public const string HOST = "localhost";

        public TestDatabase()
        {
            // The same eight hex characters name both database and user, so Dispose can find both
            // from the instance alone.
            var token = Guid.NewGuid().ToString("N").Substring(0, 8);
            Name = "bz_test_" + token;
            BackendUser = "bz_user_" + token;
        }

        /// <summary>
        /// A new connection info is built on every access, so Execute can change its DataBase
        /// without touching other users of the property.
        /// </summary>
        public DatabaseConnectionInfo Administrator => new DatabaseConnectionInfo("Admin " + Name, Name, HOST, 3306, ADMINISTRATOR, ADMINISTRATOR);

        public DatabaseConnectionInfo Backend => new DatabaseConnectionInfo("Test " + Name, Name, HOST, 3306, BackendUser, BackendPassword);

        public string BackendPassword => "pw-" + BackendUser;

        public string BackendUser { get; }

        public string Name { get; }

        public void Dispose()
        {
            // The user is dropped for both the local and the wildcard host, and IF EXISTS lets
            // Dispose run even if nothing was created.
            Execute($"DROP DATABASE IF EXISTS `{Name}`; DROP USER IF EXISTS '{BackendUser}'@'localhost'; DROP USER IF EXISTS '{BackendUser}'@'%';", withDatabase: false);
        }

        /// <summary>
        /// Dispose passes withDatabase false because its own statement drops the test database.
        /// </summary>
        public void Execute(string sql, bool withDatabase = true)
        {
            var info = Administrator;
            info.DataBase = withDatabase ? Name : string.Empty;
            using (var connection = MySqlUtil.CreateConnection(info))
            {
                connection.Open();
                // MySqlScript runs a script of several statements separated by semicolons, as
                // Dispose sends.
                new MySqlScript(connection, sql).Execute();
            }
        }

        /// <summary>
        /// Every row comes back as its own object array of column values in reader order, connected
        /// to the test database.
        /// </summary>
        public List<object[]> Query(string sql)
        {
            using (var connection = MySqlUtil.CreateConnection(Administrator))
            {
                connection.Open();
                using (var reader = new MySqlCommand(sql, connection).ExecuteReader())
                {
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    return rows;
                }
            }
        }
    }
}
