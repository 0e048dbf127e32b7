/*
 * Runs named SQL statements from per-namespace XML configurations against a MySQL server, and also
 * runs raw scripts. A required connection plugin supplies the active connection info. Its
 * ActiveChanged event rebuilds the shared connection string and raises DatabaseOpened when a
 * string exists. ExecuteNonQuery, ExecuteRead and ExecuteScalar first check that the connection
 * string, the namespace and the statement exist. They then build a fresh pooled connection and a
 * parameterised command from the Config, open it, run it and close it. Parameters are converted to
 * MySQL-friendly values, and collections are written straight into the SQL text as quoted lists.
 */
namespace BellaZo.MelnoFen.MySql
{
    using System.Collections.Generic;
    using System;
    using System.Collections;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using global::MySql.Data.MySqlClient;
    using global::MelnoFen.Kernel.Attributes;
    using global::MelnoFen.Kernel.Interfaces;
    using global::MelnoFen.Kernel.Classes;
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// Eine Datenbank-Klasse basierend auf ADO.NET Empfehlungen und Mechanismen.
    /// </summary>
    public sealed class PluginMySqlDirect : Plugin, IPluginDirectData
    {
        /// <summary>
        /// (Datums-)Format-String für das Speichern das DateTime in einer MySql Datenbank
        /// </summary>
        public const string DB_FORMAT_DATETIME = "yyyy-MM-dd HH:mm:ss";

        public const IsolationLevel DEFAULT_ISOLATION_LEVEL = IsolationLevel.Serializable;

        /// <summary>
        /// Maps a namespace key to the Config parsed from its XML; statement lookups and the
        /// validity checks all read from here.
        /// </summary>
        private readonly Dictionary<string, Config> _configurations = new Dictionary<string, Config>();

        /// <summary>
        /// Null means no active connection; TestConnectionStringIsValid rejects calls in that
        /// state, and ActiveChanged switches it between null and a built string.
        /// </summary>
        private string _connectionString;

        public event EventHandler DatabaseClosed;

        /// <summary>
        /// Raised by OpenDatabase, which ActiveChanged calls only after a non-null connection
        /// string has been built.
        /// </summary>
        public event EventHandler DatabaseOpened;

        /// <summary>
        /// Must be assigned before Init runs, because Init subscribes to its ActiveChanged event.
        /// </summary>
        [Requirement]
        public IPluginDbConnection PluginDbConnection { get; set; }

        /// <summary>
        /// Until the connection plugin raises ActiveChanged, _connectionString stays null and every
        /// statement call throws InvalidOperationException.
        /// </summary>
        public override void Init()
        {
            PluginDbConnection.ActiveChanged += PluginMySqlDirect_ActiveChanged;
        }

        /// <summary>
        /// Clears the pooled connections of the MySQL client, because GetConnectionString enables
        /// pooling for every connection this class creates.
        /// </summary>
        public override void Stop()
        {
            MySqlConnection.ClearAllPools();
        }

        private void OnDatabaseOpened()
        {
            DatabaseOpened?.Invoke(this, EventArgs.Empty);
        }

        private static void Connection_InfoMessage(object sender, MySqlInfoMessageEventArgs args)
        {
            foreach (var err in args.errors)
            {
            }
        }

        private static void Connection_StateChange(object sender, StateChangeEventArgs e)
        {
            _ = e.CurrentState;
        }

        /// <summary>
        /// The order matters: the old string is still set when CloseDatabase runs, the new one is
        /// computed next, and DatabaseOpened is raised only if the new active info is non-null.
        /// </summary>
        private void PluginMySqlDirect_ActiveChanged(object sender, EventArgs e)
        {
            if (_connectionString != null)
            {
                CloseDatabase();
            }
            UpdateConnectionString();
            if (_connectionString != null)
            {
                OpenDatabase();
            }
        }

        /// <summary>
        /// A second call with the same namespace replaces the earlier Config rather than adding to
        /// it.
        /// </summary>
        public void AddConfig(string @namespace, XmlDocument doc)
        {
            Condition.ArgumentIsNotNull(doc, "doc");
            var config = new Config(doc);
            _configurations[@namespace] = config;
        }

        /// <summary>
        /// Uses whatever connection string is current, including null when no connection is active.
        /// </summary>
        public void ExecuteScripts(IEnumerable<string> scripts)
        {
            ExecuteScripts(scripts, _connectionString);
        }

        /// <summary>
        /// Select is lazy, so each MySqlScript is created only as the loop reaches it, and the
        /// scripts run in the given order on one connection object.
        /// </summary>
        private static void ExecuteScripts(IEnumerable<string> scripts, string connectionString)
        {
            try
            {
                using (var connection = new MySqlConnection(connectionString))
                {
                    var mySqlScripts = scripts.Select(
                        script => new MySqlScript(connection, script));
                    foreach (var mySqlScript in mySqlScripts)
                    {
                        mySqlScript.Execute();
                    }
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                // The exception is traced and then rethrown with throw, which keeps its original
                // stack trace.
                Trace.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Runs the scripts against an arbitrary server described by connectionInfo, independent of
        /// the active connection.
        /// </summary>
        public void ExecuteScripts(IEnumerable<string> scripts, DatabaseConnectionInfo connectionInfo)
        {
            ExecuteScripts(scripts, GetConnectionString(connectionInfo));
        }

        /// <summary>
        /// Returns an insertion id, not an affected-row count; for batch-repeated statements
        /// GetUnifiedInsertionId moves it back to the first row of the batch.
        /// </summary>
        public int ExecuteNonQuery(string ns, string statementName, params object[] parameters)
        {
            TestConnectionStringIsValid();
            TestNamespaceIsValid(ns);
            TestStatementIsValid(ns, statementName);

            using (var connection = CreateConnection())
            {
                using (var command = CreateCommand(ns, statementName, parameters))
                {
                    connection.Open();
                    command.Connection = connection;

                    command.ExecuteNonQuery();

                    var id = (int)command.LastInsertedId;
                    connection.Close();
                    return GetUnifiedInsertionId(id, ns, statementName, parameters);
                }
            }
        }

        /// <summary>
        /// Each result set of the reader becomes one DataTable through ToDataTables; the finally
        /// block closes the connection even when opening or reading throws.
        /// </summary>
        public DataTable[] ExecuteRead(string ns, string statementName, params object[] parameters)
        {
            TestConnectionStringIsValid();
            TestNamespaceIsValid(ns);
            TestStatementIsValid(ns, statementName);

            using (var connection = CreateConnection())
            {
                using (var command = CreateCommand(ns, statementName, parameters))
                {
                    command.Connection = connection;
                    try
                    {
                        connection.Open();
                        return command.ExecuteReader(CommandBehavior.Default).ToDataTables();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        public object ExecuteScalar(string nameSpace, string statementName, params object[] parameters)
        {
            TestConnectionStringIsValid();
            TestNamespaceIsValid(nameSpace);
            TestStatementIsValid(nameSpace, statementName);

            using (var connection = CreateConnection())
            {
                using (var command = CreateCommand(nameSpace, statementName, parameters))
                {
                    connection.Open();

                    command.Connection = connection;
                    var result = command.ExecuteScalar();
                    connection.Close();

                    return result;
                }
            }
        }

        /// <summary>
        /// Trims every line and drops blank ones, so "  SELECT a\n\n  FROM b " becomes "SELECT
        /// a\nFROM b"; SQL made only of blank lines leaves an empty sequence, where Aggregate
        /// without a seed throws InvalidOperationException.
        /// </summary>
        private static string BeautifySql(string sql)
        {
            return sql
                .Split('\n')
                .Select(l => l.Trim())
                .Where(l => l != string.Empty)
                .Aggregate((s, l) => s + "\n" + l);
        }

        private void CloseDatabase()
        {
            Trace.Assert(_connectionString != null);
        }

        /// <summary>
        /// Strings return false because they are IConvertible, dictionaries and lists return true,
        /// and byte arrays also return true, so CreateCommand relies on its Blob check to leave
        /// binary values as parameters.
        /// </summary>
        private static bool ConvertsToIEnumerable(object parameter)
        {
            if (parameter == null)
            {
                return false;
            }
            if (parameter is Enum)
            {
                return false;
            }
            if (parameter is IConvertible)
            {
                return false;
            }
            if (parameter is IIdObject)
            {
                return false;
            }
            if (parameter is DateTime)
            {
                return false;
            }
            return parameter is IEnumerable;
        }

        /// <summary>
        /// Each parameter is bound by position to the data type mapping at the same index and named
        /// "?" plus that mapping's column, so the mapping list must have an entry for every
        /// parameter position.
        /// </summary>
        private MySqlCommand CreateCommand(string ns, string statementName, params object[] parameters)
        {
            var config = GetConfiguration(ns);
            // The Config computes a repeat count from the parameters; 1 selects the plain SQL and
            // mappings, and any other count selects the repeated variants of both.
            var repeats = config.GetRepeats(statementName, parameters);
            var sql = BeautifySql(repeats == 1 ? config.GetSql(statementName) : config.GetSql(statementName, repeats));
            var mySqlExceptionList
                =
                repeats == 1 ? config.GetDataTypeMappings(statementName) : config.GetDataTypeMappings(statementName, repeats);
            MySqlCommand command;
            command = new MySqlCommand(sql);
            for (var i = 0; i < parameters.Length; i++)
            {
                var dataTypeMapping = mySqlExceptionList[i];
                var columnName = dataTypeMapping.Column;
                var sqlParameter
                    = command.Parameters.Add("?" + columnName, dataTypeMapping.Type.Parse<MySqlDbType>());
                // A size of zero or less leaves the MySqlParameter size at its default.
                if (dataTypeMapping.Size > 0)
                {
                    sqlParameter.Size = dataTypeMapping.Size;
                }
                sqlParameter.SourceColumn = columnName;
                // ToConvertible runs before the collection test below, so Value already holds the
                // "('a', 'b')" text that may be spliced in.
                sqlParameter.Value = ToConvertible(parameters[i]);
                // Non-Blob collections are inlined as literal text: every "?column" occurrence in
                // the command text is replaced by the parenthesised list, for example to fill an
                // IN clause, while the parameter itself stays in the collection.
                if (ConvertsToIEnumerable(parameters[i])
                    && dataTypeMapping.Type.Parse<MySqlDbType>() != MySqlDbType.Blob)
                {
                    command.CommandText = command.CommandText.Replace("?" + columnName, sqlParameter.Value.ToString());
                }
            }
            return command;
        }

        private MySqlConnection CreateConnection()
        {
            var con = new MySqlConnection(_connectionString);
            // Finalization is suppressed for the connection, so its release depends on the using
            // blocks around each CreateConnection call.
            GC.SuppressFinalize(con);
            con.InfoMessage += Connection_InfoMessage;
            con.StateChange += Connection_StateChange;
            return con;
        }

        private Config GetConfiguration(string nameSpace)
        {
            return _configurations[nameSpace];
        }

        /// <summary>
        /// The built string has pooling capped at 10 connections, a 60-second connection lifetime
        /// and connect timeout, a 300-second command timeout, the utf8 character set and SSL set to
        /// Preferred.
        /// </summary>
        private static string GetConnectionString(DatabaseConnectionInfo info)
        {
            var builder = new MySqlConnectionStringBuilder
                              {
                                  Database = info.DataBase,
                                  Server = info.Host,
                                  ConnectionLifeTime = 60,
                                  UserID = info.UserName,
                                  Password = info.Password,
                                  UseUsageAdvisor = false,
                                  CharacterSet = "utf8",
                                  ConnectionTimeout = 60,
                                  DefaultCommandTimeout = 300,
                                  UsePerformanceMonitor = false,
                                  Pooling = true,
                                  SslMode = MySqlSslMode.Preferred,
                                  MaximumPoolSize = 10,
                                  CacheServerProperties = true
                              };
            // The port is set only when the info provides one; otherwise the builder keeps its
            // default port.
            var port = info.Port;
            if (port != null)
            {
                builder.Port = (uint)port;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// MySql unit id's always in incermental order. <see cref="GetUnifiedInsertionId"/> returns the unified id for
        /// multiple inserted rows from nameSpace, statementName and params
        /// </summary>
        private int GetUnifiedInsertionId(int lastInsertedId, string ns, string statementName, params object[] parameters)
        {
            var config = GetConfiguration(ns);
            if (!config.RepeatsAsBatch(statementName))
            {
                return lastInsertedId;
            }

            // For example, with 3 repeats and a LastInsertedId of 12, the result is 12 - (3 - 1) =
            // 10.
            lastInsertedId -= config.GetRepeats(statementName, parameters) - 1;

            return lastInsertedId;
        }

        /// <summary>
        /// Only raises the event; no connection is opened here, because every call opens its own
        /// connection.
        /// </summary>
        private void OpenDatabase()
        {
            if (_connectionString != null)
            {
                OnDatabaseOpened();
            }
        }

        private void TestConnectionStringIsValid()
        {
            if (_connectionString == null)
            {
                throw new InvalidOperationException("Die Verbindung zur Datenbank ist nicht eingerichtet");
            }
        }

        /// <summary>
        /// Must run before TestStatementIsValid, which indexes _configurations directly and would
        /// otherwise throw KeyNotFoundException instead of an argument error.
        /// </summary>
        private void TestNamespaceIsValid(string nameSpace)
        {
            nameSpace.ArgumentIsNotNull("nameSpace");

            nameSpace.ArgumentIs(ns => _configurations.ContainsKey(ns), "nameSpace",
                "Es ist keine Konfiguration zu diesem Namensraum gespeichert \"" + nameSpace + "\"");
        }

        private void TestStatementIsValid(string nameSpace, string statementName)
        {
            statementName.ArgumentIsNotNull("statementName");

            var config = _configurations[nameSpace];
            statementName.ArgumentIs(sn => config.StatementExists(sn), "statementName",
                "Es existiert kein Statement mit dem Namen \"" + statementName + "\" im Namensraum \"" + nameSpace + "\"");
        }

        /// <summary>
        /// The order of the checks matters, because bool, Enum and DateTime are all IConvertible
        /// and would otherwise pass through unchanged by the later IConvertible branch.
        /// </summary>
        private static object ToConvertible(object parameter)
        {
            if (parameter == null)
            {
                return DBNull.Value;
            }

            // A bool becomes the text "True" or "False".
            if (parameter is bool)
            {
                return parameter.ToString();
            }
            // An enum is sent by its member name, so a value without a defined name yields null
            // from Enum.GetName.
            if (parameter is Enum)
            {
                return Enum.GetName(parameter.GetType(), parameter);
            }

            // Formatted with DB_FORMAT_DATETIME, so 5 March 2021 14:07:09 becomes "2021-03-05
            // 14:07:09".
            if (parameter is DateTime)
            {
                return ((DateTime)parameter).ToString(DB_FORMAT_DATETIME);
            }

            if (parameter is DateTime?)
            {
                return ((DateTime?)parameter).Value.ToString(DB_FORMAT_DATETIME);
            }
            if (parameter is IConvertible)
            {
                return parameter;
            }
            // An object carrying an Id is sent as that Id rather than as the object itself.
            if (parameter is IIdObject)
            {
                return ((IIdObject)parameter).Id;
            }

            // Only the dictionary values are written, never the keys; each value is converted
            // recursively, escaped and single-quoted, giving "('x', 'y')", and an empty dictionary
            // gives "()".
            if (parameter is IDictionary)
            {

                var map = new StringBuilder("(");

                var enumerator = ((IDictionary)parameter).GetEnumerator();
                var whileCondition = enumerator.MoveNext();
                while (whileCondition)
                {
                    // write values as string
                    map.Append('\'');
                    map.Append(MySqlHelper.EscapeString(Convert.ToString(ToConvertible(enumerator.Value))));
                    map.Append('\'');

                    whileCondition = enumerator.MoveNext();
                    if (whileCondition)
                    {
                        map.Append(", ");
                    }
                }

                map.Append(")");

                return map.ToString();
            }

            // Byte arrays are tested before the IEnumerable branch, so binary data stays a byte
            // array instead of becoming a quoted list.
            if (parameter is byte[])
            {
                return parameter;
            }
            // The list is built the same way as the dictionary text, so {1, "a"} becomes "('1',
            // 'a')", and nested collections are converted recursively before being quoted.
            if (parameter is IEnumerable)
            {
                var list = new StringBuilder("(");

                var enumerator = ((IEnumerable)parameter).GetEnumerator();
                var whileCondition = enumerator.MoveNext();
                while (whileCondition)
                {
                    // write values as string
                    list.Append('\'');
                    list.Append(MySqlHelper.EscapeString(Convert.ToString(ToConvertible(enumerator.Current))));
                    list.Append('\'');

                    whileCondition = enumerator.MoveNext();
                    if (whileCondition)
                    {
                        list.Append(", ");
                    }
                }

                list.Append(")");

                return list.ToString();
            }

            // Anything left over is sent as its ToString text.
            return parameter.ToString();
        }

        /// <summary>
        /// A null Active value leaves _connectionString null, which blocks statement calls until
        /// another connection becomes active.
        /// </summary>
        private void UpdateConnectionString()
        {
            var info = PluginDbConnection.Active;
            _connectionString = info != null ? GetConnectionString(info) : null;
        }

        private void OnDatabaseClosed()
        {
            DatabaseClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
