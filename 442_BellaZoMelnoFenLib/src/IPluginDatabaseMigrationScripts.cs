using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Hands the migration scripts of one solution to the database creation and migration.
    /// </summary>
    public interface IPluginDatabaseMigrationScripts : IPlugin
    {
        IEnumerable<Migration> GetMigrations();
    }
}
