using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Creates a database with every migration and grants the program's user access to it.
    /// </summary>
    public interface IPluginDatabaseCreation : IPlugin
    {
        event EventHandler<ProgressEventArgs> CreationProgress;

        /// <param name="connectionInfo">the new database and the administrator's login</param>
        /// <returns>true when the database was created</returns>
        bool CreateDatabase(DatabaseConnectionInfo connectionInfo, string backendUserName, string backendPassword);
    }
}
