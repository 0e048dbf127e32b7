using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public static class AssessmentItemEnumerableExtension
	{
		/// <summary>
		/// The items still in inventory on the day: those without retirement, or retired after it.
		/// </summary>
		public static IEnumerable<IAssessmentItem> WhereInInventory(this IEnumerable<IAssessmentItem> assessmentItems, DateTime inventoryOn) =>
			assessmentItems.Where(ai => ai.InInventoryOn(inventoryOn));

		/// <summary>
		/// The items with a special item (tags "SoPo ...") that are still in inventory on the day.
		/// </summary>
		public static IEnumerable<IAssessmentItem> WhereHasSpecialItemOnInventory(this IEnumerable<IAssessmentItem> assessmentItems, DateTime inventoryOn) =>
			assessmentItems.WhereInInventory(inventoryOn).Where(ai => ai.HasSpecialItem);

		/// <summary>
		/// The items retired (tag "Abgang" with its date) from begin to end, both days included.
		/// </summary>
		public static IEnumerable<IAssessmentItem> WhereRetirementInPeriod(this IEnumerable<IAssessmentItem> assessmentItems, DateTime begin, DateTime end) =>
			assessmentItems.Where(ai => ai.HasTag(Constants.TagNameRetirement)
				&& ai.GetTag(Constants.TagNameRetirement).GetValueAsDateTime() >= begin
				&& ai.GetTag(Constants.TagNameRetirement).GetValueAsDateTime() <= end);
	}
}
