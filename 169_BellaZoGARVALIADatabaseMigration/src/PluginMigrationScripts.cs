/*
 * Supplies the GARVALIA solution's database migrations to the host as a lazily yielded sequence,
 * where each Migration pairs a date with script text taken from the assembly resources.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.DatabaseMigrationScripts.Properties;


namespace BellaZo.GARVALIA.DatabaseMigrationScripts
{
    public sealed class PluginMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        #region IPluginDatabaseMigrationScripts Members

        /// <summary>
        /// Solution tag set on every migration yielded below.
        /// </summary>
        const string _SOLUTION = "GARVALIA";

        /// <summary>
        /// Iterator: each Migration is built only when enumeration reaches it, in the order
        /// written: initialization first, then the 2014 scripts.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2012, 1, 1),
                Number = 6,
                Script = Resources.Initialization
            };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 2, 12),
                Number = 6,
                Script = Resources.Migration201402121
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 5, 26),
                Script = Resources.Migration201405261
            };
        }

        #endregion
    }
}
