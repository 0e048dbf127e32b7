/*
 * Supplies the database migration scripts for a single solution as a lazily produced sequence of
 * Migration objects, each pairing a date with script text read from the project's resources.
 * Entries are yielded in ascending date order, and every one carries the same solution name.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.DatabaseMigrationScripts.Properties;

namespace BellaZo.Base.DatabaseMigrationScripts
{
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        /// <summary>
        /// Shared by every yielded migration, so all of this plugin's scripts are grouped under one
        /// solution value.
        /// </summary>
        private const string _SOLUTION = "BellaZo";

        /// <summary>
        /// An iterator, so each enumeration builds fresh Migration objects and reads each Script
        /// resource only as the caller advances.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2012, 1, 1), Script = Resources.Initialization };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 6, 24), Script = Resources.Migration201306241 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 6, 25), Script = Resources.Migration201306251 };
            // This entry has the same date as the one before it, so Number = 2 tells the two
            // apart; every other entry leaves Number unset.
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 6, 25), Number = 2, Script = Resources.Migration201306252 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 7, 3), Script = Resources.Migration201307031 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 10, 14), Script = Resources.Migration201310141 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 12, 5), Script = Resources.Migration201312051 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 12, 9), Script = Resources.Migration201312091 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2014, 2, 11), Script = Resources.Migration201402111 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2014, 5, 19), Script = Resources.Migration201405191 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2014, 8, 21), Script = Resources.Migration201408121 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2015, 5, 26), Script = Resources.Migration201505261 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2016, 11, 14), Script = Resources.Migration201611141 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2016, 11, 17), Script = Resources.Migration201611171 };
        }
    }
}
