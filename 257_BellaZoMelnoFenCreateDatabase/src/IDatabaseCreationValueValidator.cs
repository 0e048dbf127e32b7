namespace BellaZo.MelnoFen.CreateDatabase
{
    /// <summary>
    /// Checks the values for a new database against the server with the administrator's login
    /// (Server, Port, User, Password).
    /// </summary>
    public interface IDatabaseCreationValueValidator
    {
        string Password { get; set; }

        uint? Port { get; set; }

        string Server { get; set; }

        string User { get; set; }

        bool ExistsDatabase(string database);

        bool ExistsUser(string user);

        bool IsAllowedToCreateDatabase();

        bool IsValidDatabaseConnection();
    }
}
