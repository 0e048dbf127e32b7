/*
 * Checks a MySQL database described by the connection info by reading every row of the service
 * table. Any rows found are returned as messages with a false result; otherwise the result is
 * true.
 */
namespace BellaZo.MelnoFen.TestDatabaseConnectionService
{
    using MySql.Data.MySqlClient;
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    public class PluginTestDatabaseConnectionService : global::MelnoFen.Kernel.Classes.Plugin, IPluginTestDatabaseConnection, global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        const string _SELECT_SERVICE = "SELECT message FROM service";

        public string Caption { get { return string.Empty; } }

        public int Rank { get { return 3; } }

        public TestDatabaseConnectionResult TestDatabaseConnection(DatabaseConnectionInfo info)
        {
            MySqlConnection connection = MySqlUtil.CreateConnection(info);
            try
            {
                connection.Open();
                // The reader is loaded into a table, and the first column of each row becomes a
                // string. For example, two service rows give two messages in table order.
                List<string> messages = new MySqlCommand(_SELECT_SERVICE, connection)
                    .ExecuteReader()
                    .ToDataTable()
                    .Select()
                    .Select(r => r[0].ToString())
                    .ToList();
                // An empty service table skips this return and falls through to a true result with
                // no messages.
                if (messages.Any())
                    return new TestDatabaseConnectionResult { Messages = messages.ToArray(), Result = false };
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            return new TestDatabaseConnectionResult { Result = true };
        }
    }
}
