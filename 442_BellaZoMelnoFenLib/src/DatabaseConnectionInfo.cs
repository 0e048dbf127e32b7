namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A named connection to a database: server, port, database and login. Stored and exchanged
    /// as XML (XmlSerializer).
    /// </summary>
    public class DatabaseConnectionInfo
    {
        public DatabaseConnectionInfo()
        {
        }

        public DatabaseConnectionInfo(DatabaseConnectionInfo info)
            : this(info.Name, info.DataBase, info.Host, info.Port, info.UserName, info.Password)
        {
        }

        public DatabaseConnectionInfo(string name, string dataBase, string host, ushort port, string userName, string password)
            : this(name, dataBase, host, (ushort?)port, userName, password)
        {
        }

        private DatabaseConnectionInfo(string name, string dataBase, string host, ushort? port, string userName, string password)
        {
            Name = name;
            DataBase = dataBase;
            Host = host;
            Port = port;
            UserName = userName;
            Password = password;
        }

        public string DataBase { get; set; }

        public string Host { get; set; }

        /// <summary>
        /// True when name, database, server and user are given.
        /// </summary>
        public bool IsSufficient =>
            !Name.IsNullOrWhiteSpace() && !DataBase.IsNullOrWhiteSpace() && !Host.IsNullOrWhiteSpace() && !UserName.IsNullOrWhiteSpace();

        public string Name { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The server's port; null for the default port.
        /// </summary>
        public ushort? Port { get; set; }

        public string UserName { get; set; }

        public DatabaseConnectionInfo Clone() => new DatabaseConnectionInfo(this);

        public override string ToString() => Name;
    }
}
