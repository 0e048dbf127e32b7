/*
 * Persists named data rows for a wage element, with the configuration taken from
 * ConfigWageElementData. The element id in column 1 is resolved through PluginModelFacade.Lookup,
 * and column 2 is the name. After a select or an insert, each data object is added to its element
 * unless the element already contains it.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageElementData : PluginModel<WageElementData>
	{
		#region Construction
		public PluginModelWageElementData () :base ()
		{
			Config = Properties.Resources.ConfigWageElementData;
		}

		#endregion

		#region Protected methods
		protected override void AfterInsert (WageElementData data)
		{
			AssureParency (data);
		}

		protected override void AfterSelect (WageElementData data)
		{
			AssureParency (data);
		}

		protected override object[] ObjectToInsertParams (WageElementData data)
		{
			// The name is passed through LeftMax(200) before it is written.
			return new object [] { data.Element, data.Name.LeftMax(200) };
		}

		protected override WageElementData RowToObject ()
		{
			int elementId = ReadInt (1);
			WageElement element = PluginModelFacade.Lookup <WageElement> (elementId);
			string name = ReadString (2);

			return new WageElementData (element, name);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// The Contains check means that a repeated call for the same object adds it to the element
		/// only once.
		/// </summary>
		static void AssureParency (WageElementData data)
		{
			if (! data.Element.Contains (data))
			{
				data.Element.Add (data);
			}
		}

		#endregion
	}
}
