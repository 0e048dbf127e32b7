using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The database connections of the user: the stored list, the default one offered at the start
    /// and the active one the program works on.
    /// </summary>
    public interface IPluginDbConnection : IPlugin
    {
        event EventHandler ActiveChanged;

        DatabaseConnectionInfo Active { get; set; }

        DatabaseConnectionInfo Default { get; set; }

        /// <summary>
        /// Adds the connection to the list; with replace, a stored connection of the same name
        /// gives way to it.
        /// </summary>
        void Add(DatabaseConnectionInfo info, bool replace);

        void Delete(DatabaseConnectionInfo info);

        IEnumerable<DatabaseConnectionInfo> GetInfos();

        /// <summary>
        /// Stores the list and the default connection.
        /// </summary>
        void Save();
    }
}
