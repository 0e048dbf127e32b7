/*
 * Exposes the embedded control's entered number, name, description and linked assessment item as
 * read-only properties, read from the control on every access rather than stored in the form.
 */
using System.Windows.Forms;
using BellaZo.GARVALIA.Lib;
using static BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.GARVALIA.CreateInventoryCard
{
	partial class FormCreateInventoryCard
	{
		public string ValueDescription => _controlCreateInventoryCard.ValueDescription;
		public string ValueName => _controlCreateInventoryCard.ValueName;
		public string ValueNumber => _controlCreateInventoryCard.ValueNumber;

		public AssessmentItem ValueParentAssessmentItem
			=> _controlCreateInventoryCard.ValueAssessmentItemLink;
	}
}
