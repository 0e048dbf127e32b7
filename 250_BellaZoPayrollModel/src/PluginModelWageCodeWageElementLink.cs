/*
 * Persists links between a wage element and a string wage code, with the configuration taken from
 * ConfigWageCodeWageElementLink. Column 1 is a wage element id resolved through Lookup, and column
 * 2 is read as the code string. After a select or an insert, each link is added to its wage
 * element.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageCodeWageElementLink : PluginModelDeletable<WageCodeWageElementLink>
	{
		#region Construction
		public PluginModelWageCodeWageElementLink () : base ()
		{
			Config = Properties.Resources.ConfigWageCodeWageElementLink;
		}

		#endregion

		#region Protected methods
		protected override WageCodeWageElementLink RowToObject ()
		{
			return new WageCodeWageElementLink (Lookup<WageElement>(ReadInt (1)), ReadString (2));
		}

		protected override object[] ObjectToInsertParams (WageCodeWageElementLink link)
		{
			return new object [] { link.WageElement, link.WageCode };
		}

		protected override void AfterInsert (WageCodeWageElementLink link)
		{
			AddToWageElement (link);
		}

		protected override void AfterSelect (WageCodeWageElementLink link)
		{
			AddToWageElement (link);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Calls Add on the element so that the link is reachable from it.
		/// </summary>
		static void AddToWageElement (WageCodeWageElementLink link)
		{
			link.WageElement.Add (link);
		}

		#endregion
	}
}
