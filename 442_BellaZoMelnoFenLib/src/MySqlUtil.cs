using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Connections of the database parts outside the named statements: tests, creation,
    /// migration, backup and restore.
    /// </summary>
    public static class MySqlUtil
    {
        /// <summary>
        /// The placeholder of the database name in migration scripts.
        /// </summary>
        public const string DATABASE_PLACEHOLDER = "{database}";

        private static readonly string[] _BackupPrivileges = { "SELECT" };
        private static readonly string[] _RestorePrivileges = { "SELECT", "INSERT", "CREATE", "DROP", "ALTER" };

        public static bool BackupPrivilegesGranted(DatabaseConnectionInfo info) => PrivilegesGranted(info, _BackupPrivileges);

        /// <summary>
        /// A connection for a backup; null when the login may not read the database.
        /// </summary>
        public static MySqlConnection CreateBackupConnection(DatabaseConnectionInfo info) =>
            BackupPrivilegesGranted(info) ? CreateConnection(info, info.DataBase, null) : null;

        public static MySqlConnection CreateConnection(DatabaseConnectionInfo info) => CreateConnection(info, info.DataBase, null);

        /// <param name="timeout">the command timeout in seconds</param>
        public static MySqlConnection CreateConnection(DatabaseConnectionInfo info, int timeout) => CreateConnection(info, info.DataBase, (uint)timeout);

        public static MySqlCommand CreateInsertMigrationEntryCommand(MySqlConnection connection, Migration migration)
        {
            var command = new MySqlCommand(
                "INSERT INTO `migration` (`solution`, `date`, `number`, `intermediate_can_accept`) VALUES (?solution, ?date, ?number, ?intermediate_can_accept)",
                connection);
            command.Parameters.AddWithValue("solution", migration.Solution);
            command.Parameters.AddWithValue("date", migration.Date.Date);
            command.Parameters.AddWithValue("number", migration.Number);
            command.Parameters.AddWithValue("intermediate_can_accept", migration.IntermediateCanAccept.ToString());
            return command;
        }

        /// <summary>
        /// A connection to the server without a database, for a restore that drops and creates
        /// the database; null when the login may not do so.
        /// </summary>
        public static MySqlConnection CreateRestoreConnection(DatabaseConnectionInfo info) =>
            RestorePrivilegesGranted(info) ? CreateConnection(info, string.Empty, null) : null;

        /// <summary>
        /// The script with the name of the database for its placeholder.
        /// </summary>
        public static string CustomizeScript(string script, string database) =>
            script.Replace(DATABASE_PLACEHOLDER, database.Replace("`", "``"));

        /// <summary>
        /// The privileges of the connection's login on the database, global ones included (as
        /// information_schema names them, e.g. "SELECT", "CREATE TEMPORARY TABLES"). Opens the
        /// connection when it is closed.
        /// </summary>
        public static List<string> GetPrivileges(MySqlConnection connection, string database)
        {
            if (connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }
            var command = new MySqlCommand(
                @"SELECT PRIVILEGE_TYPE FROM information_schema.USER_PRIVILEGES
                  WHERE REPLACE(GRANTEE, '''', '') = CURRENT_USER()
                  UNION
                  SELECT PRIVILEGE_TYPE FROM information_schema.SCHEMA_PRIVILEGES
                  WHERE REPLACE(GRANTEE, '''', '') = CURRENT_USER() AND ?database LIKE TABLE_SCHEMA",
                connection);
            command.Parameters.AddWithValue("database", database);
            using (var reader = command.ExecuteReader())
            {
                var result = new List<string>();
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
                return result;
            }
        }

        public static bool RestorePrivilegesGranted(DatabaseConnectionInfo info) => PrivilegesGranted(info, _RestorePrivileges);

        private static MySqlConnection CreateConnection(DatabaseConnectionInfo info, string database, uint? timeout)
        {
            Condition.ArgumentIsNotNull(info, nameof(info));
            var builder = new MySqlConnectionStringBuilder
            {
                Server = info.Host,
                Database = database ?? string.Empty,
                UserID = info.UserName,
                Password = info.Password,
                CharacterSet = "utf8",
                SslMode = MySqlSslMode.Preferred,
                // The backup and restore hand the login on to a second connection.
                PersistSecurityInfo = true
            };
            if (info.Port != null)
            {
                builder.Port = info.Port.Value;
            }
            if (timeout != null)
            {
                builder.DefaultCommandTimeout = timeout.Value;
            }
            return new MySqlConnection(builder.ConnectionString);
        }

        private static bool PrivilegesGranted(DatabaseConnectionInfo info, IEnumerable<string> required)
        {
            if (info == null)
            {
                return false;
            }
            try
            {
                using (var connection = CreateConnection(info, string.Empty, null))
                {
                    var granted = GetPrivileges(connection, info.DataBase);
                    return required.All(granted.Contains);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
