/*
 * Supplies the migration records for the Budget solution as a lazily produced sequence, each
 * pairing a date, an optional number and script text from the embedded resources. Callers that
 * enumerate it see the entries in the fixed order written here.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.Budget.DatabaseMigrationScripts.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.DatabaseMigrationScripts
{
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        #region Constantes

        /// <summary>
        /// Tags every migration this plugin yields with the same solution.
        /// </summary>
        private const string _SOLUTION = "Budget";

        #endregion

        /// <summary>
        /// Built with yield return, so each Migration is created only when enumeration reaches it,
        /// and every enumeration creates fresh objects.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2012, 1, 1), Number = 11, Script = Resources.Initialization };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 5, 28), Script = Resources.Migration201305281 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 5, 29), Script = Resources.Migration201305291 };
            // Shares its date with the previous entry, and its explicit Number of 2 tells the two
            // apart.
            yield return new Migration { Solution = _SOLUTION, Number = 2, Date = new DateTime(2013, 5, 29), Script = Resources.Migration201305292 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 6, 12), Script = Resources.Migration201306121 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 6, 13), Script = Resources.Migration201306131 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2014, 3, 5), Script = Resources.Migration201403051 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2020, 9, 1), Script = Resources.Migration202009011 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2020, 9, 4), Script = Resources.Migration202009041 };
        }
    }
}
