namespace BellaZo.Payroll.DatabaseMigrationScripts
{
    #region using directives

    using global::MelnoFen.Kernel.Classes;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Payroll.DatabaseMigrationScripts.Properties;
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
        /// Every migration below is tagged with this value, so all of them belong to one module.
        /// </summary>
        private const string _SOLUTION = "Payroll";

        #endregion


        #region IMigrationScripts interface implementation

        /// <summary>
        /// Yields lazily, so nothing is built until the host enumerates. A new script goes at the
        /// end with a later date or a higher Number on the same date.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            // The baseline script: the payroll tables.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(year: 2012, month: 1, day: 1),
                Number = 7,
                Script = Resources.Initialization
            };
        }

        #endregion
    }
}
