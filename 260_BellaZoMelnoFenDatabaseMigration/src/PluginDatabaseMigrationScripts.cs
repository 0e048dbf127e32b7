/*
 * Supplies this plugin's database migrations as a lazily built sequence of Migration records, each
 * carrying one fixed solution name, a date, a number and script text taken from the assembly's
 * resources.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.DatabaseMigrationScripts.Properties;
using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.DatabaseMigrationScripts
{

    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts, IPlugin
    {
        /// <summary>
        /// Shared by every migration yielded below, so all the scripts fall under one solution.
        /// </summary>
        private const String _SOLUTION = "MelnoFen";

        /// <summary>
        /// Uses yield return, so each enumeration creates fresh Migration objects, one at a time,
        /// in the listed order.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            //initialization
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2012, 1, 1), Number = 0, Script = Resources.Initialization };
            // Several entries share a Number value, so here only Date tells them apart.
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 5, 20), Number = 0, Script = Resources.Migration20130520 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2013, 10, 9), Number = 1, Script = Resources.Migration201310091 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2020, 8, 28), Number = 1, Script = Resources.Migration202008271 };
            yield return new Migration { Solution = _SOLUTION, Date = new DateTime(2020, 9, 7), Number = 1, Script = Resources.Migration202009071 };
        }

    }

}
