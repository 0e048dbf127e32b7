/*
 * One versioned data entry for a template item: the owning item is fixed when it is built, while
 * the booked percentage and the text stay settable.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public class TemplateAccountingDegreeInternalItemData : UserCreatedObject
	{
		public TemplateAccountingDegreeInternalItemData(
			ITemplateAccountingDegreeInternalItem templateAccountingDegreeInternal,
			decimal percentBook,
			string text)
		{
			// Only the owner is checked; percentBook is not range-checked here.
			Condition.ArgumentIsNotNull(templateAccountingDegreeInternal, nameof(templateAccountingDegreeInternal));

			TemplateAccountingDegreeInternalItem = templateAccountingDegreeInternal;
			PercentBook = percentBook;
			Text = text;
		}

		public decimal PercentBook { get; set; }

		public ITemplateAccountingDegreeInternalItem TemplateAccountingDegreeInternalItem { get; }

		public string Text { get; set; }
	}
}
