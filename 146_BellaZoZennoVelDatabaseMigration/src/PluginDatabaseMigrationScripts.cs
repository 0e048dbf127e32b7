using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.ZennoVel.DatabaseMigrationScripts.Properties;

namespace BellaZo.ZennoVel.DatabaseMigrationScripts
{
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        #region Constants

        private const string _SOLUTION = "ZennoVel";

        #endregion Constants

        /// <summary>
        /// Yields lazily; the reminder's report template runs after MelnoFen's report template
        /// tables (2013-10-09, 2020-09-07), as the migrations run by date.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2026, 12, 14), Number = 1, Script = Resources.Migration202612141 };
        }
    }
}
