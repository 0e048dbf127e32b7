/*
 * Compares migrations supplied by plugins (provided) with migrations recorded in the database
 * (executed). It decides which provided migrations still need to run and whether the database is
 * ahead of the application. Fill both lists through the Add methods first, because every property
 * reads them afresh.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.DatabaseCreationAndMigration
{
    public sealed class MigrationResolver
    {
        #region Fields

        private readonly List<Migration> _executed = new List<Migration>();

        private readonly List<Migration> _provided = new List<Migration>();
        /// <summary>
        /// When true, executed migrations flagged IntermediateCanAccept are left out of the
        /// application-update check.
        /// </summary>
        public bool IntermediateCanAccept;

        #endregion

        #region Properties

        public bool IsCurrent => !IsMigrationRequired && !IsApplicationUpdateRequired;

        public bool IsMigrationRequired => AnyNotExecutedMigrations();

        public bool IsApplicationUpdateRequired => AnyUnknownMigrationExecutedInKnownSolution();

        #endregion

        #region Others

        public void AddExecuted(IEnumerable<Migration> executed)
        {
            _executed.AddRange(executed);
        }

        public void AddProvided(IEnumerable<Migration> provided)
        {
            _provided.AddRange(provided);
        }

        public IEnumerable<Migration> GetRequiredMigrations()
        {
            // This is a lazy query, so it is re-evaluated on each enumeration. The oldest Date
            // comes first and Number breaks ties.
            return _provided.Where(IsRequired).OrderBy(m => m.Date).ThenBy(m => m.Number);
        }

        private bool AnyNotExecutedMigrations()
        {
            return _provided.Any(IsRequired);
        }

        private bool AnyUnknownMigrationExecutedInKnownSolution()
        {
            // True when an executed migration belongs to a solution that the provided set knows,
            // yet no provided migration matches it: the database holds work this application does
            // not ship.
            if (IntermediateCanAccept)
                return _executed.WhereNot(em => em.IntermediateCanAccept).Any(em =>
                    _provided.Any(pm => pm.Match(em.Solution)) && _provided.None(pm => pm.Match(em)));

            return _executed.Any(em =>
                _provided.Any(pm => pm.Match(em.Solution)) && _provided.None(pm => pm.Match(em)));
        }

        /// <summary>
        /// A provided migration is required only if no executed migration matches it and no
        /// executed migration of its solution is newer than it.
        /// </summary>
        private bool IsRequired(Migration m)
        {
            return _executed.None(e => e.Match(m)) &&
                   _executed.None(e => e.Solution == m.Solution && e.IsNewerThan(m));
        }

        #endregion
    }
}
