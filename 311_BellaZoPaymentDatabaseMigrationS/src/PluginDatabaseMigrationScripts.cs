/*
 * Supplies the ordered set of database migration scripts for the payment solution, as a plugin
 * implementing the kernel library's migration-scripts interface. GetMigrations is an iterator:
 * each enumeration builds fresh Migration objects, tags every one with the same solution constant,
 * and reads each script's text from the embedded Resources class only when that item is reached.
 * Entries come out in ascending Date order, so a consumer reading them in sequence gets the oldest
 * script first.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Payment.DatabaseMigrationScripts.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.DatabaseMigrationScripts
{
    /// <summary>
    /// Sealed and stateless apart from the constant below, so any number of callers can enumerate
    /// GetMigrations independently without affecting each other.
    /// </summary>
    public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
    {
        /// <summary>
        /// Single tag shared by every entry, so all migrations here are grouped under one solution;
        /// changing it renames the group for all of them at once.
        /// </summary>
        private const string _SOLUTION = "Payment";

        /// <summary>
        /// Runs lazily: no Migration is created and no resource is read until the caller
        /// enumerates, and a caller that stops early never touches the later scripts. Each new
        /// enumeration repeats the work and yields new objects.
        /// </summary>
        public IEnumerable<Migration> GetMigrations()
        {
            // The first entry is the only one that sets Number; every entry after it leaves Number
            // at its default.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2012, 1, 1),
                Number = 4,
                Script = Resources.Initialization
            };
            // Every entry after the first sets only Solution, Date and Script. New entries belong
            // at the end with a Date later than the last one, so the sequence stays in ascending
            // Date order.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 5, 24),
                Script = Resources.Migration201305241
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 9, 17),
                Script = Resources.Migration201309171
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 9, 19),
                Script = Resources.Migration201309191
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 10, 14),
                Script = Resources.Migration201310141
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 10, 31),
                Script = Resources.Migration201310311
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2013, 11, 19),
                Script = Resources.Migration201311191
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 2, 17),
                Script = Resources.Migration201402171
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 3, 3),
                Script = Resources.Migration201403031
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 3, 18),
                Script = Resources.Migration201403181
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 3, 19),
                Script = Resources.Migration201403191
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 6, 5),
                Script = Resources.Migration201406051
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2014, 11, 5),
                Script = Resources.Migration201411051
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
                Date = new DateTime(2015, 1, 30),
                Script = Resources.Migration201501301
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2015, 2, 4),
                Script = Resources.Migration201502041
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2015, 6, 16),
                Script = Resources.Migration201506161
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2015, 6, 23),
                Script = Resources.Migration201506231
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2015, 7, 13),
                Script = Resources.Migration201507131
            };
            // The Date values are not evenly spaced and several fall only days apart, so position
            // in the sequence, not the size of the gap, decides which script comes first.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2017, 1, 3),
                Script = Resources.Migration201701031
            };
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2019, 12, 5),
                Script = Resources.Migration201912051
            };
            // Only this final entry sets IntermediateCanAccept to true; every earlier entry leaves
            // it unset.
            yield return new Migration
            {
                Solution = _SOLUTION,
                Date = new DateTime(2025, 5, 7),
                Script = Resources.Migration202505071,
                IntermediateCanAccept = true
            };
        }
    }
}
