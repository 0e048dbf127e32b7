// Stand-in for MySqlBackup.NET's MySql.Data build (assembly MySqlBackup), written for this project
// from its callers (283): NuGet serves only the MySqlConnector build, so this class takes the
// MySql.Data command of its caller and hands the export and import on to
// MySqlBackup.NET.MySqlConnector over a MySqlConnector connection to the same server.
using System;
using System.IO;
using Connector = global::MySqlConnector;

namespace MySql.Data.MySqlClient
{
    public class MySqlBackup : IDisposable
    {
        public delegate void exportProgressChange(object sender, ExportProgressArgs e);

        public delegate void exportComplete(object sender, ExportCompleteArgs e);

        public delegate void importProgressChange(object sender, ImportProgressArgs e);

        private Connector.MySqlBackup _running;

        public MySqlBackup(MySqlCommand cmd)
        {
            Command = cmd;
        }

        public event exportProgressChange ExportProgressChanged;

        public event exportComplete ExportCompleted;

        public event importProgressChange ImportProgressChanged;

        public MySqlCommand Command { get; }

        public ExportInformations ExportInfo { get; } = new ExportInformations();

        public ImportInformations ImportInfo { get; } = new ImportInformations();

        public void ExportToTextWriter(TextWriter writer)
        {
            Run(backup =>
            {
                backup.ExportInfo.MaxSqlLength = ExportInfo.MaxSqlLength;
                backup.ExportInfo.GetTotalRowsMode = ExportInfo.GetTotalRowsBeforeExport
                    ? Connector.GetTotalRowsMethod.SelectCount
                    : Connector.GetTotalRowsMethod.Skip;
                backup.ExportProgressChanged += (s, e) => ExportProgressChanged?.Invoke(this, new ExportProgressArgs(
                    e.CurrentTableName, e.TotalRowsInCurrentTable, e.CurrentRowIndexInCurrentTable, e.TotalTables, e.CurrentTableIndex));
                backup.ExportCompleted += (s, e) => ExportCompleted?.Invoke(this, new ExportCompleteArgs(e.HasError, e.LastError));
                backup.ExportToTextWriter(writer);
            });
        }

        public void ImportFromTextReader(TextReader reader)
        {
            Run(backup =>
            {
                if (!string.IsNullOrEmpty(ImportInfo.TargetDatabase))
                {
                    backup.Command.Connection.ChangeDatabase(ImportInfo.TargetDatabase);
                }
                backup.ImportProgressChanged += (s, e) => ImportProgressChanged?.Invoke(this, new ImportProgressArgs(e.CurrentBytes, e.TotalBytes));
                backup.ImportFromTextReader(reader);
            });
        }

        public void StopAllProcess()
        {
            _running?.StopAllProcess();
        }

        public void Dispose()
        {
            _running?.Dispose();
        }

        /// <summary>
        /// Opens a MySqlConnector connection with the login of the caller's connection (which must
        /// keep its password in the connection string) and runs the work on it.
        /// </summary>
        private void Run(Action<Connector.MySqlBackup> work)
        {
            var source = new MySqlConnectionStringBuilder(Command.Connection.ConnectionString);
            var target = new Connector.MySqlConnectionStringBuilder
            {
                Server = source.Server,
                Port = source.Port,
                UserID = source.UserID,
                Password = source.Password,
                Database = Command.Connection.Database ?? source.Database,
                SslMode = Connector.MySqlSslMode.Preferred,
                AllowUserVariables = true,
                ConvertZeroDateTime = true
            };
            // Unlike MySqlBackup.NET, which works on the connection of the command it is given,
            // the work runs on a new connection of its own. The caller's Command never runs SQL,
            // and that connection's session state (an open transaction, temporary tables, session
            // variables) is not seen.
            using (var connection = new Connector.MySqlConnection(target.ConnectionString))
            using (var command = new Connector.MySqlCommand { Connection = connection })
            {
                connection.Open();
                using (_running = new Connector.MySqlBackup(command))
                {
                    work(_running);
                }
                _running = null;
            }
        }
    }

    /// <summary>
    /// Only these two export settings exist here and are passed on to the MySqlConnector backup;
    /// the ExportInformations of MySqlBackup.NET has many more, such as the choice of tables to
    /// export.
    /// </summary>
    public class ExportInformations
    {
        public bool GetTotalRowsBeforeExport { get; set; }

        public int MaxSqlLength { get; set; } = 5 * 1024 * 1024;
    }

    public class ImportInformations
    {
        public string TargetDatabase { get; set; }
    }

    public class ExportProgressArgs : EventArgs
    {
        public ExportProgressArgs(string currentTableName, long totalRowsInCurrentTable, long currentRowIndexInCurrentTable, int totalTables, int currentTableIndex)
        {
            CurrentTableName = currentTableName;
            TotalRowsInCurrentTable = totalRowsInCurrentTable;
            CurrentRowIndexInCurrentTable = currentRowIndexInCurrentTable;
            TotalTables = totalTables;
            CurrentTableIndex = currentTableIndex;
        }

        public string CurrentTableName { get; }

        public long TotalRowsInCurrentTable { get; }

        public long CurrentRowIndexInCurrentTable { get; }

        public int TotalTables { get; }

        public int CurrentTableIndex { get; }
    }

    public class ExportCompleteArgs : EventArgs
    {
        public ExportCompleteArgs(bool hasError, Exception lastError)
        {
            HasError = hasError;
            LastError = lastError;
        }

        public bool HasError { get; }

        public Exception LastError { get; }
    }

    public class ImportProgressArgs : EventArgs
    {
        public ImportProgressArgs(long currentBytes, long totalBytes)
        {
            CurrentBytes = currentBytes;
            TotalBytes = totalBytes;
        }

        public long CurrentBytes { get; }

        public long TotalBytes { get; }
    }
}
