/*
 * Read-only data of an assessment item: it points back to the item it belongs to and carries the
 * item's migration text.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using BellaZo.MelnoFen.Lib;
using Resources = BellaZo.GARVALIA.Lib.Properties.Resources;

namespace BellaZo.GARVALIA.Lib
{
	public interface IAssessmentItemData :  INumberNameDescriptionObject, IUserCreatedObject
	{
		[Display(Name = nameof(Resources.DisplayNameControlAmountContainer), ResourceType = typeof(Resources))]
		IAssessmentItemBase AssessmentItem { get; }

		string AdditionalMigrationData { get; }
	}
}
