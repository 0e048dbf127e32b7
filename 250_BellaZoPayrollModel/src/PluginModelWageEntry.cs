/*
 * Maps WageEntry rows to objects and back, with the configuration taken from ConfigWageEntry.
 * Column 1 is a payroll id, column 2 a wage element id and column 3 the decimal amount, in the
 * order that ObjectToInsertParams writes them. After a select or an insert, each entry is added to
 * its payroll.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageEntry : PluginModel<WageEntry>
	{
		#region Construction
		public PluginModelWageEntry () :base ()
		{
			Config = Properties.Resources.ConfigWageEntry;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (WageEntry wageEntry)
		{
			AssureParency (wageEntry);
		}

		protected override void AfterSelect (WageEntry wageEntry)
		{
			AssureParency (wageEntry);
		}

		protected override object[] ObjectToInsertParams (WageEntry wageEntry)
		{
			return new Object [] { wageEntry.Payroll, wageEntry.Element, wageEntry.Amount };
		}

		protected override WageEntry RowToObject ()
		{
			Lib.Payroll		payroll	= Lookup <Lib.Payroll>	(ReadInt (1));
			WageElement		element	= Lookup <WageElement>	(ReadInt (2));
			decimal			amount	= ReadDecimal (3);

			return new WageEntry (payroll, element, amount);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Calls Add on the payroll so that the entry is reachable from it.
		/// </summary>
		static void AssureParency (WageEntry wageEntry)
		{
			wageEntry.Payroll.Add (wageEntry);
		}

		#endregion
	}
}
