/*
 * Checks whether the login in the given connection info holds the MySQL privileges needed on the
 * target database. It fails with a German message when any privilege is missing or when reading
 * the grants throws, and succeeds otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using MySql.Data.MySqlClient;

namespace BellaZo.MelnoFen.TestDatabaseConnectionPrivileges
{
    public sealed class PluginTestDatabaseConnectionPrivileges : Plugin, IPluginTestDatabaseConnection
    {
        /// <summary>
        /// Matched exactly and case-sensitively against the grant list, so "select" would count as
        /// missing.
        /// </summary>
        readonly string[] _required = { "SELECT", "INSERT", "CREATE TEMPORARY TABLES" };
        public TestDatabaseConnectionResult TestDatabaseConnection(DatabaseConnectionInfo info)
        {
            // Created outside the try block, so an exception here reaches the caller instead of
            // becoming a failed result.
            var connection = MySqlUtil.CreateConnection(info);
            List<string> grants;
            try
            {
                grants = MySqlUtil.GetPrivileges(connection, info.DataBase);

                if (AnyMissing(grants))
                    return new TestDatabaseConnectionResult
                    {
                        Messages = new[]
                        {
                        "Der Benutzer hat keine ausreichenden Benutzerrechte auf der Datenbank."
                        },
                        Result = false
                    };
            }
            catch (Exception ex)
            {
                // Any exception while reading grants is reported as a connection failure, with the
                // exception text as a second message.
                return new TestDatabaseConnectionResult
                {
                    Messages = new[]
                    {
                        "Es kann keine Verbindung zur Datenbank hergestellt werden.",
                        ex.Message
                    },
                    Result = false
                };
            }
           
            return new TestDatabaseConnectionResult { Result = true };
        }

        private bool AnyMissing(ICollection<string> grants)
        {
            // True as soon as one required privilege is absent, so an empty grant list fails the
            // check.
            return _required.Any(privilege => !grants.Contains(privilege));
        }

        public string Caption => string.Empty;

        public int Rank => 2;
    }   
}
