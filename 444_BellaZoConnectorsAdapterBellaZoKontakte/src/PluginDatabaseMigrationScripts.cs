/*
 * Supplies this adapter's database migrations: a single one, whose script is the Initialization
 * resource, under the solution name below.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.Connectors.Adapter.BellaZoKontakte.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Adapter.BellaZoKontakte
{
    /// <summary>
    /// The tables of the program's own contacts.
    /// </summary>
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        /// <summary>
        /// Every migration of this adapter carries this name together with its date.
        /// </summary>
        private const string _SOLUTION = "Connectors.BellaZoKontakte";

        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 1, 1), Script = Resources.Initialization };
        }
    }
}
