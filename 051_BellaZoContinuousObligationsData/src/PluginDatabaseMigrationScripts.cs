/*
 * Supplies the ContinuousObligations database migrations to the host as a lazily yielded sequence,
 * each tagged with one solution name, a date and a script stored in the project resources.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.ContinuousObligations.DatabaseMigrationScripts.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.ContinuousObligations.DatabaseMigrationScripts
{
  public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts
  {
    /// <summary>
    /// Used by every migration below, so all of them fall under one solution.
    /// </summary>
    const string _SOLUTION = "ContinuousObligations";

    /// <summary>
    /// Each enumeration builds fresh Migration objects in the written order.
    /// </summary>
    public IEnumerable<Migration> GetMigrations()
    {
      // Only this entry sets Number; the later ones leave it unset.
      yield return new Migration()
      {
        Solution = _SOLUTION,
        Date = new DateTime(2012, 1, 1),
        Number = 9,
        Script = Resources.Initialization
      };

      yield return new Migration()
      {
        Solution = _SOLUTION,
        Date = new DateTime(2013, 8, 5),
        Script = Resources.Migration201308051
      };

      yield return new Migration()
      {
        Solution = _SOLUTION,
        Date = new DateTime(2014, 7, 14),
        Script = Resources.Migration201407141
      };

      yield return new Migration()
      {
        Solution = _SOLUTION,
        Date = new DateTime(2014, 7, 30),
        Script = Resources.Migration201407301
      };
    }
  }
}
