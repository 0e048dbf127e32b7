/*
 * Lists the database scripts for the DatevIO solution as Migration records, in ascending date
 * order, starting with the initialization script. Each record carries the shared solution name, a
 * date and script text read from the project's resources.
 */
using System;
using System.Collections.Generic;

using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

using BellaZo.IO.Datev.DatabaseMigrationScripts.Properties;

namespace BellaZo.IO.Datev.DatabaseMigrationScripts
{
    public sealed class PluginMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        /// <summary>
        /// Shared by every yielded migration, so changing it changes the Solution value on all
        /// seven records.
        /// </summary>
        private const string _SOLUTION = "DatevIO";

        /// <summary>
        /// Because this is an iterator, each enumeration builds new Migration objects lazily rather
        /// than returning a stored list.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            // This is the only entry that sets Number (12); the others leave Number at its
            // default.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2012, 1, 1),
                Number = 12,
                Script = Resources.Initialization
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 11, 11),
                Script = Resources.Migration201411111
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2015, 5, 20),
                Script = Resources.Migration201505201
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2019, 12, 5),
                Script = Resources.Migration201912051
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2020, 7, 31),
                Script = Resources.Migration202007311
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2020, 8, 18),
                Script = Resources.Migration202008181
            };
            // The dates rise through the whole sequence, so a new script added after this entry
            // keeps that order.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2020, 8, 25),
                Script = Resources.Migration202008251
            };
        }
    }
}
