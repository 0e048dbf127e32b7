/*
 * Supplies the Documents solution's database migration scripts through
 * IPluginDatabaseMigrationScripts. GetMigrations builds each Migration lazily as an iterator. Each
 * one gets the shared solution name, a date and script text read from the project's resources.
 * They are yielded in ascending date order.
 */
namespace BellaZo.Documents.DatabaseMigrationScripts
{
    using System;
    using System.Collections.Generic;

    using global::MelnoFen.Kernel.Classes;

    using BellaZo.MelnoFen.Lib;

    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        /// <summary>
        /// Every yielded Migration carries this same solution name, so changing it relabels all
        /// eight entries at once.
        /// </summary>
        private const string _SOLUTION = "Documents";

        /// <summary>
        /// Because this is an iterator, nothing is built until a caller enumerates it, and each
        /// enumeration creates new Migration objects.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            yield return new Migration
                             {
                                 Solution = _SOLUTION,
                                 Date = new DateTime(2013, 7, 2),
                                 Script = Properties.Resources.Migration201307021
                             };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 7, 17),
                Script = Properties.Resources.Migration201307171
            };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 7, 19),
                Script = Properties.Resources.Migration201307191
            };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 8, 1),
                Script = Properties.Resources.Migration201308011
            };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 8, 5),
                Script = Properties.Resources.Migration201308051
            };

            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2019, 11, 20),
                Script = Properties.Resources.Migration201911201
            };

            // This entry and the next also set IntermediateCanAccept; the six earlier ones leave
            // it unset.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2024, 1, 31),
                Script = Properties.Resources.Migration202401311,
                IntermediateCanAccept = true
            };

            // This is the last and newest entry, which keeps the sequence sorted by date.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2025, 1, 9),
                Script = Properties.Resources.Migration202501091,
                IntermediateCanAccept = true
            };
        }
    }
}
