using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.Connectors.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Model
{
    /// <summary>
    /// The tables of the links of accounts and clients to contacts.
    /// </summary>
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        private const string _SOLUTION = "Connectors";

        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 1, 1), Script = Resources.Initialization };
        }
    }
}
