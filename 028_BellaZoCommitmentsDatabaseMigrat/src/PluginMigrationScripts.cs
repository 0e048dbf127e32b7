/*
 * Supplies the Commitments plugin's database migration scripts to the host as a lazily enumerated
 * sequence. Each entry pairs the shared solution tag with a date, a number and script text read
 * from the embedded resources.
 */
namespace BellaZo.Commitments.DatabaseMigrationScripts
{
    #region using directives

    using global::MelnoFen.Kernel.Classes;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Commitments.DatabaseMigrationScripts.Properties;
    using System.Collections.Generic;
    using System;

    #endregion


    /// <summary>
    /// This class lists all database migration scripts, ordered by date and number.
    /// </summary>
    public sealed class PluginMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        #region Constants

        /// <summary>
        /// Stamped on every migration yielded below, so all four entries share one solution tag.
        /// </summary>
        private const string _SOLUTION = "Commitments";

        #endregion


        #region IMigrationScripts interface implementation

        /// <summary>
        /// Iterator method: no Migration is built until a caller enumerates, and each enumeration
        /// creates new objects, earliest date first.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            // Number 5 here and 1 elsewhere shows that the number is only meaningful together with
            // its date, not as a global counter.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(year: 2012, month: 1, day: 1),
                Number = 5,
                Script = Resources.Initialization
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(year: 2013, month: 6, day: 25),
                Number = 1,
                Script = Resources.Migration201306251
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(year: 2013, month: 12, day: 10),
                Number = 1,
                Script = Resources.Migration201312101
            };
            // Last yield, so enumeration ends after this entry and a full pass returns exactly
            // four migrations.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(year: 2014, month: 8, day: 29),
                Number = 1,
                Script = Resources.Migration201408291
            };
        }

        #endregion
    }
}
