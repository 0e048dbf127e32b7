/*
 * Maps WageAccounting rows, made of a payroll, a wage element and a main account, to objects and
 * back, with the configuration taken from ConfigWageAccounting. The three columns are ids resolved
 * through Lookup, in the order that ObjectToInsertParams writes them. After a select or an insert,
 * each accounting is added to its payroll.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageAccounting : PluginModel<WageAccounting>
	{
		#region Construction
		public PluginModelWageAccounting () : base ()
		{
			Config = Properties.Resources.ConfigWageAccounting;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (WageAccounting accounting)
		{
			AssureParency (accounting);
		}

		protected override void AfterSelect (WageAccounting accounting)
		{
			AssureParency (accounting);
		}

		protected override object[] ObjectToInsertParams (WageAccounting accounting)
		{
			return new Object [] { accounting.Payroll, accounting.Element, accounting.Account };
		}

		protected override WageAccounting RowToObject ()
		{
			Lib.Payroll		payroll	= Lookup <Lib.Payroll>	(ReadInt (1));
			WageElement		element	= Lookup <WageElement>	(ReadInt (2));
			Base.Lib.IMainAccount		account	= Lookup <Base.Lib.IMainAccount>	(ReadInt (3));

			return new WageAccounting (payroll, element, account);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Calls Add on the payroll so that the accounting is reachable from it.
		/// </summary>
		static void AssureParency (WageAccounting accounting)
		{
			accounting.Payroll.Add (accounting);
		}

		#endregion
	}
}
