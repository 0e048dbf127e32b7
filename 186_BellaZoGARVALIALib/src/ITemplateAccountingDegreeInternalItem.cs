/*
 * Versioned, cloneable template line that books a decimal percentage with a text to an internal
 * account for an assessment item.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public interface ITemplateAccountingDegreeInternalItem : IVersionedDataObject<TemplateAccountingDegreeInternalItemData>, IUserDeletableObject, IIdObject,
		ICloneable
	{
		IInternalAccount Account { get; }

		IAssessmentItemBase AssessmentItem { get; }
		
		decimal PercentBook { get; }
		
		string Text { get; }

		bool EqualsToEditableData(ITemplateAccountingDegreeInternalItem other);
	}
}
