/*
 * Tests a MySQL connection built from the given info by opening it and requiring server major
 * version 5 or higher. GetMajorVersion turns the leading digits of the reported version into a
 * number, and any exception while connecting becomes a failed result carrying the exception
 * message.
 */
using System;
using MySql.Data.MySqlClient;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.TestDatabaseConnectionVersion
{
    public sealed class PluginTestDatabaseConnectionVersion : Plugin, IPluginTestDatabaseConnection
    {
        public TestDatabaseConnectionResult TestDatabaseConnection(DatabaseConnectionInfo connectionInfo)
        {
            MySqlConnection connection = MySqlUtil.CreateConnection(connectionInfo);

            try
            {                
                connection.Open();
                string version = connection.ServerVersion;
                connection.Close();
                // A missing version or a major version below 5 fails, for example
                // "10.4.12-MariaDB" parses to 10 and passes, while a version starting with a
                // non-digit parses to 0 and fails.
                if (version == null || GetMajorVersion(version) < 5)
                {
                    return new TestDatabaseConnectionResult
                    {
                        Messages = new[]
                        {
                            $"Der Datenbankserver hat die Version {version}, erforderlich ist jedoch mindestens MySql oder MariaDB in Version 5."
                        },
                        Result = false
                    };
                }
            }
            catch (Exception e)
            {
                return new TestDatabaseConnectionResult
                {
                    Messages = new[]
                    {
                        "Es kann keine Verbindung zur Datenbank hergestellt werden.",
                        e.Message
                    },
                    Result = false
                };
            }

            return new TestDatabaseConnectionResult { Result = true };
        }

        private static int GetMajorVersion(string version)
        {
            int major = 0;
            foreach (char ch in version)
            {
                // Parsing stops at the first non-digit, so "5.7.31" yields 5.
                if (ch < '0' || ch > '9')
                {
                    break;
                }

                // Stopping once the value exceeds 100000 keeps the next multiplication by ten
                // within int range.
                if (major > 100000)
                {
                    break;
                }

                major = major * 10 + (ch - '0');
            }

            return major;
        }

        public string Caption => string.Empty;
        public int Rank => 1;        
    }
}
