using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.Lib
{
	public static class AssessmentItemEnumerableExtension
	{
		/// <summary>
		/// The items still in inventory on the day: those without retirement, or retired after it.
		/// </summary>
		public static IEnumerable<IAssessmentItem> WhereInInventory(this IEnumerable<IAssessmentItem> assessmentItems, DateTime inventoryOn) =>
			assessmentItems.Where(ai => ai.InInventoryOn(inventoryOn));
	}
}
