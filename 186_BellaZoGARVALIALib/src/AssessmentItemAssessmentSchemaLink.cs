/*
 * Pairs an assessment item with an assessment schema. Both are required by the constructor and are
 * set only there, while the deletion state comes from the UserDeletableObject base.
 */
namespace BellaZo.GARVALIA.Lib
{
	public class AssessmentItemAssessmentSchemaLink : MelnoFen.Lib.UserDeletableObject
	{
		public AssessmentItemAssessmentSchemaLink(IAssessmentItemBase assessmentItem, BellaZo.Base.Lib.Assessment assessmentSchema)
		{
			MelnoFen.Lib.Condition.ArgumentIsNotNull(assessmentItem, nameof(assessmentItem));
			MelnoFen.Lib.Condition.ArgumentIsNotNull(assessmentSchema, nameof(assessmentSchema));
			AssessmentItem = assessmentItem;
			AssessmentSchema = assessmentSchema;
		}

		public IAssessmentItemBase AssessmentItem { get; private set; }

		public BellaZo.Base.Lib.Assessment AssessmentSchema { get; private set; }
	}
}
