/*
 * Provides the database migration scripts for the "Mapping" solution as a lazily yielded sequence
 * of Migration records, in ascending date order, each pairing a date and number with script text
 * read from the assembly's resources.
 */
using System;
using System.Collections.Generic;


using MelnoFen.Kernel.Classes;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.DatabaseMigrationScripts {

	public sealed class PluginDatabaseMigrationScripts : Plugin, IPluginDatabaseMigrationScripts {
		/// <summary>
		/// Every Migration yielded below is stamped with this value, so all four share one solution
		/// tag.
		/// </summary>
		private const string _SOLUTION = "Mapping";

		#region IPluginDatabaseMigrationScripts Members

		/// <summary>
		/// As an iterator, each Migration is built only when the caller advances the enumeration.
		/// </summary>
		public IEnumerable<Migration> GetMigrations() {

			yield return new Migration {
				Date = new DateTime(2012, 1, 1),
				Number = 3,
				Script = Properties.Resources.Initialization,
				Solution = _SOLUTION
			}; // new Migration

			yield return new Migration {
				Date = new DateTime(2013, 6, 24),
				Number = 1,
				Script = Properties.Resources.Migration201306241,
				Solution = _SOLUTION
			}; // new Migration

			yield return new Migration {
				Date = new DateTime(2013, 6, 26),
				Number = 1,
				Script = Properties.Resources.Migration201306261,
				Solution = _SOLUTION
			}; // new Migration

			yield return new Migration {
				Date = new DateTime(2014, 8, 14),
				Number = 1,
				Script = Properties.Resources.Migration201408141,
				Solution = _SOLUTION
			}; // new Migration
		} // GetMigrations

		#endregion
	} // class PluginDatabaseMigrationScripts
} // namespace BellaZo.Mapping.DatabaseMigrationScripts
