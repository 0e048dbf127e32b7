/*
 * Checks MySQL or MariaDB server settings before a database is created. Server, Port, User and
 * Password must be set first, since each public method builds its own connection from them through
 * CreateConnection and disposes it when done. The existence and privilege checks let query and
 * connection errors propagate, while IsValidDatabaseConnection turns any failure into false.
 */
using MySql.Data.MySqlClient;
using System;

namespace BellaZo.MelnoFen.CreateDatabase
{
    public sealed class DatabaseCreationValueValidator : IDatabaseCreationValueValidator
    {
        public string Password { get; set; }
        public uint? Port { get; set; }
        public string Server { get; set; }
        public string User { get; set; }

        public bool ExistsDatabase(string database)
        {
            using (var connection = CreateConnection())
            {
                // The information_schema lookup and the connection itself both run as User, so the
                // answer reflects what that account can see.
                connection.Open();

                var command = new MySqlCommand("SELECT EXISTS (SELECT * FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = ?database)", connection);
                command.Parameters.AddWithValue("database", database);

                // EXISTS yields 0 or 1, a long from MySQL, an int from MariaDB.
                return Convert.ToInt64(command.ExecuteScalar()) == 1;
            }
        }

        public bool ExistsUser(string user)
        {
            using (var connection = CreateConnection())
            {
                connection.Open();

                // Only the User column is matched, so an account with that name under any host
                // counts as existing.
                var command = new MySqlCommand(@"SELECT EXISTS (
					SELECT * 
					FROM mysql.user 
					WHERE mysql.user.User = ?user
				);", connection);
                command.Parameters.AddWithValue("user", user);

                return Convert.ToInt64(command.ExecuteScalar()) == 1;
            }
        }

        public bool IsAllowedToCreateDatabase()
        {
            using (var connection = CreateConnection())
            {
                connection.Open();

                // Both global CREATE and DROP must be granted to the current account. GRANTEE is
                // stored quoted, e.g. 'root'@'localhost', and stripping the quotes gives
                // root@localhost, the same form CURRENT_USER() returns.
                var command = new MySqlCommand(@"SELECT EXISTS (
					SELECT PRIVILEGE_TYPE 
					FROM information_schema.USER_PRIVILEGES 
					WHERE REPLACE(GRANTEE, ""'"", """") = CURRENT_USER() 
					AND PRIVILEGE_TYPE = ""CREATE""
				) AND EXISTS (
					SELECT PRIVILEGE_TYPE 
					FROM information_schema.USER_PRIVILEGES 
					WHERE REPLACE(GRANTEE, ""'"", """") = CURRENT_USER() 
					AND PRIVILEGE_TYPE = ""DROP""
				)", connection);

                return Convert.ToInt64(command.ExecuteScalar()) == 1;
            }
        }

        public bool IsValidDatabaseConnection()
        {
            try
            {
                using (var connection = CreateConnection())
                {
                    connection.Open();

                    // Any failure, from a bad host to rejected credentials, is caught below and
                    // reported as false rather than thrown.
                    return connection.Ping();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private MySqlConnection CreateConnection()
        {
            return new MySqlConnection(new MySqlConnectionStringBuilder
            {
                Server = Server,
                Port = Port ?? 3306,
                UserID = User,
                Password = Password,
                SslMode = MySqlSslMode.Preferred
            }.ToString());
        }
    }
}
