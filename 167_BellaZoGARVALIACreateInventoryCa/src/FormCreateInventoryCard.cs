/*
 * Dialog for creating an inventory card: Set hands the proceeding and optional assessment item to
 * the embedded control, and each Changed event from that control re-runs UpdateCanAccept, which
 * allows acceptance only when the fields are savable and an assessment item link is assigned.
 */
using BellaZo.GARVALIA.CreateInventoryCard.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using static BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.GARVALIA.CreateInventoryCard
{
	public partial class FormCreateInventoryCard : FormDialog
	{
		public FormCreateInventoryCard()
		{
			InitializeComponent();
		}

		protected override void UpdateCanAccept()
		{
			// Field validity is checked first, so the control's own status message wins over the
			// missing-link hint.
			if (!_controlCreateInventoryCard.AreNumberNameDescriptionSavable)
			{
				CanNotAccept(_controlCreateInventoryCard.StatusNotSavable);
				return;
			}
			if (!_controlCreateInventoryCard.IsAssessmentItemLinkAssigned)
			{
				CanNotAccept(Resources.StatusSelectAssessmentItem);
				return;
			}
			CanAccept(Resources.StatusReady);
		}

		private void ControlCreateInventoryCard_Changed(object sender, System.EventArgs e)
		{
			UpdateCanAccept();
		}

		public void Set(
			IProceeding proceeding,
			IAssessmentItem assessmentItem)
		{
			Condition.ArgumentIsNotNull(proceeding, nameof(proceeding));
			// The predicate accepts null or an exclusive assessment item.
			Condition.ArgumentIs(
				assessmentItem,
				ai => ai == null || ai.IsExclusiveAssessmentItem,
				nameof(assessmentItem),
				"");

			_controlCreateInventoryCard.Set(proceeding, assessmentItem);
		}
	}
}
