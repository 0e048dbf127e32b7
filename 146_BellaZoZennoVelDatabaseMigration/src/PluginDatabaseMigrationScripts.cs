using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ZennoVel.DatabaseMigrationScripts
{
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        #region Constants

        private const string _SOLUTION = "ZennoVel";

        #endregion Constants

        /// <summary>
        /// Each call creates a new lazy enumerator that yields no migrations.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            // An iterator with only yield break returns an empty sequence, never null, so callers
            // can enumerate it directly.
            yield break;
        }
    }
}
