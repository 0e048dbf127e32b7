using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Finanzamt.ModelZMLink
{
    /// <summary>
    /// The tables of the Finanzamt parts: the percent accounts of the recapitulative statement
    /// (zm_link) and the accounts of the Kennziffern of the advance VAT return (ustva_link).
    /// </summary>
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        private const string _SOLUTION = "Finanzamt";

        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 1, 1), Script = Properties.Resources.Initialization };
        }
    }
}
