/*
 * Persists wage elements using ConfigWageElement. UpdateDependedData then loads wage element data
 * and wage-code links, and the models for both attach each loaded object to its element.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.Model
{
	public class PluginModelWageElement : PluginModelDeletable <WageElement>
	{
		#region Construction
		public PluginModelWageElement () : base ()
		{
			Config = Properties.Resources.ConfigWageElement;
		}

		#endregion

		#region Protected methods
		protected override void UpdateDependedData ()
		{
			Load <WageElementData>				();
			Load <WageCodeWageElementLink>		();
		}

		#endregion
	}
}
